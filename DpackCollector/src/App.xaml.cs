/*
 * Hands the process arguments to AppRunner during WPF startup, before the base startup logic runs;
 * exit adds nothing beyond the base behaviour.
 */
using DotNetPLog;
using System.Windows;

namespace DpackCollector
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        public string[] CommandLineArgs { get; set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            // A null event or null argument array becomes an empty array, so AppRunner always
            // receives a non-null list.
            if (e != null && e.Args != null)
            {
                AppRunner.InitializeApplicationWithArgs(e.Args);
            }
            else
            {
                AppRunner.InitializeApplicationWithArgs(new string[] { });
            }

            base.OnStartup(e);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
        }
    }
}
