/*
 * Holds the success window's run name, start and projected end times, duration and message, plus
 * texts and commands for returning to the main menu or quitting. None of these properties raise
 * change notifications.
 */
using DpackCollector.Models.Classes;
using System;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels
{
    public class SuccessWindowViewModel
    {
        public StringField CollectorRunName { get; set; }
        public Field<DateTime> StartTime { get; set; }
        public Field<DateTime> ProjectedEndTime { get; set; }
        public Field<TimeSpan> Duration { get; set; }
        public string Message { get; set; }

        public string GoToMainMenuButtonText { get; set; }
        public string QuitButtonText { get; set; }

        public ICommand GoToMainMenuButtonAction { get; set; }
        public ICommand QuitButtonAction { get; set; }
    }
}
