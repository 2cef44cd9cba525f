namespace com.bridara.scapp.chart
{
    /// <summary>
    /// Chart의 데이터가 변경되면 호출된다.
    /// </summary>
    public delegate void ChartDataChangeEventHandler(object sender, ChartDataChangeEventArgs e);
}
