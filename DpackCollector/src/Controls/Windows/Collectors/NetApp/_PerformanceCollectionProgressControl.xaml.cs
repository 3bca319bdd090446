/*
 * Progress panel for a performance collection; on request it starts a background loop that polls
 * the PerformanceCollectionProgressViewModel until progress reaches 100.
 */
using DpackCollector.Controls.Base;
using DpackCollector.Models.ViewModels.Collectors;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace DpackCollector.Controls.Windows.Collectors.NetApp
{
    public partial class _PerformanceCollectionProgressControl : WizardPanelControl
    {
        public _PerformanceCollectionProgressControl()
        {
            InitializeComponent();
        }

        private void DataTemplate_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }

        /// <summary>
        /// Returns at once with no view model or when progress is already 100; otherwise a
        /// thread-pool loop refreshes progress and remaining time every 200 ms while
        /// AppRunner.IsCollecting is true, and only sleeps while it is false.
        /// </summary>
        public void UpdateProgress()
        {
            PerformanceCollectionProgressViewModel viewModel = (PerformanceCollectionProgressViewModel)DataContext;
            if (viewModel == null)
            {
                return;
            }

            if (viewModel.ProgressBarProgress == 100)
            {
                return;
            }

            // The task is neither awaited nor kept, so each call starts a separate loop against
            // the same view model.
            Task.Run(() =>
            {
                while (viewModel.ProgressBarProgress < 100)
                {
                    if (AppRunner.IsCollecting)
                    {
                        viewModel.UpdateProgressAndTimeRemaining();
                    }

                    System.Threading.Thread.Sleep(200);
                }
            });
        }
    }
}
