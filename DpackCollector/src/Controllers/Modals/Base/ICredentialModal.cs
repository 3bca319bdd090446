/*
 * Credential modal contract with one member, SetCachedPasswordDummy, which takes no arguments.
 */
namespace DpackCollector.Controllers.Modals.Base
{
    public interface ICredentialModal
    {
        void SetCachedPasswordDummy();
    }
}
