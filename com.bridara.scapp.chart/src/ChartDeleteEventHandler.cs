namespace com.bridara.scapp.chart
{
    /// <summary>
    /// 차트가 삭제되면 날아온다
    /// </summary>
    public delegate void ChartDeleteEventHandler(object sender, ChartDeleteEventArgs e);
}
