/*
 * Code-behind for a WPF user control whose only logic is a constructor that loads the layout
 * defined in its XAML.
 */
using PribeDex.Tekla.Model;
using System.Drawing.Imaging;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Forms;

namespace PribeDex.Tekla.StruXmlImport.UI
{
  /// <summary>
  /// Interaction logic for ImportDataControl.xaml
  /// </summary>
  public partial class ImportDataControl : System.Windows.Controls.UserControl
  {
    public ImportDataControl()
    {
      // This must run before any element named in the XAML is accessed, since those fields stay
      // null until it does.
      InitializeComponent();
    }
  }
}
