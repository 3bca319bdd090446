/*
 * Code-behind for a frameless welcome window: a left-button press anywhere drags the window, and
 * closing the language drop-down tells the bound view model to apply the language.
 */
using DpackCollector.Models.ViewModels.Windows;
using System;
using System.Windows;
using System.Windows.Input;

namespace DpackCollector.Controls.Windows.Introduction
{
	// Interaction logic for WelcomeWindow.xaml
	public partial class WelcomeWindow : Window
	{
		public WelcomeWindow()
		{
			this.InitializeComponent();
			this.MouseDown += this.Window_MouseDown;
		}

		private void Window_MouseDown( object sender, MouseButtonEventArgs e )
		{
			// DragMove works only while the left button is held down, so other buttons are
			// filtered out first.
			if( e.ChangedButton == MouseButton.Left )
				this.DragMove();
		}

		private void ComboBox_DropDownClosed( object sender, EventArgs e )
		{
			// The DataContext must be a WelcomeViewModel, or this cast throws; SetLanguage runs
			// after every close, even when the selection did not change.
			WelcomeViewModel model = ( WelcomeViewModel )this.DataContext;
			model.SetLanguage.Execute( null );
		}
	}
}
