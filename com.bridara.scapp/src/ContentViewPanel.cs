/*
 * Shows unpacked content packages in an embedded web browser under a toolbar for the content list,
 * back, forward and print. The constructor loads the local content list from resource_files.xml.
 * The home button opens a picker dialog, and the chosen id goes to open(), which loads that
 * package's main.html and can mark the project for saving. Navigating intercepts report links,
 * raises ReportOpening with a path relative to the content folder, and cancels the load. Navigated
 * keeps the button states matched to the browser history, and mMainForm must be assigned before
 * open(…, true) or a link click calls into it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using com.bridara.common;
using com.bridara.scapp.uicommon;
using com.bridara.scapp.model;

namespace com.bridara.scapp
{
    public class ContentViewPanel : UserControl
    {
        private const string TAG = "ContentViewBrowser";
        /// <summary>
        /// Any navigation URL containing this text is treated as a report link and never loaded.
        /// </summary>
        public const String REPORT_LINK_TEXT = "sharpreport";
        /// <summary>
        /// Used both to clear the view and to detect the blank page, so Print stays disabled there.
        /// </summary>
        private const String BLANK_PAGE = "about:blank";

        public MainForm mMainForm;
        private ContentDescriptorList mLocalContentList;

        private System.ComponentModel.IContainer components = null;
        private ImageButton btnMenu_Home;
        internal SharpCommonFramework.KDWebBrowser webBrowser;
        private ImageButton btnMenu_back;
        private ImageButton btnMenu_forward;
        private ImageButton btnMenu_Print;
        private Panel panel1;

        /// <summary>
        /// Key for this event's handler in the control's Events list.
        /// </summary>
        private static readonly object EventReportOpen = new object();
        public event SharpCommonFramework.ReportOpenEventHandler ReportOpening
        {
            add { Events.AddHandler(EventReportOpen, value); }
            remove { Events.RemoveHandler(EventReportOpen, value); }
        }

        /// <summary>
        /// InitializeComponent must run first so initText finds the buttons; back and forward stay
        /// disabled until the first Navigated reports history.
        /// </summary>
        public ContentViewPanel()
        {
            InitializeComponent();
            initText();
            loadLocalContentList();

            webBrowser.Navigated += webBrowser_Navigated;
            webBrowser.SharpLinkClicked += webBrowser_SharpLinkClicked;

            btnMenu_back.Enabled = false;
            btnMenu_forward.Enabled = false;
        }

        // 리포트 링크 클릭
        private void webBrowser_SharpLinkClicked(object sender, SharpCommonFramework.SharpLinkClickedEventArgs e)
        {
            // A null parse result means the parameters were unreadable, so the click is logged and
            // ignored.
            SharpCommonFramework.SharpURL url = SharpCommonFramework.SharpURL.parseString(e.ParamString);

            if (url == null)
            {
                Log.e(TAG, "SharpLinkClicked" + e.ParamString);
                return;
            }

            //설명박스 열기
            if( null != url.mReportBoxOpen )
            {
                // The \" sequences become escaped quotes inside the double-quoted JavaScript
                // string built below.
                String modifingText = String.Format("<span style=\\\"color:#{0}\\\">{1}</span>", url.mReportBoxOpen.textColor,url.mReportBoxOpen.replaceText);

                // Uses jQuery in the page to swap every anchor whose href contains mLinkHeader for
                // the coloured span.
                String script = String.Format("return $('a[href*=\"{0}\"]').replaceWith(\"{1}\")", url.mLinkHeader, modifingText);
                evalJsScript(script);

                mMainForm.uiUpdate_menuButtonsAndLayout();
            }
        }

        /// <summary>
        /// Wraps the script in an immediately invoked function so a top-level return is legal, then
        /// evaluates it in the loaded document; the result is returned as text, or null when the
        /// script yields nothing.
        /// </summary>
        private String evalJsScript(String script)
        {
            String scPrefix = "(function(){";
            String scPostfix = "})()";

            Object jsDocument = webBrowser.Document.InvokeScript("eval", new object[] { scPrefix + script + scPostfix });

            return jsDocument != null ? jsDocument.ToString() : null;
        }

        private void initText()
        {
            // Without string resources the designer's English captions stay in place.
            if (!StringRes.isInitialized())
            {
                return;
            }

            this.btnMenu_Home.Text = StringRes.GetString(-1506395056);
            this.btnMenu_Home.Font = FontManager.getInstance().APP_FONT_MENU.getFont();
            this.btnMenu_back.Text = StringRes.GetString(-1506521335);
            this.btnMenu_back.Font = FontManager.getInstance().APP_FONT_MENU.getFont();
            this.btnMenu_forward.Text = StringRes.GetString(1761986395);
            this.btnMenu_forward.Font = FontManager.getInstance().APP_FONT_MENU.getFont();
            this.btnMenu_Print.Text = StringRes.GetString(-116468475);
            this.btnMenu_Print.Font = FontManager.getInstance().APP_FONT_MENU.getFont();
        }

        private void loadLocalContentList()
        {
            // If either directory is missing, mLocalContentList stays null.
            if (Program.APP_DIR != null && Program.APP_DIR.APP_DATA__CONTENT != null)
            {
                System.IO.FileInfo file = new System.IO.FileInfo(Program.APP_DIR.APP_DATA__CONTENT.FullName + "\\resource_files.xml");

                if (file.Exists)
                {
                    mLocalContentList = ContentDescriptorList.deserialize(file);
                }
                else
                {
                    // A missing file gives an empty list bound to that path, so later saves have a
                    // target.
                    mLocalContentList = new ContentDescriptorList();
                    mLocalContentList.mList = new List<ContentDescriptor>();
                    mLocalContentList.mFile = file;
                    mLocalContentList.onDeserialized();
                }
            }
        }

        private void button_home_Click(object sender, EventArgs e)
        {
            ContentListViewForm form = new ContentListViewForm(mLocalContentList);
            DialogResult result = form.ShowDialog(this);

            // Nothing opens unless the dialog returned OK with a non-negative id.
            if (DialogResult.OK == result && 0 <= form.mOpenContentId)
            {
                Log.d(TAG, "Dialog Result is OK. Try Open contents : " + form.mOpenContentId);
                open(form.mOpenContentId, true);
            }
        }

        public void open(int contentId, Boolean saveProject)
        {
            ContentDescriptor selectedContent = mLocalContentList.get(contentId);
            // An id not in the list is ignored silently.
            if (selectedContent == null) return;
            String openUrl = selectedContent.getUnpackDirectory(ContentDescriptor.Type.Content).FullName + "\\main.html";
            Log.i(TAG, "Open Html : " + openUrl);
            this.webBrowser.Url = new Uri(openUrl);
            this.webBrowser.Focus();

            // Records the content id in the project, flags it for saving and refreshes the main
            // form's menu.
            if(saveProject)
            {
                mMainForm.mProject.mContentID = contentId;
                mMainForm.mProject.mNeedToSave = true;
                mMainForm.uiUpdate_menuButtonsAndLayout();
            }
        }

        /// <summary>
        /// Loads a file directly, without touching the project or the content list.
        /// </summary>
        public void openManual(System.IO.FileInfo fileInfo)
        {
            this.webBrowser.Url = new Uri(fileInfo.FullName);
            this.webBrowser.Focus();
        }


        private void webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            btnMenu_Print.Enabled = !e.Url.OriginalString.Contains(BLANK_PAGE);
            btnMenu_back.Enabled = webBrowser.CanGoBack;
            btnMenu_forward.Enabled = webBrowser.CanGoForward;
        }

        private void btnMenu_back_Click(object sender, EventArgs e)
        {
            this.webBrowser.GoBack();
        }

        private void btnMenu_forward_Click(object sender, EventArgs e)
        {
            this.webBrowser.GoForward();
        }

        public void setBlank()
        {
            this.webBrowser.Navigate(BLANK_PAGE);
            this.webBrowser.Focus();
        }

        /// <summary>
        /// Report links are turned into ReportOpening events instead of page loads.
        /// </summary>
        private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            String url = e.Url.OriginalString;
            if (url.Contains(REPORT_LINK_TEXT))
            {
                // Requires Program.APP_DIR to be set, or this line throws.
                String toRemove = Program.APP_DIR.APP_DATA__CONTENT.FullName;
                if (url.Contains(toRemove))
                {
                    // Drops everything up to and including the content folder path. For example,
                    // "C:\app\content\lab1\sharpreport.html" with folder "C:\app\content" becomes
                    // "\lab1\sharpreport.html".
                    url = url.Substring(url.IndexOf(toRemove, StringComparison.Ordinal) + toRemove.Length);
                } else {
                    // Without the content folder in the URL, the handler returns early, so
                    // navigation is not cancelled and proceeds.
                    Log.e(TAG, url + " // 에 CONTENT_DIR 의 경로가 포함되어 있지 않습니다.!");
                    return;
                }

                // Strips one leading separator, so "\lab1\sharpreport.html" becomes
                // "lab1\sharpreport.html".
                if (url.StartsWith("\\") || url.StartsWith("/"))
                {
                    url = url.Substring(1);
                }
                

                SharpCommonFramework.ReportOpenEventHandler handler = (SharpCommonFramework.ReportOpenEventHandler)Events[EventReportOpen];
                if (handler != null)
                {
                    SharpCommonFramework.ReportOpenEventArgs eArg = new SharpCommonFramework.ReportOpenEventArgs(url);
                    handler(this, eArg);
                }
                // Cancelled even when no handler is attached, so report links never load in the
                // browser.
                e.Cancel = true;
            }

        }

        private void btnMenu_Print_Click(object sender, EventArgs e)
        {
            webBrowser.ShowPrintPreviewDialog();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docked controls are laid out in reverse order of addition, so the toolbar sits at the
        /// top, the 4-pixel strip below it and the browser fills the rest; Navigating is wired
        /// here, the other browser events in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnMenu_Home = new ImageButton();
            this.btnMenu_back = new ImageButton();
            this.btnMenu_forward = new ImageButton();
            this.btnMenu_Print = new ImageButton();
            this.webBrowser = new SharpCommonFramework.KDWebBrowser();
            this.panel1 = new Panel();
            FlowLayoutPanel flowLayoutPanel1 = new FlowLayoutPanel();
            flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            flowLayoutPanel1.Controls.Add(this.btnMenu_Home);
            flowLayoutPanel1.Controls.Add(this.btnMenu_back);
            flowLayoutPanel1.Controls.Add(this.btnMenu_forward);
            flowLayoutPanel1.Controls.Add(this.btnMenu_Print);
            flowLayoutPanel1.Dock = DockStyle.Top;
            flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(553, 90);
            flowLayoutPanel1.TabIndex = 0;
            // 
            // btnMenu_Home
            // 
            this.btnMenu_Home.BackColor = System.Drawing.Color.Transparent;
            this.btnMenu_Home.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            this.btnMenu_Home.FlatAppearance.BorderSize = 0;
            this.btnMenu_Home.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_Home.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_Home.FlatStyle = FlatStyle.Flat;
            this.btnMenu_Home.Image = Properties.Resources.menu_content_home;
            this.btnMenu_Home.ImageOver = null;
            this.btnMenu_Home.ImagePressed = Properties.Resources.menu_content_home_pressed;
            this.btnMenu_Home.Location = new System.Drawing.Point(3, 3);
            this.btnMenu_Home.Name = "btnMenu_Home";
            this.btnMenu_Home.Size = new System.Drawing.Size(72, 84);
            this.btnMenu_Home.TabIndex = 0;
            this.btnMenu_Home.Text = "Content List";
            this.btnMenu_Home.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnMenu_Home.TextImageRelation = TextImageRelation.ImageAboveText;
            this.btnMenu_Home.UseVisualStyleBackColor = false;
            this.btnMenu_Home.Click += new EventHandler(this.button_home_Click);
            // 
            // btnMenu_back
            // 
            this.btnMenu_back.BackColor = System.Drawing.Color.Transparent;
            this.btnMenu_back.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            this.btnMenu_back.FlatAppearance.BorderSize = 0;
            this.btnMenu_back.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_back.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_back.FlatStyle = FlatStyle.Flat;
            this.btnMenu_back.Image = Properties.Resources.menu_content_backward;
            this.btnMenu_back.ImageOver = null;
            this.btnMenu_back.ImagePressed = Properties.Resources.menu_content_backward_pressed;
            this.btnMenu_back.Location = new System.Drawing.Point(81, 3);
            this.btnMenu_back.Name = "btnMenu_back";
            this.btnMenu_back.Size = new System.Drawing.Size(72, 84);
            this.btnMenu_back.TabIndex = 1;
            this.btnMenu_back.Text = "Back";
            this.btnMenu_back.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnMenu_back.TextImageRelation = TextImageRelation.ImageAboveText;
            this.btnMenu_back.UseVisualStyleBackColor = false;
            this.btnMenu_back.Click += new EventHandler(this.btnMenu_back_Click);
            // 
            // btnMenu_forward
            // 
            this.btnMenu_forward.BackColor = System.Drawing.Color.Transparent;
            this.btnMenu_forward.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            this.btnMenu_forward.FlatAppearance.BorderSize = 0;
            this.btnMenu_forward.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_forward.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_forward.FlatStyle = FlatStyle.Flat;
            this.btnMenu_forward.Image = Properties.Resources.menu_content_forward;
            this.btnMenu_forward.ImageOver = null;
            this.btnMenu_forward.ImagePressed = Properties.Resources.menu_content_forward_pressed;
            this.btnMenu_forward.Location = new System.Drawing.Point(159, 3);
            this.btnMenu_forward.Name = "btnMenu_forward";
            this.btnMenu_forward.Size = new System.Drawing.Size(72, 84);
            this.btnMenu_forward.TabIndex = 2;
            this.btnMenu_forward.Text = "Forward";
            this.btnMenu_forward.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnMenu_forward.TextImageRelation = TextImageRelation.ImageAboveText;
            this.btnMenu_forward.UseVisualStyleBackColor = false;
            this.btnMenu_forward.Click += new EventHandler(this.btnMenu_forward_Click);
            // 
            // btnMenu_Print
            // 
            this.btnMenu_Print.BackColor = System.Drawing.Color.Transparent;
            this.btnMenu_Print.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            this.btnMenu_Print.FlatAppearance.BorderSize = 0;
            this.btnMenu_Print.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_Print.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMenu_Print.FlatStyle = FlatStyle.Flat;
            this.btnMenu_Print.Image = Properties.Resources.menu_print;
            this.btnMenu_Print.ImageOver = null;
            this.btnMenu_Print.ImagePressed = Properties.Resources.menu_print_pressed;
            this.btnMenu_Print.Location = new System.Drawing.Point(237, 3);
            this.btnMenu_Print.Name = "btnMenu_Print";
            this.btnMenu_Print.Size = new System.Drawing.Size(72, 84);
            this.btnMenu_Print.TabIndex = 3;
            this.btnMenu_Print.Text = "Print";
            this.btnMenu_Print.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnMenu_Print.TextImageRelation = TextImageRelation.ImageAboveText;
            this.btnMenu_Print.UseVisualStyleBackColor = false;
            this.btnMenu_Print.Click += new EventHandler(this.btnMenu_Print_Click);
            // 
            // webBrowser
            // 
            this.webBrowser.AllowWebBrowserDrop = false;
            this.webBrowser.Dock = DockStyle.Fill;
            this.webBrowser.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser.Location = new System.Drawing.Point(0, 94);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.webBrowser.ScrollPos = 0;
            this.webBrowser.Size = new System.Drawing.Size(553, 382);
            this.webBrowser.TabIndex = 1;
            this.webBrowser.WebBrowserShortcutsEnabled = false;
            this.webBrowser.Navigating += new WebBrowserNavigatingEventHandler(this.webBrowser_Navigating);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(68, 136, 200);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 90);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(553, 4);
            this.panel1.TabIndex = 2;
            // 
            // ContentViewPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.webBrowser);
            this.Controls.Add(this.panel1);
            this.Controls.Add(flowLayoutPanel1);
            this.Name = "ContentViewPanel";
            this.Size = new System.Drawing.Size(553, 476);
            flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
