/*
 * Integer-valued names for VMAX file kinds and VMAX generations, with None as zero.
 */
namespace DpackCollector.Controls.Windows.Collectors
{
    public enum VMAXFileTypes 
    {
        None = 0,
        ttp = 1,
        btp = 2,
        dcf = 4,
        VMAX1_2 = 3,
        VMAX3 = 4
    }
}
