/*
 * Runs a ten-step firmware upgrade wizard. Each step is a PageHandler hosted in a sliding tab
 * host, with a matching navigation label at the top. navigate() leaves the current page, shows the
 * page whose index is the Pages value, checks its label, and calls init with the shared
 * UpgradeProcessObj, this form and the wireless flag. Pages call back through the
 * PageNavigateNotifier methods, which ignore any handler that is not current. Button clicks
 * disable all three buttons and forward to the current page, which re-enables them through
 * setPageState.
 */
namespace InterfaceFirmwareUpdate
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using com.bridara.scapp.uicommon;
    using com.bridara.scsdk;
    using InterfaceFirmwareUpdate.Properties;
    using com.bridara.common;

    public partial class FirmwareUpdateForm : Form, PageNavigateNotifier
    {
        /// <summary>
        /// WndProc checks this message for the custom system menu command.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;

        /// <summary>
        /// Makes InsertMenu treat its position argument as a zero-based position rather than a
        /// command id.
        /// </summary>
        public const int MF_BYPOSITION = 0x400;

        /// <summary>
        /// Id given to the inserted system menu item, matched against WParam in WndProc to open the
        /// recovery page.
        /// </summary>
        public const int MY_MENU_ID = 1000;

        /// <summary>
        /// Or'd into the window class style by CreateParams so the title bar close button is
        /// unavailable; the shown code closes the form only from terminateAll.
        /// </summary>
        private const int CP_NOCLOSE_BUTTON = 0x200;

        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        /// <summary>
        /// With bRevert false this returns the handle of the window's own system menu, which can be
        /// modified.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool InsertMenu(IntPtr hMenu, int wPosition, int wFlags, int wIDNewItem, string lpNewItem);

        /// <summary>
        /// One label per page, in page order. Stays null when string resources are not initialized,
        /// and navigate checks for that.
        /// </summary>
        private List<StateImageLabel> mNaviLabels;

        /// <summary>
        /// Handlers indexed by the integer value of Pages, in the same order as the tab host's
        /// controls and the navigation labels.
        /// </summary>
        private List<PageHandler> mPageHandler;

        /// <summary>
        /// Created in Form_Load before the first navigate and passed to every page's init, so all
        /// pages share one upgrade state.
        /// </summary>
        private UpgradeProcessObj mProgressObj;

        /// <summary>
        /// The page that receives button clicks; only this handler may call the notifier methods.
        /// </summary>
        private PageHandler mCurrentHandler;

        /// <summary>
        /// Last state a page set; terminateAll reapplies it when the user declines to exit, because
        /// the click handler has already disabled the buttons.
        /// </summary>
        private PageState mPageState;

        /// <summary>
        /// Set by upgradeFinish; once true, terminateAll closes without asking.
        /// </summary>
        private bool isFinish;

        /// <summary>
        /// True when the first command-line argument contains "wlsensor"; passed to every page's
        /// init.
        /// </summary>
        private bool iswlsensor;

        public FirmwareUpdateForm()
        {
            // Element 0 is the program path, so the first user argument is args[1], hence the
            // Length >= 2 check below.
            string[] args = Environment.GetCommandLineArgs();
            InitializeComponent();
            initText();
            initNaviLabels();
            initPages();
            initBindings();

            iswlsensor = false;
            if (args.Length >= 2 && args[1].Contains("wlsensor") == true)
            {
                iswlsensor = true;
            }
            // Pages start only on Load, after the window handle exists for the system menu.
            Load += Form_Load;
        }

        private void initText()
        {
            // Without string resources the designer texts and fonts stay in place.
            if (!StringRes.isInitialized())
                return;

            this.Text = StringRes.get(R.String.INTERFACE_FIRMWARE_VERSION_UP);
            this.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();

            button_back.Text = StringRes.get(R.String.INTERFACE_FIRMWARE_COMMON_BACK);
            button_back.Font = FontManager.getInstance().APP_FONT_MENU.getFont();
            button_next.Text = StringRes.get(R.String.INTERFACE_FIRMWARE_COMMON_NEXT);
            button_next.Font = FontManager.getInstance().APP_FONT_MENU.getFont();
            button_cancel.Text = StringRes.get(R.String.INTERFACE_FIRMWARE_COMMON_CANCEL);
            button_cancel.Font = FontManager.getInstance().APP_FONT_MENU.getFont();

            stateImageLabel1.Font = FontManager.getInstance().DIALOG_FONT_SUB_TITLE_1.getFont();
        }

        private void initNaviLabels()
        {
            // Leaves mNaviLabels null, so navigate skips the label updates.
            if (!StringRes.isInitialized())
                return;

            mNaviLabels = new List<StateImageLabel>();

            // Order must match the pages added in initPages, because one index selects both the
            // label and the page.
            int[] labelMessages = {
                R.String.INTERFACE_FIRMWARE_COMMON_LABEL_RecoveryMode,
                R.String.INTERFACE_FIRMWARE_COMMON_LABEL_StartPage,
                R.String.INTERFACE_FIRMWARE_COMMON_LABEL_SelectInterface,
                R.String.INTERFACE_FIRMWARE_COMMON_LABEL_ConnectInterface,
                R.String.INTERFACE_FIRMWARE_COMMON_LABEL_UpgradeInfo,
                R.String.INTERFACE_FIRMWARE_COMMON_LABEL_SetUpgradeSwitch,
                R.String.INTERFACE_FIRMWARE_COMMON_LABEL_UpgradeStart,
                R.String.INTERFACE_FIRMWARE_COMMON_LABEL_UnsetUpgradeSwitch,
                R.String.INTERFACE_FIRMWARE_COMMON_LABEL_RestartInterface,
                R.String.INTERFACE_FIRMWARE_COMMON_LABEL_LabelUpgradeResult
            };

            // 라벨을 추가하는 동안 레이아웃 계산을 멈춘다.
            panel_navi.SuspendLayout();

            // Properties copied by name from the hidden designer label to each new label.
            string[] labelProperties = { 
                "ForeColor", "ImageTail", "ImageHead", "Image", "TextAlign", "AutoSize", "Font", "Margin" 
            };

            for (int i = 0; i < labelMessages.Length; ++i)
            {
                StateImageLabel label = new StateImageLabel();
                Util.copyControlProperties(stateImageLabel1, label, labelProperties);
                label.CheckedMessage = StringRes.get(labelMessages[i]);
                label.validateUIValue();
                label.calculateSize();

                panel_navi.Controls.Add(label);
                mNaviLabels.Add(label);
            }

            // Every label copies the template's ImageHead, which is the tail image; only the last
            // one is given the head image.
            mNaviLabels[mNaviLabels.Count - 1].ImageHead = Resources.state_label_bg_head;

            // Layout 다시 그림
            panel_navi.ResumeLayout();

            // 실제 navi label은 panel_navi에 다 추가 되었으니 숨긴다.
            stateImageLabel1.Visible = false;

            // panel_navi의 크기 확정 되면 panel_top에 navi_panel 가운데 정렬
            panel_navi.SizeChanged += new EventHandler(panel_navi_SizeChanged);
            // Centers once now, because SizeChanged fires only on later size changes.
            calculateTopPanelPos();
        }

        void panel_navi_SizeChanged(object sender, EventArgs e)
        {
            calculateTopPanelPos();
        }

        private void initPages()
        {
            mPageHandler = new List<PageHandler>();

            // Add order fixes each page's index: page0 is 0 and page9 is 9, matching the Pages
            // values that navigate casts to an index.
            Page0_RecoveryMode page0 = new Page0_RecoveryMode();
            mPageHandler.Add(page0);
            tabHost_Sliding.Controls.Add(page0);

            Page1_Start page1 = new Page1_Start();
            mPageHandler.Add(page1);
            tabHost_Sliding.Controls.Add(page1);

            Page2_SelectInterface page2 = new Page2_SelectInterface();
            mPageHandler.Add(page2);
            tabHost_Sliding.Controls.Add(page2);

            Page3_ConnectInterface page3 = new Page3_ConnectInterface();
            mPageHandler.Add(page3);
            tabHost_Sliding.Controls.Add(page3);

            Page4_UpgradeInfo page4 = new Page4_UpgradeInfo();
            mPageHandler.Add(page4);
            tabHost_Sliding.Controls.Add(page4);

            Page5_SetUpgradeSwitch page5 = new Page5_SetUpgradeSwitch();
            mPageHandler.Add(page5);
            tabHost_Sliding.Controls.Add(page5);

            Page6_UpgradeStart page6 = new Page6_UpgradeStart();
            mPageHandler.Add(page6);
            tabHost_Sliding.Controls.Add(page6);

            Page7_UnsetUpgradeSwitch page7 = new Page7_UnsetUpgradeSwitch();
            mPageHandler.Add(page7);
            tabHost_Sliding.Controls.Add(page7);

            Page8_RestartInterface page8 = new Page8_RestartInterface();
            mPageHandler.Add(page8);
            tabHost_Sliding.Controls.Add(page8);

            Page9_UpgradeResult page9 = new Page9_UpgradeResult();
            mPageHandler.Add(page9);
            tabHost_Sliding.Controls.Add(page9);
        }

        private void initBindings()
        {
            button_next.Click += new EventHandler(button_next_Click);
            button_cancel.Click += new EventHandler(button_cancel_Click);
            button_back.Click += new EventHandler(button_back_Click);
        }

        void button_back_Click(object sender, EventArgs e)
        {
            // Null until Form_Load's first navigate. Disabling all buttons before calling the page
            // blocks repeated clicks until the page calls setPageState; cancel and next follow the
            // same pattern.
            if (mCurrentHandler != null)
            {
                button_back.Enabled = false;
                button_cancel.Enabled = false;
                button_next.Enabled = false;
                mCurrentHandler.onMoveBack_Click();
            }
        }

        void button_cancel_Click(object sender, EventArgs e)
        {
            if (mCurrentHandler != null)
            {
                button_back.Enabled = false;
                button_cancel.Enabled = false;
                button_next.Enabled = false;
                mCurrentHandler.onCancel_Click();
            }
        }

        void button_next_Click(object sender, EventArgs e)
        {
            if (mCurrentHandler != null)
            {
                button_back.Enabled = false;
                button_cancel.Enabled = false;
                button_next.Enabled = false;
                mCurrentHandler.onMoveNext_Click();
            }
        }

        private void Form_Load(object sender, EventArgs e)
        {
            // The system menu (user32) exists on Windows only; elsewhere the item is not added.
            if (StringRes.isInitialized() && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // The handle is obtained only on Windows, where user32 provides the system menu.
                IntPtr hSysMenu = GetSystemMenu(this.Handle, false);
                // Adds the recovery item at position 5, labelled with the recovery mode string.
                InsertMenu(hSysMenu, 5, MF_BYPOSITION, MY_MENU_ID, StringRes.get(R.String.INTERFACE_FIRMWARE_COMMON_LABEL_RecoveryMode));
            }

            // Must exist before navigate, because the first page's init receives it.
            mProgressObj = new UpgradeProcessObj();
            navigate(Pages.StartPage, false);
        }

        protected override void WndProc(ref Message msg)
        {
            if (msg.Msg == WM_SYSCOMMAND)
            {
                // For system commands WParam carries the menu item id.
                int id = (int)msg.WParam;
                if (id == MY_MENU_ID)
                {
                    // 시스템 메뉴의 복구 메뉴 선택시
                    // 복구 페이지로 이동
                    navigate(Pages.RecoveryPage, true);
                    // Returns without calling base, so default processing never sees the custom
                    // id.
                    return;
                }
            }
            base.WndProc(ref msg);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Keeps the base class style and adds the no-close flag.
                cp.ClassStyle = cp.ClassStyle | CP_NOCLOSE_BUTTON;
                return cp;
            }
        }

        private void navigate(Pages page, bool animation)
        {
            // The old page is left before the new one is shown.
            if (mCurrentHandler != null)
                mCurrentHandler.leave();

            // For example, a Pages value of 3 selects tab control 3, handler 3 and label 3.
            int index = (int)page;

            // Animation is off only for the first page shown from Form_Load.
            tabHost_Sliding.setShowControl(index, animation);
            mCurrentHandler = mPageHandler[index];

            if (mNaviLabels != null)
            {
                foreach (var label in mNaviLabels)
                {
                    label.Checked = false;
                }
                // Exactly one label is checked: the one for the page now shown.
                mNaviLabels[index].Checked = true;
            }
            // init comes last: a page may navigate on from it (wireless mode skips the model page).
            mCurrentHandler.init(mProgressObj, this, iswlsensor);
        }

        private void calculateTopPanelPos()
        {
            // With panel_top at 500x62 and panel_navi at 148x50, x = (500 - 148) / 2 = 176 and y =
            // (62 - 50) / 2 = 6; integer division drops any odd pixel.
            int x = (panel_top.Width - panel_navi.Width) / 2;
            int y = (panel_top.Height - panel_navi.Height) / 2;
            panel_navi.Location = new Point(x, y);
        }

        public void setPageState(PageHandler handler, PageState state)
        {
            // Calls from a page that is no longer current are logged and ignored; the same guard
            // opens each notifier method below.
            if (handler != mCurrentHandler)
            {
                com.bridara.common.Log.e("setPageState", "현재 페이지가 아닌 녀석이 이 함수를 호출했다!");
                return;
            }

            mPageState = state;
            // Each button follows its flag; for example, EnableMoveNext | EnableCancel enables
            // Next and Cancel and disables Back.
            button_next.Enabled = ((state & PageState.EnableMoveNext) == PageState.EnableMoveNext);
            button_back.Enabled = ((state & PageState.EnableMoveBack) == PageState.EnableMoveBack);
            button_cancel.Enabled = ((state & PageState.EnableCancel) == PageState.EnableCancel);
        }

        public void setPageNavigate(PageHandler handler, Pages page)
        {
            if (handler != mCurrentHandler)
            {
                com.bridara.common.Log.e("setPageState", "현재 페이지가 아닌 녀석이 이 함수를 호출했다!");
                return;
            }

            navigate(page, true);
        }

        public void terminateAll(PageHandler handler)
        {
            if (handler != mCurrentHandler)
            {
                com.bridara.common.Log.e("setPageState", "현재 페이지가 아닌 녀석이 이 함수를 호출했다!");
                return;
            }

            // Before the upgrade finishes, the user must confirm exiting.
            if (isFinish == false)
            {
                DialogResult result = MessageBox.Show(
                    StringRes.get(R.String.INTERFACE_FIRMWARE_EXIT_PROGRAM),
                    StringRes.get(R.String.INTERFACE_FIRMWARE_VERSION_UP),
                    MessageBoxButtons.YesNo);
                if (DialogResult.No == result)
                {
                    // Restores the buttons that the click handler disabled, leaving the page as it
                    // was.
                    setPageState(handler, mPageState);
                    return;
                }
            }
            
            // The device is closed and the SDK released only when connection info is present.
            SMBLSDK sdk = SMBLSDK.getInstance();
            if (sdk.getDeviceAndConnectionInfo() != null)
            {
                sdk.closeDevice();
                SMBLSDK.release();
            }

            this.Close();
        }

        public void setNextButtonText(PageHandler handler, String text)
        {
            if (handler != mCurrentHandler)
            {
                com.bridara.common.Log.e("setPageState", "현재 페이지가 아닌 녀석이 이 함수를 호출했다!");
                return;
            }

            // navigate does not reset this text; it remains until a page sets it again.
            button_next.Text = text;
        }

        public void upgradeFinish(PageHandler handler)
        {
            if (handler != mCurrentHandler)
            {
                com.bridara.common.Log.e("setPageState", "현재 페이지가 아닌 녀석이 이 함수를 호출했다!");
                return;
            }

            // After this, cancelling exits without a confirmation prompt, and the Cancel button
            // shows the exit text.
            isFinish = true;
            button_cancel.Text = StringRes.get(R.String.INTERFACE_FIRMWARE_COMMON_EXIT);
        }
    }
}
