/*
 * A WinForms tile that shows one sensor channel. It has a title row with a compare box, a channel
 * image and the sensor name, a value label, four unit check boxes on the right, and a row of four
 * image buttons at the bottom. SetSensorInfo sets each button's visibility and Tag, the name text
 * and the tile width. SetSnapshotData writes the newest formatted sample and shows one unit box
 * per unit. Clicks on the buttons and the compare box go through private handlers into events kept
 * in the inherited Events list. A button click raises nothing until SetSensorInfo has set the
 * button's Tag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using com.bridara.scsdk;

namespace com.bridara.scapp
{
    /// <summary>
    /// Handlers get the tile as sender and, in e, the SensorManageButtonType read from the clicked
    /// button's Tag.
    /// </summary>
    public delegate void MenuButtonClickedEventHandler(object sender, MenuButtonClickedEventArgs e);
    /// <summary>
    /// Only checkBox1 is wired to changeCheckBoxClick in the constructor, so e never says which box
    /// was clicked and the unit boxes never raise this event.
    /// </summary>
    public delegate void CheckBoxClickedEventHandler(object sender, CheckBoxClickedEventArgs e);

    /// <summary>
    /// Tile for one sensor channel. SetSensorInfo sets the name, buttons and check boxes;
    /// SetSnapshotData then shows the newest reading. Button and check box clicks are raised as
    /// MenuButtonClick and CheckBoxClick.
    /// </summary>
    public class LargeSnapshotControl : UserControl
    {
        /// <summary>
        /// Keys into the inherited Events list. Each event needs its own key object, or handlers of
        /// the two events would mix.
        /// </summary>
        private static readonly object EventMenuButtonClicked = new object();
        private static readonly object EventSensorChangeCheckBoxClicked = new object();

        /// <summary>
        /// Gap in pixels after the name label's right edge, used when SetSensorInfo computes the
        /// width.
        /// </summary>
        private const int SENSOR_NAME_RIGHT_MARGIN = 5;
        /// <summary>
        /// Lower bound for the Width that SetSensorInfo sets, so a short name never narrows the
        /// tile below it.
        /// </summary>
        private const int CONTROL_MIN_WIDTH = 200;

        /// <summary>
        /// Recreated in OnBackColorChanged so that OnPaint follows BackColor.
        /// </summary>
        private SolidBrush mBackgroundBrush;
        /// <summary>
        /// Backing value for DataFontColor. The constructor seeds it from the value label's
        /// designer ForeColor.
        /// </summary>
        private Color mFontColor;
        private IContainer components;
        private Label label_sensor_data;
        private com.bridara.scapp.uicommon.ImageButton button_zero_set;
        private com.bridara.scapp.uicommon.ImageButton button_calibration;
        private com.bridara.scapp.uicommon.ImageButton button_sensor_setting;
        private com.bridara.scapp.uicommon.ImageButton button_help;
        private FlowLayoutPanel flowLayoutPanel_sensor_value;
        private FlowLayoutPanel flowLayoutPanel_bottom;
        private Label label_sensor_name;
        /// <summary>
        /// Internal, so code elsewhere in the assembly can reach the channel image set in
        /// InitializeComponent.
        /// </summary>
        internal PictureBox pictureBox_channel_name;
        public uicommon.AlignedFlowLayoutPanel flowLayoutPanel_title;

        /// <summary>
        /// The unit boxes in unit order, filled once in the constructor.
        /// </summary>
        private List<CheckBox> checkBoxes = new List<CheckBox>();
        /// <summary>
        /// One buffer that getUnitCheckStates reuses and returns.
        /// </summary>
        private bool[] checkStates;
        /// <summary>
        /// Compare box in the title row. Its clicks are the only ones forwarded as CheckBoxClick.
        /// </summary>
        private CheckBox checkBox1;
        /// <summary>
        /// Docked right beside the value panel. It holds the four unit boxes.
        /// </summary>
        private Panel panel1;
        private CheckBox unit_checkBox4;
        private CheckBox unit_checkBox3;
        private CheckBox unit_checkBox2;
        private CheckBox unit_checkBox1;

        public LargeSnapshotControl()
        {
            // OnPaint fills with this brush, so it must exist before the control can paint.
            mBackgroundBrush = new SolidBrush(this.BackColor);

            this.InitializeComponent();
            // With AllPaintingInWmPaint the background erase is skipped, so OnPaint must fill the
            // background itself using mBackgroundBrush.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            // The buttons exist only after InitializeComponent, so wiring must follow it. All four
            // share one handler, which tells them apart by Tag rather than by sender.
            this.button_zero_set.Click += sensorManageButtonClick;
            this.button_calibration.Click += sensorManageButtonClick;
            this.button_sensor_setting.Click += sensorManageButtonClick;
            this.button_help.Click += sensorManageButtonClick;
            this.checkBox1.Click += changeCheckBoxClick;

            // Read after InitializeComponent, so the DataFontColor getter returns the designer
            // color before any setter call.
            mFontColor = label_sensor_data.ForeColor;
            // The order added here is the unit index used by SetSensorInfo, SetSnapshotData and
            // getUnitCheckStates.
            checkBoxes.Add(unit_checkBox1);
            checkBoxes.Add(unit_checkBox2);
            checkBoxes.Add(unit_checkBox3);
            checkBoxes.Add(unit_checkBox4);
            // Sized after the list is filled, so it always has one slot per unit box (four).
            checkStates = new bool[checkBoxes.Count];
        }

        [System.ComponentModel.Category("Appearance")]
        public Font DataFont
        {
            get
            {
                // Reads the label's font directly; no separate copy is kept.
                return label_sensor_data.Font;
            }
            set
            {
                label_sensor_data.Font = value;
            }
        }

        [System.ComponentModel.Category("Appearance")]
        public Font NameFont
        {
            get
            {
                return label_sensor_name.Font;
            }
            set
            {
                label_sensor_name.Font = value;
            }
        }

        [System.ComponentModel.Category("Appearance")]
        public Color DataFontColor
        {
            get
            {
                return mFontColor;
            }
            set
            {
                // The setter recolors both the value label and the name label, not only the data.
                mFontColor = value;
                label_sensor_data.ForeColor = value;
                label_sensor_name.ForeColor = value;
            }
        }

        [System.ComponentModel.Category("Action")]
        public event MenuButtonClickedEventHandler MenuButtonClick
        {
            add
            {
                // Invoked by sensorManageButtonClick through the same key.
                this.Events.AddHandler(EventMenuButtonClicked, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventMenuButtonClicked, value);
            }
        }

        [System.ComponentModel.Category("Action")]
        public event CheckBoxClickedEventHandler CheckBoxClick
        {
            add
            {
                // Invoked by changeCheckBoxClick through the same key.
                this.Events.AddHandler(EventSensorChangeCheckBoxClicked, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventSensorChangeCheckBoxClicked, value);
            }
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // base.OnPaint raises Paint first, so anything drawn by Paint subscribers inside the
            // clip rectangle is then covered by the fill.
            base.OnPaint(e);
            e.Graphics.FillRectangle(this.mBackgroundBrush, e.ClipRectangle);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            // The brush is replaced before base raises BackColorChanged, so handlers and the next
            // paint already see the new color.
            mBackgroundBrush = new SolidBrush(this.BackColor);
            base.OnBackColorChanged(e);
        }

        void sensorManageButtonClick(object sender, EventArgs e)
        {
            // Every sender here is one of the four manage buttons wired in the constructor.
            Button button = (Button)sender;
            // Tag is only set in SetSensorInfo. Before the first call, a click raises nothing.
            if (!(button.Tag is SensorManageButtonType))
            {
                return;
            }
            // The type check above guarantees this unboxing succeeds.
            SensorManageButtonType buttonType = (SensorManageButtonType)button.Tag;
            // Null when nobody has subscribed.
            MenuButtonClickedEventHandler handler = (MenuButtonClickedEventHandler)this.Events[EventMenuButtonClicked];
            if (handler != null)
            {
                MenuButtonClickedEventArgs buttonClickedEventArgs = new MenuButtonClickedEventArgs(buttonType);
                handler(this, buttonClickedEventArgs);
            }
        }

        void changeCheckBoxClick(object sender, EventArgs e)
        {
            // Only checkBox1 is wired to this handler, so sender is always that box.
            CheckBox checkBox = (CheckBox)sender;
            CheckBoxClickedEventHandler handler = (CheckBoxClickedEventHandler)this.Events[EventSensorChangeCheckBoxClicked];
            if (handler != null)
            {
                // CheckBox toggles its state before raising Click, so this is the new state.
                // Indeterminate reports false.
                CheckBoxClickedEventArgs buttonClickedEventArgs = new CheckBoxClickedEventArgs(checkBox.CheckState == CheckState.Checked);
                handler(this, buttonClickedEventArgs);
            }
        }

        /// <summary>
        /// A null sensorInfo changes nothing. With a null deviceInfo the name label keeps its old
        /// text, but the width is still recomputed.
        /// </summary>
        public void SetSensorInfo(SensorDInfo sensorInfo, SharpCommonFramework.DeviceInfo[] deviceInfo = null, int channelIndex =0)
        {
            if (sensorInfo == null)
            {
                return;
            }

            // A sensor with no id clears the value text, but the method still goes on to set name,
            // buttons and width from the same object.
            if (SENSOR_ID_CODE.SENSOR_ID_NONE == sensorInfo.getSensorId())
            {
                label_sensor_data.Text = string.Empty;
            }
            // Hidden unless the sensor is one of the two Subtract types below.
            this.checkBox1.Visible = false;
            switch (sensorInfo.getSensorId())
            {
                // Only these two types show the compare box; every other id leaves it hidden from
                // the line above.
                case SENSOR_ID_CODE.SENSOR_ID_NI_Subtract_70032:
                case SENSOR_ID_CODE.SENSOR_ID_NI_Subtract_70099:
                    this.checkBox1.Visible = true;
                    break;
                // Unit 1 keeps its state. Other sensor types leave all unit boxes as they are.
                case SENSOR_ID_CODE.SENSOR_ID_NI_Fnrrgb_100006:
                    checkBoxes[1].Checked = false;
                    checkBoxes[2].Checked = false;
                    checkBoxes[3].Checked = false;
                    break;
                case SENSOR_ID_CODE.SENSOR_ID_NI_Fnrhc_100007:
                    checkBoxes[1].Checked = false;
                    checkBoxes[2].Checked = false;
                    break;
            }
            if (deviceInfo != null)
            {
                // The device type comes from entry 0, but the connection and name come from entry
                // channelIndex, which must be in range.
                if (deviceInfo[0].DeviceType == DEVICE_TYPE.DEVICE_TYPE_PHD)
                {
                    // The name suffix is added only when the device type is PHD and the channel's
                    // connection is M2SERIAL.
                    if(deviceInfo[channelIndex].ConnectType == DEVICE_CONN_TYPE.DEVICE_CONN_M2SERIAL)
                    {
                        // Keeps the last three characters of the device name. For a 7-character
                        // name, cutLength is 4. Names shorter than 3 make Substring throw.
                        int cutLength = deviceInfo[channelIndex].Name.Length - 3;
                        label_sensor_name.Text = sensorInfo.getFullName() + '-' + deviceInfo[channelIndex].Name.Substring(cutLength);
                    }
                    else
                    {
                        label_sensor_name.Text = sensorInfo.getFullName();
                    }
                }
                else
                {
                    label_sensor_name.Text = sensorInfo.getFullName();
                }
            }
            
            // Tags are written on every call, whether or not the button is visible, so a later
            // click always maps to a type.
            this.button_zero_set.Visible = sensorInfo.canZeroSet();
            this.button_zero_set.Tag = SensorManageButtonType.ZeroSet;

            this.button_calibration.Visible = sensorInfo.canUserCalibration();
            this.button_calibration.Tag = SensorManageButtonType.Calibration;

            // Range change wins over the special function when both are available.
            if (sensorInfo.canRangeChange())
            {
                // Setting and SpecialFunction share one button; the Tag decides which type a click
                // reports.
                this.button_sensor_setting.Visible = true;
                this.button_sensor_setting.Tag = SensorManageButtonType.Setting;
            }
            else if (sensorInfo.canSpecialFunction())
            {
                this.button_sensor_setting.Visible = true;
                this.button_sensor_setting.Tag = SensorManageButtonType.SpecialFunction;
            }
            else
            {
                // A hidden button keeps its earlier Tag.
                this.button_sensor_setting.Visible = false;
            }

            // An empty file name still shows the button. Only null hides it.
            this.button_help.Visible = !(null == sensorInfo.getManualFileName());
            // Set every call, like the zero-set and calibration Tags.
            this.button_help.Tag = SensorManageButtonType.Help;

            // 센서 이름 길이에 따라 전체폭 조정
            int minWidth = label_sensor_name.Location.X + label_sensor_name.Width + SENSOR_NAME_RIGHT_MARGIN;

            // With the designer sizes, 48 + 139 + 5 = 192, so the width stays at 200.
            this.Width = Math.Max(CONTROL_MIN_WIDTH, minWidth);
        }

        /// <summary>
        /// The help button is not affected and stays enabled.
        /// </summary>
        public void SetSensorManageButtonEnable(bool enable)
        {
            // The compare box is disabled together with the three management buttons.
            this.button_zero_set.Enabled = enable;
            this.button_calibration.Enabled = enable;
            this.button_sensor_setting.Enabled = enable;
            this.checkBox1.Enabled = enable;
        }

        /// <summary>
        /// Passes showAbsValue to formatData unchanged, with false as the middle argument. Index
        /// dataCount - 1 selects the newest sample, so 5 samples give index 4.
        /// </summary>
        public void SetSnapshotData(SensorDInfo sensorInfo, bool showAbsValue)
        {
            // Shows the newest sample (index dataCount - 1). With no sensor or no samples, the
            // previous text stays.
            if(sensorInfo!=null && 0 < sensorInfo.dataCount() ) 
                label_sensor_data.Text = sensorInfo.formatData(sensorInfo.dataCount() - 1, false, showAbsValue);

            // With getUnitCount 2, boxes 0 and 1 are shown and 2 and 3 hidden. With 6, all four
            // are shown and the extra units get no box.
            for (int i = 0; i < checkBoxes.Count; i++)
            {
                // Shows one box per unit, at most four. A null sensor hides all of them.
                if(sensorInfo != null && i < sensorInfo.getUnitCount())
                {
                    checkBoxes[i].Show();
                }
                else
                {
                    checkBoxes[i].Hide();
                }
            }
            // The value panel flows right to left and autosizes, so a changed text width needs a
            // new layout.
            this.flowLayoutPanel_sensor_value.PerformLayout();
        }

        public void ClearData()
        {
            // Only the value text and the unit checks are reset. Visibility, buttons and the name
            // label stay as they are.
            label_sensor_data.Text = "";
            foreach (var box in checkBoxes)
            {
                // Back to the designer default, where every unit is checked.
                box.Checked = true;
            }
        }

        /// <summary>
        /// The width is the current Width, which SetSensorInfo last set, not a separately computed
        /// minimum.
        /// </summary>
        public Size minSize()
        {
            // panel1 is docked right and adds no height. With the designer sizes, 54 + 32 + 57 =
            // 143.
            int minHeigh = this.flowLayoutPanel_title.Height + this.flowLayoutPanel_sensor_value.Height + this.flowLayoutPanel_bottom.Height;
            return new Size(this.Width, minHeigh);
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Returns the same array on every call. A result kept from an earlier call is overwritten
        /// by the next call.
        /// </summary>
        public bool[] getUnitCheckStates()
        {
            // The loop runs checkStates.Length times, which equals checkBoxes.Count. With only
            // unit_checkBox2 unchecked, the result is {true, false, true, true}.
            for (int i = 0; i < this.checkStates.Length; i++)
            {
                this.checkStates[i] = checkBoxes[i].Checked;
            }
            return this.checkStates;
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // Only the designer's components container is disposed here; base.Dispose handles the
            // child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Controls are docked from the last added to the first. The title and the bottom row
        /// therefore take their space before panel1 and the value panel. With the designer sizes
        /// this leaves the value panel 300 - 40 = 260 wide, beside panel1. Its height is 209 - 54 =
        /// 155, between the title and the bottom row. Layout stays suspended while children are
        /// added and is resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel_bottom = new System.Windows.Forms.FlowLayoutPanel();
            this.label_sensor_data = new System.Windows.Forms.Label();
            this.flowLayoutPanel_sensor_value = new System.Windows.Forms.FlowLayoutPanel();
            this.label_sensor_name = new System.Windows.Forms.Label();
            this.flowLayoutPanel_title = new com.bridara.scapp.uicommon.AlignedFlowLayoutPanel();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.unit_checkBox4 = new System.Windows.Forms.CheckBox();
            this.unit_checkBox3 = new System.Windows.Forms.CheckBox();
            this.unit_checkBox2 = new System.Windows.Forms.CheckBox();
            this.unit_checkBox1 = new System.Windows.Forms.CheckBox();
            this.button_zero_set = new com.bridara.scapp.uicommon.ImageButton();
            this.button_calibration = new com.bridara.scapp.uicommon.ImageButton();
            this.button_sensor_setting = new com.bridara.scapp.uicommon.ImageButton();
            this.button_help = new com.bridara.scapp.uicommon.ImageButton();
            this.pictureBox_channel_name = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel_bottom.SuspendLayout();
            this.flowLayoutPanel_sensor_value.SuspendLayout();
            this.flowLayoutPanel_title.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_channel_name)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel_bottom
            // 
            this.flowLayoutPanel_bottom.Controls.Add(this.button_zero_set);
            this.flowLayoutPanel_bottom.Controls.Add(this.button_calibration);
            this.flowLayoutPanel_bottom.Controls.Add(this.button_sensor_setting);
            this.flowLayoutPanel_bottom.Controls.Add(this.button_help);
            this.flowLayoutPanel_bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel_bottom.Location = new System.Drawing.Point(0, 209);
            this.flowLayoutPanel_bottom.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel_bottom.Name = "flowLayoutPanel_bottom";
            this.flowLayoutPanel_bottom.Size = new System.Drawing.Size(300, 57);
            this.flowLayoutPanel_bottom.TabIndex = 1;
            this.flowLayoutPanel_bottom.WrapContents = false;
            // 
            // label_sensor_data
            // 
            this.label_sensor_data.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.label_sensor_data.AutoSize = true;
            this.label_sensor_data.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.label_sensor_data.Location = new System.Drawing.Point(103, 4);
            this.label_sensor_data.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_sensor_data.Name = "label_sensor_data";
            this.label_sensor_data.Size = new System.Drawing.Size(145, 24);
            this.label_sensor_data.TabIndex = 0;
            this.label_sensor_data.Text = "Sensor Value";
            this.label_sensor_data.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // flowLayoutPanel_sensor_value
            // 
            this.flowLayoutPanel_sensor_value.AutoSize = true;
            this.flowLayoutPanel_sensor_value.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel_sensor_value.Controls.Add(this.label_sensor_data);
            this.flowLayoutPanel_sensor_value.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel_sensor_value.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel_sensor_value.Location = new System.Drawing.Point(0, 54);
            this.flowLayoutPanel_sensor_value.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel_sensor_value.Name = "flowLayoutPanel_sensor_value";
            this.flowLayoutPanel_sensor_value.Padding = new System.Windows.Forms.Padding(4);
            this.flowLayoutPanel_sensor_value.Size = new System.Drawing.Size(260, 32);
            this.flowLayoutPanel_sensor_value.TabIndex = 2;
            this.flowLayoutPanel_sensor_value.WrapContents = false;
            // 
            // label_sensor_name
            // 
            this.label_sensor_name.AutoSize = true;
            this.label_sensor_name.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.label_sensor_name.Location = new System.Drawing.Point(48, 15);
            this.label_sensor_name.Margin = new System.Windows.Forms.Padding(0);
            this.label_sensor_name.Name = "label_sensor_name";
            this.label_sensor_name.Size = new System.Drawing.Size(139, 24);
            this.label_sensor_name.TabIndex = 1;
            this.label_sensor_name.Text = "SensorName";
            // 
            // flowLayoutPanel_title
            // 
            this.flowLayoutPanel_title.Alignment = com.bridara.scapp.uicommon.AlignedFlowLayoutPanel.Align.MiddleLeft;
            this.flowLayoutPanel_title.AutoSize = true;
            this.flowLayoutPanel_title.Controls.Add(this.checkBox1);
            this.flowLayoutPanel_title.Controls.Add(this.pictureBox_channel_name);
            this.flowLayoutPanel_title.Controls.Add(this.label_sensor_name);
            this.flowLayoutPanel_title.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel_title.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
            this.flowLayoutPanel_title.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel_title.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel_title.Name = "flowLayoutPanel_title";
            this.flowLayoutPanel_title.Padding = new System.Windows.Forms.Padding(3);
            this.flowLayoutPanel_title.Size = new System.Drawing.Size(300, 54);
            this.flowLayoutPanel_title.TabIndex = 0;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBox1.Dock = System.Windows.Forms.DockStyle.Right;
            this.checkBox1.Location = new System.Drawing.Point(275, 3);
            this.checkBox1.Margin = new System.Windows.Forms.Padding(0);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(22, 48);
            this.checkBox1.TabIndex = 11;
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.unit_checkBox4);
            this.panel1.Controls.Add(this.unit_checkBox3);
            this.panel1.Controls.Add(this.unit_checkBox2);
            this.panel1.Controls.Add(this.unit_checkBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(260, 54);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(4);
            this.panel1.Size = new System.Drawing.Size(40, 155);
            this.panel1.TabIndex = 3;
            // 
            // unit_checkBox4
            // 
            this.unit_checkBox4.Checked = true;
            this.unit_checkBox4.CheckState = System.Windows.Forms.CheckState.Checked;
            this.unit_checkBox4.Location = new System.Drawing.Point(10, 96);
            this.unit_checkBox4.Margin = new System.Windows.Forms.Padding(4);
            this.unit_checkBox4.Name = "unit_checkBox4";
            this.unit_checkBox4.Size = new System.Drawing.Size(22, 21);
            this.unit_checkBox4.TabIndex = 3;
            this.unit_checkBox4.UseVisualStyleBackColor = true;
            // 
            // unit_checkBox3
            // 
            this.unit_checkBox3.Checked = true;
            this.unit_checkBox3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.unit_checkBox3.Location = new System.Drawing.Point(10, 68);
            this.unit_checkBox3.Margin = new System.Windows.Forms.Padding(4);
            this.unit_checkBox3.Name = "unit_checkBox3";
            this.unit_checkBox3.Size = new System.Drawing.Size(22, 21);
            this.unit_checkBox3.TabIndex = 2;
            this.unit_checkBox3.UseVisualStyleBackColor = true;
            // 
            // unit_checkBox2
            // 
            this.unit_checkBox2.Checked = true;
            this.unit_checkBox2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.unit_checkBox2.Location = new System.Drawing.Point(10, 40);
            this.unit_checkBox2.Margin = new System.Windows.Forms.Padding(4);
            this.unit_checkBox2.Name = "unit_checkBox2";
            this.unit_checkBox2.Size = new System.Drawing.Size(22, 21);
            this.unit_checkBox2.TabIndex = 1;
            this.unit_checkBox2.UseVisualStyleBackColor = true;
            // 
            // unit_checkBox1
            // 
            this.unit_checkBox1.Checked = true;
            this.unit_checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.unit_checkBox1.Location = new System.Drawing.Point(10, 10);
            this.unit_checkBox1.Margin = new System.Windows.Forms.Padding(4);
            this.unit_checkBox1.Name = "unit_checkBox1";
            this.unit_checkBox1.Size = new System.Drawing.Size(22, 21);
            this.unit_checkBox1.TabIndex = 0;
            this.unit_checkBox1.UseVisualStyleBackColor = true;
            // 
            // button_zero_set
            // 
            this.button_zero_set.BackColor = System.Drawing.Color.Transparent;
            this.button_zero_set.FlatAppearance.BorderSize = 0;
            this.button_zero_set.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_zero_set.Image = global::com.bridara.scapp.Properties.Resources.sensor_zeroset;
            this.button_zero_set.ImageOver = null;
            this.button_zero_set.ImagePressed = global::com.bridara.scapp.Properties.Resources.sensor_zeroset_pressed;
            this.button_zero_set.Location = new System.Drawing.Point(4, 4);
            this.button_zero_set.Margin = new System.Windows.Forms.Padding(4);
            this.button_zero_set.Name = "button_zero_set";
            this.button_zero_set.Size = new System.Drawing.Size(48, 48);
            this.button_zero_set.TabIndex = 4;
            this.button_zero_set.UseVisualStyleBackColor = true;
            // 
            // button_calibration
            // 
            this.button_calibration.BackColor = System.Drawing.Color.Transparent;
            this.button_calibration.FlatAppearance.BorderSize = 0;
            this.button_calibration.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_calibration.Image = global::com.bridara.scapp.Properties.Resources.sensor_calibration;
            this.button_calibration.ImageOver = null;
            this.button_calibration.ImagePressed = global::com.bridara.scapp.Properties.Resources.sensor_calibration_pressed;
            this.button_calibration.Location = new System.Drawing.Point(60, 4);
            this.button_calibration.Margin = new System.Windows.Forms.Padding(4);
            this.button_calibration.Name = "button_calibration";
            this.button_calibration.Size = new System.Drawing.Size(48, 48);
            this.button_calibration.TabIndex = 5;
            this.button_calibration.UseVisualStyleBackColor = true;
            // 
            // button_sensor_setting
            // 
            this.button_sensor_setting.BackColor = System.Drawing.Color.Transparent;
            this.button_sensor_setting.FlatAppearance.BorderSize = 0;
            this.button_sensor_setting.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_sensor_setting.Image = global::com.bridara.scapp.Properties.Resources.sensor_setting;
            this.button_sensor_setting.ImageOver = null;
            this.button_sensor_setting.ImagePressed = global::com.bridara.scapp.Properties.Resources.sensor_setting_pressed;
            this.button_sensor_setting.Location = new System.Drawing.Point(116, 4);
            this.button_sensor_setting.Margin = new System.Windows.Forms.Padding(4);
            this.button_sensor_setting.Name = "button_sensor_setting";
            this.button_sensor_setting.Size = new System.Drawing.Size(48, 48);
            this.button_sensor_setting.TabIndex = 6;
            this.button_sensor_setting.UseVisualStyleBackColor = true;
            // 
            // button_help
            // 
            this.button_help.BackColor = System.Drawing.Color.Transparent;
            this.button_help.FlatAppearance.BorderSize = 0;
            this.button_help.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_help.Image = global::com.bridara.scapp.Properties.Resources.sensor_help;
            this.button_help.ImageOver = null;
            this.button_help.ImagePressed = global::com.bridara.scapp.Properties.Resources.sensor_help_pressed;
            this.button_help.Location = new System.Drawing.Point(172, 4);
            this.button_help.Margin = new System.Windows.Forms.Padding(4);
            this.button_help.Name = "button_help";
            this.button_help.Size = new System.Drawing.Size(48, 48);
            this.button_help.TabIndex = 7;
            this.button_help.UseVisualStyleBackColor = true;
            // 
            // pictureBox_channel_name
            // 
            this.pictureBox_channel_name.Image = global::com.bridara.scapp.Properties.Resources.snapshot_channel_a;
            this.pictureBox_channel_name.Location = new System.Drawing.Point(0, 3);
            this.pictureBox_channel_name.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox_channel_name.Name = "pictureBox_channel_name";
            this.pictureBox_channel_name.Size = new System.Drawing.Size(48, 48);
            this.pictureBox_channel_name.TabIndex = 2;
            this.pictureBox_channel_name.TabStop = false;
            // 
            // LargeSnapshotControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(144F, 144F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.flowLayoutPanel_sensor_value);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.flowLayoutPanel_bottom);
            this.Controls.Add(this.flowLayoutPanel_title);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "LargeSnapshotControl";
            this.Size = new System.Drawing.Size(300, 266);
            this.flowLayoutPanel_bottom.ResumeLayout(false);
            this.flowLayoutPanel_sensor_value.ResumeLayout(false);
            this.flowLayoutPanel_sensor_value.PerformLayout();
            this.flowLayoutPanel_title.ResumeLayout(false);
            this.flowLayoutPanel_title.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_channel_name)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

    /// <summary>
    /// Carries which manage button was clicked, taken from its Tag.
    /// </summary>
    public class MenuButtonClickedEventArgs : EventArgs
    {
        /// <summary>
        /// Readonly, so one handler cannot change what later handlers in the same invocation list
        /// see.
        /// </summary>
        private readonly SensorManageButtonType mButtonType;
        public MenuButtonClickedEventArgs(SensorManageButtonType buttonType)
        {
            this.mButtonType = buttonType;
        }

        /// <summary>
        /// The value read from the clicked button's Tag at click time.
        /// </summary>
        public SensorManageButtonType ButtonType
        {
            get
            {
                return this.mButtonType;
            }
        }
    }

    /// <summary>
    /// Carries the compare box state after the click.
    /// </summary>
    public class CheckBoxClickedEventArgs : EventArgs
    {
        /// <summary>
        /// Readonly for the same reason as in MenuButtonClickedEventArgs: every handler of one
        /// click sees the same value.
        /// </summary>
        private readonly bool mIsChecked;
        public CheckBoxClickedEventArgs(bool isChecked)
        {
            this.mIsChecked = isChecked;
        }

        public bool IsChecked
        {
            get
            {
                return this.mIsChecked;
            }
        }
    }
}
