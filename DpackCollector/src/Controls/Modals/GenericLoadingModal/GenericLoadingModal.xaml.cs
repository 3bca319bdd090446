/*
 * Code-behind for a loading dialog; it only lets the user drag the window with the left mouse
 * button.
 */
using DpackCollector.Utility;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DpackCollector.Controls.Modals.GenericLoadingModal
{
    public partial class GenericLoadingModal : Window
    {
        public GenericLoadingModal()
        {
            InitializeComponent();
            this.MouseDown += Window_MouseDown;
        }

        /// <summary>
        /// The left-button check matters because DragMove throws when that button is not pressed.
        /// </summary>
        public void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }
    }
}
