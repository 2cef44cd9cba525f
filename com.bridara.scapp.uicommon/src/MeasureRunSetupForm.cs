/*
 * Shows a borderless modal dialog with two choices, starting a new chart or continuing the current
 * one, and records the choice in returnType. The constructor builds the controls and then replaces
 * their label text with strings from StringRes. Each of the three click handlers sets returnType,
 * sets DialogResult to OK and closes the form, so callers show the dialog and then read
 * returnType.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace com.bridara.scapp.uicommon
{
    public class MeasureRunSetupForm : Form
    {
        /// <summary>
        /// The aliases share values with the original names (Cancel with NONE, New with NEW_CHART,
        /// OverWrite with CONTINUE_CHART), so comparing against either name gives the same result.
        /// </summary>
        public enum SetupType
        {
            NONE,
            Cancel = NONE,
            NEW_CHART,
            New = NEW_CHART,
            REWRITE_CHART,
            OVERWRITE_CHART,
            CONTINUE_CHART,
            // MainForm's OverWrite reuses the last view and chart: the Continue button's choice.
            OverWrite = CONTINUE_CHART
        }

        /// <summary>
        /// Stays NONE, the enum default, until a button handler sets it; REWRITE_CHART and
        /// OVERWRITE_CHART are never assigned here.
        /// </summary>
        public MeasureRunSetupForm.SetupType returnType;

        private IContainer components;
        private Label label_title;
        private Button bt_newChart;
        private Button bt_continue;
        private Label label_newChart;
        private Label label_continue;
        private Button button1;

        public MeasureRunSetupForm()
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, which creates the labels and sets placeholder text.
            this.initLayout();
        }

        private void initLayout()
        {
            // The integer arguments are lookup keys into StringRes and replace the placeholder
            // text set in InitializeComponent.
            this.label_title.Text = StringRes.get(1960425892);
            this.label_newChart.Text = StringRes.get(-1275912766);
            this.label_continue.Text = StringRes.get(1352921179);
        }

        /// <summary>
        /// Wired to bt_newChart, not button1.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.returnType = MeasureRunSetupForm.SetupType.NEW_CHART;
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Wired to bt_continue.
            this.returnType = MeasureRunSetupForm.SetupType.CONTINUE_CHART;
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            // The close button also reports DialogResult.OK, so callers must read returnType, not
            // DialogResult, to tell a choice from a dismissal.
            this.returnType = MeasureRunSetupForm.SetupType.NONE;
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The form has no border or control box, so the cancel button in the top-right corner is
        /// the form's own way to close without making a choice.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_title = new Label();
            this.label_newChart = new Label();
            this.label_continue = new Label();
            this.button1 = new Button();
            this.bt_continue = new Button();
            this.bt_newChart = new Button();
            this.SuspendLayout();
            // 
            // label_title
            // 
            this.label_title.Dock = DockStyle.Top;
            this.label_title.Font = new Font("맑은 고딕", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(129)));
            this.label_title.ForeColor = Color.White;
            this.label_title.Location = new Point(0, 0);
            this.label_title.Name = "label_title";
            this.label_title.Size = new Size(359, 25);
            this.label_title.TabIndex = 5;
            this.label_title.Text = "title";
            // 
            // label_newChart
            // 
            this.label_newChart.AutoSize = true;
            this.label_newChart.Font = new Font("맑은 고딕", 14F);
            this.label_newChart.ForeColor = Color.White;
            this.label_newChart.Location = new Point(48, 52);
            this.label_newChart.Name = "label_newChart";
            this.label_newChart.Size = new Size(105, 25);
            this.label_newChart.TabIndex = 8;
            this.label_newChart.Text = "New Chart";
            // 
            // label_continue
            // 
            this.label_continue.AutoSize = true;
            this.label_continue.Font = new Font("맑은 고딕", 14F);
            this.label_continue.ForeColor = Color.White;
            this.label_continue.Location = new Point(212, 52);
            this.label_continue.Name = "label_continue";
            this.label_continue.Size = new Size(90, 25);
            this.label_continue.TabIndex = 9;
            this.label_continue.Text = "Continue";
            // 
            // button1
            // 
            this.button1.BackColor = Color.FromArgb(116, 198, 239);
            this.button1.ForeColor = Color.White;
            this.button1.Image = global::com.bridara.scapp.uicommon.Properties.Resources.button_cancel;
            this.button1.Location = new Point(324, 0);
            this.button1.Name = "button1";
            this.button1.Size = new Size(35, 37);
            this.button1.TabIndex = 10;
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click_1);
            // 
            // bt_continue
            // 
            this.bt_continue.BackgroundImage = global::com.bridara.scapp.uicommon.Properties.Resources.tesla_experiment_append;
            this.bt_continue.BackgroundImageLayout = ImageLayout.Stretch;
            this.bt_continue.Location = new Point(200, 82);
            this.bt_continue.Name = "bt_continue";
            this.bt_continue.Size = new Size(120, 100);
            this.bt_continue.TabIndex = 7;
            this.bt_continue.UseVisualStyleBackColor = true;
            this.bt_continue.Click += new EventHandler(this.button2_Click);
            // 
            // bt_newChart
            // 
            this.bt_newChart.BackgroundImage = global::com.bridara.scapp.uicommon.Properties.Resources.tesla_experiment_newchart;
            this.bt_newChart.BackgroundImageLayout = ImageLayout.Stretch;
            this.bt_newChart.Location = new Point(42, 82);
            this.bt_newChart.Name = "bt_newChart";
            this.bt_newChart.Size = new Size(120, 100);
            this.bt_newChart.TabIndex = 6;
            this.bt_newChart.UseVisualStyleBackColor = true;
            this.bt_newChart.Click += new EventHandler(this.button1_Click);
            // 
            // MeasureRunSetupForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(13, 122, 191);
            this.ClientSize = new Size(359, 261);
            this.ControlBox = false;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label_continue);
            this.Controls.Add(this.label_newChart);
            this.Controls.Add(this.bt_continue);
            this.Controls.Add(this.bt_newChart);
            this.Controls.Add(this.label_title);
            this.Font = new Font("맑은 고딕", 9F);
            this.ForeColor = Color.FromArgb(52, 50, 24);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MeasureRunSetupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
