/*
 * Shows a modal for picking a time range and, on Continue, passes the chosen start and length to
 * the target manager for the Unity archive. GetViewModel seeds the pickers and wires both buttons
 * to ReturnModal. ReturnModal records whether the user cancelled and then closes the modal.
 * Callers read IsCancelled after the modal closes; it is false until a button is pressed.
 */
using DpackCollector.Services.Modals.Base;
using System;

using DpackCollector.Controllers.Modals.DateRangeSelection;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Modals.DateRangeSelection;
using DotNetPLog;
using static DotNetPLog.Strings;


namespace DpackCollector.Services.Modals.DateRangeService
{
    public class DateRangeService : BaseModalService
    {
        private DateRangeController _controller { get; set; }
        private bool _isCancelled { get; set; }

        public DateRangeService(DateRangeController controller)
        {
            this._controller = controller;
        }

        /// <summary>
        /// The begin time has its seconds dropped, e.g. 10:15:42 becomes 10:15:00; sub-second parts
        /// are kept.
        /// </summary>
        public DateRangeViewModel GetViewModel(DateTime begin, TimeSpan duration)
        {
            DateRangeViewModel viewModel = new DateRangeViewModel
            {
                ParagraphOne = "Select a range of data to be collected. The maximum is one week prior to now.",
                ContinueText = Strings.GetString(StringIndex.GenericButtonText_Continue),
                CancelText = Strings.GetString(StringIndex.GenericButtonText_Cancel),
                StartText = Strings.GetString(StringIndex.LABEL_START),
                EndText = "End",
                BeginTimeParameter = begin.AddSeconds(begin.Second * -1),
                DurationParameter = duration
            };

            // Continue stays disabled until the view model reports a valid range.
            System.Predicate<object> validRange = x => viewModel.ValidRange;
            // Both commands capture this local view model rather than a field, so each call's
            // buttons act only on the view model that call built.
            System.Action<object> goNextFunction = x => this.ReturnModal(viewModel);

            viewModel.ContinueAction = new RelayCommand(validRange, goNextFunction);
            viewModel.CancelAction = new RelayCommand(x => this.ReturnModal(viewModel, true));

            return viewModel;
        }

        public bool IsCancelled()
        {
            return this._isCancelled;
        }

        private void ReturnModal(DateRangeViewModel viewModel, bool cancelled = false)
        {
            // Set before the modal closes, so IsCancelled is already correct when the caller
            // resumes.
            this._isCancelled = cancelled;

            if (!cancelled)
            {
                // The range is read from the pickers, not from the seeded BeginTimeParameter and
                // DurationParameter values.
                DateTime beginTime = viewModel.StartDateTime.DateTimeSelected;
                DateTime endTime = viewModel.EndDateTime.DateTimeSelected;
                // The range is stored as start plus length, e.g. 09:00 to 11:30 gives a 2.5 hour
                // duration; an end before the start gives a negative span.
                this._targetManager.SetUnityArchiveRange(beginTime, TimeSpan.FromTicks(endTime.Ticks - beginTime.Ticks));
                
            }

            // Runs on both paths, so cancelling also closes the modal, with the range left
            // unchanged.
            this._controller.CloseModal();
        }
    }
}
