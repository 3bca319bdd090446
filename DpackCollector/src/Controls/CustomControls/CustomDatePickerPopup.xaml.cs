/*
 * Code-behind for a user control that only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace DpackCollector.Controls.CustomControls
{
    /// <summary>
    /// Interaction logic for CustomDatePickerPopup.xaml
    /// </summary>
    public partial class CustomDatePickerPopup : UserControl
    {
        public CustomDatePickerPopup()
        {
            InitializeComponent();
        }
    }
}
