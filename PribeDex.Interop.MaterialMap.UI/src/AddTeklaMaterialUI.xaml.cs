using System.Windows;

namespace PribeDex.Interop
{
    /// <summary>
    /// Dialog that asks for the Tekla name of a library material.
    /// </summary>
    public partial class AddTeklaMaterialUI : Window
    {
        public AddTeklaMaterialUI()
        {
            InitializeComponent();
        }

        public void setTeklaMaterialName(string text)
        {
            teklaMaterialName.Text = text;
        }

        public void setStruXMLMaterialName(string text)
        {
            struXMLMaterialName.Text = text;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // A blank Tekla name is refused and the dialog stays open for a new name.
            if (teklaMaterialName.Text.Trim() == "")
            {
                MessageBox.Show("Invalid Tekla material name!", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            DialogResult = true;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
