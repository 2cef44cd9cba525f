namespace com.bridara.scapp.chart
{
    /// <summary>A point in axis values (not pixels).</summary>
    public struct PointD
    {
        public double X;
        public double Y;

        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
