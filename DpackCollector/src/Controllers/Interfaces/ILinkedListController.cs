/*
 * Lets a step in a linked sequence be marked active or inactive.
 */
namespace DpackCollector.Controllers.Interfaces
{
    public interface ILinkedListController
    {
        void SetStepActive();

        void SetStepInactive();
    }
}
