/*
 * Extends the WinForms WebBrowser so page script can raise a .NET event. The constructor installs
 * a COM-visible ScriptInterface as ObjectForScripting, and when script calls
 * hostEvent_sharpLinkClick the string travels through onSharpLinkClicked to any SharpLinkClicked
 * handlers in the control's Events list. After each completed document two script resources are
 * appended to the body, and then a flag is set that lets ScrollPos read and write the body's
 * scroll offset.
 */
using System;
using System.Windows.Forms;
using com.bridara.common;
using mshtml;
using SharpCommonFramework.Properties;

namespace SharpCommonFramework
{
    /// <summary>
    /// WinForm 의 WebBrowser 를 상속하여 기능을 추가한 클래스
    /// </summary>
    public class KDWebBrowser : WebBrowser
    {
        // 스크립트에서 호출할 링크 이벤트
        public event SharpLinkClickedEventHandler SharpLinkClicked
        {
            // Handlers are kept in the inherited Events list under the static
            // EventSharpLinkClicked key, which is where onSharpLinkClicked looks them up.
            add { Events.AddHandler(EventSharpLinkClicked, value); }
            remove { Events.RemoveHandler(EventSharpLinkClicked, value); }
        }

        #region 스크립트에서 이벤트 호출 가능하게 하기
        /// <summary>
        /// 이 부분 정의가 없으면 스크립트에서 호출이 안된다.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public class ScriptInterface
        {
            /// <summary>
            /// As a nested class it can call the host's private onSharpLinkClicked.
            /// </summary>
            private KDWebBrowser mHostForm;
            public ScriptInterface(KDWebBrowser hostForm)
            {
                mHostForm = hostForm;
            }

            // 이 메소드를 스크립트에서 호출하면 된다.
            public void hostEvent_sharpLinkClick(string hrefParam)
            {
                // The script's string reaches handlers unchanged as
                // SharpLinkClickedEventArgs.ParamString.
                mHostForm.onSharpLinkClicked(hrefParam);
            }
        }

        //이벤트 핸들러 키
        private static readonly object EventSharpLinkClicked = new object();

        // 이벤트 핸들러 호출
        private void onSharpLinkClicked(string paramString)
        {
            // The Events indexer returns null when no handler was ever added, hence the check
            // below.
            SharpLinkClickedEventHandler eventHandler = (SharpLinkClickedEventHandler)Events[EventSharpLinkClicked]; //디버깅 편의상 이렇게 풀어서 작성하자
            if (eventHandler != null)
            {
                SharpLinkClickedEventArgs args = new SharpLinkClickedEventArgs(paramString);
                eventHandler(this, args);
            }
        }

        #endregion

        private const string TAG = "KDWebBrowser";

        /// <summary>Mono's WebBrowser has no print preview: that is logged, not thrown.</summary>
        public new void ShowPrintPreviewDialog()
        {
            // Declared with new, so it hides rather than overrides: a call through a
            // WebBrowser-typed reference skips this catch.
            try
            {
                base.ShowPrintPreviewDialog();
            }
            catch (NotImplementedException e)
            {
                Log.e(TAG, e.Message);
            }
        }
        private ScriptInterface mScriptInterface;
        private bool mDocumentLoaded;

        public KDWebBrowser()
            : base()
        {
            mScriptInterface = new  ScriptInterface(this);
            // Script reaches the public methods of ScriptInterface through window.external.
            this.ObjectForScripting = mScriptInterface;
            AllowWebBrowserDrop = false;
            IsWebBrowserContextMenuEnabled = false;
            WebBrowserShortcutsEnabled = false;
            ScriptErrorsSuppressed = true;
            mDocumentLoaded = false;
        }

        protected override void OnDocumentCompleted(WebBrowserDocumentCompletedEventArgs e)
        {
            Log.d(TAG, "OnDocumentCompleted");
            // Document.Body is passed as the parameter named head, so both resources are appended
            // to the end of the body, in this order, on every completion.
            addScript(Document.Body, Resources.jquery_1_11_2_min);
            addScript(Document.Body, Resources.link_modifier);
            Log.d(TAG, "OnDocumentCompleted - 2");
            base.OnDocumentCompleted(e);
            // Set only after the base handlers have run. Until then ScrollPos reads 0 and ignores
            // writes.
            mDocumentLoaded = true;
        }

        private void addScript(HtmlElement head, string scriptSource)
        {
            HtmlElement scriptElement = head.Document.CreateElement("script");
            // The script text is set through the MSHTML script element interface behind the
            // HtmlElement.
            IHTMLScriptElement element = (IHTMLScriptElement)scriptElement.DomElement;
            element.text = scriptSource;
            head.AppendChild(scriptElement);
        }

        public int ScrollPos
        {
            get
            {
                // Uses the first BODY element of the current document.
                return mDocumentLoaded ? Document.GetElementsByTagName("BODY")[0].ScrollTop : 0;
            }

            set
            {
                if (mDocumentLoaded)
                {
                    Document.GetElementsByTagName("BODY")[0].ScrollTop = value;
                }
            }
        }
    }

    public class SharpLinkClickedEventArgs : EventArgs
    {
        readonly private string mParamStr;
        public SharpLinkClickedEventArgs(string paramString)
        {
            mParamStr = paramString;
        }

        public string ParamString
        {
            get { return mParamStr; }
        }
    }
}
