/*
 * Dialog where the user edits a Tekla section name beside a StruXML one; OK closes it with true
 * unless the Tekla name is blank, and Cancel closes it with false.
 */
using System.Windows;
using System.Windows.Controls;

namespace PribeDex.Interop
{
    /// <summary>
    /// Interaction logic for AddTeklaSectionUI.xaml
    /// </summary>
    public partial class AddTeklaSectionUI : Window
    {
        public AddTeklaSectionUI()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Returns the assigned text, so a caller can set and use the value in one expression.
        /// </summary>
        public string setTeklaSectionName (string text)
        {
            return teklaSectionName.Text = text;
        }

        public string setStruXMLSectionName (string text)
        {
            return struXMLSectionName.Text = text;
        }

        private void okButton_Click (object sender, RoutedEventArgs e)
        {
            // Whitespace-only names count as blank, and the dialog stays open for a new name.
            if (teklaSectionName.Text.Trim() == "")
            {
                MessageBox.Show("Invalid Tekla section name!", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // Setting DialogResult closes a window shown with ShowDialog, which then returns true.
            DialogResult = true;
        }

        private void cancelButton_Click (object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
