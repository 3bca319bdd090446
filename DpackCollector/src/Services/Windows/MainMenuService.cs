/*
 * Captures a main menu window and the TargetManager instance once, when the service is
 * constructed.
 */
using DpackCollector.Controls.Modals;
using DpackCollector.Controls.Windows;
using DpackCollector.Models.ViewModels;
using DpackCollector.Models.ViewModels.Windows;
using System.Windows;
using System.Windows.Controls;
using DpackCollector.Helper;
using DpackCollector.Utility.Enums;
using DotNetPLog;

namespace DpackCollector.Services.Windows
{
    /// <summary>
    /// Holds the main window and the shared TargetManager instance.
    /// </summary>
    public class MainMenuService
    {
        private TargetManager _targetManager;

        private MainMenuWindow _window;

        public MainMenuService(MainMenuWindow window)
        {
            // Reads Instance only here, so this field keeps that object even if Instance later
            // returns a different one.
            _targetManager = TargetManager.Instance;
            _window = window;
        }
    }
}
