namespace com.bridara.scapp.uicommon.colorpalette
{
    /// <summary>
    /// Holds the namespace that 012's ChartSelectForm imports; nothing in it is used yet.
    /// </summary>
    public static class ColorPalette
    {
    }
}
