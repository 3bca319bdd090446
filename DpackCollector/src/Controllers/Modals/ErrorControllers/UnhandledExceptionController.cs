/*
 * Shows an unhandled-exception dialog built from a title, a body and a flag for offering to stop
 * further errors. When displaySupportLink is true, the message text is replaced by the body
 * followed by a clickable support link. The window itself is exposed to callers, and an
 * ignore-error answer can be passed on to the service.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.ErrorModals;
using DpackCollector.Services.Modals.ErrorServices;

namespace DpackCollector.Controllers.Modals.ErrorControllers
{
    public class UnhandledExceptionController : BaseModalController<UnhandledExceptionModal, UnhandledExceptionService>
    {
        public UnhandledExceptionController(string title, string body, bool displaySupportLink = false, bool promptStopErrors = false)
        {
            _service = new UnhandledExceptionService(this);
            _modal = new UnhandledExceptionModal()
            {
                DataContext = _service.GetViewModel(title, body, promptStopErrors)
            };

            if (displaySupportLink)
            {
                var url = "https://support.collector.example/hc/en-us/articles/360000165947";
                // The markup puts the body first, then a newline, then an anchor whose target and
                // visible text are both the URL. AddHyperlinkText turns it into a clickable link
                // in txtMessage.
                AddHyperlinkText(ref _modal.txtMessage, string.Format("{0}\n<a href=\"{1}\">{2}</a>", body, url, url));
            }
        }

        public UnhandledExceptionModal GetWindow()
        {
            // This gives callers direct access to the window, for example to show or own it
            // themselves.
            return _modal;
        }

        public void SetIgnoreErrorResponse()
        {
            // The service records the ignore-error answer; the controller keeps no state of its
            // own for it.
            _service.SetIgnoreErrorResponse();
        }
    }
}
