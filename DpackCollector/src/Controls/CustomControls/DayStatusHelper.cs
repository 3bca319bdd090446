/*
 * Singleton helper that validates and parses DayStatus values, labelled "Day Status" in errors.
 */
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controls.CustomControls
{
    public sealed class DayStatusHelper : EnumHelper<DayStatusHelper, DayStatus>
    {
        private DayStatusHelper() : base("Day Status")
        {
        }
    }
}
