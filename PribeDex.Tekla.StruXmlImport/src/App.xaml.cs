using System.Windows;

namespace PribeDex.Tekla.StruXmlImport
{
  /// <summary>
  /// The program; it opens StruXmlImportUI.
  /// </summary>
  public partial class App : Application
  {
  }
}
