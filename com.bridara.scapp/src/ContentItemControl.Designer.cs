namespace com.bridara.scapp {
    using com.bridara.scapp.uicommon;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    public class ContentItemControl : UserControl {
        // 이벤트 핸들러 생성 - 객체, 리스너 추가, 리스너 제거
        private static readonly object EventItemClick = new object();
        private static readonly object EventItemClick_delete = new object();

        // Mouse transparent 를 구현하기 위해 하위 container 의 TabStop 을 false 해도 
        // button 에는 이상하게 tab 이 도착하는 버그 때문에 아예 blocking 하는 코드를 넣음
        private const int WM_NCHITTEST = 0x84;
        private const int HTTRANSPARENT = (-1);
        private int mContentID;
        private ContentActionType mType;

        private System.ComponentModel.IContainer components;
        private MouseTransparentLabel label_title;
        private MouseTransparentLabel label_desc;
        private System.Windows.Forms.Button button_download;
        private MouseTransparentProgressBar progressBar_download;
        private System.Windows.Forms.Button button_delete;

        public ContentItemControl(ContentDescriptor content, ContentActionType type) {
            InitializeComponent();
            this.initLayout(content);
            this.mContentID = content.mId;
            this.progressBar_download.Maximum = 100;
            this.progressBar_download.Value = 0;
            this.setType(type);
            button_delete.Text = StringRes.GetString(1874946561);
        }

        private void initLayout(ContentDescriptor content) {
            this.Size = new System.Drawing.Size(384 - SystemInformation.VerticalScrollBarWidth, 58);
            this.label_title.Text = content.getTitle();
            this.label_title.Font = FontManager.getInstance().DIALOG_FONT_CONTENT_STRONG.getFont();
            this.button_download.Font = FontManager.getInstance().DIALOG_FONT_CONTENT.getFont();
            this.button_delete.Font = FontManager.getInstance().DIALOG_FONT_CONTENT.getFont();
            string desc = "";
            foreach (string sensor in content.getSensors()) {
                desc = desc.Length > 1 ? desc + ", " + sensor : desc + sensor;
            }

            this.label_desc.Text = desc;

        }


#region Event, EventHandler, EventArgs

        // 1. 이벤트 핸들러 정의
        public event ContentItemClickHandler ItemClick 
        {
            add { Events.AddHandler(EventItemClick, value); }
            remove { Events.RemoveHandler(EventItemClick, value); }
        }
        public event ContentItemClickHandler_delete ItemClick_delete {
            add { Events.AddHandler(EventItemClick_delete, value); }
            remove { Events.RemoveHandler(EventItemClick_delete, value); }
        }
#endregion

#region methods
        public ContentActionType getType() {
            return this.mType;
        }
        public int getContentID() {
            return this.mContentID;
        }

        public void setType(ContentActionType type) {
            this.mType = type;
            switch(type) {
                case ContentActionType.Open:
                    this.button_download.Text = StringRes.GetString(636968224);
                    this.button_download.Enabled = true;
                    this.progressBar_download.Visible = false;
                    this.button_delete.Visible = true;
                    break;
                case ContentActionType.Update:
                    this.button_download.Text = StringRes.GetString(1987343191);
                    this.button_download.Enabled = true;
                    this.progressBar_download.Visible = false;
                    this.button_delete.Visible = false;
                    break;
                case ContentActionType.Download:
                    this.button_download.Text = StringRes.GetString(1262872910);
                    this.button_download.Enabled = true;
                    this.progressBar_download.Visible = false;
                    this.button_delete.Visible = false;
                    break;
                case ContentActionType.Downloading:
                    this.button_download.Text = StringRes.GetString(-2018230940);
                    this.button_download.Enabled = false;
                    this.progressBar_download.Visible = true;
                    this.button_delete.Visible = false;
                    break;
                default:
                    throw new System.NotImplementedException("Enum 이 추가되면 여기 코드도 수정해주세요!");
            }
        }
        public void setProgress(int cur) {
            this.progressBar_download.Value = cur;
        }
#endregion
        // 5. 컨텐츠 컨트롤러에서 버튼 클릭에 대한 이벤트 핸들링
        private void button_download_Click(object sender, EventArgs e) {
            ContentItemClickHandler handler = (ContentItemClickHandler)Events[EventItemClick];
            if(handler != null) {
                ContentItemClickEventArgs args = new ContentItemClickEventArgs(this.mContentID, this.mType);
                handler(this, args);
            }
        }
        // Mouse transparent 를 구현하기 위해 하위 container 의 TabStop 을 false 해도 
        // button 에는 이상하게 tab 이 도착하는 버그 때문에 아예 blocking 하는 코드
        protected override void WndProc(ref Message m) {
            if(m.Msg == WM_NCHITTEST) {
                m.Result = (IntPtr)HTTRANSPARENT;
            } else {
                base.WndProc(ref m);
            }
        }

        private void button_delete_Click(object sender, EventArgs e) {
            ContentItemClickHandler_delete handler = (ContentItemClickHandler_delete)Events[EventItemClick_delete];
            if(handler != null) {
                ContentItemClickEventArgs_delete args = new ContentItemClickEventArgs_delete(this.mContentID);
                handler(this, args);
            }
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.label_title = new MouseTransparentLabel();
            this.button_download = new System.Windows.Forms.Button();
            this.label_desc = new MouseTransparentLabel();
            this.progressBar_download = new MouseTransparentProgressBar();
            this.button_delete = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_title
            // 
            this.label_title.Dock = System.Windows.Forms.DockStyle.Top;
            this.label_title.Location = new System.Drawing.Point(0, 0);
            this.label_title.Name = "label_title";
            this.label_title.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label_title.Size = new System.Drawing.Size(264, 24);
            this.label_title.TabIndex = 0;
            this.label_title.Text = "label_title";
            this.label_title.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // button_download
            // 
            this.button_download.BackColor = System.Drawing.Color.FromArgb(116, 198, 239);
            this.button_download.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_download.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_download.ForeColor = System.Drawing.Color.White;
            this.button_download.Location = new System.Drawing.Point(264, 0);
            this.button_download.Name = "button_download";
            this.button_download.Size = new System.Drawing.Size(60, 56);
            this.button_download.TabIndex = 0;
            this.button_download.Text = "download";
            this.button_download.UseVisualStyleBackColor = false;
            this.button_download.Click += new System.EventHandler(this.button_download_Click);
            // 
            // label_desc
            // 
            this.label_desc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_desc.Location = new System.Drawing.Point(0, 24);
            this.label_desc.Name = "label_desc";
            this.label_desc.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label_desc.Size = new System.Drawing.Size(264, 22);
            this.label_desc.TabIndex = 0;
            this.label_desc.Text = "label_desc";
            this.label_desc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // progressBar_download
            // 
            this.progressBar_download.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar_download.Location = new System.Drawing.Point(0, 46);
            this.progressBar_download.Name = "progressBar_download";
            this.progressBar_download.Size = new System.Drawing.Size(264, 10);
            this.progressBar_download.TabIndex = 2;
            // 
            // button_delete
            // 
            this.button_delete.BackColor = System.Drawing.Color.FromArgb(116, 198, 239);
            this.button_delete.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_delete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_delete.ForeColor = System.Drawing.Color.White;
            this.button_delete.Location = new System.Drawing.Point(324, 0);
            this.button_delete.Name = "button_delete";
            this.button_delete.Size = new System.Drawing.Size(60, 56);
            this.button_delete.TabIndex = 3;
            this.button_delete.Text = "delete";
            this.button_delete.UseVisualStyleBackColor = false;
            this.button_delete.Click += new System.EventHandler(this.button_delete_Click);
            // 
            // ContentItemControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.label_desc);
            this.Controls.Add(this.label_title);
            this.Controls.Add(this.progressBar_download);
            this.Controls.Add(this.button_download);
            this.Controls.Add(this.button_delete);
            this.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.Name = "ContentItemControl";
            this.Size = new System.Drawing.Size(384, 56);
            this.ResumeLayout(false);
        }

    }
    public class ContentItemClickEventArgs : EventArgs {
        public readonly int mContentId;
        public readonly ContentActionType mType;
        public ContentItemClickEventArgs(int contentId, ContentActionType type) {
            this.mContentId = contentId;
            this.mType = type;
        }
    }
    public class ContentItemClickEventArgs_delete : EventArgs {
        public readonly int mContentId;
        public ContentItemClickEventArgs_delete(int contentId) {
            this.mContentId = contentId;
        }
    }
}
