using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controls.Windows.Collectors
{
    /// <summary>
    /// Use the VMAXFileTypesHelper to get information
    /// about options of each VMAXFileTypes
    /// </summary>
    public sealed class VMAXFileTypesHelper : EnumHelper<VMAXFileTypesHelper, VMAXFileTypes>
    {
        private VMAXFileTypesHelper()
            : base("VMAX File Types")
        {

        }

        /// <summary>
        /// Maps a type to its family: any flag shared with VMAX1_2 gives VMAX1_2, and anything
        /// else, including a value with no flags, gives dcf.
        /// </summary>
        public VMAXFileTypes GetVmaxType(VMAXFileTypes type)
        {
            if ((type & VMAXFileTypes.VMAX1_2) != 0)
                return VMAXFileTypes.VMAX1_2;
            return VMAXFileTypes.dcf;
        }
    }
}
