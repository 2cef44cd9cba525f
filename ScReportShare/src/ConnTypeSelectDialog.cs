using System;
using System.Drawing;
using System.Windows.Forms;

namespace ScReportShare
{
    /// <summary>Asks whether reports come through the share server (Internet) or straight over the local network.</summary>
    public class ConnTypeSelectDialog : Form
    {
        private RadioButton radio_internet;
        private RadioButton radio_lan;
        private Button button_start;

        public bool isExternal { get { return radio_internet.Checked; } }

        public ConnTypeSelectDialog()
        {
            radio_internet = new RadioButton { Text = "Internet", Checked = true, AutoSize = true, Location = new Point(20, 20) };
            radio_lan = new RadioButton { Text = "Local network", AutoSize = true, Location = new Point(20, 50) };
            button_start = new Button { Text = "Start", DialogResult = DialogResult.OK, Location = new Point(20, 85), Size = new Size(120, 30) };
            Controls.AddRange(new Control[] { radio_internet, radio_lan, button_start });
            AcceptButton = button_start;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(260, 130);
            Text = "Report Share";
            if (StringRes.isInitialized())
            {
                Text = StringRes.get(ResourceIds.String.select_dialog_title);
                radio_internet.Text = StringRes.get(ResourceIds.String.select_dialog_internet);
                radio_lan.Text = StringRes.get(ResourceIds.String.select_dialog_lan);
                button_start.Text = StringRes.get(ResourceIds.String.select_dialog_button_start);
            }
        }
    }
}
