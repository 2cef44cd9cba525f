using System;

namespace com.bridara.scapp.chart
{
    /// <summary>Anchor of a drawn item: one horizontal and one vertical flag (see GraphicsHelper).</summary>
    [Flags]
    public enum Alignment
    {
        Left = 1,
        Center = 2,
        Right = 4,
        Top = 8,
        Middle = 16,
        VCenter = Middle,
        Bottom = 32,
    }
}
