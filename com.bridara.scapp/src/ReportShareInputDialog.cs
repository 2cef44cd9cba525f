using System;
using System.Drawing;
using System.Windows.Forms;
using SharpCommonFramework;

namespace com.bridara.scapp
{
    /// <summary>
    /// Asks where a report is shared to: the server ID (or the receiver's IP address) and the
    /// client ID the receiver lists it under.
    /// </summary>
    public class ReportShareInputDialog : Form
    {
        private TextBox text_server, text_client;

        public string ServerID { get { return text_server.Text.Trim(); } }
        public string ClientID { get { return text_client.Text.Trim(); } }

        public ReportShareInputDialog(string title, string serverId, string clientId)
        {
            Text = title ?? string.Empty;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            TableLayoutPanel table = new TableLayoutPanel() { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            text_server = new TextBox() { Name = "text_server", Width = 200, Text = serverId ?? string.Empty };
            text_client = new TextBox() { Name = "text_client", Width = 200, Text = clientId ?? string.Empty };
            table.Controls.Add(new Label() { Text = StringRes.GetString(ResourceIds.String.report_share_server_id), AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(text_server);
            table.Controls.Add(new Label() { Text = StringRes.GetString(ResourceIds.String.report_share_client_id), AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(text_client);

            Button okButton = new Button() { Name = "button_ok", Text = StringRes.GetString(R.String.button_text_ok), DialogResult = DialogResult.OK };
            Button cancelButton = new Button() { Name = "button_cancel", Text = StringRes.GetString(R.String.button_text_cancel), DialogResult = DialogResult.Cancel };
            table.Controls.Add(okButton);
            table.Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Controls.Add(table);
        }

    }
}
