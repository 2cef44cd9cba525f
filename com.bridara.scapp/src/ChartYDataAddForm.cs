using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using com.bridara.scapp.model;
using SharpCommonFramework;

namespace com.bridara.scapp
{
    /// <summary>
    /// Choice of the series of a dragged chart to add to a line, bar or FFT chart. SelectedItems
    /// holds the chart data ids checked when OK was pressed.
    /// </summary>
    public class ChartYDataAddForm : Form
    {
        public List<int> SelectedItems = new List<int>();

        private CheckedListBox list_data;
        private readonly List<KeyValuePair<int, string>> mItems;

        public ChartYDataAddForm(ExperimentView srcView, ExperimentView dstView)
        {
            mItems = srcView.getAddableChartDataIDList(dstView);

            Text = StringRes.GetString(R.String.chart_y_add_form_title);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(320, 300);

            Label title = new Label() { Text = StringRes.GetString(R.String.chart_y_add_form_label_title), Dock = DockStyle.Top, Height = 24 };
            list_data = new CheckedListBox() { Name = "list_data", Dock = DockStyle.Fill, CheckOnClick = true };
            foreach (KeyValuePair<int, string> item in mItems) list_data.Items.Add(item.Value);

            FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button cancelButton = new Button() { Name = "button_cancel", Text = StringRes.GetString(R.String.button_text_cancel), DialogResult = DialogResult.Cancel };
            Button applyButton = new Button() { Name = "button_apply", Text = StringRes.GetString(R.String.button_text_apply) };
            applyButton.Click += button_apply_Click;
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(applyButton);
            Controls.Add(list_data);
            Controls.Add(title);
            Controls.Add(buttons);
            CancelButton = cancelButton;
        }

        private void button_apply_Click(object sender, EventArgs e)
        {
            SelectedItems.Clear();
            foreach (int index in list_data.CheckedIndices) SelectedItems.Add(mItems[index].Key);
            DialogResult = (0 < SelectedItems.Count) ? DialogResult.OK : DialogResult.Cancel;
            Close();
        }
    }
}
