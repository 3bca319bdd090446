/*
 * Display states a day can take: none, hidden, grayed out, selected or selectable.
 */
namespace DpackCollector.Controls.CustomControls
{
    public enum DayStatus
    {
        None = 0,
        NotVisible = 1,
        GrayOut = 2,
        Selected = 3,
        Selectable = 4
    }
}
