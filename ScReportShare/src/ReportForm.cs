using System;
using System.IO;
using System.Net;
using System.Drawing;
using System.Windows.Forms;
using com.bridara.common;
using com.bridara.scapp.uicommon;
using com.bridara.scapp.model;
using SharpCommonFramework;
using Microsoft.Win32;
using System.Threading;

namespace ScReportShare
{
    /// <summary>
    /// Report Viewer를 보여 주기 위한 Form
    /// </summary>
    public class ReportForm : System.Windows.Forms.Form
    {
        private const string TAG = "ReportViewBrowser";
        private const string REG_PAGE_SETUP = "Software\\Microsoft\\Internet Explorer\\PageSetup";
        private const string HEADER_KEY = "header";
        private const string FOOTER_KEY = "footer";

        private bool mUseVML;
        private String mPrintHeaderOld; //Print header for IE PageSetup
        private String mPrintFooterOld; //Print footer for IE PageSetup
        private ScProject mProject;         //Report결과에 따라 사용자가 입력한 단어/도형/그림 표시를 위한 ScProject
        private String mClientID;   //인쇄시 header에 표시 함
        private ImageButton button_print;
        private KDWebBrowser webBrowser;
        
        System.ComponentModel.IContainer components = null;
        
        #region constructor
        public ReportForm()
        {
            InitializeComponent();
            InitText();
            this.webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(documentCompleted);
            this.webBrowser.SharpLinkClicked += new SharpLinkClickedEventHandler(webBrowser_SharpLinkClicked);
        }

        private void InitText()
        {
            if (!StringRes.isInitialized()) return;
            this.button_print.Text = StringRes.get(142205252);
            this.button_print.Font = FontManager.getInstance().APP_FONT_MENU.getFont();
        }
        #endregion

        public void open(ScProject project, String clientID)
        {
            mProject = project;
            mClientID = clientID;
            String pathStr = Path.GetFullPath(Path.Combine(Program.APP_DIR.APP_DATA__CONTENT.FullName, mProject.mReportPath));
            webBrowser.Url = new System.Uri(pathStr); //새 문서 열기
            this.webBrowser.Focus();
        }

        #region private methods
        /// <summary>
        /// print 버튼
        /// </summary>
        private void button_print_Click(object sender, EventArgs e)
        {
            String headerStr = StringRes.get(1993403311);
            String footerStr = StringRes.get(1398624113);
            int clientIDLimit = 100;
            if (clientIDLimit < mClientID.Length) mClientID = mClientID.Substring(0, clientIDLimit);
            headerStr = mClientID + headerStr;

            RegistryKey reg = null;
            try
            {
                reg = Registry.CurrentUser.OpenSubKey(REG_PAGE_SETUP, true);
                if (null != reg)
                {
                    Log.d(TAG, REG_PAGE_SETUP);
                    // A restore still pending keeps the values it will write back.
                    mPrintHeaderOld = mPrintHeaderOld ?? (String) reg.GetValue(HEADER_KEY);
                    mPrintFooterOld = mPrintFooterOld ?? (String) reg.GetValue(FOOTER_KEY);
                    reg.SetValue(HEADER_KEY, headerStr);
                    reg.SetValue(FOOTER_KEY, footerStr);
                    reg.Close();
                }
            }
            catch (Exception e2)
            {
                Log.e(TAG, e2.StackTrace);
                mPrintHeaderOld = null;
                mPrintFooterOld = null;
            }
            
            this.webBrowser.ShowPrintPreviewDialog();

            Thread closeThread = new Thread(onPrintTemplateClosed);
            closeThread.Start();
        }

        private void onPrintTemplateClosed()
        {
            int delay = 5 * 1000;
            Thread.Sleep(delay);

            RegistryKey reg = null;
            try
            {
                reg = Registry.CurrentUser.OpenSubKey(REG_PAGE_SETUP, true);
                if (null != reg)
                {
                    Log.d(TAG, REG_PAGE_SETUP);
                    if (null != mPrintHeaderOld && null != mPrintFooterOld)
                    {
                        //원복
                        reg.SetValue(HEADER_KEY, mPrintHeaderOld);
                        reg.SetValue(FOOTER_KEY, mPrintFooterOld);
                        mPrintHeaderOld = null;
                        mPrintFooterOld = null;
                    }
                    reg.Close();
                }
            }
            catch (Exception e)
            {
                Log.e(TAG, e.StackTrace);
            }
        }
        
        /// <summary>
        /// documentCompleted
        /// </summary>
        private void documentCompleted(Object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            //문서 load가 완료된 후의 처리
            //특히 VML std <img> 처리
            mUseVML = testUseVML();
            ReportParameter[] pars = mProject.ReportParameters;
            foreach (ReportParameter par in pars)
            {
                applyReportParameter(par);
            }
        }

        /// <summary>
        /// applyReportParameter
        /// </summary>
        private void applyReportParameter(ReportParameter param)
        {
            switch (param.mType)
            {
                case ParameterType.TEXT:
                case ParameterType.NUMBER:
                    {   //검사곡/나레이션 기능에서 editable text 붙이기
                        String editText = jsEscape(WebUtility.HtmlEncode(param.mValue).Replace("\n", "<br>"));
                        String script = "$('a[href*=\"" + selectorKey(param.mKey) + "\"]').html('" + editText + "');";
                        evalJsScript(script);
                    }
                    break;
                case ParameterType.IMAGE:
                    if (mUseVML)
                    {
                        String script = "return $('a[href*=\"" + selectorKey(param.mKey) + "\"]').html();";
                        String origHtml = evalJsScript(script);
                        if (null == origHtml)
                        {
                            Log.e(TAG, "HTML 문서에 존재하지 않는 ID(" + param.mKey + ")");
                            break;
                        }
                        int pos1 = origHtml.IndexOf("<v:imagedata", 0);
                        int pos2 = pos1 < 0 ? -1 : origHtml.IndexOf("src", pos1);
                        pos2 = pos2 < 0 ? -1 : origHtml.IndexOf("\"", pos2);
                        int pos3 = pos2 < 0 ? -1 : origHtml.IndexOf("\"", pos2 + 1);
                        if (0 <= pos3)
                        {
                            String head = origHtml.Substring(0, pos2 + 1);
                            String orig = origHtml.Substring(pos2 + 1, pos3 - (pos2 + 1));
                            String tail = origHtml.Substring(pos3);
                            orig = orig.Replace("\"", "");
                            Log.d(TAG, "editReportfile reportfilestr_save_imagepath_link=  " + orig);
                            String replacedHtml = head + WebUtility.HtmlEncode(param.mValue.Replace("\\", "/")) + tail;
                            String script2 = "$('a[href*=\"" + selectorKey(param.mKey) + "\"]').html('" + jsEscape(replacedHtml) + "');";
                            evalJsScript(script2);
                            evalJsScript(script);
                        }
                    }
                    else
                    {
                        String script = "$('a[href*=\"" + selectorKey(param.mKey) + "\"] img').attr('src', '" + jsEscape(param.mValue) + "');";
                        evalJsScript(script);
                    }
                    break;
            }
        }

        /// <summary>
        /// webBrowser_SharpLinkClicked
        /// </summary>
        private void webBrowser_SharpLinkClicked(object sender, SharpLinkClickedEventArgs e)
        {
            SharpURL sURL = SharpURL.parseString(e.ParamString);
            if (null == sURL)
            {
                Log.e(TAG, "SharpLinkClicked" + e.ParamString);
                return;
            }

            if (null == sURL.mReportAddEdit)
            {
                return; //link URL의 SharpLinkClicked 이곳으로 이동 한다
            }
            
            if (null != sURL.mReportBoxOpen)
            {
                String replaceText = "<span style=\"color:#" + sURL.mReportBoxOpen.textColor + "\">" + sURL.mReportBoxOpen.replaceText + "</span>";
                String script = "return $('a[href*=\"" + selectorKey(sURL.mLinkHeader) + "\"]').replaceWith(\"" + jsEscape(replaceText) + "\")";
                evalJsScript(script);
                return;
            }
            
            //open editable window
            if (sURL.mReportAddEdit.IsImage)
            {   //image는 window를 띄워 줌
                Size imageSize = new Size(0, 0);
                if (!getTagSize(sURL.mLinkHeader, out imageSize))
                {   //IMAGE ID가 없을 때 ...
                    imageSize.Width = sURL.mReportAddEdit.image_width;
                    imageSize.Height = sURL.mReportAddEdit.image_height;
                }
                
                String tempPath;
                int fileIdx = 0;
                for (; ; )
                {
                    tempPath = string.Format(@"{0}\report_attach_{1}.png", Program.APP_DIR.APP_DATA__TEMP.FullName, fileIdx);
                    if (!File.Exists(tempPath))
                        break;
                    fileIdx++;
                }
                
                OpenFileDialog diag = new OpenFileDialog();
                diag.Filter = "Image File|*.png";
                diag.Title = StringRes.get(-2093528710);
                diag.AddExtension = true;
                diag.CheckFileExists = true;
                diag.CheckPathExists = true;
                diag.RestoreDirectory = false;
                diag.InitialDirectory = Program.APP_DIR.MY_SCREENSHOTS.FullName;
                DialogResult res = diag.ShowDialog();
                if (DialogResult.OK == res)
                {
                    ReportParameter param = new ReportParameter(sURL.mLinkHeader, ParameterType.IMAGE, diag.FileName);
                    mProject.setReportParameter(param);
                    applyReportParameter(param);
                }
                return;
            }
            
            //text or number는 InputDialog를 띄워 줌
            String oldTextValue = String.Empty;
            ReportParameter oldParam = mProject.getReportParameter(sURL.mLinkHeader);
            if (null == oldParam)
            {   //기존에 입력한 paramVale가 없을 때
                String script = "return $('a[href*=\"" + selectorKey(sURL.mLinkHeader) + "\"]').text();";
                oldTextValue = evalJsScript(script);
            }
            else
            {
                oldTextValue = oldParam.mValue;
            }
            if (sURL.mReportAddEdit.IsText)
            {
                InputDialog inputDlg = new InputDialog(StringRes.get(-1526809482), InputType.INPUT_LONG_TEXT, null, InputDialogButtons.TYPE1, oldTextValue);
                DialogResult diagRes = inputDlg.ShowDialog();
                if (diagRes == DialogResult.OK)
                {
                    String changedTextValue = inputDlg.TextValue.Trim();
                    if (0 < changedTextValue.Length)
                    {
                        ReportParameter param = new ReportParameter(sURL.mLinkHeader, ParameterType.TEXT, changedTextValue);
                        mProject.setReportParameter(param);
                        applyReportParameter(param);
                    }
                }
            }
            else if (sURL.mReportAddEdit.IsNumber)
            {   //숫자의 경우 입력 타입으로 숫자만 받아 들임
                InputDialog inputDlg = new InputDialog(StringRes.get(1719948186), InputType.INPUT_ASCII_VALUE, null, InputDialogButtons.TYPE1, oldTextValue);
                DialogResult diagRes = inputDlg.ShowDialog();
                if (diagRes == DialogResult.OK)
                {
                    String changedNumValue = inputDlg.TextValue.Trim();
                    if (0 < changedNumValue.Length)
                    {
                        ReportParameter param = new ReportParameter(sURL.mLinkHeader, ParameterType.NUMBER, changedNumValue);
                        mProject.setReportParameter(param);
                        applyReportParameter(param);
                    }
                }
            }
        }
        
        /// <summary>
        /// testUseVML
        /// </summary>
        private bool testUseVML()
        {
            String script = "return $('a[href*=\"SCSHARPORT999\"] img').length;";
            String result = evalJsScript(script);
            if (null == result) return false;
            int count = int.Parse(result);
            return (0 == count);
        }

        /// <summary>
        /// getTagSize
        /// </summary>
        private bool getTagSize(String hrefQueryStr, out Size tagSize)
        {
            tagSize = new Size(0, 0);
            String queryWidth = "return $('a[href*=\"" + selectorKey(hrefQueryStr) + "\"]').width();";
            String tagWidth = evalJsScript(queryWidth);   //element의 타입이 다를 수 있기 때문에 width를 직접 조회하는 것으로 변경
            if (null == tagWidth)
            {
                return false;
            }
            tagSize.Width = int.Parse(tagWidth);

            String queryHeight = "return $('a[href*=\"" + selectorKey(hrefQueryStr) + "\"]').height();";
            String tagHeight = evalJsScript(queryHeight);  //element의 타입이 다를 수 있기 때문에 height를 직접 조회하는 것으로 변경
            if (null == tagHeight)
            {
                return false;
            }
            tagSize.Height = int.Parse(tagHeight);
            return true;
        }
        
        /// <summary>
        /// JavaScript 문자열 리터럴 안에 넣기 위한 escape
        /// </summary>
        private static String jsEscape(String s)
        {
            if (null == s) return String.Empty;
            return s.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"")
                .Replace("\r", "\\r").Replace("\n", "\\n")
                .Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
        }

        /// <summary>
        /// selector의 속성 값(큰따옴표 안)에 넣기 위한 escape
        /// </summary>
        private static String selectorKey(String key)
        {
            if (null == key) return String.Empty;
            return jsEscape(key.Replace("\\", "\\\\").Replace("\"", "\\\""));
        }

        /// <summary>
        /// evalJsScript
        /// </summary>
        private String evalJsScript(String script)
        {
            String fScript = "(function(){";
            String bScript = "})()";
            if (null == this.webBrowser.Document) return null; //no engine (Mono): no document
            Object result = this.webBrowser.Document.InvokeScript("eval", new Object[] { fScript + script + bScript });
            if (null != result)
            {
                return result.ToString();
            }
            return null;
        }
        #endregion

        #region Components
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.webBrowser = new SharpCommonFramework.KDWebBrowser();
            this.button_print = new com.bridara.scapp.uicommon.ImageButton();
            System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_top = new System.Windows.Forms.FlowLayoutPanel();
            flowLayoutPanel_top.SuspendLayout();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.AllowWebBrowserDrop = false;
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser.Location = new System.Drawing.Point(0, 86);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.webBrowser.ScrollPos = 0;
            this.webBrowser.Size = new System.Drawing.Size(712, 460);
            this.webBrowser.TabIndex = 0;
            this.webBrowser.WebBrowserShortcutsEnabled = false;
            // 
            // flowLayoutPanel_top
            // 
            flowLayoutPanel_top.Controls.Add(this.button_print);
            flowLayoutPanel_top.Dock = System.Windows.Forms.DockStyle.Top;
            flowLayoutPanel_top.Location = new System.Drawing.Point(0, 0);
            flowLayoutPanel_top.Name = "flowLayoutPanel_top";
            flowLayoutPanel_top.Size = new System.Drawing.Size(712, 86);
            flowLayoutPanel_top.TabIndex = 1;
            // 
            // button_print
            // 
            this.button_print.BackColor = System.Drawing.Color.Transparent;
            this.button_print.FlatAppearance.BorderSize = 0;
            this.button_print.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_print.Image = global::ScReportShare.Properties.Resources.menu_print;
            this.button_print.ImageOver = null;
            this.button_print.ImagePressed = global::ScReportShare.Properties.Resources.menu_print_pressed;
            this.button_print.Location = new System.Drawing.Point(0, 0);
            this.button_print.Margin = new System.Windows.Forms.Padding(0);
            this.button_print.Name = "button_print";
            this.button_print.Size = new System.Drawing.Size(74, 86);
            this.button_print.TabIndex = 0;
            this.button_print.Text = "인쇄";
            this.button_print.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.button_print.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.button_print.UseVisualStyleBackColor = false;
            this.button_print.Click += new System.EventHandler(this.button_print_Click);
            // 
            // ReportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(712, 546);
            this.Controls.Add(this.webBrowser);
            this.Controls.Add(flowLayoutPanel_top);
            this.Name = "ReportForm";
            this.Text = "ReportForm";
            flowLayoutPanel_top.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
