using System;
using System.Text;
using System.Windows.Forms;
using com.bridara.common;
using com.bridara.scapp.uicommon;
using SharpCommonFramework;
using com.bridara.scapp.model;
using System.IO;
using Microsoft.Win32;
using System.Net;
using System.Drawing;
using System.Net.Sockets;
using com.bridara.sc_file_bridge;

namespace com.bridara.scapp
{
    public partial class ReportPanel : UserControl
    {
        private const string TAG = "ReportViewBrowser";

        private const string BR = "<br/>";
        private const string NEWLINE = "\n";

        private const string TMP_FILE_NAME = "temp.html";

        private const string REG_PAGE_SETUP = @"Software\Microsoft\Internet Explorer\PageSetup";
        private const string HEADER_KEY = "header";
        private const string FOOTER_KEY = "footer";

        private const string REPORT_SIMPLE_PATH = @"report_template\reportsimple.htm";
        private const string REPORT_TOUR_PATH = @"report_template\report_travel.htm";
        private const string BLANK_PAGE = "about:blank";
        
        private const string SERVER_ADDR = "upload-server.example";
        private const int SERVER_PORT = 8001;

        private string mPath;
        private bool mUseVML;
        private bool mIsBlankPage;
        private string mPrintHeaderOld;
        private string mPrintFooterOld;
        private string mLastServerID = string.Empty;
        public MainForm mMainForm;
        private string mLastClientID = string.Empty;

        public ReportPanel()
        {
            InitializeComponent();
            InitText();
            this.webBrowser.DocumentCompleted += documentCompleted;
            this.webBrowser.Navigated += webBrowser_Navigated;
            // Share stays disabled until a non-blank document finishes loading.
            button_share.Enabled = false;
        }

        private void InitText()
        {
            // When strings are not loaded, the designer texts and fonts stay.
            if (!StringRes.isInitialized())
            {
                return;
            }
            this.button_openTemplate.Text = StringRes.GetString(-1738972193);
            this.button_openTemplate.Font = FontManager.getInstance().APP_FONT_MENU.getFont();
            this.button_openTourReport.Text = StringRes.GetString(346236818);
            this.button_openTourReport.Font = FontManager.getInstance().APP_FONT_MENU.getFont();
            this.button_print.Text = StringRes.GetString(-116468475);
            this.button_print.Font = FontManager.getInstance().APP_FONT_MENU.getFont();
            this.button_share.Text = StringRes.GetString(-602614808);
            this.button_share.Font = FontManager.getInstance().APP_FONT_MENU.getFont();
        }

        //path : file:///를 제외한 C::// 상관없는 상대주소
        public void open(string path)
        {
            // Reloads only when the path changes. setBlank forgets the path, so the same path
            // opens again after it.
            if (this.mPath != path)
            {
                this.mPath = path;
                this.mIsBlankPage = false;
                // path is relative to APP_DATA__CONTENT. GetFullPath resolves any leading "..".
                var fullPath = Path.GetFullPath(Path.Combine(Program.APP_DIR.APP_DATA__CONTENT.FullName, path));

                this.webBrowser.Url = new Uri(fullPath);
                this.webBrowser.Focus();

                // The project is marked for saving only when its stored report path actually
                // changes.
                if (path.Equals(this.mMainForm.mProject.mReportPath) == false)
                {
                    this.mMainForm.mProject.mReportPath = path;
                    this.mMainForm.mProject.mNeedToSave = true;
                    this.mMainForm.uiUpdate_menuButtonsAndLayout();
                }
            }
        }

        public void setBlank()
        {
            webBrowser.Navigate(BLANK_PAGE);
            this.mIsBlankPage = true;
            this.mPath = null;
        }

        /// <summary>
        /// Every stored parameter is reapplied on each load, so saved values reappear after
        /// navigation. Share stays disabled while the blank page is shown.
        /// </summary>
        private void documentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Recomputed on every load, because the image path chosen depends on the document now
            // shown.
            this.mUseVML = testUseVML();
            var reportVariables = this.mMainForm.mProject.ReportParameters;
            for (int i = 0; i < reportVariables.Length; i++)
            {
                applyReportParameter(reportVariables[i]);
            }
            this.button_share.Enabled = (mIsBlankPage == false);
        }

        private void webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            //print button control
            button_print.Enabled = !e.Url.OriginalString.Contains(BLANK_PAGE);
        }

        /// <summary>
        /// Pushes one parameter into the loaded page. Text and number values replace the anchor's
        /// inner HTML; images change the image source.
        /// </summary>
        private void applyReportParameter(ReportParameter param)
        {
            switch (param.mType)
            {
                case ParameterType.Text:
                case ParameterType.Number:
                    {
                        // Backslashes are doubled before quotes are escaped so the added escapes
                        // are not doubled again: a\b'c becomes a\\b\'c. The value ends up inside a
                        // single-quoted JS string and is set with html(), so newlines (CR LF or LF)
                        // become <br>.
                        var newValue = param.mValue.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "").Replace(NEWLINE, "<br>");
                        // href*= matches by substring, so every anchor whose href contains the key
                        // gets the value.
                        var script = string.Format("$('a[href*=\"{0}\"]').html('{1}');", param.mKey, newValue);
                        this.evalJsScript(script);
                    }
                    break;
                case ParameterType.Image:
                    if (mUseVML) /// ie7,8
                    {
                        var script1 = string.Format("return $('a[href*=\"{0}\"]').html();", param.mKey);
                        var htmlText = evalJsScript(script1);

                        if (htmlText == null)
                        {
                            Log.e(TAG, "HTML 문서에 존재하지 않는 ID(" + param.mKey + ")");
                        }
                        else
                        {
                            // Quotes are escaped first because the rebuilt markup is sent back
                            // inside a single-quoted JS string.
                            htmlText = htmlText.Replace("'", "\\'");//killquote
                            var srcStartIndex = htmlText.IndexOf("<v:imagedata", 0);
                            srcStartIndex = srcStartIndex < 0 ? -1 : htmlText.IndexOf("src", srcStartIndex);//src="abc.png"
                            srcStartIndex = srcStartIndex < 0 ? -1 : htmlText.IndexOf("\"", srcStartIndex);	//"abc.png"
                            var srcEndIndex = srcStartIndex < 0 ? -1 : htmlText.IndexOf("\"", srcStartIndex + 1);	//abc.png"
                            if (0 <= srcEndIndex)
                            {
                                // Splits around the src value: for <v:imagedata src="abc.png">
                                // this gives imgattr = <v:imagedata src=", imglink = abc.png and
                                // imgattr2 = ">.
                                var imgattr = htmlText.Substring(0, srcStartIndex + 1);
                                var imglink= htmlText.Substring(srcStartIndex + 1, srcEndIndex - (srcStartIndex + 1));
                                var imgattr2= htmlText.Substring(srcEndIndex);

                                imglink = imglink.Replace("\"", "");
                                Log.d("report", "editReportfile reportfilestr_save_imagepath_link=  " + imglink);
                         
                                // Only the src value is swapped, with backslashes turned into
                                // forward slashes. The rest of the VML markup is kept as it was.
                                htmlText = imgattr + param.mValue.Replace("\\", "/") + imgattr2;
                                var script2 = string.Format("$('a[href*=\"{0}\"]').html('{1}');", param.mKey, htmlText);
                                this.evalJsScript(script2);
                                this.evalJsScript(script1);
                            }
                        }
                    }
                    else   //Chrome
                    {
                        // Only the src of the img inside the anchor changes. Backslashes are
                        // doubled because the path sits in a JS string literal.
                        var script = string.Format("$('a[href*=\"{0}\"] img').attr('src', '{1}');", param.mKey, param.mValue.Replace("\\", "\\\\"));
                        this.evalJsScript(script);
                    }
                    break;
            }
        }

        /// <summary>
        /// A link with box-open data is replaced by styled text. Otherwise, by link kind, an image
        /// link opens chart selection, and text or number links open an input dialog.
        /// </summary>
        private void webBrowser_SharpLinkClicked(object sender, SharpLinkClickedEventArgs e)
        {
            var url = SharpURL.parseString(e.ParamString);
            if (url == null)
            {
                Log.e(TAG, "SharpLinkClicked" + e.ParamString);
            }
            else if (url.mReportAddEdit != null)
            {
                if (url.mReportBoxOpen != null)
                {
                    // Quotes are escaped because this markup is embedded in a double-quoted JS
                    // string in the next script.
                    var replacewith = string.Format("<span style=\\\"color:#{0}\\\">{1}</span>",url.mReportBoxOpen.textColor, url.mReportBoxOpen.replaceText);
                    var script = string.Format("return $('a[href*=\"{0}\"]').replaceWith(\"{1}\")",url.mLinkHeader, replacewith);
                    this.evalJsScript(script);

                    this.mMainForm.uiUpdate_menuButtonsAndLayout();
                   
                }else if (url.mReportAddEdit.IsImage)
                {
                    var tagSize = new Size(0, 0);

                    // Falls back to the template's image_width/image_height when either
                    // measurement returns null.
                    if (getTagSize(url.mLinkHeader, ref tagSize) == false)
                    {
                        tagSize.Width = url.mReportAddEdit.image_width;
                        tagSize.Height = url.mReportAddEdit.image_height;
                    }
                    
                    // Takes the first free report_attach_N.png in the temp folder: if _0 and _1
                    // exist, _2 is used. The file is not created here.
                    var resultFilePath = string.Empty;
                    var i = 0;
                    while (true)
                    {
                        resultFilePath = new FileInfo(string.Format("{0}\\report_attach_{1}.png", Program.APP_DIR.APP_DATA__TEMP.FullName, i)).FullName;
                        if (File.Exists(resultFilePath) == false)
                        {
                            break;
                        }
                        i++;
                    }

                    var dlg = new ChartSelectForm(this.mMainForm.mProject.mViewList, Program.APP_DIR.MY_SCREENSHOTS.FullName, resultFilePath, tagSize);
                    DialogResult result = dlg.ShowDialog(this.ParentForm);
                    if (DialogResult.OK == result)
                    {
                        var param = new ReportParameter(url.mLinkHeader, ParameterType.Image, dlg.mResultFile);
                        this.mMainForm.mProject.setReportParameter(param);
                        this.applyReportParameter(param);
                        this.mMainForm.uiUpdate_menuButtonsAndLayout();
                    }
                }
                else
                {
                    var defaultText = string.Empty;
                    var reportParameter = this.mMainForm.mProject.getReportParameter(url.mLinkHeader);
                    // The dialog starts with the stored value if one exists, otherwise with the
                    // anchor's current text.
                    if (reportParameter == null)
                    {
                        //get already set var
                        var script = string.Format("return $('a[href*=\"{0}\"]').text();", url.mLinkHeader);                    
                        defaultText = evalJsScript(script);
                    }
                    else
                    {
                        defaultText = reportParameter.mValue;
                    }
                    
                    if (url.mReportAddEdit.IsText)
                    {
                        //get input form
                        var input = new InputDialog(StringRes.GetString(-1526809482),
                                                    InputType.Memo,
                                                    null, InputDialogButtons.OK_Cancle, defaultText);
                        DialogResult result = input.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            var value = input.TextValue.Trim();
                            // Empty or whitespace-only input leaves the parameter unchanged.
                            if (0 < value.Length)
                            {
                                //open web template and change variables                                
                                ReportParameter param = new ReportParameter(url.mLinkHeader, ParameterType.Text, value);
                                this.mMainForm.mProject.setReportParameter(param);
                                this.applyReportParameter(param);

                                this.mMainForm.uiUpdate_menuButtonsAndLayout();
                            }
                        }
                    }
                    else if (url.mReportAddEdit.IsNumber)
                    {
                        //get input form
                        var input = new InputDialog(StringRes.GetString(1719948186),
                                                    InputType.NumOnly,
                                                    null, InputDialogButtons.OK_Cancle, defaultText);
                        DialogResult result = input.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            var value = input.TextValue.Trim();
                            if (0 < value.Length)
                            {
                                //open web template and change variables                                
                                ReportParameter param = new ReportParameter(url.mLinkHeader, ParameterType.Number, value);
                                this.mMainForm.mProject.setReportParameter(param);
                                this.applyReportParameter(param);

                                this.mMainForm.uiUpdate_menuButtonsAndLayout();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks for an img under the SCSHARPORT999 marker anchor. A count of zero is taken to mean
        /// the template draws images as VML, and image parameters then take the markup-rewrite
        /// path.
        /// </summary>
        private bool testUseVML()
        {
            var script = "return $('a[href*=\"SCSHARPORT999\"] img').length;";
            var str = evalJsScript(script);
            if (str == null) return false;
            var value = int.Parse(str);

            return (0 == value);
        }

        /// <summary>
        /// Returns false when either query gives null. Width may already be written when the height
        /// query fails.
        /// </summary>
        private bool getTagSize(string hrefQueryStr, ref Size tagSize)
        {
            var script = string.Format("return $('a[href*=\"{0}\"]').width();", hrefQueryStr);
            var str = evalJsScript(script);
            if (str == null) return false;
            tagSize.Width = int.Parse(str);
            script = string.Format("return $('a[href*=\"{0}\"]').height();", hrefQueryStr);
            str = evalJsScript(script);
            if (str == null) return false;
            tagSize.Height = int.Parse(str);
            return true;
        }

        private string evalJsScript(string script)
        {
            const string prefix = "(function(){";
            const string postfix = "})()";
            // Wraps the script in a function expression so callers can use "return"; a null or
            // undefined result comes back as null, anything else as its ToString().
            if (this.webBrowser.Document == null) return null; // no engine (Mono): no document
            var ret = this.webBrowser.Document.InvokeScript("eval", new string[] { (prefix + script + postfix) });
            if (ret != null)
            {
                return ret.ToString();
            }
            return null;
        }

        private void button_print_Click(object sender, EventArgs e)
        {
            Toast.makeText(string.Format(StringRes.GetString(1853514384)), 7000, Toast.MsgType.OK, false).show();

            var msg = StringRes.GetString(-1882262151);
            var input = new InputDialog(msg, InputType.Text, null, InputDialogButtons.OK_Cancle, null);
            DialogResult result = input.ShowDialog();
            if (result != DialogResult.OK) return;

            var title = StringRes.GetString(1993403311);
            var footer = StringRes.GetString(1398624113);
            if (0 < input.TextValue.Length)
            {
                var inputTitle = input.TextValue;
                // Input over 100 characters is cut to the first 100, then put in front of the
                // default title: 150 characters typed gives 100 characters plus the default title.
                if (100 < inputTitle.Length)
                {
                    inputTitle = inputTitle.Substring(0, 100);
                }
                title = inputTitle + title;
            }

            // 레지스트리에서 제공하는 파라마티의 명칭은 Header 
            
            RegistryKey key = null;
            try
            {
                // The browser's print uses the PageSetup header and footer in HKCU, so they are
                // overwritten here. The previous values are kept for onPrintTemplateClosed; a
                // restore still pending keeps those it will write back.
                key = Registry.CurrentUser.OpenSubKey(REG_PAGE_SETUP, true);
                if (key != null)
                {
                    Log.d(TAG, REG_PAGE_SETUP);
                    mPrintHeaderOld = mPrintHeaderOld ?? (string)key.GetValue(HEADER_KEY);
                    mPrintFooterOld = mPrintFooterOld ?? (string)key.GetValue(FOOTER_KEY);
                    key.SetValue(HEADER_KEY, title);
                    key.SetValue(FOOTER_KEY, footer);
                    key.Close();
                }
            }
            catch (System.Exception ex)
            {
                Log.e(TAG, ex.StackTrace);
                // After a failure both old values are nulled, so onPrintTemplateClosed writes
                // nothing back.
                mPrintHeaderOld = null;
                mPrintFooterOld = null;
            }

            // The restoring thread starts after the preview dialog call returns.
            webBrowser.ShowPrintPreviewDialog();
            var t = new System.Threading.Thread(onPrintTemplateClosed);
            t.Start();
        }

        /// <summary>
        /// Runs on a worker thread and touches only the registry and the saved fields. It waits 5
        /// seconds before writing the old values back.
        /// </summary>
        private void onPrintTemplateClosed()
        {
            System.Threading.Thread.Sleep(5000);
            RegistryKey key = null;
            try
            {
                key = Registry.CurrentUser.OpenSubKey(REG_PAGE_SETUP, true);
                if (key != null)
                {
                    Log.d(TAG, REG_PAGE_SETUP);
                    // Restores only when both old values were read. If either was absent from the
                    // key, the custom header and footer stay.
                    if (mPrintHeaderOld != null && mPrintFooterOld != null)
                    {
                        key.SetValue(HEADER_KEY, mPrintHeaderOld);
                        key.SetValue(FOOTER_KEY, mPrintFooterOld);
                        mPrintHeaderOld = null;
                        mPrintFooterOld = null;
                    }
                    key.Close();
                }
            }
            catch (System.Exception ex)
            {
                Log.e(TAG, ex.StackTrace);
            }
        }

        private void button_openTemplate_Click(object sender, EventArgs e)
        {
            if (ApplicationSetting.MANUAL_DIR == null) return; // no manual installed
            var reportTemplatePath = Path.Combine(ApplicationSetting.MANUAL_DIR.FullName, REPORT_SIMPLE_PATH);
            // Strips the APP_DATA prefix and prepends "..", which relies on the template lying
            // under APP_DATA. With APP_DATA C:\data and template
            // C:\data\manual\report_template\reportsimple.htm, this gives
            // ..\manual\report_template\reportsimple.htm.
            var relatedTemplatePath = @".." + reportTemplatePath.Substring(Program.APP_DIR.APP_DATA.FullName.Length);
            this.open(relatedTemplatePath);
        }

        private void button_openTourReport_Click(object sender, EventArgs e)
        {
            if (ApplicationSetting.MANUAL_DIR == null) return; // no manual installed
            var reportTemplatePath = Path.Combine(ApplicationSetting.MANUAL_DIR.FullName, REPORT_TOUR_PATH);
            var relatedTemplatePath = @".." + reportTemplatePath.Substring(Program.APP_DIR.APP_DATA.FullName.Length);
            this.open(relatedTemplatePath);
        }

        private void button_share_Click(object sender, EventArgs e)
        {
            // Cliend ID Request
            string title = StringRes.GetString(-291210248);



            ReportShareInputDialog dialog = new ReportShareInputDialog(title, mLastServerID, mLastClientID);
            DialogResult result = dialog.ShowDialog();
            if (DialogResult.OK == result)
            {
                this.mLastServerID = dialog.ServerID;
                this.mLastClientID = dialog.ClientID;

                IPAddress destation = null;
                // An ID containing a dot is parsed as an IP literal. Any other ID is not used as
                // an address; SERVER_ADDR is resolved instead and its first address used.
                if (this.mLastServerID.Contains("."))
                {
                    try
                    {
                        destation = IPAddress.Parse(this.mLastServerID);
                    }
                    catch (System.FormatException ex)
                    {
                        Log.e(TAG, ex.Message);
                        Toast.makeText(StringRes.GetString(-114837158), 3000, Toast.MsgType.Error, false).show();
                        return;
                    }
                }
                else
                {
                    try
                    {
                        IPAddress[] addrs = Dns.GetHostAddresses(ReportPanel.SERVER_ADDR);
                        if (addrs != null && 0 < addrs.Length)
                        {
                            destation = addrs[0];
                        }
                    }
                    catch (SocketException ex)
                    {
                        Log.e(TAG, ex.Message);
                    }
                }
                // Reached when resolution fails or yields no address. The user is told, and nothing
                // is sent.
                if (destation == null)
                {
                    Log.e(TAG, "Can not found destination");
                    Toast.makeText(StringRes.GetString(-619385568), 3000, Toast.MsgType.Error, false).show();
                    return;
                }

                byte[] serializedData;
                using (MemoryStream ms = new MemoryStream())
                {
                    this.mMainForm.mProject.WriteToStream(ms);
                    serializedData = ms.ToArray();
                }

                //write packet
                var packetUploadReport = new PacketUpload(this.mLastServerID, this.mLastClientID, serializedData);
                byte[] sendBytes = packetUploadReport.getBytes();

                //request server to upload user data                        
                {
                    // A SocketException, or an IOException while writing, is caught. The client is
                    // closed on both the success and failure paths.
                    TcpClient client = new TcpClient();

                    try
                    {
                        client.Connect(destation, ReportPanel.SERVER_PORT);
                        client.GetStream().Write(sendBytes, 0, sendBytes.Length);
                        client.GetStream().Close();
                        client.Close();
                    }
                    catch (Exception ex) when (ex is SocketException || ex is IOException)
                    {
                        Log.e(TAG, ex.Message);
                        Toast.makeText(StringRes.GetString(380000465), 3000, Toast.MsgType.Error, false).show();
                        client.Close();
                    }
                }
            }
        }
    }
}
