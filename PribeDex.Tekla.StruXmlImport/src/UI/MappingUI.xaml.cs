using System.Windows;
using System.Windows.Controls;

namespace PribeDex.Tekla.StruXmlImport.UI
{
	/// <summary>
	/// Interaction logic for MappingUI.xaml
	/// </summary>
	public partial class MappingUI : UserControl
	{
		/// <summary>
		/// The layout and named controls come from MappingUI.xaml.
		/// </summary>
		public MappingUI ()
		{
			InitializeComponent ();
		}

	}
}
