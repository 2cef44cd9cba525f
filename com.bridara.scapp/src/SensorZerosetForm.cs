using System;
using System.Drawing;
using System.Windows.Forms;
using com.bridara.scsdk;
using SharpCommonFramework;

namespace com.bridara.scapp
{
    /// <summary>
    /// Zero set of one channel: shows the sensor's current value and sets it as zero, or resets
    /// the zero point, through the SDK.
    /// </summary>
    public class SensorZerosetForm : Form, DataListener
    {
        private readonly SMBLSDK mSDK;
        private readonly int mChannel;
        private readonly bool mShowAbsValue;

        private Label label_value;
        private Button button_zero, button_reset, button_exit;

        public SensorZerosetForm(SMBLSDK sdk, int channel, SensorDInfo sensorInfo, bool showAbsValue)
        {
            mSDK = sdk;
            mChannel = channel;
            mShowAbsValue = showAbsValue;

            Text = StringRes.GetString(R.String.sensor_zeroset_title) + " - " + sensorInfo.getName();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(340, 120);

            label_value = new Label() { Name = "label_value", Dock = DockStyle.Top, Height = 60, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Font.FontFamily, 16f) };
            FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            button_exit = new Button() { Name = "button_exit", Text = StringRes.GetString(R.String.button_text_exit), DialogResult = DialogResult.Cancel };
            button_reset = new Button() { Name = "button_reset", Text = StringRes.GetString(R.String.button_text_reset) };
            button_zero = new Button() { Name = "button_zero", Text = StringRes.GetString(R.String.button_text_set_zero) };
            buttons.Controls.AddRange(new Control[] { button_exit, button_reset, button_zero });
            Controls.Add(label_value);
            Controls.Add(buttons);
            CancelButton = button_exit;

            button_zero.Click += (s, e) => mSDK.sensorControl_ZeroSet(mChannel, true);
            button_reset.Click += (s, e) => mSDK.sensorControl_ZeroSet(mChannel, false);

            // Live value from the snapshots while the dialog is open.
            Load += (s, e) => mSDK.addDataListener(this);
            FormClosed += (s, e) => mSDK.removeDataListener(this);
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
