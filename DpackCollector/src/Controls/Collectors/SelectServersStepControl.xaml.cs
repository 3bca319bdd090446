/*
 * Lets the user reorder the server-selection list by clicking column sort buttons. The three
 * styles loaded in the constructor also serve as the sort state: a button's current style tells
 * whether it is ascending, descending or inactive. Each click handler reads that state, sets all
 * four buttons to inactive, then toggles the clicked one. Inactive or descending becomes
 * ascending, and ascending becomes descending. It then sorts the disks by its own key, with server
 * name as the tie-breaker, and replaces the view model's Disks with a new collection.
 */
using DpackCollector.Controls.Base;
using DpackCollector.Models.ViewModels.DiscoveryPhaseSteps;
using DpackCollector.Models.ViewModels.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DpackCollector.Controls.Collectors
{
    public partial class SelectServersStepControl : WizardPanelControl
    {
        private Style _ascStyle;
        private Style _descStyle;
        private Style _inactiveStyle;
        public SelectServersStepControl()
        {
            InitializeComponent();

            // load dictionary with sort styles
            ResourceDictionary dic = new ResourceDictionary();
            // The styles are read once here and later compared by reference, so buttons must be
            // given these same instances for the state checks to match.
            dic.Source = new System.Uri("/DpackCollector;component/ResourceDictionaries/SortButtons.xaml", System.UriKind.RelativeOrAbsolute);
            _ascStyle = (Style)dic["Button_Sort_Asc"];
            _descStyle = (Style)dic["Button_Sort_Desc"];
            _inactiveStyle = (Style)dic["Button_Sort_Inactive"];
        }

        private void btnServerTypeSort_Click(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;

            // determine current sorting through the style
            Style currentStyle = this.EvaluateCurrentStyle(button);            

            // reset all sorts
            this.ResetSorts();

            // get viewmodel
            var disks = this.GetDisks();

            // no items returned? no need to sort
            if(disks == null || disks.Count() < 1) { return; }

            // For example, the first click on an inactive button sorts ascending, the second
            // descending and the third ascending again; clicking another column in between returns
            // this one to inactive.
            if (currentStyle == this._descStyle || currentStyle == this._inactiveStyle)
            {
                button.Style = this._ascStyle;
                // Entries with equal HostsVMs values are ordered by server name, so the result is
                // stable across repeated clicks.
                var result = disks.OrderBy(x => x.Disk.Server.HostsVMs).ThenBy(x => x.Disk.Server.Name);
                this.UpdateDataContext(result);
            }
            else
            {
                button.Style = this._descStyle;
                // ThenBy stays ascending even in the descending branch, so ties read in the same
                // name order in both directions.
                var result = disks.OrderByDescending(x => x.Disk.Server.HostsVMs).ThenBy(x => x.Disk.Server.Name);
                this.UpdateDataContext(result);
            }
        }

        private void btnOperatingSystemSort_Click(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;

            // determine current sorting through the style
            Style currentStyle = this.EvaluateCurrentStyle(button);

            // reset all sorts
            this.ResetSorts();

            // get viewmodel
            var disks = this.GetDisks();

            // no items returned? no need to sort
            if (disks == null || disks.Count() < 1) { return; }

            if (currentStyle == this._descStyle || currentStyle == this._inactiveStyle)
            {
                button.Style = this._ascStyle;
                var result = disks.OrderBy(x => x.Disk.Server.OperatingSystem).ThenBy(x => x.Disk.Server.Name);
                this.UpdateDataContext(result);
            }
            else
            {
                button.Style = this._descStyle;
                var result = disks.OrderByDescending(x => x.Disk.Server.OperatingSystem).ThenBy(x => x.Disk.Server.Name);
                this.UpdateDataContext(result);
            }
        }

        private void btnCpuCountSort_Click(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;

            // determine current sorting through the style
            Style currentStyle = this.EvaluateCurrentStyle(button);

            // reset all sorts
            this.ResetSorts();

            // get viewmodel
            var disks = this.GetDisks();

            // no items returned? no need to sort
            if (disks == null || disks.Count() < 1) { return; }

            if (currentStyle == this._descStyle || currentStyle == this._inactiveStyle)
            {
                button.Style = this._ascStyle;
                var result = disks.OrderBy(x => x.Disk.Server.CpuCount).ThenBy(x => x.Disk.Server.Name);
                this.UpdateDataContext(result);
            }
            else
            {
                button.Style = this._descStyle;
                var result = disks.OrderByDescending(x => x.Disk.Server.CpuCount).ThenBy(x => x.Disk.Server.Name);
                this.UpdateDataContext(result);
            }
        }

        private void ResetSorts()
        {
            // Every sort button is reset, so after a click only the clicked button shows a
            // direction.
            Button[] buttons = { btnServerSort, btnServerTypeSort, btnOperatingSystemSort, btnCpuCountSort };

            foreach (var button in buttons)
            {
                button.Style = this._inactiveStyle;
            }
        }

        /// <summary>
        /// Returns null when the data context is not a SelectServersStepViewModel or has no disks.
        /// Otherwise it returns a lazy filter that drops entries with no Disk or Server, so the
        /// sort keys never dereference null; that filtered sequence can still be empty.
        /// </summary>
        private IEnumerable<DiskViewModel> GetDisks()
        {
            if (this.DataContext == null || !(this.DataContext is SelectServersStepViewModel))
            {
return null;
            }

            var model = (SelectServersStepViewModel)this.DataContext;

            if (model.Disks == null || model.Disks.Count < 1)
            {
return null;
            }

            return model.Disks.Where(x => x.Disk != null && x.Disk.Server != null);
        }

        /// <summary>
        /// A new ObservableCollection is assigned instead of reordering in place, so afterwards
        /// Disks holds only the entries GetDisks kept. The cast relies on GetDisks having already
        /// checked the data context type.
        /// </summary>
        private void UpdateDataContext(IOrderedEnumerable<DiskViewModel> disks)
        {
            ((SelectServersStepViewModel)this.DataContext).Disks = new System.Collections.ObjectModel.ObservableCollection<DiskViewModel>(disks);
        }

        /// <summary>
        /// Any style other than the two sort styles, including null, counts as inactive, so such a
        /// button sorts ascending on its first click.
        /// </summary>
        private Style EvaluateCurrentStyle(Button button)
        {
            if (button.Style == this._ascStyle)
            {
return this._ascStyle;
            }
            else if (button.Style == this._descStyle)
            {
return this._descStyle;
            }
            else
            {
return this._inactiveStyle;
            }            
        }
    }
}
