using System.Drawing;
using System.Windows.Forms;
using com.bridara.scapp.uicommon;

namespace com.bridara.scapp.chart
{
    /// <summary>Shows an analysis result: its name, its general formula and the detailed numbers.</summary>
    public class AnalyzeDetailResultDialog : Form
    {
        public AnalyzeDetailResultDialog(string formularName, SimpleFormular defaultFormular, string detailResult)
        {
            Text = formularName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 330);

            Label label_name = new Label { Name = "label_name", Text = formularName, Font = ChartSetting.DIALOG_FONT_SUB_TITLE_1, AutoSize = true, Location = new Point(12, 10) };
            Panel panel_formular = new Panel { Name = "panel_formular", Location = new Point(12, 40), Size = new Size(396, 40) };
            // statistics has no general formula
            if (defaultFormular != null)
                panel_formular.Paint += (s, e) => defaultFormular.draw(e.Graphics, new Point(0, 0));
            TextBox textBox_detail = new TextBox
            {
                Name = "textBox_detail", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical,
                Location = new Point(12, 86), Size = new Size(396, 196), Font = ChartSetting.DIALOG_FONT_CONTENT,
                Text = (detailResult ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n"),
            };
            Button button_ok = new Button { Name = "button_ok", Text = StringRes.get(R.String.button_text_ok), DialogResult = DialogResult.OK, Location = new Point(333, 292) };

            Controls.AddRange(new Control[] { label_name, panel_formular, textBox_detail, button_ok });
            AcceptButton = button_ok;
            CancelButton = button_ok;
        }
    }
}
