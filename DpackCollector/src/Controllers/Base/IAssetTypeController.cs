/*
 * Contract for a collection run: begin, connect, report the start, and report completion with a
 * status and an optional file name.
 */
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Base
{
    public interface IAssetTypeController
    {
        void BeginCollection();

        void GoToCollection(bool uploadNow);

        void StartConnection();

        void CollectionComplete(ProgressStatus status, string fileName = "");

        void CollectionStarted();
    }
}
