using System;
using System.Drawing;
using System.Windows.Forms;
using SharpCommonFramework;

namespace com.bridara.scapp
{
    /// <summary>
    /// Choice of the Smart Cart's built-in sensors. Item i checked sets bit i of the flag that
    /// SensorSelectFlag hands to special command 4096 (inner sensor select).
    /// </summary>
    public class SmartCartInnerSensorSelectForm : Form
    {
        private static readonly int[] ITEM_IDS = {
            R.String.smartcart_inner_sensor_distance_speed,
            R.String.smartcart_inner_sensor_force_10,
            R.String.smartcart_inner_sensor_triacc,
            R.String.smartcart_inner_sensor_angular_velocity,
            R.String.smartcart_inner_sensor_force_100
        };
        private static readonly string[] ITEM_TEXTS = { "Distance / speed", "Force (10 N)", "3-axis acceleration", "Angular velocity", "Force (100 N)" };

        private CheckedListBox list_sensor;

        public SmartCartInnerSensorSelectForm()
        {
            Text = T(R.String.sensor_box_inner_sensor_form_title, "Built-in Sensors");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(300, 280);

            list_sensor = new CheckedListBox() { Name = "list_sensor", Dock = DockStyle.Fill, CheckOnClick = true };
            for (int i = 0; i < ITEM_IDS.Length; i++) list_sensor.Items.Add(T(ITEM_IDS[i], ITEM_TEXTS[i]));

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
