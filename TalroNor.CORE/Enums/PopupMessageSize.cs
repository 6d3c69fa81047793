/*
 * Starts at Small = 1, so Normal, NORMAL and THIN are 2, 3 and 4.
 */
namespace TalroNor.CORE.Enums
{
    public enum PopupMessageSize
    {
        Small = 1,
        Normal,
        NORMAL,
        THIN
    }
}
