using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using com.bridara.scapp.chart.analyze;
using com.bridara.scapp.model;

namespace com.bridara.scapp.chart.analyze
{
    /// <summary>One choice of the analysis dialog: the method, its sub type and what it asks for.</summary>
    public class AnalyzeMethodItem
    {
        public readonly ANALYZE_TYPE Type;
        public readonly ANALYZE_CONVERSION_TYPE SubType;
        public readonly string Name;
        /// <summary>Label of the numbers the method needs (null: none).</summary>
        public readonly string ParamLabel;
        public readonly string DefaultParams;
        /// <summary>Sum, minus, divide and multiply take a second series instead of numbers.</summary>
        public readonly bool NeedsSecondSource;

        public AnalyzeMethodItem(ANALYZE_TYPE type, ANALYZE_CONVERSION_TYPE subType, string name, string paramLabel, string defaultParams, bool needsSecondSource)
        {
            Type = type;
            SubType = subType;
            Name = name;
            ParamLabel = paramLabel;
            DefaultParams = defaultParams;
            NeedsSecondSource = needsSecondSource;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

namespace com.bridara.scapp.chart
{
    /// <summary>
    /// Asks which series to analyse, with which method and parameters, and the name and unit of the
    /// result. The chosen values are read from the properties after OK.
    /// </summary>
    public class AnalyzeSetupForm : Form
    {
        public class AnalyzeSourceInfo
        {
            public string Name;
            public Color TextColor;
            public int ChartDataID;

            public override string ToString()
            {
                return Name;
            }
        }

        private readonly ComboBox comboBox_source;
        private readonly ComboBox comboBox_method;
        private readonly Label label_param;
        private readonly TextBox textBox_param;
        private readonly ComboBox comboBox_second;
        private readonly TextBox textBox_title;
        private readonly TextBox textBox_unit;

        public int AnalyzedSrcDataId { get; private set; }
        public ANALYZE_TYPE AnalyzeMethod { get; private set; }
        public ANALYZE_CONVERSION_TYPE AnalyzeSubMethod { get; private set; }
        public double[] AnalyzeMethodParam { get; private set; }
        public string AnalyzeDataTitle { get; private set; }
        public string AnalyzeUnitName { get; private set; }

        public AnalyzeSetupForm(List<AnalyzeSourceInfo> sourceList, int selectedIndex, string xAxisTitle)
        {
            Text = StringRes.get(R.String.analyzedlg_title);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            TableLayoutPanel layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            Controls.Add(layout);

            comboBox_source = addRow(layout, StringRes.get(R.String.analyzedlg_data_source), new ComboBox { Name = "comboBox_source", DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 });
            comboBox_source.Items.AddRange(sourceList.ToArray());
            comboBox_source.SelectedIndex = Math.Max(0, Math.Min(selectedIndex, sourceList.Count - 1));

            comboBox_method = addRow(layout, StringRes.get(R.String.analyzedlg_title), new ComboBox { Name = "comboBox_method", DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 });
            comboBox_method.Items.AddRange(methods(xAxisTitle));

            label_param = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
            textBox_param = new TextBox { Name = "textBox_param", Width = 260 };
            layout.Controls.Add(label_param);
            layout.Controls.Add(textBox_param);

            comboBox_second = addRow(layout, StringRes.get(R.String.analyzedlg_data_source) + " 2", new ComboBox { Name = "comboBox_second", DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 });
            comboBox_second.Items.AddRange(sourceList.ToArray());
            if (0 < sourceList.Count)
                comboBox_second.SelectedIndex = 0;

            textBox_title = addRow(layout, StringRes.get(R.String.analyzedlg_result_data_msg), new TextBox { Name = "textBox_title", Width = 260 });
            textBox_unit = addRow(layout, StringRes.get(R.String.analyzedlg_result_short_title_msg), new TextBox { Name = "textBox_unit", Width = 260 });

            Button button_ok = new Button { Name = "button_ok", Text = StringRes.get(R.String.button_text_ok) };
            Button button_cancel = new Button { Name = "button_cancel", Text = StringRes.get(R.String.button_text_cancel), DialogResult = DialogResult.Cancel };
            button_ok.Click += button_ok_Click;
            layout.Controls.Add(button_ok);
            layout.Controls.Add(button_cancel);
            AcceptButton = button_ok;
            CancelButton = button_cancel;

            comboBox_method.SelectedIndexChanged += (s, e) => showMethodParams();
            comboBox_method.SelectedIndex = 0;
        }

        private static T addRow<T>(TableLayoutPanel layout, string label, T control) where T : Control
        {
            layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(control);
            return control;
        }

        private static AnalyzeMethodItem[] methods(string xAxisTitle)
        {
            ANALYZE_CONVERSION_TYPE none = ANALYZE_CONVERSION_TYPE.Inverse;
            string abk = "A, B, K (A·v^B + K)";
            string convertY = StringRes.get(R.String.analyzedlg_dataconvert_y) + ": ";
            return new AnalyzeMethodItem[] {
                new AnalyzeMethodItem(ANALYZE_TYPE.STATISTICS, none, StringRes.get(R.String.analyzedlg_statistic), null, null, false),
                new AnalyzeMethodItem(ANALYZE_TYPE.LINEAR, none, StringRes.get(R.String.analyzedlg_linear), null, null, false),
                new AnalyzeMethodItem(ANALYZE_TYPE.QUADRATIC, none, StringRes.get(R.String.analyzedlg_quadratic), null, null, false),
                new AnalyzeMethodItem(ANALYZE_TYPE.POLYNOMIAL, none, StringRes.get(R.String.analyzedlg_polynomial), StringRes.get(R.String.analyzedlg_polynomial_order), "3", false),
                new AnalyzeMethodItem(ANALYZE_TYPE.DERIVATEVE_N1, none, StringRes.get(R.String.analyzedlg_derivative), null, null, false),
                new AnalyzeMethodItem(ANALYZE_TYPE.INTEGRAL_N1, none, StringRes.get(R.String.analyzedlg_integral), null, null, false),
                new AnalyzeMethodItem(ANALYZE_TYPE.INTEGRAL_N2, none, StringRes.get(R.String.analyzedlg_integral_cumulative), null, null, false),
                new AnalyzeMethodItem(ANALYZE_TYPE.LAWOFENERGY_EP, none, StringRes.get(R.String.analyzedlg_potential), "m (kg), g (m/s²)", "1, 9.8", false),
                new AnalyzeMethodItem(ANALYZE_TYPE.LAWOFENERGY_EK, none, StringRes.get(R.String.analyzedlg_kinetic), "m (kg)", "1", false),
                new AnalyzeMethodItem(ANALYZE_TYPE.LAWOFENERGY_EM, none, StringRes.get(R.String.analyzedlg_mechanical), "m (kg), g (m/s²)", "1, 9.8", false),
                new AnalyzeMethodItem(ANALYZE_TYPE.LOG, none, StringRes.get(R.String.analyzedlg_log), null, null, false),
                new AnalyzeMethodItem(ANALYZE_TYPE.POWER, none, StringRes.get(R.String.analyzedlg_power), null, null, false),
                new AnalyzeMethodItem(ANALYZE_TYPE.EXP_AB, none, StringRes.get(R.String.analyzedlg_exp) + " (a, k)", null, null, false),
                new AnalyzeMethodItem(ANALYZE_TYPE.EXP_ABC, none, StringRes.get(R.String.analyzedlg_exp) + " (a, b, c)", null, null, false),
                new AnalyzeMethodItem(ANALYZE_TYPE.EXP_ABCD, none, StringRes.get(R.String.analyzedlg_exp) + " (a, b, c, d)", null, null, false),
                new AnalyzeMethodItem(ANALYZE_TYPE.OSC, none, StringRes.get(R.String.analyzedlg_osc), null, null, false),
                new AnalyzeMethodItem(ANALYZE_TYPE.BATTERY_EXP_CHARGE, none, StringRes.get(R.String.analyzedlg_content_battery_charge), null, null, false),
                new AnalyzeMethodItem(ANALYZE_TYPE.BATTERY_EXP_DISCHARGE, none, StringRes.get(R.String.analyzedlg_content_battery_discharge), null, null, false),
                new AnalyzeMethodItem(ANALYZE_TYPE.DATACONVERSION_Y, ANALYZE_CONVERSION_TYPE.Inverse, convertY + "1 / v", null, null, false),
                new AnalyzeMethodItem(ANALYZE_TYPE.DATACONVERSION_Y, ANALYZE_CONVERSION_TYPE.Shift, convertY + "v + c", "c", "0", false),
                new AnalyzeMethodItem(ANALYZE_TYPE.DATACONVERSION_Y, ANALYZE_CONVERSION_TYPE.AnB, convertY + "A·v^B + K", abk, "1, 1, 0", false),
                new AnalyzeMethodItem(ANALYZE_TYPE.DATACONVERSION_Y, ANALYZE_CONVERSION_TYPE.Sum, convertY + "y1 + y2", null, null, true),
                new AnalyzeMethodItem(ANALYZE_TYPE.DATACONVERSION_Y, ANALYZE_CONVERSION_TYPE.Minus, convertY + "y1 - y2", null, null, true),
                new AnalyzeMethodItem(ANALYZE_TYPE.DATACONVERSION_Y, ANALYZE_CONVERSION_TYPE.Divide, convertY + "y1 / y2", null, null, true),
                new AnalyzeMethodItem(ANALYZE_TYPE.DATACONVERSION_Y, ANALYZE_CONVERSION_TYPE.Multi, convertY + "y1 × y2", null, null, true),
                new AnalyzeMethodItem(ANALYZE_TYPE.DATACONVERSION_X, ANALYZE_CONVERSION_TYPE.AnB, StringRes.get(R.String.analyzedlg_dataconvert_x) + " (" + xAxisTitle + ")", abk, "1, 1, 0", false),
            };
        }

        private AnalyzeMethodItem selectedMethod()
        {
            return (AnalyzeMethodItem)comboBox_method.SelectedItem;
        }

        private void showMethodParams()
        {
            AnalyzeMethodItem item = selectedMethod();
            label_param.Text = item.ParamLabel ?? StringRes.get(R.String.analyzedlg_dataconvert_msg);
            textBox_param.Text = item.DefaultParams ?? string.Empty;
            textBox_param.Enabled = item.ParamLabel != null;
            comboBox_second.Enabled = item.NeedsSecondSource;
        }

        /// <summary>The numbers typed, separated by commas, semicolons or spaces; null if one is not a number.</summary>
        private double[] parseParams(int count)
        {
            string[] parts = textBox_param.Text.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < count)
                return null;
            double[] values = new double[count];
            for (int i = 0; i < count; i++)
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                    return null;
            return values;
        }

        private void button_ok_Click(object sender, EventArgs e)
        {
            AnalyzeMethodItem item = selectedMethod();
            AnalyzeSourceInfo source = (AnalyzeSourceInfo)comboBox_source.SelectedItem;
            double[] param;
            switch (item.Type)
            {
                case ANALYZE_TYPE.POLYNOMIAL:
                case ANALYZE_TYPE.LAWOFENERGY_EK:
                    param = parseParams(1);
                    break;
                case ANALYZE_TYPE.LAWOFENERGY_EP:
                case ANALYZE_TYPE.LAWOFENERGY_EM:
                    param = parseParams(2);
                    break;
                case ANALYZE_TYPE.DATACONVERSION_X:
                    param = parseParams(3);
                    break;
                case ANALYZE_TYPE.DATACONVERSION_Y:
                    switch (item.SubType)
                    {
                        case ANALYZE_CONVERSION_TYPE.Inverse: param = new double[] { 1, -1, 0 }; break;
                        case ANALYZE_CONVERSION_TYPE.Shift:
                            param = parseParams(1);
                            if (param != null) param = new double[] { 1, 1, param[0] };
                            break;
                        case ANALYZE_CONVERSION_TYPE.AnB: param = parseParams(3); break;
                        // the second operand's ChartData id
                        default: param = new double[] { ((AnalyzeSourceInfo)comboBox_second.SelectedItem).ChartDataID }; break;
                    }
                    break;
                default:
                    param = new double[0];
                    break;
            }
            if (param == null)
            {
                MessageBox.Show(this, label_param.Text, Text);
                return;
            }

            AnalyzedSrcDataId = source.ChartDataID;
            AnalyzeMethod = item.Type;
            AnalyzeSubMethod = item.SubType;
            AnalyzeMethodParam = param;
            AnalyzeDataTitle = 0 < textBox_title.Text.Trim().Length ? textBox_title.Text.Trim() : item.Name;
            AnalyzeUnitName = textBox_unit.Text.Trim();
            DialogResult = DialogResult.OK;
        }
    }
}
