using System;
using System.Drawing;
using System.Windows.Forms;
using SharpCommonFramework;

namespace com.bridara.scapp
{
    /// <summary>
    /// Choice of an interface's built-in sensors. Item i checked sets bit i of the flag that
    /// SensorSelectFlag hands to special command 4096 (inner sensor select).
    /// </summary>
    public class InnerSensorSelectForm : Form
    {
        private CheckedListBox list_sensor;

        protected InnerSensorSelectForm(int[] itemIds, string[] itemTexts)
        {
            Text = T(R.String.sensor_box_inner_sensor_form_title, "Built-in Sensors");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(300, 280);

            list_sensor = new CheckedListBox() { Name = "list_sensor", Dock = DockStyle.Fill, CheckOnClick = true };
            for (int i = 0; i < itemIds.Length; i++) list_sensor.Items.Add(T(itemIds[i], itemTexts[i]));

            FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button cancelButton = new Button() { Name = "button_cancel", Text = T(R.String.button_text_cancel, "Cancel"), DialogResult = DialogResult.Cancel };
            Button okButton = new Button() { Name = "button_ok", Text = T(R.String.button_text_ok, "OK"), DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            Controls.Add(list_sensor);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private static string T(int id, string text)
        {
            string s = StringRes.isInitialized() ? StringRes.GetString(id) : null;
            return s ?? text;
        }

        public object[] SensorSelectFlag
        {
            get
            {
                int flag = 0;
                foreach (int index in list_sensor.CheckedIndices) flag |= (1 << index);
                return new object[] { flag };
            }
        }
    }
}
