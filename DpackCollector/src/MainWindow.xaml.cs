/*
 * Wizard main window whose UpdateProgress starts a background loop that refreshes the run view
 * model's progress and time remaining until progress reaches 100.
 */
using DpackCollector.Controls.Base;
using DpackCollector.Models.ViewModels;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace DpackCollector
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : WizardPanelControl
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        public void UpdateProgress()
        {
            var vm = (CollectorRunViewModel)this.DataContext;

            // There is nothing to poll without a view model, and a finished run needs no loop.
            if (vm == null || vm.ProgressComplete == 100)
            {
                return;
            }

            Task.Run(() =>
            {
                while (vm.ProgressComplete < 100)
                {
                    if (AppRunner.IsCollecting)
                    {
                        vm.UpdateProgressAndTimeRemaining();
                    }

                    // Polls every 200 ms; the view model is updated only while AppRunner reports
                    // that collection is in progress.
                    System.Threading.Thread.Sleep(200);
                }
            });
        }
    }
}
