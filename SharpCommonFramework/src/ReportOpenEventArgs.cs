/*
 * Event arguments carrying a report path, fixed at construction and exposed read-only through
 * Path.
 */
using System;

namespace SharpCommonFramework
{
    public class ReportOpenEventArgs : EventArgs
    {
        readonly private string mReportPath;

        public ReportOpenEventArgs(string reportPath)
        {
            mReportPath = reportPath;
        }

        public string Path
        {
            get { return mReportPath; }
        }
    }
}
