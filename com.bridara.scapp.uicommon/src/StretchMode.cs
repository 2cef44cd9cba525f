/*
 * Stretch directions; HEIGHT is an alias with the same value as Vertical.
 */
namespace com.bridara.scapp.uicommon
{
    public enum StretchMode
    {
        None,
        Horizontal,
        Vertical,
        HEIGHT = Vertical,
        Both
    }
}
