using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace DpackCollector.Controls.Windows.MainMenu.Tabs {
    /// <summary>
    /// Interaction logic for _DataProtectionTabControl.xaml
    /// </summary>
    public partial class _DataProtectionTabControl : UserControl {
        /// <summary>
        /// Wrapped means the button was taller than 60 at first measure; LeadWrap is the single
        /// button whose width the others copy.
        /// </summary>
        private enum ButtonStatus {
            CantWrap,
            Wrapped,
            WasWrapped,
            LeadWrap
        };
        private class MyButtons {
            public Button Button { get; set; }
            public TextBlock TextBlock { get; set; }
            public ButtonStatus WrappedStatus { get; set; }
        }

        /// <summary>
        /// Filled once on the first size change, so items added later are never tracked.
        /// </summary>
        private List<MyButtons> buttons = new List<MyButtons>();

        public _DataProtectionTabControl() {
            InitializeComponent();
        }

        private void root_SizeChanged(object sender, SizeChangedEventArgs e) {
            // Containers exist only after layout, which is why the buttons are collected here
            // rather than in the constructor.
            if (buttons.Count == 0) {
                //This is so we can dynamically set the widths.
                foreach (var item in root.ItemContainerGenerator.Items) {
                    ListBoxItem lbi = root.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
                    ContentPresenter myContentPresenter = FindVisualChild<ContentPresenter>(lbi);
                    DataTemplate myDataTemplate = myContentPresenter.ContentTemplate;
                    Button btn = (Button)myDataTemplate.FindName("collectionButton", myContentPresenter);
                    TextBlock tb = FindVisualChild<TextBlock>(btn);
                    // A height over 60 is taken as text spilling onto a second line.
                    buttons.Add(new MyButtons { Button = btn, TextBlock = tb, WrappedStatus = btn.ActualHeight > 60 ? ButtonStatus.Wrapped : ButtonStatus.CantWrap });
                }
            }
            if (buttons.Where(w => w.WrappedStatus != ButtonStatus.CantWrap).Count() == 0) //If nothing wraps to the next line, no need to adjust all widths.
                return;
            var leadWrap = buttons.Where(w => w.WrappedStatus == ButtonStatus.LeadWrap).FirstOrDefault();
            //If lead wrap was found we don't need to check if a double wrap exists
            if (leadWrap == null) {
                var wrappedButtons = buttons.Where(w => w.WrappedStatus == ButtonStatus.Wrapped).ToList();
                //If we find a wrapped button here, then there was a double wrap, lets set those to "was wrapped"
                foreach (var item in wrappedButtons) {
                    // A button first seen as wrapped whose text now fits under 61 no longer wraps
                    // and becomes WasWrapped.
                    if (item.TextBlock.ActualHeight < 61) {
                        item.WrappedStatus = ButtonStatus.WasWrapped;
                    }
                }
                //If we only have 1 button that wrapped, set that to lead wrap and handle it that way
                var wwb = buttons.Where(w => w.WrappedStatus == ButtonStatus.Wrapped).ToList();
                // When none still wrap, the first originally wrapped one becomes lead; this throws
                // if the wrapped list was empty.
                if (wwb.Count() == 0) {
                    leadWrap = wrappedButtons.FirstOrDefault();
                    leadWrap.WrappedStatus = ButtonStatus.LeadWrap;
                }
            }
            if (leadWrap != null) {
                foreach (var item in buttons) {
                    //If we shrink the textblock enough that it now doesn't wrap, set the button to be left aligned
                    if (leadWrap.Button.ActualHeight < 61) {
                        item.Button.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    } else { //Otherwise we want to make sure they are all consistent by making the button width the Stretch horizontal alignment
                        item.Button.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                    }
                    //Leave the lead wrap alone, otherwise adjust all widths
                    if (item.WrappedStatus != ButtonStatus.LeadWrap) {
                        // Copies the lead's current width, e.g. a lead 180 wide sets every other
                        // button to 180.
                        item.Button.Width = leadWrap.Button.ActualWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search returning the first descendant of the type, or null if none.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++) {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem) {
                    return (childItem)child;
                } else {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }
    }
}
