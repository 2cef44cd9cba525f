/*
 * Callback signature taking a sender and a ChartDataDeleteEventArgs.
 */
namespace com.bridara.scapp.chart
{
    public delegate void ChartDataDeleteEventHandler(object sender, ChartDataDeleteEventArgs e);
}
