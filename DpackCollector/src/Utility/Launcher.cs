using System.Diagnostics;

namespace DpackCollector.Utility
{
    /// <summary>
    /// A convenience class to abstract methods for launching applications.
    /// </summary>
    public static class Launcher
    {
        /// <summary>
        /// Uses Process.Start() to launch an application.
        /// </summary>
        /// <param name="uri">The URL to pass to Process.Start().</param>
        public static void LaunchBrowser(string uri)
        {
            // Hands the string to the shell, so a URL opens in the default browser and any other
            // path or command runs too.
            Process.Start(new ProcessStartInfo(uri) { UseShellExecute = true });
        }
    }
}
