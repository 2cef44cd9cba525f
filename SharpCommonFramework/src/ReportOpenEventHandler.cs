/*
 * Delegate type for report-open event handlers, receiving the sender and a ReportOpenEventArgs.
 */
namespace SharpCommonFramework
{
    public delegate void ReportOpenEventHandler(object sender, ReportOpenEventArgs e);
}
