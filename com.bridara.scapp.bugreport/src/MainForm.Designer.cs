namespace com.bridara.scapp.bugreport {
    partial class MainForm {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mLabel_AppDescription = new System.Windows.Forms.Label();
            this.mTextBox_CrashDescription = new System.Windows.Forms.TextBox();
            this.mLabel_CrashDescription = new System.Windows.Forms.Label();
            this.mLabel_RemainComment = new System.Windows.Forms.Label();
            this.mTextBox_RemainComment = new System.Windows.Forms.TextBox();
            this.mBtn_Send = new System.Windows.Forms.Button();
            this.mBtn_Close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mLabel_AppDescription
            // 
            this.mLabel_AppDescription.AutoSize = true;
            this.mLabel_AppDescription.Location = new System.Drawing.Point(27, 27);
            this.mLabel_AppDescription.Name = "mLabel_AppDescription";
            this.mLabel_AppDescription.Size = new System.Drawing.Size(38, 12);
            this.mLabel_AppDescription.TabIndex = 0;
            this.mLabel_AppDescription.Text = "label1";
            // 
            // mTextBox_CrashDescription
            // 
            this.mTextBox_CrashDescription.Location = new System.Drawing.Point(29, 94);
            this.mTextBox_CrashDescription.Multiline = true;
            this.mTextBox_CrashDescription.Name = "mTextBox_CrashDescription";
            this.mTextBox_CrashDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.mTextBox_CrashDescription.Size = new System.Drawing.Size(598, 102);
            this.mTextBox_CrashDescription.TabIndex = 1;
            // 
            // mLabel_CrashDescription
            // 
            this.mLabel_CrashDescription.AutoSize = true;
            this.mLabel_CrashDescription.Location = new System.Drawing.Point(27, 73);
            this.mLabel_CrashDescription.Name = "mLabel_CrashDescription";
            this.mLabel_CrashDescription.Size = new System.Drawing.Size(38, 12);
            this.mLabel_CrashDescription.TabIndex = 2;
            this.mLabel_CrashDescription.Text = "label2";
            // 
            // mLabel_RemainComment
            // 
            this.mLabel_RemainComment.AutoSize = true;
            this.mLabel_RemainComment.Location = new System.Drawing.Point(27, 219);
            this.mLabel_RemainComment.Name = "mLabel_RemainComment";
            this.mLabel_RemainComment.Size = new System.Drawing.Size(38, 12);
            this.mLabel_RemainComment.TabIndex = 3;
            this.mLabel_RemainComment.Text = "label3";
            // 
            // mTextBox_RemainComment
            // 
            this.mTextBox_RemainComment.Location = new System.Drawing.Point(29, 241);
            this.mTextBox_RemainComment.Multiline = true;
            this.mTextBox_RemainComment.Name = "mTextBox_RemainComment";
            this.mTextBox_RemainComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.mTextBox_RemainComment.Size = new System.Drawing.Size(594, 100);
            this.mTextBox_RemainComment.TabIndex = 4;
            // 
            // mBtn_Send
            // 
            this.mBtn_Send.Location = new System.Drawing.Point(467, 347);
            this.mBtn_Send.Name = "mBtn_Send";
            this.mBtn_Send.Size = new System.Drawing.Size(75, 37);
            this.mBtn_Send.TabIndex = 5;
            this.mBtn_Send.Text = "Send";
            this.mBtn_Send.UseVisualStyleBackColor = true;
            this.mBtn_Send.Click += new System.EventHandler(this.mBtn_Send_Click);
            // 
            // mBtn_Close
            // 
            this.mBtn_Close.Location = new System.Drawing.Point(548, 347);
            this.mBtn_Close.Name = "mBtn_Close";
            this.mBtn_Close.Size = new System.Drawing.Size(75, 37);
            this.mBtn_Close.TabIndex = 6;
            this.mBtn_Close.Text = "Close";
            this.mBtn_Close.UseVisualStyleBackColor = true;
            this.mBtn_Close.Click += new System.EventHandler(this.mBtn_Close_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(643, 399);
            this.Controls.Add(this.mBtn_Close);
            this.Controls.Add(this.mBtn_Send);
            this.Controls.Add(this.mTextBox_RemainComment);
            this.Controls.Add(this.mLabel_RemainComment);
            this.Controls.Add(this.mLabel_CrashDescription);
            this.Controls.Add(this.mTextBox_CrashDescription);
            this.Controls.Add(this.mLabel_AppDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(659, 438);
            this.MinimumSize = new System.Drawing.Size(659, 438);
            this.Name = "MainForm";
            this.Text = "Form1";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label mLabel_AppDescription;
        private System.Windows.Forms.TextBox mTextBox_CrashDescription;
        private System.Windows.Forms.Label mLabel_CrashDescription;
        private System.Windows.Forms.Label mLabel_RemainComment;
        private System.Windows.Forms.TextBox mTextBox_RemainComment;
        private System.Windows.Forms.Button mBtn_Send;
        private System.Windows.Forms.Button mBtn_Close;
    }
}
