using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using com.bridara.scsdk;
using SharpCommonFramework;

namespace com.bridara.scapp
{
    /// <summary>
    /// The recordings stored in a PRO interface's memory banks. Import asks the SDK for one bank's
    /// data (MainForm receives it as STORED_DATA_RECEIVED) and closes once it has arrived; delete
    /// and delete-all clear banks and reload the list.
    /// </summary>
    public class ProStoredDataImportForm : Form, DeviceStateListener, DataListener
    {
        private readonly SMBLSDK mSDK;

        private ProStoredDataListBox list_bank;
        private Button button_import, button_delete, button_deleteAll, button_exit;

        public ProStoredDataImportForm(SMBLSDK sdk)
        {
            mSDK = sdk;

            Text = StringRes.GetString(R.String.pro_stored_data_import_form_title);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(420, 400);

            list_bank = new ProStoredDataListBox() { Name = "list_bank", Dock = DockStyle.Fill };
            // FontDetail first: the item height is computed from it.
            list_bank.FontDetail = new Font(Font.FontFamily, 8.25f);
            list_bank.initText();

            FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            button_exit = new Button() { Name = "button_exit", Text = StringRes.GetString(R.String.button_text_exit), DialogResult = DialogResult.Cancel };
            button_deleteAll = new Button() { Name = "button_deleteAll", Text = StringRes.GetString(R.String.pro_stored_data_import_delete_all), AutoSize = true };
            button_delete = new Button() { Name = "button_delete", Text = StringRes.GetString(R.String.pro_stored_data_import_delete), AutoSize = true };
            button_import = new Button() { Name = "button_import", Text = StringRes.GetString(R.String.pro_stored_data_import_import), AutoSize = true };
            buttons.Controls.AddRange(new Control[] { button_exit, button_deleteAll, button_delete, button_import });
            Controls.Add(list_bank);
            Controls.Add(buttons);
            CancelButton = button_exit;

            button_import.Click += button_import_Click;
            button_delete.Click += button_delete_Click;
            button_deleteAll.Click += (s, e) => send(SCSDKLib.COMMAND_DELETE_BANK_ALL, null);

            Load += (s, e) =>
            {
                mSDK.addDeviceStateListener(this);
                mSDK.addDataListener(this);
                send(SCSDKLib.COMMAND_GET_BANK_LIST, null);
            };
            FormClosed += (s, e) =>
            {
                mSDK.removeDeviceStateListener(this);
                mSDK.removeDataListener(this);
            };
        }

        private void send(int cmd, object[] param)
        {
            setBusy(mSDK.doSpecialCommand(cmd, param));
        }

        private void setBusy(bool busy)
        {
            button_import.Enabled = button_delete.Enabled = button_deleteAll.Enabled = !busy;
        }

        private void button_import_Click(object sender, EventArgs e)
        {
            ProStoredDataListBox.ListBoxItem item = list_bank.SelectedItem as ProStoredDataListBox.ListBoxItem;
            if (null != item) send(SCSDKLib.COMMAND_GET_BANK_DATA, new object[] { item.Id });
        }

        private void button_delete_Click(object sender, EventArgs e)
        {
            ProStoredDataListBox.ListBoxItem item = list_bank.SelectedItem as ProStoredDataListBox.ListBoxItem;
            if (null != item) send(SCSDKLib.COMMAND_DELETE_BANK, new object[] { item.Id });
        }

        private void runOnUi(MethodInvoker action)
        {
            if (IsDisposed || !IsHandleCreated) return;
            try { BeginInvoke(action); }
            catch (InvalidOperationException) { } // closed meanwhile
        }

        public void onBankInfoReceived(bool success, BankInfo[] bankInfos)
        {
            runOnUi(() =>
            {
                list_bank.ClearAllItem();
                if (success && null != bankInfos)
                {
                    for (int i = 0; i < bankInfos.Length; i++)
                    {
                        BankInfo bank = bankInfos[i];
                        if (null == bank || 0 == bank.SensorCount) continue;
                        list_bank.Items.Add(new ProStoredDataListBox.ListBoxItem(i, bank.getSensorNames(),
                            bank.IntervalSec.ToString(CultureInfo.CurrentCulture) + " s",
                            bank.DataCount.ToString(CultureInfo.CurrentCulture),
                            TimeSpan.FromSeconds(bank.IntervalSec * bank.DataCount).ToString()));
                    }
                }
                setBusy(false);
            });
        }

        public void onBankDeleted(bool success, int bankIndex)
        {
            runOnUi(() => send(SCSDKLib.COMMAND_GET_BANK_LIST, null));
        }

        public void onBankDataReceived(BankInfo bank, SensorDInfo[] retSensorValues)
        {
            runOnUi(() =>
            {
                DialogResult = DialogResult.OK;
                Close();
            });
        }

        public void onReadSnapshotValue(SensorDInfo[] retSensorValues) { }
        public void onReadMeasureValue(SensorDInfo[] retSensorValues) { }
        public void onDeviceUpdateStart() { }
        public void onDeviceUpdateProgress(int sendCount, int successCount, int errorCount) { }
        public void onDeviceUpdateResult(bool success, int reason) { }
        public void onDeviceMeasureStopped(int reason) { }
        public void onDeviceDisconnected(int reason) { runOnUi(Close); }
        public void onDetectNewSensor() { }
        public void onSensorChanged(SensorDInfo[] sensorInfos) { }
        public void onBatteryStateChanged(BatteryState state, int remains) { }
    }
}
