/*
 * States of a button tab: not selected, selected or disabled, plus None.
 */
namespace DpackCollector.Utility.Enums
{
    public enum ButtonTabStatus
    {
        None, NotSelected, Selected, Disabled
    }
}
