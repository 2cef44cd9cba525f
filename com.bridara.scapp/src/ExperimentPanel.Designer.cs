/**
 * @file ExperimentPanel.Designer.cs
 * @date 2017. 10. 23.
 */
namespace com.bridara.scapp
{
    public partial class ExperimentPanel
    {
        internal LargeSnapshotControl[] mLargeSnapshots;
        private SmallSnapshotControl[] mSmallSnapshots;
        private System.ComponentModel.IContainer components = null;

        public System.Windows.Forms.Panel panel_Chart;
        private System.Windows.Forms.Label label_disconn_message;
        public uicommon.ImageButton imageButton_fold_up;
        public uicommon.ImageButton imageButton_fold_down;
        public System.Windows.Forms.Panel panel_SmallSnapshot;
        public System.Windows.Forms.Panel panel_LargeSnapshot;
        public System.Windows.Forms.Panel panel_disconn_message;
        public System.Windows.Forms.Label label_no_sensor_large;
        public System.Windows.Forms.Label label_no_sensor_small;
        public System.Windows.Forms.Panel panel_Center;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_LargeSnapshot;
        #region 대표 차트 영역
        private LargeSnapshotControl largeSnapshotControl_A;
        private LargeSnapshotControl largeSnapshotControl_B;
        private LargeSnapshotControl largeSnapshotControl_C;
        private SmallSnapshotControl smallSnapshotControl_A;
        private SmallSnapshotControl smallSnapshotControl_B;
        private SmallSnapshotControl smallSnapshotControl_C;
        private SmallSnapshotControl smallSnapshotControl_D;
        private LargeSnapshotControl largeSnapshotControl_D;
        #endregion

        public uicommon.ImageListBox imageListView_thumb;
        private System.Windows.Forms.Panel panel_splitter;
        internal System.Windows.Forms.Panel panel_top;
        private System.Windows.Forms.Panel panel_Left;
        internal uicommon.ImageButton btnMenu_addEmptyChart;
        /// <summary>
        /// 필요한 디자이너 변수입니다.
        /// </summary>
        internal ProgressControls.ProgressIndicator indicator_refresh_sensor_small;
        internal ProgressControls.ProgressIndicator indicator_refresh_sensor_large;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.imageButton_fold_up = new com.bridara.scapp.uicommon.ImageButton();
            this.imageButton_fold_down = new com.bridara.scapp.uicommon.ImageButton();
            this.smallSnapshotControl_A = new com.bridara.scapp.SmallSnapshotControl();
            this.smallSnapshotControl_B = new com.bridara.scapp.SmallSnapshotControl();
            this.smallSnapshotControl_C = new com.bridara.scapp.SmallSnapshotControl();
            this.smallSnapshotControl_D = new com.bridara.scapp.SmallSnapshotControl();
            this.label_no_sensor_small = new System.Windows.Forms.Label();
            this.indicator_refresh_sensor_small = new ProgressControls.ProgressIndicator();
            this.flowLayoutPanel_LargeSnapshot = new System.Windows.Forms.FlowLayoutPanel();
            this.largeSnapshotControl_A = new com.bridara.scapp.LargeSnapshotControl();
            this.largeSnapshotControl_B = new com.bridara.scapp.LargeSnapshotControl();
            this.largeSnapshotControl_C = new com.bridara.scapp.LargeSnapshotControl();
            this.largeSnapshotControl_D = new com.bridara.scapp.LargeSnapshotControl();
            this.label_no_sensor_large = new System.Windows.Forms.Label();
            this.indicator_refresh_sensor_large = new ProgressControls.ProgressIndicator();
            this.panel_Center = new System.Windows.Forms.Panel();
            this.panel_Chart = new System.Windows.Forms.Panel();
            this.panel_disconn_message = new System.Windows.Forms.Panel();
            this.label_disconn_message = new System.Windows.Forms.Label();
            this.panel_SmallSnapshot = new System.Windows.Forms.Panel();
            this.panel_LargeSnapshot = new System.Windows.Forms.Panel();
            this.panel_top = new System.Windows.Forms.Panel();
            this.panel_splitter = new System.Windows.Forms.Panel();
            this.imageListView_thumb = new com.bridara.scapp.uicommon.ImageListBox();
            this.panel_Left = new System.Windows.Forms.Panel();
            this.btnMenu_addEmptyChart = new com.bridara.scapp.uicommon.ImageButton();
            System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_LargeSnapshot_right;
            System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_SmallSnapshot_right;
            System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_SmallSnapshot;
            flowLayoutPanel_LargeSnapshot_right = new System.Windows.Forms.FlowLayoutPanel();
            flowLayoutPanel_SmallSnapshot_right = new System.Windows.Forms.FlowLayoutPanel();
            flowLayoutPanel_SmallSnapshot = new System.Windows.Forms.FlowLayoutPanel();
            flowLayoutPanel_LargeSnapshot_right.SuspendLayout();
            flowLayoutPanel_SmallSnapshot_right.SuspendLayout();
            flowLayoutPanel_SmallSnapshot.SuspendLayout();
            this.flowLayoutPanel_LargeSnapshot.SuspendLayout();
            this.panel_Center.SuspendLayout();
            this.panel_disconn_message.SuspendLayout();
            this.panel_SmallSnapshot.SuspendLayout();
            this.panel_LargeSnapshot.SuspendLayout();
            this.panel_top.SuspendLayout();
            this.panel_Left.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel_LargeSnapshot_right
            // 
            flowLayoutPanel_LargeSnapshot_right.AutoSize = true;
            flowLayoutPanel_LargeSnapshot_right.BackColor = System.Drawing.Color.Transparent;
            flowLayoutPanel_LargeSnapshot_right.Controls.Add(this.imageButton_fold_up);
            flowLayoutPanel_LargeSnapshot_right.Dock = System.Windows.Forms.DockStyle.Right;
            flowLayoutPanel_LargeSnapshot_right.FlowDirection = System.Windows.Forms.FlowDirection.BottomUp;
            flowLayoutPanel_LargeSnapshot_right.Location = new System.Drawing.Point(2197, 0);
            flowLayoutPanel_LargeSnapshot_right.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            flowLayoutPanel_LargeSnapshot_right.Name = "flowLayoutPanel_LargeSnapshot_right";
            flowLayoutPanel_LargeSnapshot_right.Size = new System.Drawing.Size(56, 270);
            flowLayoutPanel_LargeSnapshot_right.TabIndex = 7;
            // 
            // imageButton_fold_up
            // 
            this.imageButton_fold_up.BackColor = System.Drawing.Color.Transparent;
            this.imageButton_fold_up.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            this.imageButton_fold_up.FlatAppearance.BorderSize = 0;
            this.imageButton_fold_up.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.imageButton_fold_up.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.imageButton_fold_up.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.imageButton_fold_up.Image = global::com.bridara.scapp.Properties.Resources.fold_button_up;
            this.imageButton_fold_up.ImageOver = null;
            this.imageButton_fold_up.ImagePressed = global::com.bridara.scapp.Properties.Resources.fold_button_up_pressed;
            this.imageButton_fold_up.Location = new System.Drawing.Point(4, 218);
            this.imageButton_fold_up.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.imageButton_fold_up.Name = "imageButton_fold_up";
            this.imageButton_fold_up.Size = new System.Drawing.Size(48, 48);
            this.imageButton_fold_up.TabIndex = 4;
            this.imageButton_fold_up.UseVisualStyleBackColor = false;
            // 
            // flowLayoutPanel_SmallSnapshot_right
            // 
            flowLayoutPanel_SmallSnapshot_right.AutoSize = true;
            flowLayoutPanel_SmallSnapshot_right.BackColor = System.Drawing.Color.Transparent;
            flowLayoutPanel_SmallSnapshot_right.Controls.Add(this.imageButton_fold_down);
            flowLayoutPanel_SmallSnapshot_right.Dock = System.Windows.Forms.DockStyle.Right;
            flowLayoutPanel_SmallSnapshot_right.FlowDirection = System.Windows.Forms.FlowDirection.BottomUp;
            flowLayoutPanel_SmallSnapshot_right.Location = new System.Drawing.Point(2197, 0);
            flowLayoutPanel_SmallSnapshot_right.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            flowLayoutPanel_SmallSnapshot_right.Name = "flowLayoutPanel_SmallSnapshot_right";
            flowLayoutPanel_SmallSnapshot_right.Size = new System.Drawing.Size(56, 60);
            flowLayoutPanel_SmallSnapshot_right.TabIndex = 8;
            // 
            // imageButton_fold_down
            // 
            this.imageButton_fold_down.BackColor = System.Drawing.Color.Transparent;
            this.imageButton_fold_down.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            this.imageButton_fold_down.FlatAppearance.BorderSize = 0;
            this.imageButton_fold_down.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.imageButton_fold_down.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.imageButton_fold_down.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.imageButton_fold_down.Image = global::com.bridara.scapp.Properties.Resources.fold_button_down;
            this.imageButton_fold_down.ImageOver = null;
            this.imageButton_fold_down.ImagePressed = global::com.bridara.scapp.Properties.Resources.fold_button_down_pressed;
            this.imageButton_fold_down.Location = new System.Drawing.Point(4, 8);
            this.imageButton_fold_down.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.imageButton_fold_down.Name = "imageButton_fold_down";
            this.imageButton_fold_down.Size = new System.Drawing.Size(48, 48);
            this.imageButton_fold_down.TabIndex = 4;
            this.imageButton_fold_down.UseVisualStyleBackColor = false;
            // 
            // flowLayoutPanel_SmallSnapshot
            // 
            flowLayoutPanel_SmallSnapshot.AutoSize = true;
            flowLayoutPanel_SmallSnapshot.BackColor = System.Drawing.Color.Transparent;
            flowLayoutPanel_SmallSnapshot.Controls.Add(this.smallSnapshotControl_A);
            flowLayoutPanel_SmallSnapshot.Controls.Add(this.smallSnapshotControl_B);
            flowLayoutPanel_SmallSnapshot.Controls.Add(this.smallSnapshotControl_C);
            flowLayoutPanel_SmallSnapshot.Controls.Add(this.smallSnapshotControl_D);
            flowLayoutPanel_SmallSnapshot.Controls.Add(this.indicator_refresh_sensor_small);
            flowLayoutPanel_SmallSnapshot.Controls.Add(this.label_no_sensor_small);
            flowLayoutPanel_SmallSnapshot.Location = new System.Drawing.Point(0, 0);
            flowLayoutPanel_SmallSnapshot.Margin = new System.Windows.Forms.Padding(0);
            flowLayoutPanel_SmallSnapshot.Name = "flowLayoutPanel_SmallSnapshot";
            flowLayoutPanel_SmallSnapshot.Size = new System.Drawing.Size(1622, 60);
            flowLayoutPanel_SmallSnapshot.TabIndex = 4;
            flowLayoutPanel_SmallSnapshot.WrapContents = false;
            // 
            // smallSnapshotControl_A
            // 
            this.smallSnapshotControl_A.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(190)))), ((int)(((byte)(255)))));
            this.smallSnapshotControl_A.DataFont = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.smallSnapshotControl_A.DataFontColor = System.Drawing.Color.White;
            this.smallSnapshotControl_A.Location = new System.Drawing.Point(0, 0);
            this.smallSnapshotControl_A.Margin = new System.Windows.Forms.Padding(0);
            this.smallSnapshotControl_A.Name = "smallSnapshotControl_A";
            this.smallSnapshotControl_A.Size = new System.Drawing.Size(300, 60);
            this.smallSnapshotControl_A.TabIndex = 0;
            // 
            // smallSnapshotControl_B
            // 
            this.smallSnapshotControl_B.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(171)))), ((int)(((byte)(193)))));
            this.smallSnapshotControl_B.DataFont = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.smallSnapshotControl_B.DataFontColor = System.Drawing.Color.White;
            this.smallSnapshotControl_B.Location = new System.Drawing.Point(300, 0);
            this.smallSnapshotControl_B.Margin = new System.Windows.Forms.Padding(0);
            this.smallSnapshotControl_B.Name = "smallSnapshotControl_B";
            this.smallSnapshotControl_B.Size = new System.Drawing.Size(300, 60);
            this.smallSnapshotControl_B.TabIndex = 1;
            // 
            // smallSnapshotControl_C
            // 
            this.smallSnapshotControl_C.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(193)))), ((int)(((byte)(25)))));
            this.smallSnapshotControl_C.DataFont = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.smallSnapshotControl_C.DataFontColor = System.Drawing.Color.White;
            this.smallSnapshotControl_C.Location = new System.Drawing.Point(600, 0);
            this.smallSnapshotControl_C.Margin = new System.Windows.Forms.Padding(0);
            this.smallSnapshotControl_C.Name = "smallSnapshotControl_C";
            this.smallSnapshotControl_C.Size = new System.Drawing.Size(300, 60);
            this.smallSnapshotControl_C.TabIndex = 2;
            // 
            // smallSnapshotControl_D
            // 
            this.smallSnapshotControl_D.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(175)))), ((int)(((byte)(0)))));
            this.smallSnapshotControl_D.DataFont = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.smallSnapshotControl_D.DataFontColor = System.Drawing.Color.White;
            this.smallSnapshotControl_D.Location = new System.Drawing.Point(900, 0);
            this.smallSnapshotControl_D.Margin = new System.Windows.Forms.Padding(0);
            this.smallSnapshotControl_D.Name = "smallSnapshotControl_D";
            this.smallSnapshotControl_D.Size = new System.Drawing.Size(300, 60);
            this.smallSnapshotControl_D.TabIndex = 3;
            // 
            // label_no_sensor_small
            // 
            this.label_no_sensor_small.AutoSize = true;
            this.label_no_sensor_small.ForeColor = System.Drawing.Color.Black;
            this.label_no_sensor_small.Location = new System.Drawing.Point(1258, 0);
            this.label_no_sensor_small.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_no_sensor_small.Name = "label_no_sensor_small";
            this.label_no_sensor_small.Size = new System.Drawing.Size(236, 18);
            this.label_no_sensor_small.TabIndex = 4;
            this.label_no_sensor_small.Text = "센서가 연결되지 않았습니다";
            // 
            // indicator_refresh_sensor_small
            // 
            this.indicator_refresh_sensor_small.AnimationSpeed = 80;
            this.indicator_refresh_sensor_small.CircleColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(107)))), ((int)(((byte)(189)))));
            this.indicator_refresh_sensor_small.CircleSize = 0.8F;
            this.indicator_refresh_sensor_small.Location = new System.Drawing.Point(1200, 0);
            this.indicator_refresh_sensor_small.Margin = new System.Windows.Forms.Padding(0);
            this.indicator_refresh_sensor_small.Name = "indicator_refresh_sensor_small";
            this.indicator_refresh_sensor_small.NumberOfCircles = 10;
            this.indicator_refresh_sensor_small.Percentage = 0F;
            this.indicator_refresh_sensor_small.Size = new System.Drawing.Size(54, 54);
            this.indicator_refresh_sensor_small.TabIndex = 5;
            this.indicator_refresh_sensor_small.Visible = false;
            // 
            // flowLayoutPanel_LargeSnapshot
            // 
            this.flowLayoutPanel_LargeSnapshot.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel_LargeSnapshot.Controls.Add(this.largeSnapshotControl_A);
            this.flowLayoutPanel_LargeSnapshot.Controls.Add(this.largeSnapshotControl_B);
            this.flowLayoutPanel_LargeSnapshot.Controls.Add(this.largeSnapshotControl_C);
            this.flowLayoutPanel_LargeSnapshot.Controls.Add(this.largeSnapshotControl_D);
            this.flowLayoutPanel_LargeSnapshot.Controls.Add(this.indicator_refresh_sensor_large);
            this.flowLayoutPanel_LargeSnapshot.Controls.Add(this.label_no_sensor_large);
            this.flowLayoutPanel_LargeSnapshot.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel_LargeSnapshot.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel_LargeSnapshot.Name = "flowLayoutPanel_LargeSnapshot";
            this.flowLayoutPanel_LargeSnapshot.Size = new System.Drawing.Size(1622, 270);
            this.flowLayoutPanel_LargeSnapshot.TabIndex = 3;
            this.flowLayoutPanel_LargeSnapshot.WrapContents = false;
            // 
            // largeSnapshotControl_A
            // 
            this.largeSnapshotControl_A.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(190)))), ((int)(((byte)(255)))));
            this.largeSnapshotControl_A.DataFont = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.largeSnapshotControl_A.DataFontColor = System.Drawing.Color.White;
            this.largeSnapshotControl_A.Location = new System.Drawing.Point(0, 0);
            this.largeSnapshotControl_A.Margin = new System.Windows.Forms.Padding(0);
            this.largeSnapshotControl_A.Name = "largeSnapshotControl_A";
            this.largeSnapshotControl_A.NameFont = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.largeSnapshotControl_A.Size = new System.Drawing.Size(300, 270);
            this.largeSnapshotControl_A.TabIndex = 0;
            // 
            // largeSnapshotControl_B
            // 
            this.largeSnapshotControl_B.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(171)))), ((int)(((byte)(193)))));
            this.largeSnapshotControl_B.DataFont = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.largeSnapshotControl_B.DataFontColor = System.Drawing.Color.White;
            this.largeSnapshotControl_B.Location = new System.Drawing.Point(300, 0);
            this.largeSnapshotControl_B.Margin = new System.Windows.Forms.Padding(0);
            this.largeSnapshotControl_B.Name = "largeSnapshotControl_B";
            this.largeSnapshotControl_B.NameFont = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.largeSnapshotControl_B.Size = new System.Drawing.Size(300, 270);
            this.largeSnapshotControl_B.TabIndex = 1;
            // 
            // largeSnapshotControl_C
            // 
            this.largeSnapshotControl_C.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(193)))), ((int)(((byte)(25)))));
            this.largeSnapshotControl_C.DataFont = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.largeSnapshotControl_C.DataFontColor = System.Drawing.Color.White;
            this.largeSnapshotControl_C.Location = new System.Drawing.Point(600, 0);
            this.largeSnapshotControl_C.Margin = new System.Windows.Forms.Padding(0);
            this.largeSnapshotControl_C.Name = "largeSnapshotControl_C";
            this.largeSnapshotControl_C.NameFont = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.largeSnapshotControl_C.Size = new System.Drawing.Size(300, 270);
            this.largeSnapshotControl_C.TabIndex = 2;
            // 
            // largeSnapshotControl_D
            // 
            this.largeSnapshotControl_D.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(175)))), ((int)(((byte)(0)))));
            this.largeSnapshotControl_D.DataFont = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.largeSnapshotControl_D.DataFontColor = System.Drawing.Color.White;
            this.largeSnapshotControl_D.Location = new System.Drawing.Point(900, 0);
            this.largeSnapshotControl_D.Margin = new System.Windows.Forms.Padding(0);
            this.largeSnapshotControl_D.Name = "largeSnapshotControl_D";
            this.largeSnapshotControl_D.NameFont = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.largeSnapshotControl_D.Size = new System.Drawing.Size(300, 270);
            this.largeSnapshotControl_D.TabIndex = 3;
            // 
            // label_no_sensor_large
            // 
            this.label_no_sensor_large.AutoSize = true;
            this.label_no_sensor_large.ForeColor = System.Drawing.Color.Black;
            this.label_no_sensor_large.Location = new System.Drawing.Point(1347, 0);
            this.label_no_sensor_large.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_no_sensor_large.Name = "label_no_sensor_large";
            this.label_no_sensor_large.Size = new System.Drawing.Size(236, 18);
            this.label_no_sensor_large.TabIndex = 4;
            this.label_no_sensor_large.Text = "센서가 연결되지 않았습니다";
            // 
            // indicator_refresh_sensor_large
            // 
            this.indicator_refresh_sensor_large.AnimationSpeed = 82;
            this.indicator_refresh_sensor_large.CircleColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(107)))), ((int)(((byte)(189)))));
            this.indicator_refresh_sensor_large.CircleSize = 0.7F;
            this.indicator_refresh_sensor_large.Location = new System.Drawing.Point(1204, 4);
            this.indicator_refresh_sensor_large.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.indicator_refresh_sensor_large.Name = "indicator_refresh_sensor_large";
            this.indicator_refresh_sensor_large.NumberOfCircles = 10;
            this.indicator_refresh_sensor_large.Percentage = 0F;
            this.indicator_refresh_sensor_large.Size = new System.Drawing.Size(135, 135);
            this.indicator_refresh_sensor_large.TabIndex = 8;
            this.indicator_refresh_sensor_large.Visible = false;
            // 
            // panel_Center
            // 
            this.panel_Center.Controls.Add(this.panel_Chart);
            this.panel_Center.Controls.Add(this.panel_disconn_message);
            this.panel_Center.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Center.Location = new System.Drawing.Point(195, 334);
            this.panel_Center.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel_Center.Name = "panel_Center";
            this.panel_Center.Size = new System.Drawing.Size(2058, 876);
            this.panel_Center.TabIndex = 13;
            // 
            // panel_Chart
            // 
            this.panel_Chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Chart.Location = new System.Drawing.Point(0, 22);
            this.panel_Chart.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel_Chart.Name = "panel_Chart";
            this.panel_Chart.Size = new System.Drawing.Size(2058, 854);
            this.panel_Chart.TabIndex = 5;
            // 
            // panel_disconn_message
            // 
            this.panel_disconn_message.AutoSize = true;
            this.panel_disconn_message.Controls.Add(this.label_disconn_message);
            this.panel_disconn_message.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_disconn_message.Location = new System.Drawing.Point(0, 0);
            this.panel_disconn_message.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel_disconn_message.Name = "panel_disconn_message";
            this.panel_disconn_message.Size = new System.Drawing.Size(2058, 22);
            this.panel_disconn_message.TabIndex = 12;
            // 
            // label_disconn_message
            // 
            this.label_disconn_message.AutoSize = true;
            this.label_disconn_message.ForeColor = System.Drawing.Color.Black;
            this.label_disconn_message.Location = new System.Drawing.Point(9, 4);
            this.label_disconn_message.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_disconn_message.Name = "label_disconn_message";
            this.label_disconn_message.Size = new System.Drawing.Size(218, 18);
            this.label_disconn_message.TabIndex = 0;
            this.label_disconn_message.Text = "인터페이스를 연결하세요!";
            // 
            // panel_SmallSnapshot
            // 
            this.panel_SmallSnapshot.AutoSize = true;
            this.panel_SmallSnapshot.BackColor = System.Drawing.Color.Transparent;
            this.panel_SmallSnapshot.Controls.Add(flowLayoutPanel_SmallSnapshot_right);
            this.panel_SmallSnapshot.Controls.Add(flowLayoutPanel_SmallSnapshot);
            this.panel_SmallSnapshot.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_SmallSnapshot.Location = new System.Drawing.Point(0, 270);
            this.panel_SmallSnapshot.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel_SmallSnapshot.Name = "panel_SmallSnapshot";
            this.panel_SmallSnapshot.Size = new System.Drawing.Size(2253, 60);
            this.panel_SmallSnapshot.TabIndex = 11;
            // 
            // panel_LargeSnapshot
            // 
            this.panel_LargeSnapshot.BackColor = System.Drawing.Color.Transparent;
            this.panel_LargeSnapshot.Controls.Add(flowLayoutPanel_LargeSnapshot_right);
            this.panel_LargeSnapshot.Controls.Add(this.flowLayoutPanel_LargeSnapshot);
            this.panel_LargeSnapshot.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_LargeSnapshot.Location = new System.Drawing.Point(0, 0);
            this.panel_LargeSnapshot.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel_LargeSnapshot.Name = "panel_LargeSnapshot";
            this.panel_LargeSnapshot.Size = new System.Drawing.Size(2253, 270);
            this.panel_LargeSnapshot.TabIndex = 10;
            // 
            // panel_top
            // 
            this.panel_top.AutoSize = true;
            this.panel_top.Controls.Add(this.panel_SmallSnapshot);
            this.panel_top.Controls.Add(this.panel_LargeSnapshot);
            this.panel_top.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_top.Location = new System.Drawing.Point(0, 0);
            this.panel_top.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel_top.Name = "panel_top";
            this.panel_top.Size = new System.Drawing.Size(2253, 330);
            this.panel_top.TabIndex = 14;
            // 
            // panel_splitter
            // 
            this.panel_splitter.BackColor = System.Drawing.Color.White;
            this.panel_splitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_splitter.Location = new System.Drawing.Point(0, 330);
            this.panel_splitter.Margin = new System.Windows.Forms.Padding(0);
            this.panel_splitter.Name = "panel_splitter";
            this.panel_splitter.Size = new System.Drawing.Size(2253, 4);
            this.panel_splitter.TabIndex = 15;
            // 
            // imageListView_thumb
            // 
            this.imageListView_thumb.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(226)))), ((int)(((byte)(232)))));
            this.imageListView_thumb.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.imageListView_thumb.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imageListView_thumb.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.imageListView_thumb.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.imageListView_thumb.FontDetail = null;
            this.imageListView_thumb.ImageSize = new System.Drawing.Size(120, 80);
            this.imageListView_thumb.IntegralHeight = false;
            this.imageListView_thumb.ItemHeight = 88;
            this.imageListView_thumb.Location = new System.Drawing.Point(0, 0);
            this.imageListView_thumb.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.imageListView_thumb.Name = "imageListView_thumb";
            this.imageListView_thumb.Size = new System.Drawing.Size(195, 801);
            this.imageListView_thumb.TabIndex = 4;
            this.imageListView_thumb.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.imageListView_thumb.UseCustomMouseHandle = false;
            // 
            // panel_Left
            // 
            this.panel_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(226)))), ((int)(((byte)(232)))));
            this.panel_Left.Controls.Add(this.imageListView_thumb);
            this.panel_Left.Controls.Add(this.btnMenu_addEmptyChart);
            this.panel_Left.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_Left.Location = new System.Drawing.Point(0, 334);
            this.panel_Left.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel_Left.Name = "panel_Left";
            this.panel_Left.Size = new System.Drawing.Size(195, 876);
            this.panel_Left.TabIndex = 16;
            // 
            // btnMenu_addEmptyChart
            // 
            this.btnMenu_addEmptyChart.BackColor = System.Drawing.Color.Transparent;
            this.btnMenu_addEmptyChart.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnMenu_addEmptyChart.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            this.btnMenu_addEmptyChart.FlatAppearance.BorderSize = 0;
            this.btnMenu_addEmptyChart.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_addEmptyChart.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_addEmptyChart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMenu_addEmptyChart.ForeColor = System.Drawing.Color.White;
            this.btnMenu_addEmptyChart.Image = global::com.bridara.scapp.Properties.Resources.menu_add_empty_graph;
            this.btnMenu_addEmptyChart.ImageOver = null;
            this.btnMenu_addEmptyChart.ImagePressed = global::com.bridara.scapp.Properties.Resources.menu_add_empty_graph_pressed;
            this.btnMenu_addEmptyChart.Location = new System.Drawing.Point(0, 801);
            this.btnMenu_addEmptyChart.Margin = new System.Windows.Forms.Padding(0);
            this.btnMenu_addEmptyChart.Name = "btnMenu_addEmptyChart";
            this.btnMenu_addEmptyChart.Size = new System.Drawing.Size(195, 75);
            this.btnMenu_addEmptyChart.TabIndex = 6;
            this.btnMenu_addEmptyChart.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnMenu_addEmptyChart.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnMenu_addEmptyChart.UseVisualStyleBackColor = false;
            // 
            // ExperimentPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(144F, 144F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel_Center);
            this.Controls.Add(this.panel_Left);
            this.Controls.Add(this.panel_splitter);
            this.Controls.Add(this.panel_top);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = TAG;
            this.Size = new System.Drawing.Size(2253, 1210);
            flowLayoutPanel_LargeSnapshot_right.ResumeLayout(false);
            flowLayoutPanel_SmallSnapshot_right.ResumeLayout(false);
            flowLayoutPanel_SmallSnapshot.ResumeLayout(false);
            flowLayoutPanel_SmallSnapshot.PerformLayout();
            this.flowLayoutPanel_LargeSnapshot.ResumeLayout(false);
            this.flowLayoutPanel_LargeSnapshot.PerformLayout();
            this.panel_Center.ResumeLayout(false);
            this.panel_Center.PerformLayout();
            this.panel_disconn_message.ResumeLayout(false);
            this.panel_disconn_message.PerformLayout();
            this.panel_SmallSnapshot.ResumeLayout(false);
            this.panel_SmallSnapshot.PerformLayout();
            this.panel_LargeSnapshot.ResumeLayout(false);
            this.panel_LargeSnapshot.PerformLayout();
            this.panel_top.ResumeLayout(false);
            this.panel_top.PerformLayout();
            this.panel_Left.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
