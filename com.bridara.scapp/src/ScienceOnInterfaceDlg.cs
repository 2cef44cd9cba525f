using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using com.bridara.common;
using com.bridara.scapp.model;
using SharpCommonFramework;

namespace com.bridara.scapp
{
    /// <summary>
    /// Sends one chart's data to a Science On display over a Bluetooth serial port (a paired
    /// device shows up as a serial port). The data goes as text lines: the chart title, then per
    /// table a header of series titles and one comma-separated row per sample.
    /// </summary>
    public class ScienceOnInterfaceDlg : Form
    {
        private const int BAUD_RATE = 115200;

        private readonly ExperimentView mView;
        private ListBox list_port;
        private Label label_state;

        public ScienceOnInterfaceDlg(ExperimentView view)
        {
            mView = view;

            Text = "Science On";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(300, 260);

            label_state = new Label() { Name = "label_state", Dock = DockStyle.Top, Height = 24, Text = StringRes.GetString(R.String.bluetooth_searching) };
            list_port = new ListBox() { Name = "list_port", Dock = DockStyle.Fill };
            FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button exitButton = new Button() { Name = "button_exit", Text = StringRes.GetString(R.String.button_text_exit), DialogResult = DialogResult.Cancel };
            Button sendButton = new Button() { Name = "button_send", Text = StringRes.GetString(R.String.button_text_connect) };
            sendButton.Click += button_send_Click;
            buttons.Controls.Add(exitButton);
            buttons.Controls.Add(sendButton);
            Controls.Add(list_port);
            Controls.Add(label_state);
            Controls.Add(buttons);
            CancelButton = exitButton;

            Load += (s, e) =>
            {
                list_port.Items.AddRange(SerialPort.GetPortNames());
                label_state.Text = StringRes.GetString(R.String.bluetooth_search_complete);
            };
        }

        private void button_send_Click(object sender, EventArgs e)
        {
            string portName = list_port.SelectedItem as string;
            if (null == portName || null == mView) return;
            try
            {
                using (SerialPort port = new SerialPort(portName, BAUD_RATE) { WriteTimeout = 3000, NewLine = "\r\n" })
                {
                    port.Open();
                    foreach (string line in toLines(mView)) port.WriteLine(line);
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.e("ScienceOnInterfaceDlg", ex.ToString());
                label_state.Text = ex.Message;
            }
        }

        private static List<string> toLines(ExperimentView view)
        {
            List<string> lines = new List<string>();
            lines.Add(view.mTitle ?? string.Empty);
            foreach (ChartDataTable table in view.mTables)
            {
                List<AbstractSeriesData> columns = new List<AbstractSeriesData>();
                columns.Add(table.mXData.Data);
                foreach (ChartData y in table.mYDatas) columns.Add(y.Data);

                StringBuilder header = new StringBuilder();
                int rows = int.MaxValue;
                foreach (AbstractSeriesData column in columns)
                {
                    if (0 < header.Length) header.Append(',');
                    header.Append(column.getTitle());
                    rows = Math.Min(rows, column.getCount());
                }
                lines.Add(header.ToString());

                for (int i = 0; i < rows; i++)
                {
                    StringBuilder row = new StringBuilder();
                    foreach (AbstractSeriesData column in columns)
                    {
                        if (0 < row.Length) row.Append(',');
                        row.Append(column.get(i).ToString(CultureInfo.InvariantCulture));
                    }
                    lines.Add(row.ToString());
                }
            }
            return lines;
        }
    }
}
