/*
 * Abstract WPF UserControl base from which the wizard panel controls derive.
 */
using System.Windows.Controls;

namespace DpackCollector.Controls.Base
{
    public abstract class ControlBase : UserControl
    {
        public ControlBase()
        {
        }
    }
}
