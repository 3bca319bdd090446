/*
 * Reports that no collection type allows more than one folder, since every value gets false.
 */
using DpackCollector.Utility.Enums;

namespace DpackCollector.Models.ViewModels.Collectors
{
    public static class FolderSelectionHelper
    {
        public static bool CanHaveMultipleFolders(CollectionType value)
        {
            return false;
        }
    }
}
