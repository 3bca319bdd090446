/*
 * Code-behind for the main menu window: a left-button press anywhere on it drags the window.
 */
using DpackCollector.Utility.Enums;
using System.Windows;
using System.Windows.Input;

namespace DpackCollector.Controls.Windows
{
	public partial class MainMenuWindow : Window
	{
		public MainMenuWindow()
		{
			this.InitializeComponent();
			this.MouseDown += this.Window_MouseDown;
		}

		private void Window_MouseDown( object sender, MouseButtonEventArgs e )
		{
			// DragMove needs the left button held down, hence this check.
			if( e.ChangedButton == MouseButton.Left )
				this.DragMove();
		}
	}
}
