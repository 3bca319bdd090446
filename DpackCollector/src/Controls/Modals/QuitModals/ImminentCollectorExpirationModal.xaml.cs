/*
 * Code-behind for a draggable modal that can fill a text block with text in which links are made
 * clickable.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DpackCollector.Controls.Base;
using DpackCollector.Utility;

namespace DpackCollector.Controls.Modals.QuitModals
{
    public partial class ImminentCollectorExpirationModal
    {
        public ImminentCollectorExpirationModal()
        {
            InitializeComponent();
            this.MouseDown += Window_MouseDown;
        }


        #region Public Methods

        public void AddHyperlinkText(ref TextBlock control, string text)
        {
            // The block is cleared first, so null or empty text leaves it blank and keeps its
            // current visibility. Only non-empty text makes it visible and adds the text with its
            // links.
            control.Text = "";

            if (!string.IsNullOrEmpty(text))
            {
                control.Visibility = Visibility.Visible;
                control.AddTextWithLinks(text);
            }
        }


        /// <summary>
        /// Move the window while it is dragged with the left mouse button
        /// </summary>
        public void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        #endregion
    }
}
