/*
 * A label that ignores mouse hit-testing: answering WM_NCHITTEST with HTTRANSPARENT lets Windows
 * pass mouse input to the window beneath it in the same thread, and all other messages are handled
 * normally.
 */
using System.Windows.Forms;

namespace com.bridara.scapp.uicommon
{
    public class MouseTransparentLabel : Label
    {
        private const int WM_NCHITTEST = 0x84;
        private const int HTTRANSPARENT = -1;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_NCHITTEST)
            {
                m.Result = (System.IntPtr)HTTRANSPARENT;
            }
            else
            {
                base.WndProc(ref m);
            }
        }
    }
}
