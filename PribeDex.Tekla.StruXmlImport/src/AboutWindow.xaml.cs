using System.Reflection;
using System.Windows;

namespace PribeDex.Tekla.StruXmlImport
{
  /// <summary>
  /// Shows the program name and version.
  /// </summary>
  public partial class AboutWindow : Window
  {
    public AboutWindow(Window owner)
    {
      InitializeComponent();
      Owner = owner;
      versionText.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
    }
  }
}
