namespace com.bridara.scapp {
    using uicommon;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Diagnostics;
    using com.bridara.common;

    public class ToastMsgControl : UserControl {
        private static Color COLOR_INFO = Color.FromArgb(0, 122, 204);

        private com.bridara.common.Toast mMsg;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.Label label_message;
        private System.Windows.Forms.ProgressBar progressBar;
        private ImageButton imageButton_close;
        private System.Windows.Forms.Button button_link;

        public ToastMsgControl() {
            InitializeComponent();
            this.imageButton_close.Click += imageButton_close_Click;
            this.button_link.Click += button_link_Click;
        }

        public void setToast(Toast toast) {
            this.mMsg = toast;
            this.updateControl();
            this.Visible = true;
        }

        private void updateControl() {
            this.label_message.Text = mMsg.mMsg;
            switch(mMsg.mMsgType) {
                case Toast.MsgType.INFO:
                    this.BackColor = COLOR_INFO;
                    break;
                case Toast.MsgType.WARNING:
                    this.BackColor = Color.Orange;
                    break;
                case Toast.MsgType.CRITICAL:
                    this.BackColor = Color.Red;
                    break;
                default:
                    this.BackColor = COLOR_INFO;
                    break;
            }
            if(mMsg.UseProgress) {
                progressBar.Visible = true;
                this.progressBar.Maximum = mMsg.mMax;
                this.progressBar.Value = mMsg.mCur;
            } else {
                progressBar.Visible = false;
            }

            if(mMsg.mUseFileLink) {
                this.button_link.Text = mMsg.mLinkText;
                this.button_link.Visible = true;
            } else {
                this.button_link.Visible = false;
            }
           
            this.imageButton_close.Visible = mMsg.mCanClose;
        }
        public void updateToast() {
            if(this.mMsg != null) {
                if(mMsg.isValid) {
                    if(mMsg.mNeedToUpdate) {
                        this.updateControl();
                        this.mMsg.mNeedToUpdate = false;
                    }
                } else {
                    this.Visible = false;
                    this.mMsg = null;
                }
            }
        }
        private void imageButton_close_Click(object sender, System.EventArgs e) {
            if(this.mMsg != null) {
                this.mMsg.close();
            }
        }
        private void button_link_Click(object sender, System.EventArgs e) {
            if(this.mMsg != null) {
                Process.Start("explorer.exe", "/select, \"" + mMsg.mLinkFilePath + "\"");
            }
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label_message = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.button_link = new System.Windows.Forms.Button();
            this.imageButton_close = new ImageButton();
            this.flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.Controls.Add(this.label_message);
            this.flowLayoutPanel.Controls.Add(this.progressBar);
            this.flowLayoutPanel.Controls.Add(this.button_link);
            this.flowLayoutPanel.Controls.Add(this.imageButton_close);
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(627, 22);
            this.flowLayoutPanel.TabIndex = 0;
            this.flowLayoutPanel.WrapContents = false;
            // 
            // label_message
            // 
            this.label_message.AutoSize = true;
            this.label_message.ForeColor = System.Drawing.Color.White;
            this.label_message.Location = new System.Drawing.Point(3, 6);
            this.label_message.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.label_message.Name = "label_message";
            this.label_message.Size = new System.Drawing.Size(73, 12);
            this.label_message.TabIndex = 1;
            this.label_message.Text = "SampleText";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(82, 3);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(100, 17);
            this.progressBar.TabIndex = 2;
            // 
            // button_link
            // 
            this.button_link.Location = new System.Drawing.Point(185, 0);
            this.button_link.Margin = new System.Windows.Forms.Padding(0);
            this.button_link.Name = "button_link";
            this.button_link.Size = new System.Drawing.Size(75, 22);
            this.button_link.TabIndex = 5;
            this.button_link.Text = "link text";
            this.button_link.UseVisualStyleBackColor = true;
            // 
            // imageButton_close
            // 
            this.imageButton_close.BackColor = System.Drawing.Color.Transparent;
            this.imageButton_close.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            this.imageButton_close.FlatAppearance.BorderSize = 0;
            this.imageButton_close.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.imageButton_close.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.imageButton_close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.imageButton_close.Image = global::com.bridara.scapp.Properties.Resources.close;
            this.imageButton_close.ImageOver = global::com.bridara.scapp.Properties.Resources.close;
            this.imageButton_close.ImagePressed = global::com.bridara.scapp.Properties.Resources.close;
            this.imageButton_close.Location = new System.Drawing.Point(263, 3);
            this.imageButton_close.Name = "imageButton_close";
            this.imageButton_close.Size = new System.Drawing.Size(17, 17);
            this.imageButton_close.TabIndex = 3;
            this.imageButton_close.UseVisualStyleBackColor = false;
            // 
            // ToastMsgControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.flowLayoutPanel);
            this.Name = "ToastMsgControl";
            this.Size = new System.Drawing.Size(627, 22);
            this.flowLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
