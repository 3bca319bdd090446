/*
 * Provides extension helpers for WPF controls: applying a style looked up by resource key,
 * focusing a text or password box with its whole content selected, and filling a TextBlock with
 * plain runs and clickable hyperlinks. AddTextWithLinks gives the text to HyperLinkTextParser,
 * which splits it into tokens and says which ones are links. Each hyperlink it builds is wired to
 * the shared RequestNavigate handler at the bottom, which passes the address to Launcher. The
 * methods keep no state between calls.
 */
using DpackCollector.Utility.Classes;

using System.Windows;
using System.Windows.Controls;

using System.Windows.Documents;
using System.Windows.Navigation;

namespace DpackCollector.Utility
{
    public static class ControlExtensions
    {

        /// <summary>
        /// When the key represents a resource's x:Key, it will be applied to the extended object. 
        /// Otherwise, the style will be cleared from the extended object. 
        /// </summary>
        public static void SetStyleByKey<T>(this T frameworkElement, string key) where T : FrameworkElement
        {
            if (frameworkElement == null)
            {
                return;
            }
            // An empty key clears the style, but there is no return here, so the lookup below
            // still runs and its outcome is what finally gets assigned.
            if (string.IsNullOrEmpty(key))
            {
                frameworkElement.Style = null;
            }
            Style resourceAsStyle = null;
            // FindResource throws when the key is not found, and the cast throws when the resource
            // is not a Style. Both exceptions are swallowed, so the element ends up with no style
            // instead of the call failing.
            try
            {
                resourceAsStyle = (Style)frameworkElement.FindResource(key);
            }
            catch (System.Exception)
            {
            }
            // This runs in every case past the null check, so a failed lookup also removes any
            // style the element had before.
            frameworkElement.Style = resourceAsStyle;
        }

        public static void FocusAndSelectAll(this PasswordBox control)
        {
            control.Focus();
            control.SelectAll();
        }

        public static void FocusAndSelectAll(this TextBox control)
        {
            control.Focus();
            control.SelectAll();
        }

        public static void AddTextWithLinks(this TextBlock textBlock, string textToAdd)
        {
            HyperLinkTextParser txtToInlinesParser;
            txtToInlinesParser = new HyperLinkTextParser();

            // Tokens are appended in the order they come back from the parser, so links keep their
            // place in the text. Inlines already in the TextBlock are kept, not cleared.
            var tokens = txtToInlinesParser.SplitInlines(textToAdd);
            foreach (var token in tokens)
            {
                if (txtToInlinesParser.IsTokenALink(token))
                {
                    var h = txtToInlinesParser.GetHyperLinkElement(token);
                    h.RequestNavigate += new RequestNavigateEventHandler(Hyperlink_RequestNavigate);
                    textBlock.Inlines.Add(h);
                }
                else
                {
                    textBlock.Inlines.Add(new Run(token));
                }

            }
        }

        private static void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Launcher.LaunchBrowser(e.Uri.AbsoluteUri);
            // Setting Handled stops the routed RequestNavigate event from being processed further
            // once the browser launch has been requested.
            e.Handled = true;
        }
    }
}
