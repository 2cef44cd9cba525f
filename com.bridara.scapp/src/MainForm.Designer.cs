namespace com.bridara.scapp
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.panel_top_menu = new System.Windows.Forms.Panel();
            this.panel_Tab = new System.Windows.Forms.FlowLayoutPanel();
            this.tabBtn_Content = new com.bridara.scapp.uicommon.ImageRadioButton();
            this.tabBtn_Experiment = new com.bridara.scapp.uicommon.ImageRadioButton();
            this.tabBtn_Report = new com.bridara.scapp.uicommon.ImageRadioButton();
            this.panel_RightTopMenu = new System.Windows.Forms.FlowLayoutPanel();
            this.panel_MeasureProgress = new System.Windows.Forms.Panel();
            this.progress_Measure = new System.Windows.Forms.ProgressBar();
            this.label_MeasureTime = new System.Windows.Forms.Label();
            this.btnMenu_Connect = new com.bridara.scapp.uicommon.ImageButton();
            this.btnMenu_ProDataImport = new com.bridara.scapp.uicommon.ImageButton();
            this.btnMenu_BuiltIn = new com.bridara.scapp.uicommon.ImageButton();
            this.btnMenu_MeasureStart = new com.bridara.scapp.uicommon.ImageButton();
            this.btnMenu_MeasureStop = new com.bridara.scapp.uicommon.ImageButton();
            this.btnMenu_EventMeasure = new com.bridara.scapp.uicommon.ImageButton();
            this.btnMenu_Setting = new com.bridara.scapp.uicommon.ImageButton();
            this.btnMenu_OtherMenu = new com.bridara.scapp.uicommon.ImageButton();
            this.panel_status_line = new System.Windows.Forms.Panel();
            this.toastMsgControl = new com.bridara.scapp.ToastMsgControl();
            this.timerMeasureState = new System.Windows.Forms.Timer(this.components);
            this.timerDataUpdate = new System.Windows.Forms.Timer(this.components);
            this.panel_splitter = new System.Windows.Forms.Panel();
            this.tabHost_Sliding = new com.bridara.scapp.uicommon.SlidingTabHost();
            this.centerPanel_ContentView = new com.bridara.scapp.ContentViewPanel();
            this.centerPanel_Experiment = new com.bridara.scapp.ExperimentPanel();
            this.centerPanel_ReportView = new com.bridara.scapp.ReportPanel();
            this.panel_top_menu.SuspendLayout();
            this.panel_Tab.SuspendLayout();
            this.panel_RightTopMenu.SuspendLayout();
            this.panel_MeasureProgress.SuspendLayout();
            this.panel_status_line.SuspendLayout();
            this.tabHost_Sliding.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_top_menu
            // 
            this.panel_top_menu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(73)))), ((int)(((byte)(73)))));
            this.panel_top_menu.Controls.Add(this.panel_Tab);
            this.panel_top_menu.Controls.Add(this.panel_RightTopMenu);
            this.panel_top_menu.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_top_menu.Location = new System.Drawing.Point(0, 0);
            this.panel_top_menu.Name = "panel_top_menu";
            this.panel_top_menu.Size = new System.Drawing.Size(1054, 85);
            this.panel_top_menu.TabIndex = 0;
            // 
            // panel_Tab
            // 
            this.panel_Tab.Controls.Add(this.tabBtn_Content);
            this.panel_Tab.Controls.Add(this.tabBtn_Experiment);
            this.panel_Tab.Controls.Add(this.tabBtn_Report);
            this.panel_Tab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Tab.Location = new System.Drawing.Point(0, 0);
            this.panel_Tab.Name = "panel_Tab";
            this.panel_Tab.Size = new System.Drawing.Size(406, 85);
            this.panel_Tab.TabIndex = 3;
            this.panel_Tab.WrapContents = false;
            // 
            // tabBtn_Content
            // 
            this.tabBtn_Content.Appearance = System.Windows.Forms.Appearance.Button;
            this.tabBtn_Content.BackColor = System.Drawing.Color.Transparent;
            this.tabBtn_Content.BackgroundImage = global::com.bridara.scapp.Properties.Resources.tab_btn_bg;
            this.tabBtn_Content.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tabBtn_Content.BackgroundImagePressed = global::com.bridara.scapp.Properties.Resources.tab_btn_bg_pressed;
            this.tabBtn_Content.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.tabBtn_Content.FlatAppearance.BorderSize = 0;
            this.tabBtn_Content.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
            this.tabBtn_Content.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.tabBtn_Content.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.tabBtn_Content.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tabBtn_Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.tabBtn_Content.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.tabBtn_Content.Image = global::com.bridara.scapp.Properties.Resources.tab_content;
            this.tabBtn_Content.ImageOver = null;
            this.tabBtn_Content.ImagePressed = global::com.bridara.scapp.Properties.Resources.tab_content_pressed;
            this.tabBtn_Content.Location = new System.Drawing.Point(3, 10);
            this.tabBtn_Content.Margin = new System.Windows.Forms.Padding(3, 10, 0, 0);
            this.tabBtn_Content.Name = "tabBtn_Content";
            this.tabBtn_Content.PressedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(136)))), ((int)(((byte)(200)))));
            this.tabBtn_Content.Size = new System.Drawing.Size(95, 63);
            this.tabBtn_Content.TabIndex = 9;
            this.tabBtn_Content.TabStop = true;
            this.tabBtn_Content.Text = "Content";
            this.tabBtn_Content.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tabBtn_Content.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tabBtn_Content.UseVisualStyleBackColor = false;
            // 
            // tabBtn_Experiment
            // 
            this.tabBtn_Experiment.Appearance = System.Windows.Forms.Appearance.Button;
            this.tabBtn_Experiment.BackColor = System.Drawing.Color.Transparent;
            this.tabBtn_Experiment.BackgroundImage = global::com.bridara.scapp.Properties.Resources.tab_btn_bg;
            this.tabBtn_Experiment.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tabBtn_Experiment.BackgroundImagePressed = global::com.bridara.scapp.Properties.Resources.tab_btn_bg_pressed;
            this.tabBtn_Experiment.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.tabBtn_Experiment.FlatAppearance.BorderSize = 0;
            this.tabBtn_Experiment.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
            this.tabBtn_Experiment.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.tabBtn_Experiment.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.tabBtn_Experiment.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tabBtn_Experiment.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.tabBtn_Experiment.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.tabBtn_Experiment.Image = global::com.bridara.scapp.Properties.Resources.tab_experiment;
            this.tabBtn_Experiment.ImageOver = null;
            this.tabBtn_Experiment.ImagePressed = global::com.bridara.scapp.Properties.Resources.tab_experiment_pressed;
            this.tabBtn_Experiment.Location = new System.Drawing.Point(101, 10);
            this.tabBtn_Experiment.Margin = new System.Windows.Forms.Padding(3, 10, 0, 0);
            this.tabBtn_Experiment.Name = "tabBtn_Experiment";
            this.tabBtn_Experiment.PressedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(136)))), ((int)(((byte)(200)))));
            this.tabBtn_Experiment.Size = new System.Drawing.Size(95, 63);
            this.tabBtn_Experiment.TabIndex = 10;
            this.tabBtn_Experiment.TabStop = true;
            this.tabBtn_Experiment.Text = "Project";
            this.tabBtn_Experiment.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tabBtn_Experiment.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tabBtn_Experiment.UseVisualStyleBackColor = false;
            // 
            // tabBtn_Report
            // 
            this.tabBtn_Report.Appearance = System.Windows.Forms.Appearance.Button;
            this.tabBtn_Report.BackColor = System.Drawing.Color.Transparent;
            this.tabBtn_Report.BackgroundImage = global::com.bridara.scapp.Properties.Resources.tab_btn_bg;
            this.tabBtn_Report.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tabBtn_Report.BackgroundImagePressed = global::com.bridara.scapp.Properties.Resources.tab_btn_bg_pressed;
            this.tabBtn_Report.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.tabBtn_Report.FlatAppearance.BorderSize = 0;
            this.tabBtn_Report.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
            this.tabBtn_Report.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.tabBtn_Report.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.tabBtn_Report.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tabBtn_Report.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.tabBtn_Report.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.tabBtn_Report.Image = global::com.bridara.scapp.Properties.Resources.tab_report;
            this.tabBtn_Report.ImageOver = null;
            this.tabBtn_Report.ImagePressed = global::com.bridara.scapp.Properties.Resources.tab_report_pressed;
            this.tabBtn_Report.Location = new System.Drawing.Point(199, 10);
            this.tabBtn_Report.Margin = new System.Windows.Forms.Padding(3, 10, 0, 0);
            this.tabBtn_Report.Name = "tabBtn_Report";
            this.tabBtn_Report.PressedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(136)))), ((int)(((byte)(200)))));
            this.tabBtn_Report.Size = new System.Drawing.Size(95, 63);
            this.tabBtn_Report.TabIndex = 11;
            this.tabBtn_Report.TabStop = true;
            this.tabBtn_Report.Text = "Report";
            this.tabBtn_Report.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tabBtn_Report.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tabBtn_Report.UseVisualStyleBackColor = false;
            // 
            // panel_RightTopMenu
            // 
            this.panel_RightTopMenu.AutoSize = true;
            this.panel_RightTopMenu.Controls.Add(this.panel_MeasureProgress);
            this.panel_RightTopMenu.Controls.Add(this.btnMenu_Connect);
            this.panel_RightTopMenu.Controls.Add(this.btnMenu_ProDataImport);
            this.panel_RightTopMenu.Controls.Add(this.btnMenu_BuiltIn);
            this.panel_RightTopMenu.Controls.Add(this.btnMenu_MeasureStart);
            this.panel_RightTopMenu.Controls.Add(this.btnMenu_MeasureStop);
            this.panel_RightTopMenu.Controls.Add(this.btnMenu_EventMeasure);
            this.panel_RightTopMenu.Controls.Add(this.btnMenu_Setting);
            this.panel_RightTopMenu.Controls.Add(this.btnMenu_OtherMenu);
            this.panel_RightTopMenu.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel_RightTopMenu.Location = new System.Drawing.Point(406, 0);
            this.panel_RightTopMenu.Name = "panel_RightTopMenu";
            this.panel_RightTopMenu.Size = new System.Drawing.Size(648, 85);
            this.panel_RightTopMenu.TabIndex = 1;
            this.panel_RightTopMenu.WrapContents = false;
            // 
            // panel_MeasureProgress
            // 
            this.panel_MeasureProgress.AutoSize = true;
            this.panel_MeasureProgress.Controls.Add(this.progress_Measure);
            this.panel_MeasureProgress.Controls.Add(this.label_MeasureTime);
            this.panel_MeasureProgress.Location = new System.Drawing.Point(0, 0);
            this.panel_MeasureProgress.Margin = new System.Windows.Forms.Padding(0);
            this.panel_MeasureProgress.Name = "panel_MeasureProgress";
            this.panel_MeasureProgress.Size = new System.Drawing.Size(86, 82);
            this.panel_MeasureProgress.TabIndex = 10;
            // 
            // progress_Measure
            // 
            this.progress_Measure.Location = new System.Drawing.Point(3, 60);
            this.progress_Measure.MarqueeAnimationSpeed = 1;
            this.progress_Measure.Name = "progress_Measure";
            this.progress_Measure.Size = new System.Drawing.Size(80, 19);
            this.progress_Measure.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progress_Measure.TabIndex = 1;
            this.progress_Measure.Value = 50;
            // 
            // label_MeasureTime
            // 
            this.label_MeasureTime.ForeColor = System.Drawing.Color.White;
            this.label_MeasureTime.Location = new System.Drawing.Point(3, 39);
            this.label_MeasureTime.Name = "label_MeasureTime";
            this.label_MeasureTime.Size = new System.Drawing.Size(80, 18);
            this.label_MeasureTime.TabIndex = 0;
            this.label_MeasureTime.Text = "03:44:52";
            this.label_MeasureTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnMenu_Connect
            // 
            this.btnMenu_Connect.BackColor = System.Drawing.Color.Transparent;
            this.btnMenu_Connect.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnMenu_Connect.FlatAppearance.BorderSize = 0;
            this.btnMenu_Connect.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_Connect.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_Connect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMenu_Connect.ForeColor = System.Drawing.Color.White;
            this.btnMenu_Connect.Image = global::com.bridara.scapp.Properties.Resources.menu_main_disconnected;
            this.btnMenu_Connect.ImageOver = null;
            this.btnMenu_Connect.ImagePressed = global::com.bridara.scapp.Properties.Resources.menu_main_disconnected_pressed;
            this.btnMenu_Connect.Location = new System.Drawing.Point(86, 0);
            this.btnMenu_Connect.Margin = new System.Windows.Forms.Padding(0);
            this.btnMenu_Connect.Name = "btnMenu_Connect";
            this.btnMenu_Connect.Size = new System.Drawing.Size(68, 84);
            this.btnMenu_Connect.TabIndex = 0;
            this.btnMenu_Connect.Text = "Connect";
            this.btnMenu_Connect.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnMenu_Connect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnMenu_Connect.UseVisualStyleBackColor = false;
            // 
            // btnMenu_ProDataImport
            // 
            this.btnMenu_ProDataImport.BackColor = System.Drawing.Color.Transparent;
            this.btnMenu_ProDataImport.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnMenu_ProDataImport.FlatAppearance.BorderSize = 0;
            this.btnMenu_ProDataImport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_ProDataImport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_ProDataImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMenu_ProDataImport.ForeColor = System.Drawing.Color.White;
            this.btnMenu_ProDataImport.Image = global::com.bridara.scapp.Properties.Resources.menu_stored_data;
            this.btnMenu_ProDataImport.ImageOver = null;
            this.btnMenu_ProDataImport.ImagePressed = global::com.bridara.scapp.Properties.Resources.menu_stored_data_pressed;
            this.btnMenu_ProDataImport.Location = new System.Drawing.Point(154, 0);
            this.btnMenu_ProDataImport.Margin = new System.Windows.Forms.Padding(0);
            this.btnMenu_ProDataImport.Name = "btnMenu_ProDataImport";
            this.btnMenu_ProDataImport.Size = new System.Drawing.Size(82, 84);
            this.btnMenu_ProDataImport.TabIndex = 12;
            this.btnMenu_ProDataImport.Text = " DataImport";
            this.btnMenu_ProDataImport.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnMenu_ProDataImport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnMenu_ProDataImport.UseVisualStyleBackColor = false;
            // 
            // btnMenu_BuiltIn
            // 
            this.btnMenu_BuiltIn.BackColor = System.Drawing.Color.Transparent;
            this.btnMenu_BuiltIn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnMenu_BuiltIn.FlatAppearance.BorderSize = 0;
            this.btnMenu_BuiltIn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_BuiltIn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_BuiltIn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMenu_BuiltIn.ForeColor = System.Drawing.Color.White;
            this.btnMenu_BuiltIn.Image = global::com.bridara.scapp.Properties.Resources.menu_built_in_sensor;
            this.btnMenu_BuiltIn.ImageOver = null;
            this.btnMenu_BuiltIn.ImagePressed = global::com.bridara.scapp.Properties.Resources.menu_built_in_sensor_pressed;
            this.btnMenu_BuiltIn.Location = new System.Drawing.Point(236, 0);
            this.btnMenu_BuiltIn.Margin = new System.Windows.Forms.Padding(0);
            this.btnMenu_BuiltIn.Name = "btnMenu_BuiltIn";
            this.btnMenu_BuiltIn.Size = new System.Drawing.Size(72, 84);
            this.btnMenu_BuiltIn.TabIndex = 11;
            this.btnMenu_BuiltIn.Text = " BUILT-IN";
            this.btnMenu_BuiltIn.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnMenu_BuiltIn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnMenu_BuiltIn.UseVisualStyleBackColor = false;
            // 
            // btnMenu_MeasureStart
            // 
            this.btnMenu_MeasureStart.BackColor = System.Drawing.Color.Transparent;
            this.btnMenu_MeasureStart.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnMenu_MeasureStart.FlatAppearance.BorderSize = 0;
            this.btnMenu_MeasureStart.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_MeasureStart.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_MeasureStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMenu_MeasureStart.ForeColor = System.Drawing.Color.White;
            this.btnMenu_MeasureStart.Image = global::com.bridara.scapp.Properties.Resources.menu_exp_start;
            this.btnMenu_MeasureStart.ImageOver = null;
            this.btnMenu_MeasureStart.ImagePressed = global::com.bridara.scapp.Properties.Resources.menu_exp_start_pressed;
            this.btnMenu_MeasureStart.Location = new System.Drawing.Point(308, 0);
            this.btnMenu_MeasureStart.Margin = new System.Windows.Forms.Padding(0);
            this.btnMenu_MeasureStart.Name = "btnMenu_MeasureStart";
            this.btnMenu_MeasureStart.Size = new System.Drawing.Size(68, 84);
            this.btnMenu_MeasureStart.TabIndex = 6;
            this.btnMenu_MeasureStart.Text = " START";
            this.btnMenu_MeasureStart.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnMenu_MeasureStart.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnMenu_MeasureStart.UseVisualStyleBackColor = false;
            // 
            // btnMenu_MeasureStop
            // 
            this.btnMenu_MeasureStop.BackColor = System.Drawing.Color.Transparent;
            this.btnMenu_MeasureStop.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnMenu_MeasureStop.FlatAppearance.BorderSize = 0;
            this.btnMenu_MeasureStop.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_MeasureStop.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_MeasureStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMenu_MeasureStop.ForeColor = System.Drawing.Color.White;
            this.btnMenu_MeasureStop.Image = global::com.bridara.scapp.Properties.Resources.menu_exp_stop;
            this.btnMenu_MeasureStop.ImageOver = null;
            this.btnMenu_MeasureStop.ImagePressed = global::com.bridara.scapp.Properties.Resources.menu_exp_stop_pressed;
            this.btnMenu_MeasureStop.Location = new System.Drawing.Point(376, 0);
            this.btnMenu_MeasureStop.Margin = new System.Windows.Forms.Padding(0);
            this.btnMenu_MeasureStop.Name = "btnMenu_MeasureStop";
            this.btnMenu_MeasureStop.Size = new System.Drawing.Size(68, 84);
            this.btnMenu_MeasureStop.TabIndex = 8;
            this.btnMenu_MeasureStop.Text = "STOP";
            this.btnMenu_MeasureStop.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnMenu_MeasureStop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnMenu_MeasureStop.UseVisualStyleBackColor = false;
            // 
            // btnMenu_EventMeasure
            // 
            this.btnMenu_EventMeasure.BackColor = System.Drawing.Color.Transparent;
            this.btnMenu_EventMeasure.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnMenu_EventMeasure.FlatAppearance.BorderSize = 0;
            this.btnMenu_EventMeasure.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_EventMeasure.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_EventMeasure.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMenu_EventMeasure.ForeColor = System.Drawing.Color.White;
            this.btnMenu_EventMeasure.Image = global::com.bridara.scapp.Properties.Resources.menu_exp_event;
            this.btnMenu_EventMeasure.ImageOver = null;
            this.btnMenu_EventMeasure.ImagePressed = global::com.bridara.scapp.Properties.Resources.menu_exp_event_pressed;
            this.btnMenu_EventMeasure.Location = new System.Drawing.Point(444, 0);
            this.btnMenu_EventMeasure.Margin = new System.Windows.Forms.Padding(0);
            this.btnMenu_EventMeasure.Name = "btnMenu_EventMeasure";
            this.btnMenu_EventMeasure.Size = new System.Drawing.Size(68, 84);
            this.btnMenu_EventMeasure.TabIndex = 7;
            this.btnMenu_EventMeasure.Text = "EVENT";
            this.btnMenu_EventMeasure.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnMenu_EventMeasure.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnMenu_EventMeasure.UseVisualStyleBackColor = false;
            // 
            // btnMenu_Setting
            // 
            this.btnMenu_Setting.BackColor = System.Drawing.Color.Transparent;
            this.btnMenu_Setting.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnMenu_Setting.FlatAppearance.BorderSize = 0;
            this.btnMenu_Setting.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_Setting.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_Setting.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMenu_Setting.ForeColor = System.Drawing.Color.White;
            this.btnMenu_Setting.Image = global::com.bridara.scapp.Properties.Resources.menu_exp_setting;
            this.btnMenu_Setting.ImageOver = null;
            this.btnMenu_Setting.ImagePressed = global::com.bridara.scapp.Properties.Resources.menu_exp_setting_pressed;
            this.btnMenu_Setting.Location = new System.Drawing.Point(512, 0);
            this.btnMenu_Setting.Margin = new System.Windows.Forms.Padding(0);
            this.btnMenu_Setting.Name = "btnMenu_Setting";
            this.btnMenu_Setting.Size = new System.Drawing.Size(68, 84);
            this.btnMenu_Setting.TabIndex = 9;
            this.btnMenu_Setting.Text = "SETTING";
            this.btnMenu_Setting.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnMenu_Setting.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnMenu_Setting.UseVisualStyleBackColor = false;
            // 
            // btnMenu_OtherMenu
            // 
            this.btnMenu_OtherMenu.BackColor = System.Drawing.Color.Transparent;
            this.btnMenu_OtherMenu.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnMenu_OtherMenu.FlatAppearance.BorderSize = 0;
            this.btnMenu_OtherMenu.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_OtherMenu.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_OtherMenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMenu_OtherMenu.ForeColor = System.Drawing.Color.White;
            this.btnMenu_OtherMenu.Image = global::com.bridara.scapp.Properties.Resources.menu_main_others;
            this.btnMenu_OtherMenu.ImageOver = null;
            this.btnMenu_OtherMenu.ImagePressed = global::com.bridara.scapp.Properties.Resources.menu_main_others_pressed;
            this.btnMenu_OtherMenu.Location = new System.Drawing.Point(580, 0);
            this.btnMenu_OtherMenu.Margin = new System.Windows.Forms.Padding(0);
            this.btnMenu_OtherMenu.Name = "btnMenu_OtherMenu";
            this.btnMenu_OtherMenu.Size = new System.Drawing.Size(68, 84);
            this.btnMenu_OtherMenu.TabIndex = 5;
            this.btnMenu_OtherMenu.Text = "Menu";
            this.btnMenu_OtherMenu.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnMenu_OtherMenu.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnMenu_OtherMenu.UseVisualStyleBackColor = false;
            // 
            // panel_status_line
            // 
            this.panel_status_line.BackColor = System.Drawing.Color.Gray;
            this.panel_status_line.Controls.Add(this.toastMsgControl);
            this.panel_status_line.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_status_line.Location = new System.Drawing.Point(0, 723);
            this.panel_status_line.Name = "panel_status_line";
            this.panel_status_line.Size = new System.Drawing.Size(1054, 22);
            this.panel_status_line.TabIndex = 13;
            // 
            // toastMsgControl
            // 
            this.toastMsgControl.AutoSize = true;
            this.toastMsgControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.toastMsgControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toastMsgControl.Location = new System.Drawing.Point(0, 0);
            this.toastMsgControl.Name = "toastMsgControl";
            this.toastMsgControl.Size = new System.Drawing.Size(1054, 22);
            this.toastMsgControl.TabIndex = 0;
            // 
            // timerMeasureState
            // 
            this.timerMeasureState.Tick += new System.EventHandler(this.timerMeasure_Tick);
            // 
            // panel_splitter
            // 
            this.panel_splitter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(124)))), ((int)(((byte)(124)))));
            this.panel_splitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_splitter.Location = new System.Drawing.Point(0, 85);
            this.panel_splitter.Margin = new System.Windows.Forms.Padding(0);
            this.panel_splitter.Name = "panel_splitter";
            this.panel_splitter.Size = new System.Drawing.Size(1054, 2);
            this.panel_splitter.TabIndex = 14;
            // 
            // tabHost_Sliding
            // 
            this.tabHost_Sliding.Controls.Add(this.centerPanel_ContentView);
            this.tabHost_Sliding.Controls.Add(this.centerPanel_Experiment);
            this.tabHost_Sliding.Controls.Add(this.centerPanel_ReportView);
            this.tabHost_Sliding.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabHost_Sliding.Location = new System.Drawing.Point(0, 87);
            this.tabHost_Sliding.Name = "tabHost_Sliding";
            this.tabHost_Sliding.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.tabHost_Sliding.Size = new System.Drawing.Size(1054, 636);
            this.tabHost_Sliding.TabIndex = 1;
            // 
            // centerPanel_ContentView
            // 
            this.centerPanel_ContentView.BackColor = System.Drawing.Color.Transparent;
            this.centerPanel_ContentView.Location = new System.Drawing.Point(0, 0);
            this.centerPanel_ContentView.Name = "centerPanel_ContentView";
            this.centerPanel_ContentView.Size = new System.Drawing.Size(1054, 636);
            this.centerPanel_ContentView.TabIndex = 2;
            // 
            // centerPanel_Experiment
            // 
            this.centerPanel_Experiment.BackColor = System.Drawing.Color.Transparent;
            this.centerPanel_Experiment.Location = new System.Drawing.Point(1054, 0);
            this.centerPanel_Experiment.Name = "centerPanel_Experiment";
            this.centerPanel_Experiment.Size = new System.Drawing.Size(1054, 636);
            this.centerPanel_Experiment.TabIndex = 1;
            // 
            // centerPanel_ReportView
            // 
            this.centerPanel_ReportView.BackColor = System.Drawing.Color.Transparent;
            this.centerPanel_ReportView.Location = new System.Drawing.Point(2108, 0);
            this.centerPanel_ReportView.Name = "centerPanel_ReportView";
            this.centerPanel_ReportView.Size = new System.Drawing.Size(1054, 636);
            this.centerPanel_ReportView.TabIndex = 0;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1054, 745);
            this.Controls.Add(this.tabHost_Sliding);
            this.Controls.Add(this.panel_splitter);
            this.Controls.Add(this.panel_status_line);
            this.Controls.Add(this.panel_top_menu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 640);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Science# for Windows";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.panel_top_menu.ResumeLayout(false);
            this.panel_top_menu.PerformLayout();
            this.panel_Tab.ResumeLayout(false);
            this.panel_RightTopMenu.ResumeLayout(false);
            this.panel_RightTopMenu.PerformLayout();
            this.panel_MeasureProgress.ResumeLayout(false);
            this.panel_status_line.ResumeLayout(false);
            this.panel_status_line.PerformLayout();
            this.tabHost_Sliding.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel_top_menu;
        private System.Windows.Forms.FlowLayoutPanel panel_RightTopMenu;
        private com.bridara.scapp.uicommon.ImageButton btnMenu_Connect;
        private com.bridara.scapp.uicommon.SlidingTabHost tabHost_Sliding;
        private ContentViewPanel centerPanel_ContentView;
        private ExperimentPanel centerPanel_Experiment;
        private ReportPanel centerPanel_ReportView;
        private com.bridara.scapp.uicommon.ImageButton btnMenu_OtherMenu;
        private System.Windows.Forms.Panel panel_status_line;
        private ToastMsgControl toastMsgControl;
        private System.Windows.Forms.Timer timerMeasureState;
        public com.bridara.scapp.uicommon.ImageButton btnMenu_MeasureStart;
        public com.bridara.scapp.uicommon.ImageButton btnMenu_EventMeasure;
        public com.bridara.scapp.uicommon.ImageButton btnMenu_MeasureStop;
        public com.bridara.scapp.uicommon.ImageButton btnMenu_Setting;
        public System.Windows.Forms.Panel panel_MeasureProgress;
        public System.Windows.Forms.ProgressBar progress_Measure;
        public System.Windows.Forms.Label label_MeasureTime;
        private System.Windows.Forms.FlowLayoutPanel panel_Tab;
        private com.bridara.scapp.uicommon.ImageRadioButton tabBtn_Report;
        private com.bridara.scapp.uicommon.ImageRadioButton tabBtn_Experiment;
        private com.bridara.scapp.uicommon.ImageRadioButton tabBtn_Content;
        private System.Windows.Forms.Timer timerDataUpdate;
        private System.Windows.Forms.Panel panel_splitter;
        public com.bridara.scapp.uicommon.ImageButton btnMenu_BuiltIn;
        public com.bridara.scapp.uicommon.ImageButton btnMenu_ProDataImport;
    }
}
