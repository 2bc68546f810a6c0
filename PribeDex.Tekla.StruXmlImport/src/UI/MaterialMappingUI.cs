/*
 * A window hosting the material mapping control, which asks for confirmation before closing when
 * the control reports unsaved changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace PribeDex.Tekla.StruXmlImport.UI 
{
    /// <summary>
    /// Interaction logic for MaterialMappingUI.xaml
    /// </summary>
    public partial class MaterialMappingUI : Window
    {
        public MaterialMappingUI()
        {
            InitializeComponent();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            if (matControl.IsSaved == false)
            {
                // OK lets the window close and marks the control saved, so the question is not
                // asked again. Cancel keeps the window open.
                if (MessageBox.Show("The modifications are not saved!\n Are you sure to quit?", "Confirm", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                {
                    e.Cancel = false;
                    matControl.IsSaved = true;
                }
                else
                {
                    e.Cancel = true;
                }
            }

        }
    }
}
