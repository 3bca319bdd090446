using DpackCollector.Utility.Enums;

namespace DpackCollector.Models.ViewModels.Collectors
{
    public class FileSelectionHelper
    {
        public static bool CanHaveMultipleFiles(CollectionType value)
        {
            // Every CollectionType falls to the default branch, so this always returns false.
            switch (value)
            {
                default:
                    return false;
            }
        }
    }
}
