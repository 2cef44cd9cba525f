using System;
using System.Globalization;
using System.Windows.Forms;
using com.bridara.common;
using com.bridara.scsdk;
using com.bridara.scapp.model;
using SharpCommonFramework;

namespace com.bridara.scapp
{
    /// <summary>
    /// Measurement setting: collection method (timed or event), interval, duration, event input
    /// option and chart type. mSetting holds a copy of the given setting and takes the controls'
    /// values only on OK, so a cancelled dialog hands the old values back.
    /// </summary>
    public class MeasureSettingForm : Form
    {
        public MeasureSetting mSetting = new MeasureSetting();

        private readonly SensorDInfo[] mSensorInfos;

        private RadioButton radio_auto, radio_manual;
        private NumericUpDown numeric_interval, numeric_time;
        private ComboBox combo_intervalUnit, combo_timeUnit, combo_eventOption, combo_chartType, combo_xAxis;
        private TextBox text_xTitle;
        private CheckBox check_abs, check_dateTime;
        private Label label_dataCount;
        private Button button_ok, button_cancel;

        public MeasureSettingForm(MeasureSetting setting, SensorDInfo[] sensorInfos, double samplingBase)
        {
            mSetting.copyFrom(setting);
            // The highest rate the connected interface takes (100 Hz over USB, else 1000 Hz).
            mSetting.Sampling.MaxHZ = samplingBase;
            mSensorInfos = sensorInfos;

            InitializeComponent();
            loadSetting();
        }

        private void InitializeComponent()
        {
            Text = StringRes.GetString(R.String.measure_setting_form_title);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            TableLayoutPanel table = new TableLayoutPanel() { ColumnCount = 3, Padding = new Padding(8), AutoSize = true };

            radio_auto = new RadioButton() { Name = "radio_auto", Text = StringRes.GetString(R.String.measure_setting_form_data_collection_method_auto), AutoSize = true };
            radio_manual = new RadioButton() { Name = "radio_manual", Text = StringRes.GetString(R.String.measure_setting_form_data_collection_method_manual), AutoSize = true };
            addRow(table, StringRes.GetString(R.String.measure_setting_form_data_collection_method), radio_auto, radio_manual);

            numeric_interval = new NumericUpDown() { Name = "numeric_interval", DecimalPlaces = 3, Minimum = 0.001m, Maximum = 100000m };
            combo_intervalUnit = combo("combo_intervalUnit", StringRes.GetString(R.String.measure_setting_form_unit_hz), StringRes.GetString(R.String.measure_setting_form_unit_second));
            addRow(table, StringRes.GetString(R.String.measure_setting_form_data_collecting_interval), numeric_interval, combo_intervalUnit);

            numeric_time = new NumericUpDown() { Name = "numeric_time", Minimum = 1, Maximum = 2678400 };
            combo_timeUnit = combo("combo_timeUnit", StringRes.GetString(R.String.measure_setting_form_unit_second), StringRes.GetString(R.String.measure_setting_form_unit_minute),
                StringRes.GetString(R.String.measure_setting_form_unit_hour), StringRes.GetString(R.String.measure_setting_form_unit_day));
            addRow(table, StringRes.GetString(R.String.measure_setting_form_experiment_time), numeric_time, combo_timeUnit);

            // Item order follows MEASURE_TOUCH_EVENT_OPTION: COUNT, CACHE_P (number), CACHE_H (text).
            combo_eventOption = combo("combo_eventOption", StringRes.GetString(R.String.measure_setting_form_autoinc),
                StringRes.GetString(R.String.measure_setting_form_userinput), StringRes.GetString(R.String.measure_setting_form_usertext));
            text_xTitle = new TextBox() { Name = "text_xTitle" };
            addRow(table, StringRes.GetString(R.String.measure_setting_form_experiment_event), combo_eventOption, text_xTitle);

            check_abs = new CheckBox() { Name = "check_abs", Text = StringRes.GetString(R.String.measure_setting_form_abs), AutoSize = true };
            check_dateTime = new CheckBox() { Name = "check_dateTime", Text = StringRes.GetString(R.String.measure_setting_form_x_axis_format), AutoSize = true };
            addRow(table, "", check_abs, check_dateTime);

            // Item order follows ChartType: Line, Bar, XY.
            combo_chartType = combo("combo_chartType", StringRes.GetString(R.String.measure_setting_form_chart_type_line),
                StringRes.GetString(R.String.measure_setting_form_chart_type_bar), StringRes.GetString(R.String.measure_setting_form_chart_type_xy));
            combo_xAxis = combo("combo_xAxis");
            addRow(table, StringRes.GetString(R.String.measure_setting_form_chart_type), combo_chartType, combo_xAxis);

            label_dataCount = new Label() { Name = "label_dataCount", AutoSize = true };
            table.Controls.Add(label_dataCount);
            table.SetColumnSpan(label_dataCount, 3);

            button_ok = new Button() { Name = "button_ok", Text = StringRes.GetString(R.String.button_text_apply) };
            button_cancel = new Button() { Name = "button_cancel", Text = StringRes.GetString(R.String.button_text_cancel), DialogResult = DialogResult.Cancel };
            addRow(table, "", button_ok, button_cancel);

            Controls.Add(table);
            AcceptButton = button_ok;
            CancelButton = button_cancel;

            radio_auto.CheckedChanged += (s, e) => updateEnabled();
            combo_chartType.SelectedIndexChanged += (s, e) => updateEnabled();
            numeric_interval.ValueChanged += (s, e) => updateDataCount();
            numeric_time.ValueChanged += (s, e) => updateDataCount();
            combo_intervalUnit.SelectedIndexChanged += (s, e) => updateDataCount();
            combo_timeUnit.SelectedIndexChanged += (s, e) => updateDataCount();
            button_ok.Click += button_ok_Click;
        }

        private static ComboBox combo(string name, params string[] items)
        {
            ComboBox box = new ComboBox() { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
            box.Items.AddRange(items);
            return box;
        }

        private static void addRow(TableLayoutPanel table, string title, Control c1, Control c2)
        {
            table.Controls.Add(new Label() { Text = title, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(c1);
            table.Controls.Add(c2);
        }

        private void loadSetting()
        {
            radio_auto.Checked = (MEASURE_EVENT_TYPE.BASIC_EVENT != mSetting.MeasureType);
            radio_manual.Checked = !radio_auto.Checked;

            bool inSeconds = ((int)SAMPLING_RATE_UNIT.Hz != mSetting.Sampling.getUnit());
            combo_intervalUnit.SelectedIndex = inSeconds ? 1 : 0;
            numeric_interval.Value = clamp(numeric_interval, inSeconds ? mSetting.Sampling.getSecond() : mSetting.Sampling.getHz());

            numeric_time.Value = clamp(numeric_time, mSetting.TimeSetting.TotalTime);
            combo_timeUnit.SelectedIndex = (int)mSetting.TimeSetting.Unit;

            combo_eventOption.SelectedIndex = (int)mSetting.TouchEvent_Option;
            text_xTitle.Text = mSetting.TouchEvent_Title;
            check_abs.Checked = mSetting.CollectAsAbsValue;
            check_dateTime.Checked = mSetting.UseXAxisAsDateTime;

            // One X axis choice per connected channel and unit; Tag holds {channel, unit}.
            if (null != mSensorInfos)
            {
                for (int ch = 0; ch < mSensorInfos.Length; ch++)
                {
                    if (null == mSensorInfos[ch]) continue;
                    for (int u = 0; u < mSensorInfos[ch].getUnitCount(); u++)
                    {
                        XAxisItem item = new XAxisItem(ch, u, string.Format("{0}: {1} ({2})", (char)('A' + ch), mSensorInfos[ch].getName(), mSensorInfos[ch].getUnit(u).unit_abbreviation));
                        combo_xAxis.Items.Add(item);
                        if (ch == mSetting.XYSetting_Channel && u == mSetting.XYSetting_Unit) combo_xAxis.SelectedItem = item;
                    }
                }
            }
            if (null == combo_xAxis.SelectedItem && 0 < combo_xAxis.Items.Count) combo_xAxis.SelectedIndex = 0;

            combo_chartType.SelectedIndex = mSetting.isUsingXYChart() ? (int)ChartType.XY : (ChartType.Bar == mSetting.ChartType ? 1 : 0);
            updateEnabled();
            updateDataCount();
        }

        private static decimal clamp(NumericUpDown box, double value)
        {
            return Math.Max(box.Minimum, Math.Min(box.Maximum, (decimal)value));
        }

        private void updateEnabled()
        {
            bool isEvent = radio_manual.Checked;
            numeric_interval.Enabled = combo_intervalUnit.Enabled = !isEvent;
            numeric_time.Enabled = combo_timeUnit.Enabled = !isEvent;
            combo_eventOption.Enabled = text_xTitle.Enabled = isEvent;
            combo_xAxis.Enabled = (2 == combo_chartType.SelectedIndex);
        }

        private void updateDataCount()
        {
            MeasureSetting tmp = new MeasureSetting();
            tmp.copyFrom(mSetting);
            readSampling(tmp);
            label_dataCount.Text = string.Format("{0}: {1}", StringRes.GetString(R.String.measure_setting_form_label_datacount),
                Math.Round(tmp.Sampling.getHz() * tmp.TimeSetting.getTotalTimeInSec()).ToString(CultureInfo.CurrentCulture));
        }

        private void readSampling(MeasureSetting setting)
        {
            setting.Sampling.setUnit(1 == combo_intervalUnit.SelectedIndex ? SAMPLING_RATE_UNIT.Second : SAMPLING_RATE_UNIT.Hz);
            setting.Sampling.setvalue((double)numeric_interval.Value);
            setting.TimeSetting.setTotalTime((int)numeric_time.Value, (EXPERIMENT_TIME_UNIT)Math.Max(0, combo_timeUnit.SelectedIndex));
        }

        private void button_ok_Click(object sender, EventArgs e)
        {
            MeasureSetting result = new MeasureSetting();
            result.copyFrom(mSetting);
            result.MeasureType = radio_manual.Checked ? MEASURE_EVENT_TYPE.BASIC_EVENT : MEASURE_EVENT_TYPE.BASEMEASURE;
            readSampling(result);
            result.TouchEvent_Option = (MEASURE_TOUCH_EVENT_OPTION)Math.Max(0, combo_eventOption.SelectedIndex);
            result.TouchEvent_Title = text_xTitle.Text;
            result.CollectAsAbsValue = check_abs.Checked;
            result.UseXAxisAsDateTime = check_dateTime.Checked;

            XAxisItem xAxis = combo_xAxis.SelectedItem as XAxisItem;
            result.ChartType = (ChartType)Math.Max(0, combo_chartType.SelectedIndex);
            if (ChartType.XY == result.ChartType && null != xAxis)
            {
                result.XYSetting_Channel = xAxis.mChannel;
                result.XYSetting_Unit = xAxis.mUnit;
            }
            else
            {
                if (ChartType.XY == result.ChartType) result.ChartType = ChartType.Line;
                result.XYSetting_Channel = -1;
                result.XYSetting_Unit = -1;
            }

            // More samples than one run can hold: the setting stays open for a change.
            if (MEASURE_EVENT_TYPE.BASEMEASURE == result.MeasureType && result.isOverflow())
            {
                Toast.makeText(StringRes.GetString(ResourceIds.String.toast_measure_setting_invalid), 3000, Toast.MsgType.ERROR).show();
                return;
            }

            mSetting.copyFrom(result);
            DialogResult = DialogResult.OK;
            Close();
        }

        private class XAxisItem
        {
            public readonly int mChannel, mUnit;
            private readonly string mText;

            public XAxisItem(int channel, int unit, string text)
            {
                mChannel = channel;
                mUnit = unit;
                mText = text;
            }

            public override string ToString() { return mText; }
        }
    }
}
