using System;
using System.Drawing;
using System.Windows.Forms;
using com.bridara.common;
using com.bridara.scsdk;
using SharpCommonFramework;

namespace com.bridara.scapp
{
    /// <summary>
    /// Sensor setup of one channel: one range choice per unit of the sensor. Apply sends every
    /// changed range to the SDK.
    /// </summary>
    public class SensorSetupForm : Form
    {
        private static readonly int[] UNIT_IDS = { R.String.sensor_setup_sensor_unit_1, R.String.sensor_setup_sensor_unit_2, R.String.sensor_setup_sensor_unit_3, R.String.sensor_setup_sensor_unit_4 };

        private readonly SMBLSDK mSDK;
        private readonly int mChannel;
        private readonly SensorDInfo mSensorInfo;
        private readonly ComboBox[] mRangeBoxes;

        public SensorSetupForm(SMBLSDK sdk, int channel, SensorDInfo sensorInfo)
        {
            mSDK = sdk;
            mChannel = channel;
            mSensorInfo = sensorInfo;

            Text = StringRes.GetString(R.String.sensor_setup_title) + " - " + sensorInfo.getName();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            TableLayoutPanel table = new TableLayoutPanel() { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            Label title = new Label() { Text = StringRes.GetString(R.String.sensor_setup_sensor_unit_title), AutoSize = true };
            table.Controls.Add(title);
            table.SetColumnSpan(title, 2);

            int unitCount = sensorInfo.getUnitCount();
            mRangeBoxes = new ComboBox[unitCount];
            for (int u = 0; u < unitCount; u++)
            {
                SensorUnitDInfo unit = sensorInfo.getUnit(u);
                string unitTitle = (u < UNIT_IDS.Length ? StringRes.GetString(UNIT_IDS[u]) : "Unit " + (u + 1)) + " (" + unit.unit_abbreviation + ")";
                ComboBox box = new ComboBox() { Name = "combo_range" + u, DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
                foreach (UnitRange range in unit.Ranges) box.Items.Add(range);
                if (unit.SelectedRangeIndex < box.Items.Count) box.SelectedIndex = unit.SelectedRangeIndex;
                box.Enabled = sensorInfo.canRangeChange();
                mRangeBoxes[u] = box;
                table.Controls.Add(new Label() { Text = unitTitle, AutoSize = true, Anchor = AnchorStyles.Left });
                table.Controls.Add(box);
            }

            Button applyButton = new Button() { Name = "button_apply", Text = StringRes.GetString(R.String.button_text_apply) };
            Button cancelButton = new Button() { Name = "button_cancel", Text = StringRes.GetString(R.String.button_text_cancel), DialogResult = DialogResult.Cancel };
            applyButton.Click += button_apply_Click;
            table.Controls.Add(applyButton);
            table.Controls.Add(cancelButton);
            AcceptButton = applyButton;
            CancelButton = cancelButton;
            Controls.Add(table);
        }

        private void button_apply_Click(object sender, EventArgs e)
        {
            for (int u = 0; u < mRangeBoxes.Length; u++)
            {
                int rangeIndex = mRangeBoxes[u].SelectedIndex;
                if (0 <= rangeIndex && rangeIndex != mSensorInfo.getUnit(u).SelectedRangeIndex)
                {
                    if (!mSDK.sensorControl_ChangeRange(mChannel, u, rangeIndex))
                    {
                        Log.e("SensorSetupForm", "range change failed: channel " + mChannel + ", unit " + u);
                    }
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
