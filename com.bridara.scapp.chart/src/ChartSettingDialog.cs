using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using com.bridara.scapp.model;
using com.bridara.scapp.uicommon;

namespace com.bridara.scapp.chart
{
    /// <summary>
    /// Edits a view: title, description, legend and time display, the range of each axis (auto or
    /// custom) and each graph (shown, name, colour, line thickness and type). OK writes the changes
    /// into the view; the graphs marked for deletion are handed back in DeleteChartDatas.
    /// </summary>
    public class ChartSettingDialog : Form
    {
        private class AxisRow
        {
            public ChartAxis Axis;
            public CheckBox Custom;
            public TextBox Min;
            public TextBox Max;
        }

        private class GraphRow
        {
            public ChartData Data;
            public CheckBox Visible;
            public TextBox Name;
            public Button Color;
            public NumericUpDown Thickness;
            public ComboBox PointType;
            public CheckBox Delete;
        }

        private readonly ExperimentView mView;
        private readonly TextBox textBox_title;
        private readonly TextBox textBox_description;
        private readonly CheckBox checkBox_hideLegend;
        private readonly ComboBox comboBox_showTime;
        private readonly CheckBox checkBox_xAsDate;
        private readonly List<AxisRow> mAxisRows = new List<AxisRow>();
        private readonly List<GraphRow> mGraphRows = new List<GraphRow>();

        /// <summary>Ids (ChartData.mId) of the graphs to delete.</summary>
        public List<int> DeleteChartDatas { get; private set; }
        /// <summary>Every graph is to be deleted, so the whole chart goes.</summary>
        public bool NeedDeleteChart { get; private set; }

        public ChartSettingDialog(ExperimentView view)
        {
            mView = view;
            DeleteChartDatas = new List<int>();

            Text = StringRes.get(R.String.chart_setting_dialog_title);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            FlowLayoutPanel page = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false, Padding = new Padding(8) };
            Controls.Add(page);

            // basic
            page.Controls.Add(title(R.String.chart_setting_dialog_basic_title));
            textBox_title = new TextBox { Name = "textBox_title", Width = 300, Text = view.mTitle ?? string.Empty };
            page.Controls.Add(row(label(R.String.chart_setting_dialog_basic_chart_title), textBox_title));
            textBox_description = new TextBox { Name = "textBox_description", Width = 300, Text = view.mDescription ?? string.Empty };
            page.Controls.Add(row(label(R.String.chart_setting_dialog_basic_chart_description), textBox_description));
            checkBox_hideLegend = new CheckBox { Name = "checkBox_hideLegend", AutoSize = true, Text = StringRes.get(R.String.chart_setting_dialog_basic_hide_legend), Checked = view.mHideLegend };
            checkBox_xAsDate = new CheckBox { Name = "checkBox_xAsDate", AutoSize = true, Text = StringRes.get(R.String.chart_setting_dialog_x_axis_format), Checked = view.mDisplayXAxisAsDateTime };
            page.Controls.Add(row(checkBox_hideLegend, checkBox_xAsDate));
            // items in the order of ExperimentView.TimeDisplayOpt
            comboBox_showTime = new ComboBox { Name = "comboBox_showTime", DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
            comboBox_showTime.Items.AddRange(new object[] {
                StringRes.get(R.String.chart_setting_dialog_basic_show_time_opt_hide),
                StringRes.get(R.String.chart_setting_dialog_basic_show_time_opt_date_only),
                StringRes.get(R.String.chart_setting_dialog_basic_show_time_opt_date_time) });
            comboBox_showTime.SelectedIndex = (int)view.mTimeDisplayOpt;
            page.Controls.Add(row(label(R.String.chart_setting_dialog_basic_show_time), comboBox_showTime));

            if (!view.isEmpty())
            {
                // axes: X first, then the Y axes
                page.Controls.Add(title(R.String.chart_setting_dialog_axis_option_title));
                List<ChartAxis> axes = new List<ChartAxis> { view.mAxisSet.mXAxis };
                axes.AddRange(view.mAxisSet.mYAxies);
                for (int i = 0; i < axes.Count; i++)
                {
                    ChartAxis axis = axes[i];
                    bool custom = ChartAxis.RangeType.Custom == axis.mRangeType;
                    AxisRow r = new AxisRow
                    {
                        Axis = axis,
                        Custom = new CheckBox { Name = "checkBox_custom_" + i, AutoSize = true, Text = StringRes.get(R.String.chart_setting_dialog_axis_option_custom), Checked = custom },
                        Min = new TextBox { Name = "textBox_min_" + i, Width = 80, Text = axis.min(custom ? ChartAxis.RangeType.Custom : ChartAxis.RangeType.Auto).ToString("G10", CultureInfo.CurrentCulture) },
                        Max = new TextBox { Name = "textBox_max_" + i, Width = 80, Text = axis.max(custom ? ChartAxis.RangeType.Custom : ChartAxis.RangeType.Auto).ToString("G10", CultureInfo.CurrentCulture) },
                    };
                    r.Min.Enabled = r.Max.Enabled = custom;
                    r.Custom.CheckedChanged += (s, e) => r.Min.Enabled = r.Max.Enabled = r.Custom.Checked;
                    mAxisRows.Add(r);
                    Label name = new Label { AutoSize = false, Size = new Size(100, 20), Text = axis.getUnitText(), ForeColor = axis.mColor };
                    page.Controls.Add(row(name, r.Custom, label(R.String.chart_setting_dialog_axis_option_min_value), r.Min,
                        label(R.String.chart_setting_dialog_axis_option_max_value), r.Max));
                }

                // graphs
                page.Controls.Add(title(R.String.chart_setting_dialog_graph_option_title));
                int index = 0;
                foreach (ChartDataTable table in view.mTables)
                {
                    foreach (ChartData data in table.mYDatas)
                    {
                        GraphRow g = new GraphRow
                        {
                            Data = data,
                            Visible = new CheckBox { Name = "checkBox_visible_" + index, AutoSize = true, Checked = data.mVisible },
                            Name = new TextBox { Name = "textBox_name_" + index, Width = 150, Text = data.Data.getTitle() },
                            Color = new Button { Name = "button_color_" + index, Width = 40, BackColor = data.mSolidBrush.Color, FlatStyle = FlatStyle.Flat },
                            Thickness = new NumericUpDown { Name = "numeric_thickness_" + index, Width = 50, Minimum = 0, Maximum = 5, Value = Math.Max(0, Math.Min(5, data.mLineThickness)) },
                            PointType = new ComboBox { Name = "comboBox_pointType_" + index, DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 },
                            Delete = new CheckBox { Name = "checkBox_delete_" + index, AutoSize = true, Text = StringRes.get(R.String.button_text_delete) },
                        };
                        g.PointType.Items.AddRange(Array.ConvertAll((ChartData.PointType[])Enum.GetValues(typeof(ChartData.PointType)), t => (object)t));
                        g.PointType.SelectedItem = data.mPointType;
                        g.Color.Click += (s, e) =>
                        {
                            using (ColorDialog dlg = new ColorDialog { Color = g.Color.BackColor })
                                if (DialogResult.OK == dlg.ShowDialog(this))
                                    g.Color.BackColor = dlg.Color;
                        };
                        mGraphRows.Add(g);
                        page.Controls.Add(row(g.Visible, g.Name, label(R.String.chart_setting_dialog_graph_option_color), g.Color,
                            label(R.String.chart_setting_dialog_graph_option_line_thickness), g.Thickness,
                            label(R.String.chart_setting_dialog_graph_option_line_type), g.PointType, g.Delete));
                        index++;
                    }
                }
            }

            Button button_ok = new Button { Name = "button_ok", Text = StringRes.get(R.String.button_text_ok) };
            Button button_cancel = new Button { Name = "button_cancel", Text = StringRes.get(R.String.button_text_cancel), DialogResult = DialogResult.Cancel };
            button_ok.Click += button_ok_Click;
            page.Controls.Add(row(button_ok, button_cancel));
            AcceptButton = button_ok;
            CancelButton = button_cancel;
        }

        private static Label title(int id)
        {
            return new Label { AutoSize = true, Text = StringRes.get(id), Font = ChartSetting.DIALOG_FONT_SUB_TITLE_2, Margin = new Padding(0, 8, 0, 2) };
        }

        private static Label label(int id)
        {
            return new Label { AutoSize = true, Text = StringRes.get(id), Anchor = AnchorStyles.Left, Margin = new Padding(3, 6, 3, 3) };
        }

        private static FlowLayoutPanel row(params Control[] controls)
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(0) };
            panel.Controls.AddRange(controls);
            return panel;
        }

        private static bool parse(TextBox box, out double value)
        {
            return double.TryParse(box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
        }

        private void button_ok_Click(object sender, EventArgs e)
        {
            // check every custom range before anything changes
            foreach (AxisRow r in mAxisRows)
            {
                if (!r.Custom.Checked)
                    continue;
                double min, max;
                if (!parse(r.Min, out min))
                {
                    new InputDialog(Text, InputType.MESSAGE, StringRes.get(R.String.chart_setting_dialog_axis_option_min_value_error), InputDialogButtons.OKOnly).ShowDialog(this);
                    return;
                }
                if (!parse(r.Max, out max) || max <= min)
                {
                    new InputDialog(Text, InputType.MESSAGE, StringRes.get(R.String.chart_setting_dialog_axis_option_max_value_error), InputDialogButtons.OKOnly).ShowDialog(this);
                    return;
                }
            }

            List<int> deletes = new List<int>();
            foreach (GraphRow g in mGraphRows)
                if (g.Delete.Checked)
                    deletes.Add(g.Data.mId);
            bool deleteAll = 0 < deletes.Count && deletes.Count == mGraphRows.Count;
            if (0 < deletes.Count)
            {
                string message = StringRes.get(deleteAll ? R.String.chart_setting_dialog_graph_deletion_message_delete_all : R.String.chart_setting_dialog_graph_deletion_message);
                InputDialog confirm = new InputDialog(StringRes.get(R.String.chart_setting_dialog_graph_deletion_title), InputType.MESSAGE, message, InputDialogButtons.OKNo);
                if (DialogResult.OK != confirm.ShowDialog(this))
                    return;
            }

            mView.mTitle = textBox_title.Text;
            mView.mDescription = textBox_description.Text;
            mView.mHideLegend = checkBox_hideLegend.Checked;
            mView.mDisplayXAxisAsDateTime = checkBox_xAsDate.Checked;
            mView.mTimeDisplayOpt = (ExperimentView.TimeDisplayOpt)comboBox_showTime.SelectedIndex;
            foreach (AxisRow r in mAxisRows)
            {
                if (r.Custom.Checked)
                {
                    double min, max;
                    parse(r.Min, out min);
                    parse(r.Max, out max);
                    r.Axis.mRangeType = ChartAxis.RangeType.Custom;
                    r.Axis.mCustomMin = min;
                    r.Axis.mCustomMax = max;
                }
                else
                {
                    r.Axis.mRangeType = ChartAxis.RangeType.Auto;
                }
            }
            foreach (GraphRow g in mGraphRows)
            {
                g.Data.mVisible = g.Visible.Checked;
                g.Data.Data.mTitle = g.Name.Text;
                g.Data.setColor(g.Color.BackColor);
                g.Data.mLineThickness = (int)g.Thickness.Value;
                g.Data.mPointType = (ChartData.PointType)g.PointType.SelectedItem;
            }

            DeleteChartDatas = deletes;
            NeedDeleteChart = deleteAll;
            DialogResult = DialogResult.OK;
        }
    }
}
