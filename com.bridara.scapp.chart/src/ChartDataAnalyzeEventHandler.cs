/*
 * Callback signature taking a sender and a ChartDataAnalyzeEventArgs.
 */
namespace com.bridara.scapp.chart
{
    public delegate void ChartDataAnalyzeEventHandler(object sender, ChartDataAnalyzeEventArgs e);
}
