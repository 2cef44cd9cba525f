/*
 * Callback signature taking a sender and a ChartScienceEventArgs.
 */
namespace com.bridara.scapp.chart
{
    public delegate void ChartScienceOnHandler(object sender, ChartScienceEventArgs e);
}
