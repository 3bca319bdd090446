/*
 * Date-range modal whose view model starts from a begin time and a duration. The service is
 * created before the window, and IsCancelled returns the service's answer.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.DateRangeSelection;
using DpackCollector.Services.Modals.DateRangeService;
using System;

namespace DpackCollector.Controllers.Modals.DateRangeSelection
{
    public class DateRangeController :
        BaseModalController<DateRangeModal, DateRangeService>
    {
        public DateRangeController(DateTime begin, TimeSpan duration)
        {
            _service = new DateRangeService(this);

            _modal = new DateRangeModal();

            _modal.DataContext = _service.GetViewModel(begin, duration);
        }

        public bool IsCancelled()
        {
            return _service.IsCancelled();
        }
    }
}
