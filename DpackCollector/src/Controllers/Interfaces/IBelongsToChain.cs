/*
 * A chain step that advances, optionally to a secondary successor, or steps back.
 */
using DpackCollector.Controllers.Base;

namespace DpackCollector.Controllers.Interfaces
{
    public interface IBelongsToChain
    {
        void GoNext(bool GoSecondarySuccessor, LinkedListBaseController caller);

        void GoBack();
    }
}
