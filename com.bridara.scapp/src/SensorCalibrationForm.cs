using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using com.bridara.common;
using com.bridara.scsdk;
using SharpCommonFramework;

namespace com.bridara.scapp
{
    /// <summary>
    /// User calibration of one channel: for each calibration point the user puts the sensor in
    /// the reference, types its value and stores the point; factory reset drops the user points.
    /// </summary>
    public class SensorCalibrationForm : Form, DataListener
    {
        private const int MAX_POINTS = 3;
        private static readonly int[] POINT_IDS = { R.String.sensor_calibration_point_1, R.String.sensor_calibration_point_2, R.String.sensor_calibration_point_3 };

        private readonly SMBLSDK mSDK;
        private readonly int mChannel;
        private readonly bool mShowAbsValue;

        private Label label_value;

        public SensorCalibrationForm(SMBLSDK sdk, int channel, SensorDInfo sensorInfo, bool showAbsValue)
        {
            mSDK = sdk;
            mChannel = channel;
            mShowAbsValue = showAbsValue;

            Text = StringRes.GetString(R.String.sensor_calibration_formtitle);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            TableLayoutPanel table = new TableLayoutPanel() { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            table.Controls.Add(new Label() { Text = StringRes.GetString(R.String.sensor_calibration_sensor_name), AutoSize = true });
            table.Controls.Add(new Label() { Text = sensorInfo.getName(), AutoSize = true });
            table.Controls.Add(new Label() { Text = StringRes.GetString(R.String.sensor_calibration_current_value), AutoSize = true });
            label_value = new Label() { Name = "label_value", AutoSize = true };
            table.Controls.Add(label_value);
            Label subtitle = new Label() { Text = StringRes.GetString(R.String.sensor_calibration_subtitle), AutoSize = true };
            table.Controls.Add(subtitle);
            table.SetColumnSpan(subtitle, 2);

            // The suggested reference values; a sensor without a table gets two empty points.
            double[] points = null;
            try { points = sensorInfo.getCalibrationPointValues(); }
            catch (NotImplementedException) { }
            int count = (null == points || 0 == points.Length) ? 2 : Math.Min(MAX_POINTS, points.Length);

            for (int i = 0; i < count; i++)
            {
                int pointIndex = i;
                TextBox valueBox = new TextBox() { Name = "text_point" + i, Text = (null != points && i < points.Length) ? points[i].ToString(CultureInfo.CurrentCulture) : string.Empty };
                Button pointButton = new Button() { Name = "button_point" + i, Text = StringRes.GetString(POINT_IDS[i]), AutoSize = true };
                pointButton.Click += (s, e) => setPoint(pointIndex, valueBox.Text);
                table.Controls.Add(valueBox);
                table.Controls.Add(pointButton);
            }

            table.Controls.Add(new Label() { Text = StringRes.GetString(R.String.sensor_calibration_factory_reset), AutoSize = true });
            Button resetButton = new Button() { Name = "button_factory_reset", Text = StringRes.GetString(R.String.sensor_calibration_button_factory_reset), AutoSize = true };
            resetButton.Click += button_factory_reset_Click;
            table.Controls.Add(resetButton);

            Button exitButton = new Button() { Name = "button_exit", Text = StringRes.GetString(R.String.button_text_exit), DialogResult = DialogResult.Cancel };
            table.Controls.Add(new Label());
            table.Controls.Add(exitButton);
            CancelButton = exitButton;
            Controls.Add(table);

            Load += (s, e) => mSDK.addDataListener(this);
            FormClosed += (s, e) => mSDK.removeDataListener(this);
        }

        private void setPoint(int pointIndex, string valueText)
        {
            float value;
            bool ok = float.TryParse(valueText, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
                      && mSDK.sensorControl_SetCalibration(mChannel, pointIndex, value);
            if (ok)
                Toast.makeText(StringRes.GetString(R.String.sensor_calibration_toast_calibration_success), 3000, Toast.MsgType.SUCCESS).show();
            else
                Toast.makeText(StringRes.GetString(R.String.sensor_calibration_toast_calibration_fail), 3000, Toast.MsgType.ERROR).show();
        }

        private void button_factory_reset_Click(object sender, EventArgs e)
        {
            if (mSDK.sensorControl_ResetCalibration(mChannel))
                Toast.makeText(StringRes.GetString(R.String.sensor_calibration_toast_factory_reset_success), 3000, Toast.MsgType.SUCCESS).show();
            else
                Toast.makeText(StringRes.GetString(R.String.sensor_calibration_toast_factory_reset_fail), 3000, Toast.MsgType.ERROR).show();
        }

        public void onReadSnapshotValue(SensorDInfo[] retSensorValues)
        {
            SensorDInfo info = (null != retSensorValues && mChannel < retSensorValues.Length) ? retSensorValues[mChannel] : null;
            if (null == info || 0 == info.dataCount() || IsDisposed || !IsHandleCreated) return;
            string text = info.formatData(info.dataCount() - 1, true, mShowAbsValue);
            try { BeginInvoke(new MethodInvoker(() => label_value.Text = text)); }
            catch (InvalidOperationException) { } // closed meanwhile
        }

        public void onReadMeasureValue(SensorDInfo[] retSensorValues) { }

        public void onBankDataReceived(BankInfo bank, SensorDInfo[] retSensorValues) { }
    }
}
