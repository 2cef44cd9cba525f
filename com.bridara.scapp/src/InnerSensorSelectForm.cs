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

        protected InnerSensorSelectForm(int[] itemIds)
        {
            Text = StringRes.GetString(R.String.sensor_box_inner_sensor_form_title);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(300, 280);

            list_sensor = new CheckedListBox() { Name = "list_sensor", Dock = DockStyle.Fill, CheckOnClick = true };
            for (int i = 0; i < itemIds.Length; i++) list_sensor.Items.Add(StringRes.GetString(itemIds[i]));

            FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button cancelButton = new Button() { Name = "button_cancel", Text = StringRes.GetString(R.String.button_text_cancel), DialogResult = DialogResult.Cancel };
            Button okButton = new Button() { Name = "button_ok", Text = StringRes.GetString(R.String.button_text_ok), DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            Controls.Add(list_sensor);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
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
