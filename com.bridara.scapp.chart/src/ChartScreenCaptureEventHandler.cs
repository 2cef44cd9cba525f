/*
 * Callback signature taking a sender and a ChartScreenCaptureEventArgs.
 */
namespace com.bridara.scapp.chart
{
    public delegate void ChartScreenCaptureEventHandler(object sender, ChartScreenCaptureEventArgs e);
}
