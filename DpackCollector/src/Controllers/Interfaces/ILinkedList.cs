/*
 * A linked step that toggles its active state and moves forward, optionally to a secondary
 * successor, or back.
 */
using DpackCollector.Controllers.Base;

namespace DpackCollector.Controllers.Interfaces
{
    public interface ILinkedList
    {
        void SetStepActive();

        void SetStepInactive();

        void GoNext(bool GoSecondarySuccessor, LinkedListControllerBase caller);

        void GoBack();
    }
}
