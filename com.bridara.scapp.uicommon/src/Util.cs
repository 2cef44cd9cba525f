using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;

namespace com.bridara.scapp.uicommon
{
    /// <summary>
    /// UI 에 사용하던 Util 함수
    /// Util 이라는 name 은 다른곳에도 쓰일수 있으니 UICommon 에서 쓰는 것들만 옮기자.
    /// </summary>
    public class Util
    {
        #region Control drag

        /// <summary>
        /// SendMessage and ReleaseCapture with WM_NCLBUTTONDOWN and HT_CAPTION are used together to
        /// drag a window by a control.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, // handle to destination window
            int Msg,    // message
            int wParam, // first message parameter
            int lParam  // second message parameter
        );

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        #endregion

        /// <summary>
        /// ControlCoord 에서 FormCoord 로 마우스 좌표 변경.
        /// </summary>
        /// <param name="control">해당 컨트롤</param>
        /// <param name="p">this.PointToClient(Cursor.Position)</param>
        /// <param name="form">해당 폼</param>
        /// <returns>본 좌표계의 변경된 좌표</returns>
        public static Point controlClientPoint_To_FormClientPoint(Control control, Point p, Form form)
        {
            // 컨트롤 Client 좌표 -> Screen 좌표.
            Point p1 = control.PointToScreen(p);
            // 폼 Client 좌표 -> Screen 좌표.
            Point p2 = form.PointToScreen(Point.Empty);

            // Example: control point (10,5) at screen (110,205) with form client origin at
            // (100,200) gives (10,5) in the form.
            return new Point(p1.X - p2.X, p1.Y - p2.Y);
        }

        /// <summary>
        /// Copies the attribute value of 'sourceControl' control to the 'targetControl'.
        /// </summary>
        /// <param name="sourceControl">Source control</param>
        /// <param name="targetControl">Target control</param>
        /// <param name="propertiesList">Names of properties that should be copied</param>
        public static void copyControlProperties(Control sourceControl, Control targetControl, string[] propertiesList)
        {
            object obj;
            PropertyInfo info;
            MethodInfo method;

            // Both controls must have exactly the same runtime type, not just share a base type.
            if (sourceControl.GetType() != targetControl.GetType())
            {
                throw new Exception("Incorrect control types");
            }
            Type type = sourceControl.GetType();

            foreach (string pName in propertiesList)
            {
                // Unknown names and read-only properties are skipped without error.
                info = type.GetProperty(pName);
                if (null != info)
                {
                    obj = info.GetValue(sourceControl, null);
                    method = info.GetSetMethod();
                    if (method != null)
                    {
                        info.SetValue(targetControl, obj, null);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the attribute value of 'sourceControl' control to the 'targetControl'.
        /// </summary>
        /// <param name="sourceControl">Source control</param>
        /// <param name="targetControl">Target control</param>
        public static void copyControlProperties(Control sourceControl, Control targetControl)
        {
            if (sourceControl.GetType() != targetControl.GetType())
            {
                throw new Exception("Incorrect control types");
            }

            object obj;
            MethodInfo method;
            // Copies every public readable property with a public setter, Parent and Name
            // included, so the target may be moved into the source's parent; indexed properties
            // throw here.
            foreach (PropertyInfo info in sourceControl.GetType().GetProperties())
            {
                obj = info.GetValue(sourceControl, null);
                method = info.GetSetMethod();
                if (method != null)
                {
                    info.SetValue(targetControl, obj, null);
                }
            }
        }

        #region misc
        /// <summary>
        /// Sets preferred width for dropdown list
        /// so it is big enough to display all items correctly.
        /// </summary>
        /// <param name="myCombo">Control which contains items and will be resized</param>
        public static void PreferredDropDownWidth(ComboBox myCombo)
        {
            int width = 0;
            int temp = 0;

            Label label1 = new Label();
            label1.Font = myCombo.Font;

            foreach (object obj in myCombo.Items)
            {
                label1.Text = obj.ToString();
                // A temporary label with the combo's font measures each item's text.
                temp = label1.PreferredWidth;

                if (temp > width)
                {
                    width = temp;
                }
            }
            label1.Dispose();
            // 20 pixels are added, and the combo itself is widened as well as its dropdown.
            width = width + 20;
            myCombo.Width = myCombo.DropDownWidth = width;
        }
        #endregion
    }
}
