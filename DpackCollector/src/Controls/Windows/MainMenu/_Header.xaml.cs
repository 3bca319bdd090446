using System.Windows.Controls;

namespace DpackCollector.Controls.Windows.MainMenu
{
	/// <summary>
	/// Interaction logic for _Header.xaml
	/// </summary>
	public partial class _Header : UserControl
	{
		/// <summary>
		/// The layout is defined in the XAML; this only loads it.
		/// </summary>
		public _Header()
		{
			this.InitializeComponent();
		}
	}
}
