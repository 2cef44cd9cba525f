namespace com.bridara.scapp
{
    /// <summary>
    /// States of the main window: searching and connecting the first USB interface,
    /// disconnected, connected, measuring (timed or by events), closing.
    /// </summary>
    public enum AppState
    {
        FindingFirstUsbDevice,
        ConnectingFirstUsbDevice,
        Disconn,
        Conn,
        Run,
        EventRun,
        AppFinished
    }
}
