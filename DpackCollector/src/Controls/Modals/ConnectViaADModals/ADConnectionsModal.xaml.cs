/*
 * Connection-progress modal that lets the user drag it with the left mouse button and, once
 * loaded, starts a background task that keeps the view model's OverallProgress up to date. The
 * task reads the Servers collection of the ADConnectionsViewModel set as DataContext and polls
 * each server's status and progress every 100 ms. It then writes a combined percentage back to the
 * view model. The DataContext must be assigned before the window loads, because the monitor reads
 * it only once, on Loaded.
 */
using DpackCollector.Models.ViewModels.Modals.ConnectViaADViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DpackCollector.Controls.Modals.ConnectViaADModals
{
    /// <summary>
    /// Interaction logic for ADConnectionsModal.xaml
    /// </summary>
    public partial class ADConnectionsModal : Window
    {
        public ADConnectionsModal()
        {
            InitializeComponent();
            this.MouseDown += Window_MouseDown;

            // Runs once on Loaded, so a DataContext assigned later is not monitored.
            this.Loaded += MonitorOverallProgress;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                this.DragMove();
            }
        }

        private  void MonitorOverallProgress(object sender, RoutedEventArgs e)
        {
            var viewModel = (ADConnectionsViewModel)this.DataContext;

            // With no view model or no servers there is nothing to average, and the division below
            // would divide by zero.
            if (viewModel == null || viewModel.Servers == null || viewModel.Servers.Count < 1)
            {
                return;
            }

            // The task is not awaited or kept, and it writes OverallProgress from a worker thread.
            var monitoringTask = Task.Run(()=>
            {
                foreach (var server in viewModel.Servers)
                {
                    // Polling ends only when the combined value reaches 100, which requires every
                    // server to be in a finished status.
                    while (viewModel.OverallProgress < 100)
                    {
                        var completeStatuses = new Utility.Enums.ConnectionStatusType[]
                        {
                            Utility.Enums.ConnectionStatusType.CANCELLED,
                            Utility.Enums.ConnectionStatusType.FAILED,
                            Utility.Enums.ConnectionStatusType.SKIPPED,
                            Utility.Enums.ConnectionStatusType.SUCCESS,
                        };

                        // Servers in any finished status (cancelled, failed, skipped or success)
                        // count as a full 100 each, whatever their own Progress says.
                        int cumulativeProgress = 100 * viewModel.Servers.Where(x => completeStatuses.Contains(x.ConnectionStatusType)).Count();

                        cumulativeProgress += viewModel.Servers.Where(x => !completeStatuses.Contains(x.ConnectionStatusType)).Sum(x => x.Progress);

                        // Integer average: with three servers, one SUCCESS and two running at 50
                        // and 20, this gives (100 + 50 + 20) / 3 = 56.
                        viewModel.OverallProgress = cumulativeProgress / viewModel.Servers.Count;

                        System.Threading.Thread.Sleep(100);
                    }
                }
            }

            );
        }
    }
}
