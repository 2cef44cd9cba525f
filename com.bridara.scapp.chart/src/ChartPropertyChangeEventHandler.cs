/*
 * Callback signature taking a sender and a ChartPropertyChangeEventArgs.
 */
namespace com.bridara.scapp.chart
{
    public delegate void ChartPropertyChangeEventHandler(object sender, ChartPropertyChangeEventArgs e);

}
