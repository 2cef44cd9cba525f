namespace com.bridara.scapp.chart
{
    /// <summary>
    /// Rotation options for the chart. The explicit values fix each member's stored integer.
    /// </summary>
    public enum Rotate
    {
        None = 0,
        Degree90 = 1,
        Degree270 = 2,
        // Y axis titles: Right (left axis) reads upward into the axis area, Left (right axis) downward.
        Right = Degree270,
        Left = Degree90,
    }

    /// <summary>
    /// Toolbar modes. The explicit numbers keep each mode's integer value stable if members are
    /// reordered.
    /// </summary>
    public enum ToolbarType
    {
        Point = 0,
        Hand = 1,
        ZoomIn = 2,
        Delete = 3,
        Tag = 4,
        Analyze = 5,
    }
}
