/*
 * Callback signature taking a sender and a ChartDataRangeDeleteEventArgs.
 */
namespace com.bridara.scapp.chart
{
    public delegate void ChartDataRangeDeleteEventHandler(object sender, ChartDataRangeDeleteEventArgs e);
}
