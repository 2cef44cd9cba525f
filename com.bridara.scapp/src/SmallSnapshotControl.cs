/*
 * A WinForms control that shows a channel icon and the latest sensor reading side by side in a
 * flow panel. It paints its own background with a cached brush. It widens itself to fit the
 * reading, but never below the width it had once built. SetSnapshotData only ever grows or keeps
 * the width. ClearData empties the text without resizing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using com.bridara.scsdk;
using com.bridara.scapp.uicommon;
using com.bridara.scapp.Properties;

namespace com.bridara.scapp
{
    /// <summary>
    /// Snapshot 패널에 들어가는 소형 스냅샷 측정 데이터 출력 유저 콘트롤.
    /// 채널 아이콘과 최근 측정 데이터 출력.
    /// </summary>
    public class SmallSnapshotControl : UserControl
    {
        /// <summary>
        /// Cached fill for OnPaint, rebuilt whenever BackColor changes so painting follows the
        /// current color.
        /// </summary>
        private SolidBrush mBackgroundBrush;
        /// <summary>
        /// 데이터가 없을 때의 null 맞춤용 기본 폭.
        /// </summary>
        private int defaultWidth;

        private System.ComponentModel.IContainer components;
        private Label label_sensor_data;
        internal PictureBox pictureBox_channel_name;
        internal AlignedFlowLayoutPanel flowLayoutPanel_data;

        /// <summary>
        /// 외부에서 소형 스냅샷 컨트롤에서 사용하는 폰트를 가져오거나 설정함.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Appearance")]
        public System.Drawing.Font DataFont
        {
            get
            {
                return label_sensor_data.Font;
            }
            set
            {
                label_sensor_data.Font = value;
            }
        }
        
        /// <summary>
        /// 외부에서 소형 스냅샷 컨트롤에서 사용하는 폰트의 색을 가져오거나 설정함.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("Appearance")]
        public System.Drawing.Color DataFontColor
        {
            get
            {
                return label_sensor_data.ForeColor;
            }
            set
            {
                label_sensor_data.ForeColor = value;
            }
        }

        public SmallSnapshotControl()
        {
            InitializeComponent();
            // User painting with double buffering makes OnPaint fill the whole clip area itself,
            // so the background never flickers through.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            // 데이터가 없을 때의 null 맞춤용 기본 폭.
            defaultWidth = this.Width;
        }
        /// <summary>
        /// 그림 그리기를 처리하는 함수.
        /// </summary>
        /// <param name="e">그림 그리기 이벤트 이자 그림을 그림.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Created on first paint because BackColor may change before the first paint.
            if (mBackgroundBrush == null)
            {
                mBackgroundBrush = new SolidBrush(this.BackColor);
            }
            e.Graphics.FillRectangle(mBackgroundBrush, e.ClipRectangle);
        }
        protected override void OnBackColorChanged(EventArgs e)
        {
            mBackgroundBrush = new SolidBrush(this.BackColor);
            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// 측정 채널 내용 출력
        /// </summary>
        public void SetSensorInfo(SensorDInfo sensorInfo)
        {
            if(sensorInfo == null)
            {
                return;
            }

            // Only the channel-name sensor id clears the label; every other id leaves the control
            // unchanged.
            if(SENSOR_ID_CODE.SC_CHANEL_NAME_SENSOR_ID == sensorInfo.getSensorId())
            {
                label_sensor_data.Text = string.Empty;
            }
        }

        /// <summary>
        /// 센서 데이터(측정값.) 내용을 출력.
        /// </summary>
        public void SetSnapshotData(SensorDInfo sensorInfo, bool showAbsValue)
        {
            if (null != sensorInfo && sensorInfo.dataCount() > 0)
            {
                // The dataCount() > 0 check keeps this index at zero or above; it picks the newest
                // entry.
                label_sensor_data.Text = sensorInfo.formatData(sensorInfo.dataCount()-1 , true, showAbsValue);

                // The needed width is the label's right edge plus its right margin, for example 35
                // + 180 + 3 = 218. That exceeds 200, so Width becomes 218. With the designer label
                // width of 98, the result is 136, so the width stays at 200.
                int optimalWidth = label_sensor_data.Location.X + label_sensor_data.Width + label_sensor_data.Margin.Right;
                this.Width = Math.Max(defaultWidth, optimalWidth);
            }
        }
        
        /// <summary>
        /// 측정값 내용 지움.
        /// </summary>
        public void ClearData()
        {
            label_sensor_data.Text = "";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.flowLayoutPanel_data = new AlignedFlowLayoutPanel();
            this.label_sensor_data = new Label();
            this.pictureBox_channel_name = new PictureBox();
            this.flowLayoutPanel_data.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_channel_name)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel_data
            // 
            this.flowLayoutPanel_data.Alignment = AlignedFlowLayoutPanel.Align.Center;
            this.flowLayoutPanel_data.AutoSize = true;
            this.flowLayoutPanel_data.Controls.Add(this.pictureBox_channel_name);
            this.flowLayoutPanel_data.Controls.Add(this.label_sensor_data);
            this.flowLayoutPanel_data.FlowDirection = FlowDirection.LeftToRight;
            this.flowLayoutPanel_data.Location = new Point(0, 0);
            this.flowLayoutPanel_data.Margin = new Padding(0);
            this.flowLayoutPanel_data.Name = "flowLayoutPanel_data";
            this.flowLayoutPanel_data.Padding = new Padding(2);
            this.flowLayoutPanel_data.Size = new Size(200, 36);
            this.flowLayoutPanel_data.TabIndex = 0;
            // 
            // label_sensor_data
            // 
            this.label_sensor_data.AutoSize = true;
            this.label_sensor_data.Font = new Font("굴림", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.label_sensor_data.Location = new Point(35, 10);
            this.label_sensor_data.Margin = new Padding(3, 8, 3, 0);
            this.label_sensor_data.Name = "label_sensor_data";
            this.label_sensor_data.Size = new Size(98, 16);
            this.label_sensor_data.TabIndex = 1;
            this.label_sensor_data.Text = "Sensor Data";
            // 
            // pictureBox_channel_name
            // 
            this.pictureBox_channel_name.Image = Resources.snapshot_channel_a;
            this.pictureBox_channel_name.Location = new Point(0, 2);
            this.pictureBox_channel_name.Margin = new Padding(0);
            this.pictureBox_channel_name.Name = "pictureBox_channel_name";
            this.pictureBox_channel_name.Size = new Size(32, 32);
            this.pictureBox_channel_name.TabIndex = 2;
            this.pictureBox_channel_name.TabStop = false;
            // 
            // SmallSnapshotControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.flowLayoutPanel_data);
            this.Margin = new Padding(0);
            this.Name = "SmallSnapshotControl";
            this.Size = new Size(200, 36);
            this.flowLayoutPanel_data.ResumeLayout(false);
            this.flowLayoutPanel_data.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_channel_name)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
