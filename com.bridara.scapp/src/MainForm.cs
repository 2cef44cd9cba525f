/*
 * Runs the main window. It owns the SDK connection, the open ScProject and the current
 * MeasureSetting. Button clicks, menu picks and device events all become UserCmd values, which
 * mainMessageHandler handles on the UI thread under one lock. A 100 ms timer posts TIMEOUT, whose
 * handler steps through the USB auto-connect states, forwards the measurement and snapshot batches
 * that SDK threads left in locked queues, and lets the temp cache save. setAppState stores mState
 * and then recomputes every menu button from it, so state changes that should show on screen go
 * through it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using com.bridara.scsdk;
using com.bridara.scapp.chart;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Diagnostics;
using com.bridara.common;
using com.bridara.scapp.model;
using com.bridara.scapp.uicommon;
using SharpCommonFramework;
using System.Reflection;
using System.Speech.Synthesis;

namespace com.bridara.scapp
{
    public partial class MainForm : Form, DeviceStateListener, DataListener
    {
        /// <summary>
        /// Log tag for this form; the nested AsyncUsbDeviceConnect and ScToastManager classes log
        /// under it too.
        /// </summary>
        private const String TAG = "MainForm";
        /// <summary>
        /// Data format key under which a thumbnail drag carries a view id. initControls registers
        /// it as the drag source format, and chartCtrl_DragEnter and chartCtrl_DragDrop read the
        /// payload back as an int under the same key.
        /// </summary>
        private const String TAG_DRAG_AND_DROP = "ExperimentView"; //이름 고치면, MainForm 과 ExperimentPanel 전부 고쳐주세요!

        /// <summary>
        /// Copied into this.Name by the constructor.
        /// </summary>
        public const String NAME = "MainForm";
        /// <summary>
        /// Slide indices for tabHost_Sliding.setShowControl. They follow the order in which the
        /// three center panels are added to the tab host: content 0, experiment 1, report 2.
        /// </summary>
        public const int CONTENT_VIEW = 0;
        public const int EXPERIMENT_VIEW = 1;
        public const int REPORT_VIEW = 2;

        /// <summary>
        /// SDK singleton. The constructor registers this form as its data and device-state
        /// listener, so callbacks can arrive on SDK threads from then on. onFinalize sets it to
        /// null.
        /// </summary>
        public SMBLSDK mSDK;
        public SDKCommon mSdkCommon;
        /// <summary>
        /// Current application state. setAppState writes it and refreshes the UI;
        /// onUsbDeviceSearched and onFinalize write it directly. AppFinished makes the post helpers
        /// and the timer drop any further commands.
        /// </summary>
        public AppState mState;
        /// <summary>
        /// True from DETECT_NEW_SENSOR until SENSOR_CHANGED or DISCONNECT_DEVICE. While it is true,
        /// uiUpdate_menuButtonsAndLayout disables Connect, Start, Stop, Event, Setting and the
        /// device buttons.
        /// </summary>
        private Boolean mSensorRecognizing;
        /// <summary>
        /// 100 ms timer created in MainForm_Load; every tick posts a TIMEOUT command.
        /// </summary>
        public Timer mTimeoutGenerator;
        private ScToastManager mToastManager;

        /// <summary>
        /// Sensor descriptions per port from the last SENSOR_CHANGED, or null when no device is
        /// connected. The index is the port number, which matches the LargeSnapshotControl Tag
        /// values and the slots in mSnapshotLastData.
        /// </summary>
        public SensorDInfo[] mSensorInfos;
        /// <summary>
        /// Devices opened by the SDK; an empty array, never null, when disconnected. Element 0
        /// decides the device type used for the built-in and import buttons and for the connect
        /// icon.
        /// </summary>
        public DeviceInfo[] mConnectedDevice;
        /// <summary>
        /// Latest non-empty reading per port, merged by cacheSnapshotData. It is null after
        /// SENSOR_CHANGED until the next snapshot arrives. Start stays disabled while it is null,
        /// and MEASURE_EVENT records from it.
        /// </summary>
        public SensorDInfo[] mSnapshotLastData;
        /// <summary>
        /// Snapshot batches added by onReadSnapshotValue on SDK threads. The timeout handler
        /// forwards only the newest one and clears the rest. Access is guarded by locking the list
        /// itself.
        /// </summary>
        private List<SensorDInfo[]> mSnapshotDataQueue;
        /// <summary>
        /// Measurement batches enqueued by onReadMeasureValue. The timeout handler forwards every
        /// batch in arrival order, so no measured batch is dropped. Access is guarded by locking
        /// the queue itself.
        /// </summary>
        private Queue<SensorDInfo[]> mMeasureDataQueue;

        /// <summary>
        /// Project being edited; never null after the constructor. Every replacement must also be
        /// passed to mTmpCacheManager.setProject.
        /// </summary>
        public ScProject mProject;
        public MeasureSetting mMeasureSetting;
        /// <summary>
        /// Temp cache singleton. It holds the project given to setProject, and checkToSaveCache
        /// runs on every timeout tick.
        /// </summary>
        private TempProjectSaveManager mTmpCacheManager;
        /// <summary>
        /// Set when the command-line file loaded, so that MainForm_Load builds its charts with
        /// onProjectLoaded.
        /// </summary>
        private bool mInitFileLoaded = false;
        /// <summary>
        /// Current USB search worker, or null when there is none. A finished worker stays here with
        /// IsRun false until the next tick replaces it.
        /// </summary>
        private AsyncUsbDeviceConnect mAsyncUsbConnectDelegator; //USB Device를 자동인식하는 스레드

        /// <summary>
        /// Chooses the large or the small snapshot panel. The fold buttons toggle it and
        /// uiUpdate_menuButtonsAndLayout applies it.
        /// </summary>
        private bool isLargesnapshot = true;

        /// <summary>
        /// File popup shown from btnMenu_OtherMenu. It is created with this.components, so the form
        /// disposes it.
        /// </summary>
        private ContextMenuStrip mFileMenu;
        private ToolStripMenuItem[] mFileMenuItem;
        /// <summary>
        /// Slot numbers for mFileMenuItem. initControls sizes the array from the count of these
        /// names and stores each item at its value, so a new value needs a matching item there and
        /// in bindEventHandler.
        /// </summary>
        public enum FileMenuIdx
        {
            NewProject,
            OpenProject,
            AddProject,
            SaveProject,
            SaveProjectAs,
            ExportDataToCSV,
            ProgramPreferences,
            Help
        }

        /// <summary>
        /// Popup for adding an empty chart, shown above the add-chart button.
        /// </summary>
        private ContextMenuStrip mChartMenu;
        private ToolStripMenuItem[] mChartMenuItem;
        /// <summary>
        /// Slot numbers for mChartMenuItem, used the same way as FileMenuIdx.
        /// </summary>
        public enum ChartMenuIdx
        {
            LineChart,
            BarChart,
            XYChart
        }

        /// <summary>
        /// Bit values that can be combined: LeftThumbnail = 1 and LargeSnapshot = 2, so both
        /// together are 3.
        /// </summary>
        [Flags]
        public enum MainWindowLayout
        {
            None = 0,
            LeftThumbnail = 1,
            LargeSnapshot = 2
        }
        
        /// <summary>
        /// Chart control per view id. invalidateChartSizeAndVisible walks it to stack the visible
        /// charts, and createChart uses Dictionary.Add, which throws on a view id that is already
        /// present.
        /// </summary>
        private Dictionary<int, ChartControl> mChartDic;
        /// <summary>
        /// Counter behind the chart Tag names Chart_1, Chart_2 and so on; clearAllChartAndThumbnail
        /// resets it to 0. The Tag ends up in screenshot file names.
        /// </summary>
        private int mChartIdx;
        /// <summary>
        /// Chart that live data is drawn into; repaintChart does nothing while it is null.
        /// MEASURE_START sets it to the new or reused chart.
        /// </summary>
        private ChartControl mCurrentChartCtrl;
        private long mLastCurrentChartThumbnailUpdateMS;
        /// <summary>
        /// Devices found by the USB search. onUsbDeviceSearched swaps in the worker's list, and the
        /// ConnectingFirstUsbDevice step removes entries from the front as it tries them.
        /// </summary>
        private List<DeviceInfo> mSearchedDeviceList;
        /// <summary>
        /// Speech output for sensor announcements. It is null when the synthesizer cannot be
        /// created, which turns announcements off.
        /// </summary>
        private System.Speech.Synthesis.SpeechSynthesizer mTTS;
        /// <summary>
        /// Non-cancelable progress toast kept from FIRMWARE_UPDATE_START, so that PROGRESS can
        /// update it and END can close it.
        /// </summary>
        private Toast mFirmwareUpdateToast;
        /// <summary>
        /// Record of the last run started with a new view: its settings, per-port sensors, view and
        /// chart. isSameExperiment compares against the first two, and the OverWrite choice in
        /// MEASURE_START reuses the last two.
        /// </summary>
        private MeasureSetting mLastmeasureSetting;
        private SensorDInfo[] mLastsensorInfos;
        public ExperimentView mLastview;
        public ChartControl mLastchatctl;

        #region 환경 설정 정보 저장
        /// <summary>
        /// Returns true only when a run has been recorded, the given settings pass isSameSetup
        /// against it, and every port holds a sensor with the same id or is empty in both. For
        /// example, recorded {A, null} against current {A, B} gives false at port 1, while {A,
        /// null} against {A, null} gives true. The loop runs over the recorded array's length and
        /// reads the given array at the same indices.
        /// </summary>
        public Boolean isSameExperiment(MeasureSetting measureSetting, SensorDInfo[] sensorInfos)
        {

            if (null != mLastmeasureSetting && null != mLastsensorInfos && mLastmeasureSetting.isSameSetup(measureSetting))
            {
                for (int d = 0; d < mLastsensorInfos.Length; d++)
                {
                    if (null != mLastsensorInfos[d])
                    {
                        if (null == sensorInfos[d]) return false;

                        if (mLastsensorInfos[d].getSensorId() != sensorInfos[d].getSensorId()) return false;
                    }
                    else if (null != sensorInfos[d])
                    {
                        return false;
                    }
                }

                return true;
            }
            else
                return false;
        }
        #endregion

        /// <summary>
        /// Forgets the recorded run, so the next start creates a new view without asking. With the
        /// default -1 it always forgets; with a view id it forgets only when that view is the one
        /// the last run created. Clearing mLastmeasureSetting is enough, because isSameExperiment
        /// returns false while it is null.
        /// </summary>
        private void DeleteLastexp(int viewid = -1)
        {
            if (viewid == -1)
            {
                mLastmeasureSetting = null;
            }
            else if (mProject.getView(viewid) == mLastview)
            {
                mLastmeasureSetting = null;
            }
        }

        /// <summary>
        /// Builds the form before Load in this order: toast routing, then collections, SDK
        /// listeners, the optional project file from the command line, controls and handlers. It
        /// ends with the FindingFirstUsbDevice state, which makes the first timer tick start the
        /// USB search.
        /// </summary>
        public MainForm(SupportLanguage language, String initFilePath)
        {
            InitializeComponent();

            Log.i(TAG, "Constructor - 1");
            this.Name = NAME;

            #region 멤버변수 초기화
            // Toast.setToastManager runs before anything else, so every later Toast.show call,
            // including any from the setup below, reaches this form's toast bar.
            mToastManager = new ScToastManager(this);
            Toast.setToastManager(mToastManager);

            mSearchedDeviceList = new List<DeviceInfo>();
            isLargesnapshot = true;

            mSensorInfos = null;
            // Starts as an empty array, so code that checks Length before reading element 0 never
            // meets null.
            mConnectedDevice = new DeviceInfo[0];
            mSnapshotDataQueue = new List<SensorDInfo[]>();
            mMeasureDataQueue = new Queue<SensorDInfo[]>();
            mChartDic = new Dictionary<int, ChartControl>();
            mCurrentChartCtrl = null;
            
            mSDK = SMBLSDK.getInstance();
            // From here the SDK may call the listener methods on its own threads; the queues they
            // write to already exist.
            mSDK.addDataListener(this);
            mSDK.addDeviceStateListener(this);
            mSdkCommon = new SDKCommon(mSDK);

            // load initial file (from cmd line)
            if (initFilePath != null)
            {
                // load file
                FileStream file = null;
                // If opening or parsing fails, the stream is closed and mProject stays null. The
                // default project below is then used and no error is shown.
                try
                {
                    file = new FileStream(initFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    mProject = ScProject.LoadFile(file, Program.APP_DIR.APP_DATA__TEMP, true);
                    file.Close();
                    file = null;
                    mInitFileLoaded = true;
                }
                catch
                {
                    if (file != null) file.Close();
                }
            }
            // A fresh project replaces a missing or failed load, so mProject is never null
            // afterwards.
            if (mProject == null) mProject = new ScProject(StringRes.GetString(1157467739));

            mMeasureSetting = new MeasureSetting();
            mTmpCacheManager = TempProjectSaveManager.getInstance();
            #endregion

            // initControls must run first, because bindEventHandler attaches to the menu items it
            // creates and indexes them by enum value.
            initControls();
            bindEventHandler();
            
            // The timer is not running yet; the first TIMEOUT after MainForm_Load sees this state
            // and starts the search.
            setAppState(AppState.FindingFirstUsbDevice);

            //UI INIT
            this.centerPanel_Experiment.updateSensor(mSensorInfos, false,null);
            // Shows the experiment slide first. Setting the tab radio right after raises
            // tabBtn_CheckedChanged, since the handlers are already bound, and that calls
            // setShowControl for the same index with true.
            this.tabHost_Sliding.setShowControl(EXPERIMENT_VIEW, false);
            ((RadioButton)this.tabBtn_Experiment).Checked = true;
            // Lets the content panel ask for a report to be opened in the report slide.
            this.centerPanel_ContentView.ReportOpening += ContentBrowser_ReportOpening;
            
            try
            {
                // Creating or routing the synthesizer can throw on systems without speech support.
                // The catch leaves mTTS null, and the app runs without announcements.
                this.mTTS = new System.Speech.Synthesis.SpeechSynthesizer();
                this.mTTS.SetOutputToDefaultAudioDevice();
            }
            catch (Exception)
            {
                Log.e(TAG, "TTS 가 지원되지 않음.");
                this.mTTS = null;
            }
        }

        #region GUI:기본적 생성/표시/이벤트/종료 처리, 메뉴생성, StringRes 초기화
        /// <summary>
        /// Each tab switch raises CheckedChanged twice: once for the radio losing the check and
        /// once for the one gaining it. Only the checked one slides its panel into view.
        /// </summary>
        private void tabBtn_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton == null) return;
            if (radioButton.Checked == true)
            {
                if (radioButton == tabBtn_Content)
                {
                    tabHost_Sliding.setShowControl(MainForm.CONTENT_VIEW, true);
                }
                else if (radioButton == tabBtn_Experiment)
                {
                    tabHost_Sliding.setShowControl(MainForm.EXPERIMENT_VIEW, true);
                }
                else if (radioButton == tabBtn_Report)
                {
                    tabHost_Sliding.setShowControl(MainForm.REPORT_VIEW, true);
                }
            }
        }

        /// <summary>
        /// Runs once the form is shown. It blanks the side panels, checks for a newer version and
        /// offers to restore an autosaved project. Only then does it start the 100 ms timer, so the
        /// device search waits until these dialogs are answered.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            centerPanel_ContentView.setBlank();
            centerPanel_ReportView.setBlank();

            // Check Latest Version
            if (checkLastVersion()) 
            {
                // checkLastVersion returned true after starting the updater. The device is closed
                // and AppFinished stops any queued command before the window closes.
                this.mSDK.closeDevice();
                this.setAppState(AppState.AppFinished);
                this.Close();
                return;
            }

            // load backup (from cache)
            ScProject tmp = mTmpCacheManager.getLastTemporarySavedFile();
            // An autosaved project exists. OK restores it as the current project and Cancel
            // discards it; both clear the cache and register the project that is now current with
            // the cache manager.
            if (tmp != null)
            {
                String title = StringRes.GetString(333474695);
                String message = StringRes.GetString(-705728784);
                message = String.Format(message, tmp.getModifiedTime());
                String[] buttons = { StringRes.GetString(882258699), StringRes.GetString(-1062620551) };
                InputDialog dlg = new InputDialog(title, InputType.MESSAGE, message, InputDialogButtons.OKNo, null, buttons);
                dlg.fitToScreenCenter();
                dlg.ShowInTaskbar = true;
                DialogResult result = dlg.ShowDialog();
                switch (result)
                {
                    case DialogResult.OK:
                        mTmpCacheManager.clearCache();
                        // setProject then receives mProject, which is the restored project only if
                        // onProjectLoaded accepted it. If the user aborts at a missing-content
                        // prompt, the old project stays current.
                        onProjectLoaded(tmp);
                        // The restored data has no file behind it yet, so it is flagged unsaved
                        // and closing will ask to save it.
                        tmp.mNeedToSave = true;
                        mTmpCacheManager.setProject(mProject);
                        Toast.makeText(StringRes.GetString(1021038596), 7000).show(); 
                        break;
                    case DialogResult.Cancel:
                        mTmpCacheManager.clearCache();
                        mTmpCacheManager.setProject(mProject);
                        break;
                }

                uiUpdate_menuButtonsAndLayout();
            }
            else 
            {
                // No autosave exists. The project from the constructor is registered, and a
                // project loaded from the command line gets its charts built now.
                mTmpCacheManager.setProject(mProject);
                if (mInitFileLoaded)
                {
                    onProjectLoaded(mProject);
                    uiUpdate_menuButtonsAndLayout();
                }
            }

            // setup timer
            mTimeoutGenerator = new Timer();
            // Each tick posts TIMEOUT through BeginInvoke like any other command; after
            // AppFinished the tick does nothing.
            mTimeoutGenerator.Tick +=  (param0, param1) => 
            { 
                if (AppState.AppFinished == this.mState) return;
                this.callAsyncMainMessageHandler(new UserCmd(UserCmd.Type.TIMEOUT, null));
            };
            // At 100 ms, queued SDK data waits about one tick before it is forwarded, roughly ten
            // times a second.
            mTimeoutGenerator.Interval = 100;
            mTimeoutGenerator.Start();
        }

        /// <summary>
        /// Asks only when mNeedToSave is set. Yes saves through a file dialog and keeps the window
        /// open if the save does not return OK; No closes and discards the autosave; Cancel keeps
        /// the window open. Without unsaved changes the window closes without asking.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (mProject.mNeedToSave)
            {
                InputDialog dlg = new InputDialog(StringRes.GetString(-448527430), InputType.NONE, String.Format(StringRes.GetString(1451250211), mProject.getName()), InputDialogButtons.YesNoCancel);
                DialogResult result = dlg.ShowDialog();
                if (DialogResult.Yes == result)
                {
                    // isSaveAs is true here, so the save dialog is always shown, even when the
                    // project already has a file.
                    if (DialogResult.OK != saveProject(mProject, true))
                    {
                        e.Cancel = true;
                        return;
                    }
                    mTmpCacheManager.clearCache();
                }
                else if (result == DialogResult.No)
                {
                    mTmpCacheManager.clearCache();
                }
                else if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Downloads a text file from an address kept in the string resources and cuts values out
        /// of it between resource-defined start and end markers: the latest version, then the
        /// update file name and release date. If the latest version differs from this assembly's,
        /// it asks the user and may start Updater.exe. It returns true only when the updater was
        /// started, which tells MainForm_Load to close. Any exception, such as no network, is
        /// logged and returns false.
        /// </summary>
        private Boolean checkLastVersion()
        {
            string curAssemmblyVersion = SystemUtil.getApplicationVersion();
            com.bridara.common.Log.i("Program", "Current assembly version: " + curAssemmblyVersion);
            string updateInfoFileURL = StringRes.GetString(-1629240385);

            System.Net.WebClient updateCheckClient = new System.Net.WebClient();
            try
            {
                updateCheckClient.Encoding = System.Text.Encoding.UTF8;
                string info = updateCheckClient.DownloadString(updateInfoFileURL);

                // The start index is the position just past the start marker.
                int indexOfVersion = info.IndexOf(StringRes.GetString(419293827)) + StringRes.GetString(419293827).Length;
                int indexOfVersionEnd = info.IndexOf(StringRes.GetString(991306828));

                // Only the absence of the end marker is tested. In that case a warning toast is
                // shown and startup goes on.
                if (indexOfVersionEnd == -1)
                {
                    Toast.makeText(StringRes.GetString(278621421), 
                        7000, Toast.MsgType.WARNING).show();
                    return false;
                }

                string updateLastVersion = info.Substring(indexOfVersion, indexOfVersionEnd - indexOfVersion).Trim();
                com.bridara.common.Log.i("Program", "check lastversion: " + updateLastVersion);

                // Plain string equality: any difference counts as an update, whether the server's
                // value is higher or lower than this assembly's.
                if (!curAssemmblyVersion.Equals(updateLastVersion))
                {
                    
                    indexOfVersion = info.IndexOf(StringRes.GetString(-2024040620)) + StringRes.GetString(-2024040620).Length;
                    indexOfVersionEnd = info.IndexOf(StringRes.GetString(791831309));
                    string updateFileName = info.Substring(indexOfVersion, indexOfVersionEnd - indexOfVersion).Trim();
                    com.bridara.common.Log.i("Program", "check file name: " + updateFileName);

                    indexOfVersion = info.IndexOf(StringRes.GetString(314995150)) + StringRes.GetString(314995150).Length;
                    indexOfVersionEnd = info.IndexOf(StringRes.GetString(-1217266713));
                    string updateLastUpdateDate = info.Substring(indexOfVersion, indexOfVersionEnd - indexOfVersion).Trim();

                    if (DisplayConfirmSaveAsMessageBox(updateLastVersion, updateLastUpdateDate))
                    {

                        Process process = new Process();
                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        startInfo.FileName = Path.Combine(Program.APP_DIR.APP_INSTALL.FullName, "Updater.exe");
                        // Both arguments are wrapped in double quotes with any quotes inside
                        // removed, so a space in either value stays within one argument.
                        startInfo.Arguments = "\"" + updateInfoFileURL.Replace("\"", "") + "\" \"" + updateFileName.Replace("\"", "") + "\"";
                        process.StartInfo = startInfo;
                        process.Start();

                        return true;
                    }

                    return false;

                }

                com.bridara.common.Log.i("Program", "last version comfirm");

                return false;

            }
            catch (Exception ex)
            {
                com.bridara.common.Log.e("Program", ex.StackTrace);
                com.bridara.common.Log.e("Program", "Exception: cannot connect to server");
                return false;
            }
        }

        /// <summary>
        /// Shows the update prompt with the version and release date. Only Yes returns true; every
        /// other result returns false.
        /// </summary>
        private static bool DisplayConfirmSaveAsMessageBox(string version, string releaseDate)
        {

            InputDialog dlg = new InputDialog(StringRes.GetString(590215774), InputType.MESSAGE,
                                              String.Format(StringRes.GetString(25659535), version, releaseDate)
                , InputDialogButtons.YesNo);
            dlg.fitToScreenCenter();
            dlg.ShowInTaskbar = true;
            DialogResult dialogResult = dlg.ShowDialog();

            if (dialogResult == DialogResult.Yes)
            {
                return true;
            }
            else if (dialogResult == DialogResult.No)
            {
                return false;
            }
            else if (dialogResult == DialogResult.Cancel)
            {
                return false;
            }

            return false;

        }
        /// <summary>
        /// Sets up what the designer does not: thumbnail drag, cleared designer sample values, and
        /// both popup menus, with one item per enum value stored at that value's index. initText
        /// fills in item captions and fonts at the end.
        /// </summary>
        private void initControls()
        {
            //왼쪽 Thumbnail 리스트
            this.centerPanel_Experiment.imageListView_thumb.AllowDrop = false;
            // Thumbnails can be dragged out as a source under TAG_DRAG_AND_DROP but do not accept
            // drops themselves.
            this.centerPanel_Experiment.imageListView_thumb.useDragAndDrop(true, TAG_DRAG_AND_DROP);

            // Hides the toast bar and clears the designer's sample time and half-full progress
            // value.
            toastMsgControl.Visible = false;
            label_MeasureTime.Text = "";
            progress_Measure.Value = 0;

            //File Menu
            mFileMenu = new ContextMenuStrip(this.components);
            // 15 pt font for the file items; initText replaces it with the app's file menu font
            // once strings are loaded.
            Font MainMenuFont = new Font(mFileMenu.Font.FontFamily, 15F);

            // The array length equals the number of FileMenuIdx names, 8, and each item below is
            // stored at its enum value.
            mFileMenuItem = new ToolStripMenuItem[Enum.GetNames(typeof(FileMenuIdx)).Length];

            ToolStripMenuItem newProjectItem = new ToolStripMenuItem();
            newProjectItem.Image = global::com.bridara.scapp.Properties.Resources.menu_main_new_project;
            newProjectItem.TextImageRelation = TextImageRelation.ImageAboveText;
            newProjectItem.Font = MainMenuFont;
            newProjectItem.ImageScaling = ToolStripItemImageScaling.None;
            mFileMenu.Items.Add(newProjectItem);
            mFileMenuItem[(int)FileMenuIdx.NewProject] = newProjectItem;

            ToolStripMenuItem openProjectItem = new ToolStripMenuItem();
            openProjectItem.Image = global::com.bridara.scapp.Properties.Resources.menu_main_open_project;
            openProjectItem.TextImageRelation = TextImageRelation.ImageAboveText;
            openProjectItem.Font = MainMenuFont;
            openProjectItem.ImageScaling = ToolStripItemImageScaling.None;
            mFileMenu.Items.Add(openProjectItem);
            mFileMenuItem[(int)FileMenuIdx.OpenProject] = openProjectItem;

            ToolStripMenuItem addProjectItem = new ToolStripMenuItem();
            addProjectItem.Image = global::com.bridara.scapp.Properties.Resources.menu_main_add_project;
            addProjectItem.TextImageRelation = TextImageRelation.ImageAboveText;
            addProjectItem.Font = MainMenuFont;
            addProjectItem.ImageScaling = ToolStripItemImageScaling.None;
            mFileMenu.Items.Add(addProjectItem);
            mFileMenuItem[(int)FileMenuIdx.AddProject] = addProjectItem;

            ToolStripMenuItem saveProjectItem = new ToolStripMenuItem();
            saveProjectItem.Image = global::com.bridara.scapp.Properties.Resources.menu_main_save_project;
            saveProjectItem.TextImageRelation = TextImageRelation.ImageAboveText;
            saveProjectItem.Font = MainMenuFont;
            saveProjectItem.ImageScaling = ToolStripItemImageScaling.None;
            mFileMenu.Items.Add(saveProjectItem);
            mFileMenuItem[(int)FileMenuIdx.SaveProject] = saveProjectItem;

            ToolStripMenuItem saveProjectAsItem = new ToolStripMenuItem();
            saveProjectAsItem.Image = global::com.bridara.scapp.Properties.Resources.menu_main_save_project_as;
            saveProjectAsItem.TextImageRelation = TextImageRelation.ImageAboveText;
            saveProjectAsItem.Font = MainMenuFont;
            saveProjectAsItem.ImageScaling = ToolStripItemImageScaling.None;
            mFileMenu.Items.Add(saveProjectAsItem);
            mFileMenuItem[(int)FileMenuIdx.SaveProjectAs] = saveProjectAsItem;

            ToolStripMenuItem exportCsvItem = new ToolStripMenuItem();
            exportCsvItem.Image = global::com.bridara.scapp.Properties.Resources.menu_main_export_csv;
            exportCsvItem.TextImageRelation = TextImageRelation.ImageAboveText;
            exportCsvItem.Font = MainMenuFont;
            exportCsvItem.ImageScaling = ToolStripItemImageScaling.None;
            mFileMenu.Items.Add(exportCsvItem);
            mFileMenuItem[(int)FileMenuIdx.ExportDataToCSV] = exportCsvItem;

            ToolStripMenuItem programPreferencesItem = new ToolStripMenuItem();
            programPreferencesItem.Image = global::com.bridara.scapp.Properties.Resources.menu_main_setting;
            programPreferencesItem.TextImageRelation = TextImageRelation.ImageAboveText;
            programPreferencesItem.Font = MainMenuFont;
            programPreferencesItem.ImageScaling = ToolStripItemImageScaling.None;
            mFileMenu.Items.Add(programPreferencesItem);
            mFileMenuItem[(int)FileMenuIdx.ProgramPreferences] = programPreferencesItem;

            ToolStripMenuItem helpItem = new ToolStripMenuItem();
            helpItem.Image = global::com.bridara.scapp.Properties.Resources.menu_main_help;
            helpItem.TextImageRelation = TextImageRelation.ImageAboveText;
            helpItem.Font = MainMenuFont;
            helpItem.ImageScaling = ToolStripItemImageScaling.None;
            mFileMenu.Items.Add(helpItem);
            mFileMenuItem[(int)FileMenuIdx.Help] = helpItem;

            //Chart Menu
            mChartMenu = new ContextMenuStrip(this.components);
            Font ChartMenuFont = new Font(mChartMenu.Font.FontFamily, 15F);

            mChartMenuItem = new ToolStripMenuItem[Enum.GetNames(typeof(ChartMenuIdx)).Length];

            // The chart items get no images, unlike the file items; their captions come from
            // initText.
            ToolStripMenuItem lineChartItem = new ToolStripMenuItem();
            lineChartItem.Font = ChartMenuFont;
            lineChartItem.ImageScaling = ToolStripItemImageScaling.None;
            mChartMenu.Items.Add(lineChartItem);
            mChartMenuItem[(int)ChartMenuIdx.LineChart] = lineChartItem;

            ToolStripMenuItem barChartItem = new ToolStripMenuItem();
            barChartItem.Font = ChartMenuFont;
            barChartItem.ImageScaling = ToolStripItemImageScaling.None;
            mChartMenu.Items.Add(barChartItem);
            mChartMenuItem[(int)ChartMenuIdx.BarChart] = barChartItem;

            ToolStripMenuItem XYChartItem = new ToolStripMenuItem();
            XYChartItem.Font = ChartMenuFont;
            XYChartItem.ImageScaling = ToolStripItemImageScaling.None;
            mChartMenu.Items.Add(XYChartItem);
            mChartMenuItem[(int)ChartMenuIdx.XYChart] = XYChartItem;

            //Behavior
            this.centerPanel_ReportView.mMainForm = this;
            // Both side panels get a back reference to this form.
            this.centerPanel_ContentView.mMainForm = this;

            //TEXT
            initText();
        }

        /// <summary>
        /// Returns early when StringRes is not initialized, which leaves the designer texts.
        /// Otherwise it sets every caption and font from the string table and FontManager. The
        /// window title set here is replaced by the project-name form on the next
        /// uiUpdate_menuButtonsAndLayout.
        /// </summary>
        private void initText()
        {
            if (StringRes.isInitialized() == false) return;

            this.Text = StringRes.GetString(-448527430); 
            #region Button_Main Menu
            this.Font = FontManager.getInstance(). APP_FONT_TITLE. getFont(); 
            tabBtn_Content.Text = StringRes.GetString(1884633823);
            this.tabBtn_Content.Font = FontManager.getInstance(). APP_FONT_MENU. getFont(); 
            tabBtn_Experiment.Text = StringRes.GetString(-466399969);
            this.tabBtn_Experiment.Font = FontManager.getInstance(). APP_FONT_MENU. getFont();
            tabBtn_Report.Text = StringRes.GetString(549184742);
            this.tabBtn_Report.Font = FontManager.getInstance(). APP_FONT_MENU. getFont();

            btnMenu_Connect.Text = StringRes.GetString(-1210067542);
            this.btnMenu_Connect.Font = FontManager.getInstance(). APP_FONT_MENU. getFont();
            this.btnMenu_ProDataImport.Font = FontManager.getInstance().APP_FONT_MENU.getFont();
            this.btnMenu_ProDataImport.Text = StringRes.GetString(-1550011748);
            this.btnMenu_BuiltIn.Font = FontManager.getInstance().APP_FONT_MENU.getFont();
            this.btnMenu_BuiltIn.Text = StringRes.GetString(483447723);
            btnMenu_MeasureStart.Text = StringRes.GetString(302648194);
            this.btnMenu_MeasureStart.Font = FontManager.getInstance(). APP_FONT_MENU.getFont();
            btnMenu_MeasureStop.Text = StringRes.GetString(-733791902);
            this.btnMenu_MeasureStop.Font = FontManager.getInstance(). APP_FONT_MENU. getFont();
            btnMenu_EventMeasure.Text = StringRes.GetString(298756778);
            this.btnMenu_EventMeasure.Font = FontManager.getInstance(). APP_FONT_MENU.getFont();
            btnMenu_Setting.Text = StringRes.GetString(1095897656);
            this.btnMenu_Setting.Font = FontManager.getInstance(). APP_FONT_MENU. getFont();
            btnMenu_OtherMenu.Text = StringRes.GetString(-733872857);
            this.btnMenu_OtherMenu.Font = FontManager.getInstance(). APP_FONT_MENU.getFont();            
            #endregion
            #region Menu_새폴더
            mFileMenuItem[(int)FileMenuIdx.NewProject].Text = StringRes.GetString(-1426670758);
            this.mFileMenuItem[(int)FileMenuIdx.NewProject].Font = FontManager.getInstance(). APP_FONT_FILE_MENU. getFont();
            mFileMenuItem[(int)FileMenuIdx.OpenProject].Text = StringRes.GetString(243781772);
            this.mFileMenuItem[(int)FileMenuIdx.OpenProject].Font = FontManager.getInstance(). APP_FONT_FILE_MENU. getFont();
            mFileMenuItem[(int)FileMenuIdx.AddProject].Text = StringRes.GetString(760364179);
            this.mFileMenuItem[(int)FileMenuIdx.AddProject].Font = FontManager.getInstance(). APP_FONT_FILE_MENU. getFont();
            mFileMenuItem[(int)FileMenuIdx.SaveProject].Text = StringRes.GetString(-189574681);
            this.mFileMenuItem[(int)FileMenuIdx.SaveProject].Font = FontManager.getInstance(). APP_FONT_FILE_MENU. getFont();            
            mFileMenuItem[(int)FileMenuIdx.SaveProjectAs].Text = StringRes.GetString(1230785806);
            this.mFileMenuItem[(int)FileMenuIdx.SaveProjectAs].Font = FontManager.getInstance(). APP_FONT_FILE_MENU. getFont();
            mFileMenuItem[(int)FileMenuIdx.ExportDataToCSV].Text = StringRes.GetString(83282475);
            this.mFileMenuItem[(int)FileMenuIdx.ExportDataToCSV].Font = FontManager.getInstance(). APP_FONT_FILE_MENU. getFont();
            mFileMenuItem[(int)FileMenuIdx.ProgramPreferences].Text = StringRes.GetString(-529457019);
            this.mFileMenuItem[(int)FileMenuIdx.ProgramPreferences].Font = FontManager.getInstance(). APP_FONT_FILE_MENU. getFont();
            mFileMenuItem[(int)FileMenuIdx.Help].Text = StringRes.GetString(-1003800743);
            this.mFileMenuItem[(int)FileMenuIdx.Help].Font = FontManager.getInstance(). APP_FONT_FILE_MENU. getFont();
            #endregion
            #region Menu_ChartMenu
            mChartMenuItem[(int)ChartMenuIdx.LineChart].Text = StringRes.GetString(-999843534);
            this.mChartMenuItem[(int)ChartMenuIdx.LineChart].Font = FontManager.getInstance(). APP_FONT_FILE_MENU. getFont();
            mChartMenuItem[(int)ChartMenuIdx.BarChart].Text = StringRes.GetString(-977165475);
            this.mChartMenuItem[(int)ChartMenuIdx.BarChart].Font = FontManager.getInstance(). APP_FONT_FILE_MENU. getFont();
            mChartMenuItem[(int)ChartMenuIdx.XYChart].Text = StringRes.GetString(-976173473);
            this.mChartMenuItem[(int)ChartMenuIdx.XYChart].Font = FontManager.getInstance(). APP_FONT_FILE_MENU. getFont(); 
            #endregion
        }

        /// <summary>
        /// Wires all handlers. Buttons and menu items that issue a command carry their UserCmd.Type
        /// in Tag, and the shared click handlers cast it back, so a new entry needs both a Click
        /// hookup and a Tag. The built-in sensor and data import buttons have their own handlers,
        /// because those check the connected device first.
        /// </summary>
        private void bindEventHandler()
        {
            //Form
            this.FormClosed += onFinalize;

            //Menu
            this.btnMenu_Connect.Click += buttonClickHandler;
            this.btnMenu_Connect.Tag = UserCmd.Type.SHOW_DEVICE_INFO_DIALOG;
            this.btnMenu_BuiltIn.Click += buttonInnerSensor_Click;
            this.btnMenu_ProDataImport.Click += buttonProDataImport_Click;
            this.btnMenu_MeasureStart.Click += buttonClickHandler;
            this.btnMenu_MeasureStart.Tag = UserCmd.Type.MEASURE_START;
            this.btnMenu_MeasureStop.Click += buttonClickHandler;
            this.btnMenu_MeasureStop.Tag = UserCmd.Type.MEASURE_STOP;
            this.btnMenu_EventMeasure.Click += buttonClickHandler;
            this.btnMenu_EventMeasure.Tag = UserCmd.Type.MEASURE_EVENT;
            this.btnMenu_Setting.Click += buttonClickHandler;
            this.btnMenu_Setting.Tag = UserCmd.Type.SHOW_MEASURE_SETTING_DIALOG;
            // Opens the file popup instead of sending a command.
            this.btnMenu_OtherMenu.Click += buttonMenu_Click;

            this.tabBtn_Content.CheckedChanged += tabBtn_CheckedChanged;
            this.tabBtn_Experiment.CheckedChanged += tabBtn_CheckedChanged;
            this.tabBtn_Report.CheckedChanged += tabBtn_CheckedChanged;

            //File Menu Select Event
            mFileMenuItem[(int)FileMenuIdx.NewProject].Click += fileMenu_ClickHandler;
            mFileMenuItem[(int)FileMenuIdx.NewProject].Tag = UserCmd.Type.NEW_PROJECT;
            mFileMenuItem[(int)FileMenuIdx.OpenProject].Click += fileMenu_ClickHandler;
            mFileMenuItem[(int)FileMenuIdx.OpenProject].Tag = UserCmd.Type.LOAD_PROJECT;
            mFileMenuItem[(int)FileMenuIdx.AddProject].Click += fileMenu_ClickHandler;
            mFileMenuItem[(int)FileMenuIdx.AddProject].Tag = UserCmd.Type.ADD_PROJECT;
            mFileMenuItem[(int)FileMenuIdx.SaveProject].Click += fileMenu_ClickHandler;
            mFileMenuItem[(int)FileMenuIdx.SaveProject].Tag = UserCmd.Type.SAVE_PROJECT;
            mFileMenuItem[(int)FileMenuIdx.SaveProjectAs].Click += fileMenu_ClickHandler;
            mFileMenuItem[(int)FileMenuIdx.SaveProjectAs].Tag = UserCmd.Type.SAVE_PROJECT_AS;
            mFileMenuItem[(int)FileMenuIdx.ExportDataToCSV].Click += fileMenu_ClickHandler;
            mFileMenuItem[(int)FileMenuIdx.ExportDataToCSV].Tag = UserCmd.Type.EXPORT_DATA_TO_CSV;
            mFileMenuItem[(int)FileMenuIdx.ProgramPreferences].Click += fileMenu_ClickHandler;
            mFileMenuItem[(int)FileMenuIdx.ProgramPreferences].Tag = UserCmd.Type.PROGRAM_PREFERENCES;
            mFileMenuItem[(int)FileMenuIdx.Help].Click += fileMenu_ClickHandler;
            mFileMenuItem[(int)FileMenuIdx.Help].Tag = UserCmd.Type.HELP;

            //Chart Event
            mChartMenuItem[(int)ChartMenuIdx.LineChart].Click += chartMenu_ClickHandler;
            mChartMenuItem[(int)ChartMenuIdx.LineChart].Tag = UserCmd.Type.NEW_CHART_LINE;
            mChartMenuItem[(int)ChartMenuIdx.BarChart].Click += chartMenu_ClickHandler;
            mChartMenuItem[(int)ChartMenuIdx.BarChart].Tag = UserCmd.Type.NEW_CHART_BAR;
            mChartMenuItem[(int)ChartMenuIdx.XYChart].Click += chartMenu_ClickHandler;
            mChartMenuItem[(int)ChartMenuIdx.XYChart].Tag = UserCmd.Type.NEW_CHART_XY;

            //Snapshot
            this.centerPanel_Experiment.imageButton_fold_up.Click += layout_button_Click;
            this.centerPanel_Experiment.imageButton_fold_down.Click += layout_button_Click;

            //Experiment Panel
            this.centerPanel_Experiment.btnMenu_addEmptyChart.Click += btnAddEmptyChart_Click;

            //Image List View
            this.centerPanel_Experiment.imageListView_thumb.UseCustomMouseHandle = true;
            // Several thumbnails can be selected at once; each click toggles its own chart through
            // ItemClick.
            this.centerPanel_Experiment.imageListView_thumb.SelectionMode = SelectionMode.MultiExtended;
            this.centerPanel_Experiment.imageListView_thumb.ItemClick += imageListView_thumb_ItemClick;
            this.centerPanel_Experiment.imageListView_thumb.ItemDoubleClick += imageListView_thumb_ItemDoubleClick;
            // Content Browser
            this.centerPanel_ContentView.webBrowser.SharpLinkClicked += ContentViewer_SharpLinkClicked;

            // Each large snapshot control gets its port index as Tag. The menu and switch handlers
            // read it back to index mSensorInfos.
            for (int i = 0; i < this.centerPanel_Experiment.mLargeSnapshots.Length; i++)
            {
                LargeSnapshotControl sensorControl = this.centerPanel_Experiment.mLargeSnapshots[i];
                sensorControl.Tag = i;
                sensorControl.MenuButtonClick += largeSnapshot_MenuButtonClick;
                sensorControl.CheckBoxClick += largeSnapshot_CheckBoxClick;
            }

            //Chart
            this.centerPanel_Experiment.panel_Chart.Resize += (param0, param1) => { invalidateChartSizeAndVisible(); };
            // Resizing or invalidating the chart panel re-runs the stacking layout, so any
            // Invalidate call on that panel also recomputes chart heights.
            this.centerPanel_Experiment.panel_Chart.Invalidated += (param0, param1) => { invalidateChartSizeAndVisible(); };   
            //
            this.ResizeBegin += Form_ResizeBegin;
            // The start and end of a window drag toggle each chart's Resizing flag.
            this.ResizeEnd += Form_ResizeEnd;
        }

        /// <summary>
        /// Shutdown order: AppFinished comes first so posted commands and timer ticks are no longer
        /// handled. Then the USB search thread is stopped, the device closed and the timer stopped.
        /// The toast manager is detached from Toast before its thread is interrupted and joined, so
        /// no new toast reaches a stopped manager.
        /// </summary>
        private void onFinalize(object sender, FormClosedEventArgs e)
        {
            mState = AppState.AppFinished;
            stopAsyncUsbConnect();
            if (mSDK != null) mSDK.closeDevice();
            if (mTimeoutGenerator != null) mTimeoutGenerator.Stop();
            mTimeoutGenerator = null;
            mSdkCommon = null;
            mSDK = null;
            
            Toast.setToastManager(null);
            if (mToastManager != null) mToastManager.destory();
            mToastManager = null;
        }
        #endregion

        #region GUI:MessageProcessor (UserCmd)
        /// <summary>
        /// Single dispatcher for every UserCmd. Click handlers call it directly, and other threads
        /// reach it through callAsyncMainMessageHandler (BeginInvoke) or callMainMessageHandler
        /// (Invoke), so it always runs on the UI thread. The lock is re-entrant for that thread.
        /// Commands that run while a modal dialog here pumps messages, or a nested Invoke from the
        /// UI thread, therefore do not deadlock. A return inside a case leaves the lock.
        /// </summary>
        private void mainMessageHandler(UserCmd userCmd)
        {
            lock (this)
            {
                switch (userCmd.mType)
                {
                    case UserCmd.Type.TIMEOUT:
                        {
                            this.mainMessageHandler_timeout();
                        }
                        break;
                    case UserCmd.Type.SHOW_DEVICE_INFO_DIALOG:
                        {
                            // A manual connect stops the automatic search first and moves to
                            // Disconn, so the search cannot open a device while the user is
                            // choosing one.
                            if (AppState.FindingFirstUsbDevice == this.mState)
                            {
                                this.stopAsyncUsbConnect();
                                this.setAppState(AppState.Disconn);
                                Log.d("dev", " update 4");
                                this.centerPanel_Experiment.updateSensor(this.mSensorInfos, false, null);
                            }

                            // BeginInvoke lets this case return, releasing the lock, before the
                            // modal device dialog opens.
                            this.BeginInvoke(new MethodInvoker(showDialogAsync_InterfaceInfoForm));
                        }
                        break;
                    // mParam is {result code, device name} from the connection thread in
                    // showDialogAsync_InterfaceInfoForm. That thread sets 1072 when checkFirmware
                    // started the firmware updater, so the app closes. 0 means connected. Any
                    // other code shows an error naming the device; the name is empty when the
                    // thread threw.
                    case UserCmd.Type.CONNECT_DEVICE:
                        {
                            int ret = (int)userCmd.mParam[0];
                            if (ret == 1072)
                            {
                                this.mSDK.closeDevice();
                                this.setAppState(AppState.AppFinished);
                                this.Close();
                                return;
                            }

                            if (0 == ret)
                            {
                                this.setAppState(AppState.Conn);
                            }
                            else
                            {
                                Toast.makeText(String.Format(StringRes.GetString(928539888), (String)userCmd.mParam[1]), 7000, Toast.MsgType.ERROR).show();
                            }
                        }
                        break;
                    case UserCmd.Type.DISCONNECT_DEVICE:
                        {
                            // A null mParam marks a disconnect the user asked for, so the device
                            // is closed here. A device-reported disconnect carries the reason, and
                            // the device is not closed again. The toast differs the same way.
                            Boolean error = (null != userCmd.mParam);
                            if (!error)
                            {
                                this.mSDK.closeDevice();
                            }
                            this.mSensorRecognizing = false;

                            // The old list is kept only to name the device in the toast after the
                            // fields are cleared.
                            DeviceInfo[] waslist = this.mConnectedDevice;
                            this.mConnectedDevice = new DeviceInfo[0];
                            this.mSensorInfos = null;
                            // Disconn does not restart the automatic search; only
                            // FindingFirstUsbDevice does.
                            this.setAppState(AppState.Disconn);
                            Log.d("dev", " update 1");
                            this.centerPanel_Experiment.updateSensor(this.mSensorInfos, false, null);

                            if (0 < waslist.Length)
                            {
                                if (!error)
                                {
                                    Toast.makeText(String.Format(StringRes.GetString(-737801171), waslist[0].Name), 7000, Toast.MsgType.SUCCESS).show();
                                }
                                else
                                {
                                    Toast.makeText(String.Format(StringRes.GetString(-1621988856), waslist[0].Name), 7000, Toast.MsgType.ERROR).show();
                                }
                            }
                        }
                        break;
                    // Starts a run. It checks the settings against the sensors, keeps the current
                    // project and chart for rollback, and either reuses the last run's view
                    // (OverWrite) or creates a new activity. The SDK is then configured for event
                    // or timed mode and started. On success the chart is shown alone and the state
                    // moves to Run or EventRun; on failure the project and chart are put back and
                    // the state returns to Conn.
                    case UserCmd.Type.MEASURE_START:
                        {
                            // No SDK call is made and no view is created when the settings are not
                            // valid for the present sensors.
                            if (false == this.mMeasureSetting.isValid(this.mSensorInfos))
                            {
                                Toast.makeText(StringRes.GetString(-706795178), 7000, Toast.MsgType.ERROR).show();
                                return;
                            }

                            // Kept so the failure branch below can put this project back if
                            // measureStart returns false.
                            ScProject oldProject = mProject.makeShallowClone();
                            ChartControl oldChartCtrl = this.mCurrentChartCtrl;

                            //센서 유닛별 체크상태 
                            List<Boolean[]> oldUnitCheckStates = new List<Boolean[]>();
                            // Gathers each snapshot control's unit check states in port order;
                            // createNewActivity receives them with the new view.
                            for (int i = 0; i < this.centerPanel_Experiment.mLargeSnapshots.Length; i++)
                            {
                                oldUnitCheckStates.Add(this.centerPanel_Experiment.mLargeSnapshots[i].getUnitCheckStates());
                            }
                            bool isEquaalSetupButNewProject = false;
                            bool isEqual = isSameExperiment(this.mMeasureSetting, this.mSensorInfos);
                            // The settings and sensors match the last recorded run, so the user
                            // picks a new view, overwriting the last one, or cancel.
                            if (isEqual)
                            {
                                MeasureRunSetupForm measureRunForm = new MeasureRunSetupForm();
                                DialogResult measureRunFormResult = measureRunForm.ShowDialog();
                                if (measureRunFormResult == DialogResult.OK)
                                {
                                    MeasureRunSetupForm.SetupType measureRunFormReturnType = measureRunForm.returnType;
                                    switch (measureRunFormReturnType)
                                    {
                                        // New leaves the flag false, so a new activity is created
                                        // below. OverWrite sets it, so the last view and chart are
                                        // reused and their data continues.
                                        case MeasureRunSetupForm.SetupType.New:
                                            break;
                                        case MeasureRunSetupForm.SetupType.OverWrite:
                                            isEquaalSetupButNewProject = true;
                                            break;
                                        // Cancel returns before anything is changed or sent to the
                                        // SDK.
                                        case MeasureRunSetupForm.SetupType.Cancel:
                                            return;
                                        default:
                                            new System.Exception("실험시작 타입 추가해야함");
                                            break;
                                    }

                                }

                            }
                            ExperimentView newView;
                            if (isEquaalSetupButNewProject)
                            {
                                newView = mLastview;
                                mCurrentChartCtrl = mLastchatctl;
                            }
                            else
                            {
                                // A new view is added to the project. mCurrentChartCtrl is cleared
                                // until the chart for that view is created after a successful
                                // start.
                                newView = this.mProject.createNewActivity(this.mMeasureSetting, this.mSensorInfos, oldUnitCheckStates);
                                mCurrentChartCtrl = null;
                            }

                            switch(mMeasureSetting.MeasureType)
                            {

                                // Event mode uses a 0.2 second interval and 60 * 60 * 24 * 7 =
                                // 604800 seconds, and does not start the progress timer.
                                case MEASURE_EVENT_TYPE.BASIC_EVENT:
                                    // 이벤트 방식으로 거의 인식하지 못할곳까지 함
                                    mSDK.setMeasureSetting(0.2, 60 * 60 * 24 * 7);//일주일 동안 반복되게 해애함 
                                    break;
                                // Timed mode passes the sampling period in seconds and the total
                                // time in whole seconds. A 300 s run gives
                                // progress_Measure.Maximum = 300, so the tick can assign elapsed
                                // seconds directly.
                                case MEASURE_EVENT_TYPE.BASEMEASURE:
                                default:
                                    mSDK.setMeasureSetting(this.mMeasureSetting.Sampling.getSecond(), (int)this.mMeasureSetting.TimeSetting.getTotalTimeInSec());
                                    label_MeasureTime.Text = "00:00";
                                    progress_Measure.Value = 0;
                                    progress_Measure.Maximum = ((int)this.mMeasureSetting.TimeSetting.getTotalTimeInSec());

                                    timerMeasureState.Interval = 1000;
                                    // The tick reads the start time back from Tag; the interval is
                                    // one second.
                                    timerMeasureState.Tag = DateTime.Now;
                                    timerMeasureState.Start();
                                    break;
                            }

                            bool success = mSDK.measureStart();
                            if (success)
                            {

                                // Only a new view gets a new chart and becomes the recorded run;
                                // on OverWrite the record stays as it was.
                                if (!isEquaalSetupButNewProject)
                                {
                                    ChartControl chartCtrl = this.createChart(newView);
                                    this.mCurrentChartCtrl = chartCtrl;
                                    mCurrentChartCtrl.MeasureRunning = true;
                                    this.mLastCurrentChartThumbnailUpdateMS = SystemUtil.currentTimeMillis();
                                    this.hideAllChartButShowOne(newView.mId);
                                    mLastmeasureSetting = new MeasureSetting();
                                    // The record uses a new MeasureSetting filled through copyFrom
                                    // and a new array of makeClone results, rather than the live
                                    // mMeasureSetting and mSensorInfos objects.
                                    mLastmeasureSetting.copyFrom(mMeasureSetting);
                                    mLastsensorInfos = new SensorDInfo[mSensorInfos.Length];
                                    for (int i = 0; i < mSensorInfos.Length; i++ )
                                    {
                                        if (null != mSensorInfos[i]) mLastsensorInfos[i] = mSensorInfos[i].makeClone();
                                    }
                                    mLastview = newView;
                                    mLastchatctl = mCurrentChartCtrl;


                                }

                                // Runs for both branches, so a reused view is also brought forward
                                // as the only visible chart.
                                this.hideAllChartButShowOne(newView.mId);


                                switch (mMeasureSetting.MeasureType)
                                {
                                    case MEASURE_EVENT_TYPE.BASIC_EVENT:
                                        this.setAppState(AppState.EventRun);
                                        break;
                                    case MEASURE_EVENT_TYPE.BASEMEASURE:
                                    default:
                                        this.setAppState(AppState.Run);
                                        // A timed run seeds the view with the current snapshot
                                        // before any measured batch arrives, then draws.
                                        mProject.onMeasureData(mSnapshotLastData, true);
                                        repaintChart(false);
                                        break;
                                }

                                Toast.makeText(StringRes.GetString(877883273), 7000, Toast.MsgType.SUCCESS).show();
                                // The run changed the project, so Save is enabled and closing will
                                // ask.
                                mProject.mNeedToSave = true;
                            }
                            else
                            {
                                // Rollback: the project kept above and the previous chart become
                                // current again.
                                mProject = oldProject;
                                mCurrentChartCtrl = oldChartCtrl;
                                this.setAppState(AppState.Conn);
                                Toast.makeText(StringRes.GetString(1759804686), 7000, Toast.MsgType.ERROR).show();
                            }
                        }
                        break;
                    // Ends a run. A null mParam means the user pressed Stop and the SDK is asked
                    // to stop; otherwise the device stopped on its own and mParam[0] is its
                    // reason. The state changes to Conn and the activity is finished only when the
                    // stop succeeded. The progress timer stops and the chart is redrawn in every
                    // case.
                    case UserCmd.Type.MEASURE_STOP:
                        {
                            bool success = true;

                            Boolean isInterfaceOccured = (null != userCmd.mParam);
                            if (!isInterfaceOccured)
                            {
                                success = this.mSDK.measureStop();
                            }

                            if (success)
                            {
                                this.setAppState(AppState.Conn);
                                this.mProject.finishActicity();
                            }
                            timerMeasureState.Stop();

                            //매번 graph를 새로 그리기위해 
                            mCurrentChartCtrl.MeasureRunning = false;
                            // Full redraw of the live chart now that MeasureRunning is off; the
                            // thumbnail list is refreshed after it.
                            mCurrentChartCtrl.RedrawAll(false, true);
                            this.centerPanel_Experiment.imageListView_thumb.Refresh();

                            if (!isInterfaceOccured)
                            {
                                Toast.makeText(StringRes.GetString(1679753863), 7000, Toast.MsgType.SUCCESS).show();
                            }
                            else
                            {
                                int returnValue = (int)userCmd.mParam[0];
                                // Reasons 768 and 769 each have their own message; other reasons
                                // show none.
                                switch (returnValue)
                                {
                                    case 768:
                                        {
                                            Toast.makeText(StringRes.GetString(315940986), 7000, Toast.MsgType.SUCCESS).show();
                                        }
                                        break;
                                    case 769:
                                        Toast.makeText(StringRes.GetString(-581567894), 7000, Toast.MsgType.WARNING).show();
                                        break;
                                }
                            }
                            // Marked unsaved on every path through this case.
                            mProject.mNeedToSave = true;
                        }
                        break;
                    // Records one event point from the latest snapshot. XY settings use
                    // onEventMeasureData_xy. Otherwise COUNT records at once, CACHE_P asks for a
                    // number and CACHE_H for a text to store with the point, and cancelling either
                    // prompt records nothing. Without a snapshot only an error is logged.
                    case UserCmd.Type.MEASURE_EVENT:
                        if (null != this.mSnapshotLastData)
                        {
                            // A new array holding the same entries, so later cacheSnapshotData
                            // writes into mSnapshotLastData do not change the slots of the
                            // recorded event.
                            SensorDInfo[] measureData = new SensorDInfo[this.mSnapshotLastData.Length];
                            for (int i = 0; i < measureData.Length; i++)
                            {
                                measureData[i] = this.mSnapshotLastData[i];
                            }
                            if (mMeasureSetting.isUsingXYChart())
                            {
                                mProject.onEventMeasureData_xy(measureData);
                                repaintChart(true);
                            }
                            else
                            {
                                switch (this.mMeasureSetting.TouchEvent_Option)
                                {
                                    case MEASURE_TOUCH_EVENT_OPTION.COUNT:
                                        {
                                            Log.d(TAG, "MEASURE_TOUCH_EVENT_OPTION.COUNT 를 실행함!!");
                                            mProject.onEventMeasureData(measureData);
                                            repaintChart(true);
                                        }
                                        break;
                                    case MEASURE_TOUCH_EVENT_OPTION.CACHE_P:
                                        {

                                            InputDialog dlg = new InputDialog(StringRes.GetString(-280121979), InputType.DOUBLE,
                                                                 StringRes.GetString(2111778764), InputDialogButtons.OKNo, string.Empty);
                                            DialogResult result = dlg.ShowDialog();
                                            if (result == DialogResult.OK)
                                            {
                                                mProject.onEventMeasureData(dlg.DoubleValue, measureData);
                                                repaintChart(true);
                                            }

                                        }
                                        break;
                                    case MEASURE_TOUCH_EVENT_OPTION.CACHE_H:
                                        {
                                            InputDialog dlg = new InputDialog(StringRes.GetString(-280121979), InputType.TEXT,
                                                  StringRes.GetString(-1132607488), InputDialogButtons.OKNo, string.Empty);
                                            DialogResult result = dlg.ShowDialog();
                                            if (result == DialogResult.OK)
                                            {
                                                mProject.onEventMeasureData(dlg.TextValue, measureData);
                                                repaintChart(true);
                                            }

                                        }
                                        break;

                                }

                            }
                        }
                        else
                        {
                            Log.e(TAG, "mEventMeasureTmp 가 Null 이라니???");
                        }
                        break;
                    case UserCmd.Type.SHOW_MEASURE_SETTING_DIALOG:
                        {
                            // BeginInvoke lets this case return before the modal settings dialog
                            // opens.
                            this.BeginInvoke(new MethodInvoker(showDialogAsync_MeasureSettingForm));
                        }
                        break;
                    case UserCmd.Type.SHOW_TOAST_MSG:
                        {
                            // Sent by the toast thread through Invoke; a parameter that is not a
                            // Toast is ignored.
                            Toast toast = userCmd.mParam[0] as Toast;
                            if (toast != null) this.toastMsgControl.setToast(toast);
                        }
                        break;
                    case UserCmd.Type.UPDATE_TOAST_MSG:
                        {
                            // Sent every 33 ms while a toast is valid, so the bar can redraw it.
                            this.toastMsgControl.updateToast();
                        }
                        break;
                    // Replaces the project with an empty one after the save prompt; a false return
                    // from askCurrentProjectToSave leaves everything unchanged. The recorded run
                    // is forgotten and charts and thumbnails are removed. The cache is cleared and
                    // given the new project, and both side panels are blanked.
                    case UserCmd.Type.NEW_PROJECT:
                        {
                            if (mProject.mNeedToSave)
                            {
                                bool ok = askCurrentProjectToSave();
                                if (!ok) return;
                            }

                            DeleteLastexp();
                            clearAllChartAndThumbnail();
                            mTmpCacheManager.clearCache();

                            ScProject newProject = new ScProject(StringRes.GetString(1157467739));
                            mProject = newProject;
                            mTmpCacheManager.setProject(newProject);

                            centerPanel_Experiment.panel_Chart.Refresh();
                            this.centerPanel_Experiment.imageListView_thumb.Refresh();
                            centerPanel_ContentView.setBlank();
                            centerPanel_ReportView.setBlank();

                            uiUpdate_menuButtonsAndLayout();
                            Toast.makeText(StringRes.GetString(1877508596), 7000, Toast.MsgType.SUCCESS).show();
                        }
                        break;
                    // Asks to save unsaved changes first, then loads a file. OK rebuilds the
                    // charts from it and forgets the recorded run; No means the file could not be
                    // read; Cancel or any other result only shows a warning. Buttons are refreshed
                    // in every case.
                    case UserCmd.Type.LOAD_PROJECT:
                        {
                            if (mProject.mNeedToSave)
                            {
                                bool ok = askCurrentProjectToSave();
                                if (!ok) return;
                            }

                            ScProject loadedProject;
                            DialogResult loadResult = loadProject(out loadedProject);
                            switch (loadResult)
                            {
                                case DialogResult.OK:
                                    mTmpCacheManager.clearCache();
                                    this.onProjectLoaded(loadedProject);
                                    mTmpCacheManager.setProject(loadedProject);
                                    DeleteLastexp();
                                    Toast.makeText(string.Format(StringRes.GetString(-1770841627), mProject.getName()), 7000, Toast.MsgType.SUCCESS).show();
                                    break;
                                case DialogResult.No:
                                    Toast.makeText(StringRes.GetString(-390214072), 7000, Toast.MsgType.ERROR).show();
                                    break;
                                default:
                                case DialogResult.Cancel:
                                    Toast.makeText(StringRes.GetString(-1828445062), 7000, Toast.MsgType.WARNING).show();
                                    break;
                            }
                            this.uiUpdate_menuButtonsAndLayout();
                        }
                        break;
                    // Merges a file into the current project without a save prompt, since the
                    // current project stays; onProjectAdded adds only views with new ids.
                    case UserCmd.Type.ADD_PROJECT:
                        {
                            ScProject newProject;
                            DialogResult loadResult = loadProject(out newProject);
                            switch (loadResult)
                            {
                                case DialogResult.OK:
                                    mTmpCacheManager.clearCache();
                                    this.onProjectAdded(newProject);
                                    // The charts were rebuilt, so the previous run's chart is gone
                                    // and the next start always creates a new view.
                                    DeleteLastexp();
                                    mTmpCacheManager.setProject(mProject);
                                    Toast.makeText(string.Format(StringRes.GetString(-1770841627), newProject.getName()), 7000, Toast.MsgType.SUCCESS).show();
                                    break;
                                case DialogResult.No:
                                    Toast.makeText(StringRes.GetString(-390214072), 7000, Toast.MsgType.ERROR).show();
                                    break;
                                default:
                                case DialogResult.Cancel:
                                    Toast.makeText(StringRes.GetString(-1828445062), 7000, Toast.MsgType.WARNING).show();
                                    break;
                            }
                            this.uiUpdate_menuButtonsAndLayout();
                        }
                        break;
                    case UserCmd.Type.SAVE_PROJECT:
                        {
                            // Nothing happens when there are no unsaved changes.
                            if (!mProject.mNeedToSave) return;
                            // With isSaveAs false, saveProject writes to the stored path when the
                            // project already has a file and asks for one otherwise.
                            DialogResult saveResult = saveProject(mProject, false);
                            switch (saveResult)
                            {
                                case DialogResult.OK:
                                    // Once the data is saved, the autosave copy is cleared.
                                    mTmpCacheManager.clearCache();
                                    break;
                                case DialogResult.No:
                                    Toast.makeText(string.Format(StringRes.GetString(723143017), mProject.getName()), 7000, Toast.MsgType.ERROR).show();
                                    break;
                                default:
                                case DialogResult.Cancel:
                                    Toast.makeText(StringRes.GetString(-1828445062), 7000, Toast.MsgType.WARNING).show();
                                    break;
                            }
                            this.uiUpdate_menuButtonsAndLayout();
                        }
                        break;
                    case UserCmd.Type.SAVE_PROJECT_AS:
                        {
                            // Always shows the save dialog; the autosave cache is not cleared
                            // here.
                            DialogResult saveResult = saveProject(mProject, true);
                            switch (saveResult)
                            {
                                case DialogResult.OK:
                                    break;
                                case DialogResult.No:
                                    Toast.makeText(string.Format(StringRes.GetString(723143017), mProject.getName()), 7000, Toast.MsgType.ERROR).show();
                                    break;
                                default:
                                case DialogResult.Cancel:
                                    Toast.makeText(StringRes.GetString(-1828445062), 7000, Toast.MsgType.WARNING).show();
                                    break;
                            }
                            this.uiUpdate_menuButtonsAndLayout();
                        }
                        break;
                    case UserCmd.Type.EXPORT_DATA_TO_CSV:
                        {
                            // Writes the data to a CSV file the user chooses; a failure reuses the
                            // save error message.
                            DialogResult saveResult = exportDataToCSV(mProject);
                            switch (saveResult)
                            {
                                case DialogResult.OK:
                                    break;
                                case DialogResult.No:
                                    Toast.makeText(string.Format(StringRes.GetString(723143017), mProject.getName()), 7000, Toast.MsgType.ERROR).show();
                                    break;
                                default:
                                case DialogResult.Cancel:
                                    Toast.makeText(StringRes.GetString(-1828445062), 7000, Toast.MsgType.WARNING).show();
                                    break;
                            }
                            this.uiUpdate_menuButtonsAndLayout();
                        }
                        break;
                    case UserCmd.Type.HELP:
                        {
                            Log.d(TAG, "UserCmd.Type.Help");
                            // Without an installed manual directory the command does nothing.
                            if (ApplicationSetting.MANUAL_DIR == null) break; // no manual installed
                            string help = string.Format(@"{0}\{1}", ApplicationSetting.MANUAL_DIR.FullName, "main.html");
                            FileInfo fi = new FileInfo(help);
                            if (fi.Exists)
                            {
                                // Opens main.html in the content panel and checks the content tab,
                                // which slides the panel into view.
                                this.centerPanel_ContentView.openManual(fi);
                                ((RadioButton)tabBtn_Content).Checked = true;
                            }
                        }
                        break;
                    case UserCmd.Type.PROGRAM_PREFERENCES:
                        {
                            this.BeginInvoke(new MethodInvoker(showDialogAsync_ProgramPreferencesForm));
                        }
                        break;
                    case UserCmd.Type.DETECT_NEW_SENSOR:
                        {
                            // Blocks most buttons until SENSOR_CHANGED arrives.
                            this.mSensorRecognizing = true;
                            this.uiUpdate_menuButtonsAndLayout();
                        }
                        break;
                    case UserCmd.Type.SENSOR_CHANGED:
                        {
                            // The sensor layout changed. Recognition ends and the last snapshot is
                            // dropped, so Start stays disabled until a snapshot for the new
                            // sensors comes in.
                            mSensorRecognizing = false;
                            mSnapshotLastData = null;
                            Log.d(TAG, "======= SENSOR_CHANGED ========");
                            SensorDInfo[] sensorInfos = userCmd.mParam[0] as SensorDInfo[];
                            if (sensorInfos != null)
                            {

                                // Announces only the first port whose sensor is new or has a
                                // different id, then stops looking. Example: previous {A, B} and
                                // now {A, C} skips port 0 and speaks C's text.
                                if (mTTS != null)
                                {
                                    for (int k = 0; k < sensorInfos.Length; k++)
                                    {
                                        if (sensorInfos[k] != null)
                                        {
                                            SensorDInfo info = mSensorInfos == null ? null : mSensorInfos[k];
                                            // 센서가 변경되는 경우만 읽는다.
                                            if ((mSensorInfos == null) || (info == null) || (info.getSensorId() != sensorInfos[k].getSensorId()))
                                            {
                                                // SpeechSynthesizer.Speak blocks until it finishes,
                                                // so it runs on its own thread instead of the UI
                                                // thread; failures there are only logged.
                                                System.Threading.Thread speakThread = new System.Threading.Thread(() =>
                                                {
                                                    try
                                                    {
                                                        mTTS.Speak(sensorInfos[k].getTTSText());
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        Log.e(TAG, ex.ToString());
                                                    }
                                                });
                                                speakThread.Start();
                                                break;
                                            }
                                        }
                                    }
                                }
                                // Stored after the comparison, since the loop needs the old array.
                                mSensorInfos = sensorInfos;
                                this.uiUpdate_menuButtonsAndLayout();
                                Log.d("dev", " update 3");
                                this.centerPanel_Experiment.updateSensor(this.mSensorInfos, false, this.mConnectedDevice);
                            }
                            else
                            {
                                // A null array clears the sensors without refreshing the buttons.
                                mSensorInfos = null;
                            }

                        }
                        break;
                    case UserCmd.Type.SNAPSHOT_DATA_READ:
                        {
                            SensorDInfo[] retData = userCmd.mParam[0] as SensorDInfo[];
                            if (retData != null)
                            {                                
                                // Merges into mSnapshotLastData and shows the merged values, where
                                // a port with an empty reading keeps its previous value.
                                this.cacheSnapshotData(retData, false);
                                this.centerPanel_Experiment.updateSnapshot(mSnapshotLastData, mMeasureSetting.CollectAsAbsValue);
                            }
                        }
                        break;
                    case UserCmd.Type.MEASURE_DATA_READ:
                        {
                            SensorDInfo[] retData = userCmd.mParam[0] as SensorDInfo[];
                            if (retData != null)
                            {
                                // The panel always shows the raw batch, whatever the state.
                                this.centerPanel_Experiment.updateSnapshot(retData, mMeasureSetting.CollectAsAbsValue);
                                // 유효한 데이타량이 수신되었으면 차트를 갱신한다.
                                if (AppState.Run == mState)
                                {
                                    bool more = false;
                                    foreach (SensorDInfo info in retData)
                                    {
                                        if ((info != null) && (0 < info.dataCount()))
                                        {
                                            more = true;
                                        }
                                    }

                                    if (more)
                                    {
                                        mProject.onMeasureData(retData, false);
                                        repaintChart(false);
                                    }
                                }
                                else if (AppState.EventRun == mState)
                                {
                                    cacheSnapshotData(retData, false);
                                }
                            }
                        }
                        break;
                    case UserCmd.Type.CHART_DELETE:
                        {
                            // Posted by ChartDeleteHandler with the view id.
                            int viewId = (int)userCmd.mParam[0];
                            // Must run before mProject.DeleteChart, because DeleteLastexp looks
                            // the view up with getView to compare it with the recorded one.
                            DeleteLastexp(viewId);
                            this.mProject.DeleteChart(viewId);
                            // Removes the control and thumbnail, then restacks the remaining
                            // charts.
                            deleteChart(viewId);
                            this.invalidateChartSizeAndVisible();
                            uiUpdate_menuButtonsAndLayout();
                        }
                        break;
                    case UserCmd.Type.FIRMWARE_UPDATE_START:
                        {
                            // The second toast is kept and made non-cancelable, so
                            // ScToastManager.push_back drops other toasts while it is valid.
                            Toast.makeText(StringRes.GetString(-1692041845), 3000, Toast.MsgType.SUCCESS).show();
                            this.mFirmwareUpdateToast = Toast.makeText(StringRes.GetString(1166537788), 3000, Toast.MsgType.SUCCESS);
                            this.mFirmwareUpdateToast.setCancelable(false);
                        }
                        break;
                    case UserCmd.Type.FIRMWARE_UPDATE_PROGRESS:
                        {
                            // mParam is {sendCount, successCount, errorCount}, so the call is
                            // setProgress(successCount + 1, sendCount); with 10 sent and 3
                            // succeeded it gets (4, 10).
                            this.mFirmwareUpdateToast.setProgress((int)userCmd.mParam[1] + 1, (int)userCmd.mParam[0]);
                            this.mFirmwareUpdateToast.show();
                        }
                        break;
                    case UserCmd.Type.FIRMWARE_UPDATE_END:
                        {
                            // Closing the progress toast lets later toasts replace it again.
                            if (this.mFirmwareUpdateToast != null)
                            {
                                this.mFirmwareUpdateToast.close();
                            }

                            // Connection types with values 1 and 3 each get their own message
                            // before the disconnect.
                            if (1 == (int)this.mSDK.getConnectionType().Value)
                            {
                                InputDialog dlg = new InputDialog(StringRes.GetString(-825926336), InputType.NONE, StringRes.GetString(-842045818), InputDialogButtons.OKOnly);
                                dlg.ShowDialog();
                            }
                            else if (3 == (int)this.mSDK.getConnectionType().Value)
                            {
                                InputDialog dlg = new InputDialog(StringRes.GetString(-825926336), InputType.NONE, StringRes.GetString(391400776), InputDialogButtons.OKOnly);
                                dlg.ShowDialog();
                            }

                            // A null mParam makes the disconnect close the device. Invoke on the
                            // UI thread runs the handler at once, and the re-entrant lock allows
                            // the nested call.
                            UserCmd cmd = new UserCmd(UserCmd.Type.DISCONNECT_DEVICE, null);
                            this.callMainMessageHandler(cmd);
                        }
                        break;
                    case UserCmd.Type.NEW_CHART_LINE:
                        {
                            // The empty view gets a hidden chart from createChart, which
                            // setChartVisiblity then shows and restacks; the bar and XY cases
                            // below work the same way.
                            ExperimentView view = mProject.createEmptyView(ChartType.Line);
                            this.createChart(view);
                            setChartVisiblity(view.mId, true);
                        }
                        break;
                    case UserCmd.Type.NEW_CHART_BAR:
                        {
                            ExperimentView view = mProject.createEmptyView(ChartType.Bar);
                            this.createChart(view);
                            setChartVisiblity(view.mId, true);
                        }
                        break;
                    case UserCmd.Type.NEW_CHART_XY:
                        {
                            ExperimentView view = mProject.createEmptyView(ChartType.XY_Line);
                            this.createChart(view);
                            setChartVisiblity(view.mId, true);
                        }
                        break;
                    case UserCmd.Type.STORED_DATA_RECEIVED:
                        {
                            // mParam is {BankInfo, SensorDInfo[]} from onBankDataReceived.
                            BankInfo bank = userCmd.mParam[0] as BankInfo;
                            SensorDInfo[] retData = userCmd.mParam[1] as SensorDInfo[];
                            if (retData != null)
                            {
                                ExperimentView newView = null;

                                MeasureSetting measureSetting = new MeasureSetting();
                                // The sampling rate is the inverse of the bank's interval: 0.5 s
                                // gives 2 Hz, 0.1 s gives 10 Hz.
                                double hz = 1.0 / bank.IntervalSec;
                                measureSetting.Sampling.setHz(hz);

                                // The stored data becomes a new activity and is fed into it, and
                                // its chart is shown alone.
                                newView = this.mProject.createNewActivity(measureSetting, retData);
                                this.mProject.onMeasureData(retData, false);
                                createChart(newView);
                                hideAllChartButShowOne(newView.mId);
                                Toast.makeText(StringRes.GetString(-1325225618), 7000, Toast.MsgType.SUCCESS).show();

                                // 프로젝트를 저장해야 한다고 플레그 세팅
                                mProject.mNeedToSave = true;
                            }
                            else
                            {
                                // No data arrived for the bank; only an error toast is shown.
                                Toast.makeText(StringRes.GetString(-1759989205), 7000, Toast.MsgType.ERROR).show();
                            }                            
                        }
                        break;
                }
            }
        }

        private void ContentBrowser_ReportOpening(object sender, ReportOpenEventArgs e)
        {
            // Opens the report and checks the report tab, which slides the report into view.
            this.centerPanel_ReportView.open(e.Path);
            ((RadioButton)tabBtn_Report).Checked = true;
        }
        #endregion

        #region GUI:User Event : (Setting, Save, Exit, Sensor Snapshot Part Controls)
        //프로그램 설정
        private void buttonClickHandler(object sender, EventArgs e)
        {
            // The sender's Tag must hold a UserCmd.Type, set in bindEventHandler; the command runs
            // synchronously on the UI thread.
            Button button = (Button)sender;
            UserCmd userCmd = new UserCmd((UserCmd.Type)button.Tag, null);
            mainMessageHandler(userCmd);
        }

        //메뉴버튼
        private void buttonMenu_Click(object sender, System.EventArgs e)
        {
            //Show the menu below the button
            mFileMenu.Show(this.btnMenu_OtherMenu,
                this.btnMenu_OtherMenu.PointToClient(Cursor.Position),
                ToolStripDropDownDirection.Left);
        }

        //차트추가버튼
        private void btnAddEmptyChart_Click(object sender, EventArgs e)
        {
            // Shows the chart popup at the cursor, opening up and to the right.
            Button button = this.centerPanel_Experiment.btnMenu_addEmptyChart;
            mChartMenu.Show(button, button.PointToClient(Cursor.Position), ToolStripDropDownDirection.AboveRight);
        }

        private void fileMenu_ClickHandler(object sender, EventArgs e)
        {
            // File items use the same Tag-to-command path as buttonClickHandler.
            ToolStripMenuItem tsp = (ToolStripMenuItem)sender;
            UserCmd userCmd = new UserCmd((UserCmd.Type)tsp.Tag, null);
            mainMessageHandler(userCmd);
        }

        private void chartMenu_ClickHandler(object sender, EventArgs e)
        {
            ToolStripMenuItem tsp = (ToolStripMenuItem)sender;
            UserCmd userCmd = new UserCmd((UserCmd.Type)tsp.Tag, null);
            mainMessageHandler(userCmd);
        }

        //대형 센서 스냅샷 아래펼치기, 접기 Button 
        private void layout_button_Click(object sender, EventArgs e)
        {
            // Fold up chooses the small snapshot panel and fold down the large one;
            // uiUpdate_menuButtonsAndLayout applies the choice.
            ImageButton button = (ImageButton)sender;

            if (button == this.centerPanel_Experiment.imageButton_fold_up)
            {
                isLargesnapshot = false;
            }
            else if (button == this.centerPanel_Experiment.imageButton_fold_down)
            {
                isLargesnapshot = true;
            }

            uiUpdate_menuButtonsAndLayout();
        }


        //대형뷰 - 기능 버튼 이벤트
        private void largeSnapshot_MenuButtonClick(object sender, MenuButtonClickedEventArgs e)
        {
            LargeSnapshotControl snapshot = sender as LargeSnapshotControl;
            if (snapshot != null)
            {
                // Tag is the port index set in bindEventHandler; it indexes mSensorInfos for the
                // dialogs below.
                int idx = (int)snapshot.Tag;

                switch (e.ButtonType)
                {
                    // SpecialFunction has no action.
                    case SensorManageButtonType.SpecialFunction:
                        break;
                    case SensorManageButtonType.ZeroSet:
                        {
                            //센서 zero-set
                            SensorZerosetForm zeroSetForm = new SensorZerosetForm(mSDK, idx, mSensorInfos[idx], mMeasureSetting.CollectAsAbsValue);
                            // The zero-set and calibration dialogs get the SDK, the port and its
                            // sensor, plus the absolute-value setting; the setup dialog gets the
                            // first three.
                            zeroSetForm.ShowDialog(this);
                        }
                        break;
                    case SensorManageButtonType.Calibration:
                        {
                            //센서 센서보전
                            SensorCalibrationForm calibrationForm = new SensorCalibrationForm(mSDK, idx, mSensorInfos[idx], mMeasureSetting.CollectAsAbsValue);
                            calibrationForm.ShowDialog(this);
                        }
                        break;
                    case SensorManageButtonType.Setting:
                        {
                            SensorSetupForm setupForm = new SensorSetupForm(mSDK, idx, mSensorInfos[idx]);
                            setupForm.ShowDialog(this);
                        }
                        break;
                    case SensorManageButtonType.Help:
                        {
                            if (ApplicationSetting.MANUAL_DIR == null) break; // no manual installed
                            // The path is the sensor_manual folder under MANUAL_DIR plus the
                            // sensor's manual file name; a missing file does nothing.
                            string helpHTML = string.Format(@"{0}\{1}\{2}", ApplicationSetting.MANUAL_DIR.FullName, "sensor_manual", mSensorInfos[idx].getManualFileName());
                            FileInfo fi = new FileInfo(helpHTML);
                            if (fi.Exists)
                            {
                                this.centerPanel_ContentView.openManual(fi);
                                ((RadioButton)tabBtn_Content).Checked = true;
                            }
                      
                            break;
                        }
                    default:
                        Log.e(TAG, "Enum 이 수정되면, 여기도 수정해야 합니다.!!!");
                        break;
                }
            }
        }

        //대형뷰 - Switch: 센서 ON/OFF
        private void largeSnapshot_CheckBoxClick(object sender, CheckBoxClickedEventArgs e)
        {
            LargeSnapshotControl snapshot = sender as LargeSnapshotControl;
            if (snapshot != null)
            {
                int idx = (int)snapshot.Tag;
                // Turns the port on or off in the SDK to match the switch.
                mSDK.setChangeSensor(idx, e.IsChecked);

            }

        }

        //차트항목 더블클릭 시 우측의 Chart를 순환하고, 해당하는 Chart를 Show
        private void imageListView_thumb_ItemDoubleClick(object sender, ItemEventArgs e)
        {
            Log.d(TAG, "Double Click");
            int id = e.Item.Id;
            // Shows only this chart; the Invalidate also triggers the panel's relayout handler.
            this.hideAllChartButShowOne(id);
            this.centerPanel_Experiment.panel_Chart.Invalidate();
        }

        //차트항목 선택 시 해당하는 Chart 와 토글
        private void imageListView_thumb_ItemClick(object sender, ItemEventArgs e)
        {
            Log.d(TAG, "Click");
            int id = e.Item.Id;
            // Shows or hides this chart to match the item's selection and leaves the other charts
            // as they are.
            this.setChartVisiblity(id, e.Selected);
        }
        #endregion

        private void ContentViewer_SharpLinkClicked(object sender, SharpLinkClickedEventArgs e)
        {
            // Parses the parameter string of a link clicked in the content browser.
            SharpURL sharpURL = SharpURL.parseString(e.ParamString);

            if (null == sharpURL)
            {
                Log.e(TAG, "SharpLink parsing error!!! > " + e.ParamString);
                return;
            }

            // A base-measure link sets timed mode with its rate and total time. An event link sets
            // event mode with its absolute-value flag, option and axis title. Only the settings
            // change; no run is started.
            if (null != sharpURL.mBaseSMP)
            {
                this.mMeasureSetting.MeasureType = MEASURE_EVENT_TYPE.BASEMEASURE;
                this.mMeasureSetting.Sampling.setHz(sharpURL.mBaseSMP.sampling_hz);
                this.mMeasureSetting.TimeSetting.setTotalTimeInSec(sharpURL.mBaseSMP.measure_time_sec);
            }
            else if (null != sharpURL.mBasicEvent)
            {
                this.mMeasureSetting.MeasureType = MEASURE_EVENT_TYPE.BASIC_EVENT;
                this.mMeasureSetting.CollectAsAbsValue = sharpURL.mBasicEvent.use_absolute_value;
                this.mMeasureSetting.TouchEvent_Option = sharpURL.mBasicEvent.mEventOption;
                this.mMeasureSetting.TouchEvent_Title = sharpURL.mBasicEvent.event_xtitle;
            }

            // Refreshes the buttons so the Event button appears or hides to match the new
            // measurement type.
            this.uiUpdate_menuButtonsAndLayout();

            Toast.makeText(StringRes.GetString(-464095997), 3000, Toast.MsgType.SUCCESS).show();
        }
        #region GUI:Resize 문제 해결 코드
        private void Form_ResizeBegin(object sender, EventArgs e)
        {
            // Tells each chart a window drag is in progress; Form_ResizeEnd clears the flag.
            foreach (KeyValuePair<int, ChartControl> chart in this.mChartDic)
            {
                chart.Value.Resizing = true;
            }
        }

        private void Form_ResizeEnd(object sender, EventArgs e)
        {
            foreach (KeyValuePair<int, ChartControl> chart in this.mChartDic)
            {
                chart.Value.Resizing = false;
            }
        }
        #endregion

        #region GUI:실험 프로그레드바
        private void timerMeasure_Tick(object sender, EventArgs e)
        {
            // Elapsed time since MEASURE_START stored the start in Tag. Value takes whole seconds;
            // once they pass Maximum it throws ArgumentOutOfRangeException, which is logged, and
            // the label line after it is skipped on that tick. The label shows
            // hours:minutes:seconds, so 1 h 5 min 9 s reads 01:05:09.
            DateTime startTime = (DateTime)this.timerMeasureState.Tag;
            TimeSpan span = DateTime.Now - startTime;            
            try
            {
                this.progress_Measure.Value = (int)span.TotalSeconds;

                label_MeasureTime.Text = string.Format("{0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                Log.e(TAG, ex.Message);
            }
        }
        #endregion

        #region GUI: 센서보드 내부센서 선택창
        /// <summary>
        /// This works only while connected to a SensorBox, SmartCart or KDWeather device.
        /// Otherwise it just refreshes the buttons, which hides this one. All three send special
        /// command 4096 with the flag chosen in their dialog.
        /// </summary>
        private void buttonInnerSensor_Click(object sender, EventArgs e)
        {
            // The device type comes from the first connected device, or Unknown when none is
            // connected.
            DEVICE_TYPE mode = (0 < mConnectedDevice.Length ? mConnectedDevice[0].DeviceType : DEVICE_TYPE.Unknown);

            Boolean isConnected = (AppState.Conn == mState || AppState.Run == mState || AppState.EventRun == mState);
            if (false == isConnected || (DEVICE_TYPE.SensorBox != mode && DEVICE_TYPE.SmartCart != mode && DEVICE_TYPE.KDWeather != mode))
            {
                uiUpdate_menuButtonsAndLayout();
                return;
            }

            if (DEVICE_TYPE.SensorBox == mode)
            {
                // 전원을 끄고, 새로운 설정으로 켠다.
                SensorBoxInnerSensorSelectForm dlg = new SensorBoxInnerSensorSelectForm();
                DialogResult result = dlg.ShowDialog(this);
                if (DialogResult.OK == result)
                {
                    this.mSDK.doSpecialCommand(4096, dlg.SensorSelectFlag);
                }
            }
            if (DEVICE_TYPE.SmartCart == mode)
            {
                // 전원을 끄고, 새로운 설정으로 켠다.
                SmartCartInnerSensorSelectForm dlg = new SmartCartInnerSensorSelectForm();
                DialogResult result = dlg.ShowDialog(this);
                if (DialogResult.OK == result)
                {
                    this.mSDK.doSpecialCommand(4096, dlg.SensorSelectFlag);
                }
            }
            if (DEVICE_TYPE.KDWeather == mode)
            {
                KDWeatherInnerSensorSelectForm dlg = new KDWeatherInnerSensorSelectForm();
                DialogResult result = dlg.ShowDialog(this);
                if (DialogResult.OK == result)
                {
                    this.mSDK.doSpecialCommand(4096, dlg.SensorSelectFlag);
                }
            }
        }
        #endregion

        #region GUI: PRO 장치 저장된 값 불러오기
        private void buttonProDataImport_Click(object sender, EventArgs e)
        {
            // Uses the same first-device type rule as the built-in sensor button; only a connected
            // ScPro goes on.
            DEVICE_TYPE mode = (0 < mConnectedDevice.Length ? mConnectedDevice[0].DeviceType : DEVICE_TYPE.Unknown);

            Boolean isConnected = (AppState.Conn == mState || AppState.Run == mState || AppState.EventRun == mState);
            if (false == isConnected || (DEVICE_TYPE.ScPro != mode))
            {
                uiUpdate_menuButtonsAndLayout();
                return;
            }

            // !!! 강제로 일시중지 시킨다.
            this.mSDK.pauseAll();

            // 데이타 임포트 화면 호출
            ProStoredDataImportForm dlg = new ProStoredDataImportForm(this.mSDK);
            // The SDK stays paused while the modal import dialog runs; afterwards only snapshot
            // streaming resumes. uiUpdate_menuButtonsAndLayout disables this button during a run.
            dlg.ShowDialog(this);

            // 다시 스냅샷 전송 중지 변경.
            this.mSDK.resumeSnapshot();
        }
        #endregion

        #region GUI: 스레드
        /// <summary>
        /// Driven by the 100 ms timer. First it advances the USB auto-connect:
        /// FindingFirstUsbDevice starts a search worker when none is running, and
        /// ConnectingFirstUsbDevice tries to open one found device per tick. Then, in every state,
        /// it posts each queued measurement batch and the newest snapshot, and lets the cache
        /// manager save.
        /// </summary>
        private void mainMessageHandler_timeout()
        {
            switch (mState)
            {
                #region case AppState.FindingFirstUsbDevice
                case AppState.FindingFirstUsbDevice:
                    {
                        // A worker that finished without finding anything leaves IsRun false, so
                        // the next tick starts a new search. The search repeats until a device is
                        // found or the user connects manually.
                        if (null == mAsyncUsbConnectDelegator || false == mAsyncUsbConnectDelegator.IsRun)
                        {
                            Log.d(TAG, "Start USB Device Search");
                            mAsyncUsbConnectDelegator = new AsyncUsbDeviceConnect(this);
                            mAsyncUsbConnectDelegator.start();
                        }
                        break;
                    }
                #endregion
                #region case AppState.ConnectingFirstUsbDevice
                case AppState.ConnectingFirstUsbDevice:
                    {
                        // deviceList refers to the same List as mSearchedDeviceList, so RemoveAt
                        // below removes the entry from the field too.
                        List<DeviceInfo> deviceList = this.mSearchedDeviceList; //로컬 버퍼로 받아서 아래루틴 진행
                        if (0 < deviceList.Count)
                        {
                            // One device per tick: if opening it fails, the next tick tries the
                            // next entry, and an empty list sends the state back to
                            // FindingFirstUsbDevice.
                            DeviceInfo first = deviceList[0];
                            deviceList.RemoveAt(0);

                            switch (first.DeviceType)
                            {
                                case DEVICE_TYPE.FreeLinker:
                                case DEVICE_TYPE.Max:
                                case DEVICE_TYPE.Max3:
                                case DEVICE_TYPE.SmartLinker:
                                case DEVICE_TYPE.FreeLinker2:
                                case DEVICE_TYPE.ScLite:
                                case DEVICE_TYPE.SensorBox:
                                case DEVICE_TYPE.ScPro:
                                case DEVICE_TYPE.InternalDevice:
                                case DEVICE_TYPE.SmartCart:
                                case DEVICE_TYPE.KDWeather:
                                    {
                                        // Serial types open a single wrapper for the device's port
                                        // and connection type.
                                        ConnectionWrapper[] w = new SerialPortConnection[] { new SerialPortConnection(first.Port, first.ConnectType) };
                                        int ret = this.mSDK.openDevice(w, first.DeviceType);
                                        if (0 == ret)
                                        {
                                            // stopAsyncUsbConnect also clears mSearchedDeviceList,
                                            // so the remaining candidates are dropped once one
                                            // device opens.
                                            this.stopAsyncUsbConnect();
                                            this.mConnectedDevice = new DeviceInfo[] { first };
                                            this.setAppState(AppState.Conn);

                                            // True means the firmware updater was started, so the
                                            // window closes.
                                            Boolean cancelConnect = this.checkFirmware();
                                            if (cancelConnect)
                                            {
                                                this.Close();
                                                return;
                                            }

                                            Toast.makeText(String.Format(StringRes.GetString(-1506279277), first.Name), 7000, Toast.MsgType.SUCCESS).show();
                                        }
                                        break;
                                    }
                                case DEVICE_TYPE.Wireless:
                                    {
                                        // The first device and the rest of the list are opened
                                        // together. Entries that are not Wireless leave a null
                                        // slot in wrapper.
                                        DeviceInfo[] connectDevices = new DeviceInfo[deviceList.Count + 1];
                                        // 처음 연결된거와, 이후에 발견된 장치 목록들을 합치고.
                                        ConnectionWrapper[] wrapper = new SerialPortConnection[connectDevices.Length];
                                        // Slot 0 is the first device, followed by the rest of the
                                        // list in its order.
                                        connectDevices[0] = first;
                                        for(int i = 0; i < deviceList.Count; i++)
                                        {
                                            connectDevices[i + 1] = deviceList[i];
                                        }
                                        // 마지막에 센서보드 동글 추가
                                        for(int i = 0; i < connectDevices.Length; i++)
                                        {
                                            if(DEVICE_TYPE.Wireless == connectDevices[i].DeviceType)
                                            {
                                                wrapper[i] = new SerialPortConnection(connectDevices[i].Port, connectDevices[i].ConnectType);
                                            }
                                        }
                                        // 연결을 한다.
                                        int ret = this.mSDK.openDevice(wrapper, first.DeviceType);
                                        if(0 == ret)
                                        {
                                            this.stopAsyncUsbConnect();
                                            this.mConnectedDevice = connectDevices;
                                            this.setAppState(AppState.Conn);

                                            Boolean cancelConnect = this.checkFirmware();
                                            if (cancelConnect)
                                            {
                                                this.Close();
                                                return;
                                            }
                                            Toast.makeText(String.Format(StringRes.GetString(-1506279277), first.Name), 7000, Toast.MsgType.SUCCESS).show();
                                        }
                                    }
                                    break;
                                case DEVICE_TYPE.QuickUSB:
                                    {
                                        // QuickUSB opens with no connection wrappers.
                                        int ret = this.mSDK.openDevice(new USBConnection[0], DEVICE_TYPE.QuickUSB);
                                        if (0 == ret)
                                        {
                                            this.stopAsyncUsbConnect();
                                            this.mConnectedDevice = new DeviceInfo[] { first };
                                            this.setAppState(AppState.Conn);
                                        }
                                        Toast.makeText(String.Format(StringRes.GetString(-1506279277), first.Name), 7000, Toast.MsgType.SUCCESS).show();
                                        break;
                                    }
                                // Other types are skipped; the next tick tries the next entry.
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            setAppState(AppState.FindingFirstUsbDevice);
                        }
                        break;
                    }
                #endregion
            }

            #region 실험 값 취득 관리
            // Each batch becomes its own MEASURE_DATA_READ, posted in arrival order while the
            // queue is locked, and is handled after this method returns.
            lock (mMeasureDataQueue)
            {
                foreach (SensorDInfo[] data in mMeasureDataQueue)
                {
                    UserCmd dataRead = new UserCmd(UserCmd.Type.MEASURE_DATA_READ, new Object[] { data });
                    this.callAsyncMainMessageHandler(dataRead);
                }
                mMeasureDataQueue.Clear();
            }
            #endregion

            #region Snapshot 취득 관리
            lock (mSnapshotDataQueue)
            {
                //수신받은 snapshop 중 최신 것만 채택한다.
                if (0 < mSnapshotDataQueue.Count)
                {
                    // Only the newest snapshot is posted; older ones in the list are discarded.
                    SensorDInfo[] data = mSnapshotDataQueue[mSnapshotDataQueue.Count - 1];

                    UserCmd snapshotRead = new UserCmd(UserCmd.Type.SNAPSHOT_DATA_READ, new Object[] { data });
                    this.callAsyncMainMessageHandler(snapshotRead);

                    mSnapshotDataQueue.Clear();
                }
            }
            #endregion
            // Runs every tick; the cache manager decides whether anything is written.
            mTmpCacheManager.checkToSaveCache();
        }
        #endregion

        #region GUI:UIHandler - menu button, snapshot panel, left thumbnail
        /// <summary>
        /// Recomputes the enabled and visible state of every menu button and of the snapshot panels
        /// from mState, mSensorRecognizing, mProject, mSensorInfos, mSnapshotLastData and
        /// mConnectedDevice, then sets the title and the connect icon. It keeps no state of its
        /// own, so it can be called after any of those change. Example: in Conn with a sensor
        /// attached and a snapshot received, Start is visible and enabled and Stop is hidden; in
        /// Run, Start is hidden, Stop is shown and enabled, and the progress panel is visible.
        /// </summary>
        internal void uiUpdate_menuButtonsAndLayout()
        {
            // menu - connect
            Boolean isNotifying = !(this.mSensorRecognizing); //인식 알림 중에는, 동작 불가.
            // isNotifying above is true when no sensor recognition is in progress; Run and
            // EventRun both count as experimenting.
            Boolean isExperimenting = (AppState.Run == mState || AppState.EventRun == mState);
            Boolean isConnected = (AppState.Conn == mState ||AppState.Run == mState || AppState.EventRun == mState);

            // Connect is usable only outside a run and outside recognition.
            this.btnMenu_Connect.Enabled = (isNotifying && false == isExperimenting && AppState.AppFinished != mState);
            mFileMenuItem[(int)FileMenuIdx.NewProject].Enabled = (false == isExperimenting && AppState.AppFinished != mState);
            mFileMenuItem[(int)FileMenuIdx.OpenProject].Enabled = (false == isExperimenting && AppState.AppFinished != mState);
            mFileMenuItem[(int)FileMenuIdx.AddProject].Enabled = (false == isExperimenting && AppState.AppFinished != mState);
            // Save needs a non-empty project with unsaved changes; Save As and export need content
            // but not unsaved changes.
            mFileMenuItem[(int)FileMenuIdx.SaveProject].Enabled = (!mProject.empty() && mProject.mNeedToSave && false == isExperimenting);
            mFileMenuItem[(int)FileMenuIdx.SaveProjectAs].Enabled = (!mProject.empty() && false == isExperimenting && AppState.AppFinished != mState);
            mFileMenuItem[(int)FileMenuIdx.ExportDataToCSV].Enabled = (!mProject.dataEmpty() && false == isExperimenting && AppState.AppFinished != mState);

            // menu - chart
            this.mChartMenuItem[(int)ChartMenuIdx.LineChart].Enabled = (false == isExperimenting);
            this.mChartMenuItem[(int)ChartMenuIdx.BarChart].Enabled = (false == isExperimenting);

            // Experiment view botton
            this.centerPanel_Experiment.btnMenu_addEmptyChart.Enabled = (false == isExperimenting);

            // measure
            this.panel_RightTopMenu.SuspendLayout();

            // 버튼 사용 가능한지 검사
            bool measureButtonEnabled = false;
            // Start needs at least one port with a sensor whose id is not NOT_CONNECTED, and a
            // snapshot received since the last sensor change.
            if (null != this.mSensorInfos)
            {
                foreach (SensorDInfo sensorInfo in this.mSensorInfos)
                {
                    if ((null != sensorInfo) && (SENSOR_ID_CODE.NOT_CONNECTED != sensorInfo.getSensorId()))
                    {
                        measureButtonEnabled = true;
                    }
                }
            }
            measureButtonEnabled = (measureButtonEnabled && null != this.mSnapshotLastData);
            // Start and Stop swap places: Start shows outside a run and Stop during one.
            this.btnMenu_MeasureStart.Enabled = (isNotifying && measureButtonEnabled && AppState.Conn == mState);
            this.btnMenu_MeasureStart.Visible = (false == isExperimenting);
            this.btnMenu_MeasureStop.Enabled = (isNotifying && isExperimenting);
            this.btnMenu_MeasureStop.Visible = (isExperimenting);
            this.btnMenu_EventMeasure.Enabled = (isNotifying && AppState.EventRun == mState);
            // Event is shown whenever the measurement type is BASIC_EVENT, but enabled only during
            // an event run.
            this.btnMenu_EventMeasure.Visible = ((MEASURE_EVENT_TYPE.BASIC_EVENT == mMeasureSetting.MeasureType));
            this.btnMenu_Setting.Enabled = (isNotifying && AppState.Conn == mState);

            // Only timed runs show progress; event runs do not start the progress timer.
            this.panel_MeasureProgress.Visible = AppState.Run == mState;

            // 내부 인터페이스 센서
            DEVICE_TYPE mode = (0 < mConnectedDevice.Length ? mConnectedDevice[0].DeviceType : DEVICE_TYPE.Unknown);
            // The built-in and import buttons appear only while connected to the device types
            // their click handlers accept.
            this.btnMenu_BuiltIn.Visible = (isConnected && (DEVICE_TYPE.SensorBox == mode || DEVICE_TYPE.SmartCart == mode || DEVICE_TYPE.KDWeather == mode));
            this.btnMenu_BuiltIn.Enabled = isNotifying;

            // 저장하는 센서 데이타 가져오기
            this.btnMenu_ProDataImport.Visible = (isConnected && DEVICE_TYPE.ScPro == mode);
            this.btnMenu_ProDataImport.Enabled = (isNotifying && false == isExperimenting && AppState.AppFinished != mState);

            // Layout of the top-right flow panel was suspended above, so the visibility changes
            // are laid out once here.
            this.panel_RightTopMenu.ResumeLayout(true);




            // Experiment view - snapshot panel
            this.centerPanel_Experiment.panel_top.SuspendLayout();

            // fold view when measure
            if (isLargesnapshot)
            {
                // Exactly one of the two snapshot panels is visible, chosen by isLargesnapshot.
                this.centerPanel_Experiment.panel_LargeSnapshot.Visible = true;
                this.centerPanel_Experiment.panel_SmallSnapshot.Visible = false;
            }
            else
            {
                this.centerPanel_Experiment.panel_LargeSnapshot.Visible = false;
                this.centerPanel_Experiment.panel_SmallSnapshot.Visible = true;
            }

            // The disconnected message is always hidden here.
            this.centerPanel_Experiment.panel_disconn_message.Visible = false;

            this.centerPanel_Experiment.panel_top.ResumeLayout(true);

            // Title
            this.Text = String.Format("{0} - {1}", mProject.getName(), StringRes.GetString(-448527430));

            // Connect/Disconnect Button
            // DeviceImage
            switch (mState)
            {
                // Searching, connecting and Disconn show the disconnected icon. Any other state
                // shows the first connected device's picture with no pressed image, and leaves the
                // icon as it was when the device list is empty.
                case AppState.FindingFirstUsbDevice:
                case AppState.ConnectingFirstUsbDevice:
                case AppState.Disconn:
                    {
                        this.btnMenu_Connect.Image = global::com.bridara.scapp.Properties.Resources.menu_main_disconnected;
                        this.btnMenu_Connect.ImagePressed = global::com.bridara.scapp.Properties.Resources.menu_main_disconnected_pressed;
                        break;
                    }
                default:
                    {
                        if (0 < mConnectedDevice.Length)
                        {
                            this.btnMenu_Connect.Image = MyUtil.getDeviceImage(mConnectedDevice[0]);
                            this.btnMenu_Connect.ImagePressed = null;
                        }
                        break;
                    }
            }

            this.centerPanel_Experiment.imageListView_thumb.Refresh();

        }

        /// <summary>
        /// Passes the run flag and the sensors to the experiment panel, which enables its
        /// per-sensor buttons from them.
        /// </summary>
        private void uiUpdate_snapshotPanelButtonEnable()
        {
            Boolean isExperimenting = (AppState.Run == mState || AppState.EventRun == mState);
            this.centerPanel_Experiment.updateSensorMenuEnable(isExperimenting, this.mSensorInfos);
        }
        #endregion

        #region MainForm AppState transnition and Message Processing 
        /// <summary>
        /// State changes meant to show on screen go through here: mState first, then both UI
        /// refreshes, which read it.
        /// </summary>
        private void setAppState(AppState newState)
        {
            this.mState = newState;
            this.uiUpdate_menuButtonsAndLayout();
            this.uiUpdate_snapshotPanelButtonEnable();
        }


        private delegate void MessageHandler(UserCmd userCmd);
        /// <summary>
        /// Posts a command to the UI thread and returns at once; nothing is posted after
        /// AppFinished. BeginInvoke throws when the window handle does not exist, for example
        /// before it is created or after disposal. That is caught and logged, so the calling SDK or
        /// worker thread carries on.
        /// </summary>
        private void callAsyncMainMessageHandler(UserCmd userCmd)
        {
            try
            {
                if (AppState.AppFinished != this.mState)
                {
                    this.BeginInvoke(new MessageHandler(this.mainMessageHandler), new Object[] { userCmd });
                }
            }
            catch (Exception e)
            {
                Log.d("dev ", "callAsyncMainMessageHandler eror: " + e);
            }
        }

        /// <summary>
        /// Runs a command on the UI thread and waits for it to finish; the toast thread uses it so
        /// each toast step completes before the next. Called on the UI thread, Invoke runs the
        /// handler directly. Unlike the async helper, it lets exceptions reach the caller.
        /// </summary>
        private void callMainMessageHandler(UserCmd userCmd)
        {
            if (AppState.AppFinished != this.mState)
            {
                this.Invoke(new MessageHandler(this.mainMessageHandler), new Object[] { userCmd });
            }
        }

        /// <summary>
        /// A command type plus an optional parameter array whose layout depends on the type. For
        /// DISCONNECT_DEVICE and MEASURE_STOP, a null array means the user asked, while a
        /// device-reported event carries a reason code.
        /// </summary>
        private class UserCmd
        {
            public enum Type
            {
                SHOW_DEVICE_INFO_DIALOG,                
                CONNECT_DEVICE, 
                DISCONNECT_DEVICE,                
                //VALUE CHANGE
                MEASURE_START,                
                MEASURE_STOP,
                MEASURE_EVENT,
                SHOW_MEASURE_SETTING_DIALOG,

                SHOW_TOAST_MSG,
                UPDATE_TOAST_MSG,
                //FILE
                NEW_PROJECT,
                LOAD_PROJECT,
                ADD_PROJECT,
                SAVE_PROJECT, 
                SAVE_PROJECT_AS,
                EXPORT_DATA_TO_CSV,
                HELP,
                PROGRAM_PREFERENCES,

                /// <summary>
                /// Posted every 100 ms by the timer started in MainForm_Load.
                /// </summary>
                TIMEOUT,
                FIRMWARE_UPDATE_START,
                FIRMWARE_UPDATE_PROGRESS,
                FIRMWARE_UPDATE_END,

                DETECT_NEW_SENSOR,
                SENSOR_CHANGED,
                BATTERY_CHANGED,
                SNAPSHOT_DATA_READ,
                MEASURE_DATA_READ,
                CHART_DELETE,

                NEW_CHART_LINE,
                NEW_CHART_BAR,
                NEW_CHART_XY,

                STORED_DATA_RECEIVED,
            }

            public readonly UserCmd.Type mType;
            public readonly Object[] mParam;

            public UserCmd(UserCmd.Type type, Object[] param)
            {
                this.mType = type;
                this.mParam = param;
            }
        }
        #endregion

        #region GUI: FileMenu (Project NEW, OPEN, SAVE, EXPORT(csv))
        /// <summary>
        /// Returns true when the caller may go on replacing the project. Yes saves, to the stored
        /// file when there is one, and returns true only if the save returned OK. Cancel returns
        /// false. No, or any other result, returns true without saving.
        /// </summary>
        private bool askCurrentProjectToSave()
        {
            String title = StringRes.GetString(-448527430);
            String message = string.Format(StringRes.GetString(1451250211), mProject.getName());
            InputDialog dlg = new InputDialog(title, InputType.MESSAGE, message, InputDialogButtons.YesNoCancel);
            DialogResult result = dlg.ShowDialog();
            switch (result)
            {
                case DialogResult.Yes:
                    DialogResult saveResult = saveProject(mProject, false);
                    switch (saveResult)
                    {
                        case DialogResult.OK:
                            Toast.makeText(string.Format(StringRes.GetString(-1770763380),mProject.getName()), 3000, Toast.MsgType.SUCCESS).show();
                            return true;
                        case DialogResult.No:
                            Toast.makeText(string.Format(StringRes.GetString(723143017),mProject.getName()), 3000, Toast.MsgType.ERROR).show();
                            return false;
                        default:
                        case DialogResult.Cancel:
                            Toast.makeText(StringRes.GetString(-1828445062), 3000, Toast.MsgType.WARNING).show();
                            return false;
                    }
                case DialogResult.Cancel:
                    Toast.makeText(StringRes.GetString(-1828445062), 3000, Toast.MsgType.WARNING).show();
                    return false;
                default:
                case DialogResult.No:
                    return true;
            }
        }

        /// <summary>
        /// Shows an open dialog for .scp and .xlsx files and picks the loader from the chosen name.
        /// A name containing .xlsx uses excelLoadFile; otherwise a name containing scp uses
        /// LoadFile; anything else yields no project. It returns OK with the project, the dialog's
        /// own result when that was not OK, or No with a null project when loading returned null or
        /// threw.
        /// </summary>
        private static DialogResult loadProject(out ScProject project)
        {
            try
            {
                OpenFileDialog fd = new OpenFileDialog();
                fd.Filter = "Project File|*.scp|Excel files (*.xlsx)|*.xlsx";
                fd.Title = StringRes.GetString(243781772); 
                fd.AddExtension = true;
                fd.CheckFileExists = true;
                fd.CheckPathExists = true;
                DialogResult result = fd.ShowDialog();
                if(DialogResult.OK != result)
                {
                    project = null;
                    return result;
                }


                // OpenFile returns a Stream; the cast gives access to Name, which chooses the
                // loader.
                FileStream file = (FileStream)fd.OpenFile();
                ScProject tmp = null;

                if (file.Name.Contains(".xlsx"))
                {
                    tmp = ScProject.excelLoadFile(fd.FileName,file.Name, Program.APP_DIR.APP_DATA__TEMP,true); 
                }
                else if (file.Name.Contains("scp"))
                {
                    tmp = ScProject.LoadFile(file, Program.APP_DIR.APP_DATA__TEMP, true);
                }

                file.Close();
                if (tmp != null)
                {
                    project = tmp;
                    return DialogResult.OK;
                }
                else
                {
                    project = null;
                    return DialogResult.No;
                }
            }
            catch (Exception ex)
            {
                Log.e(TAG, ex.ToString());
                project = null;
                return DialogResult.No;
            }
        }

        /// <summary>
        /// Picks the target path: a save dialog when isSaveAs is set or the project has no saved
        /// file yet, otherwise mFilePath. It writes the project, flushes and closes the file, then
        /// shows a toast linking to it. It returns OK on success, the dialog's result or Cancel for
        /// an empty name when the user backs out, and No when the path is null or anything throws.
        /// </summary>
        private static DialogResult saveProject(ScProject project, bool isSaveAs)
        {
            try
            {
                String saveFile = null;
                if (isSaveAs || !project.mSavedFileExists)
                {
                    SaveFileDialog dialog = new SaveFileDialog();
                    dialog.Filter = "Project File|*.scp";
                    dialog.Title = StringRes.GetString(isSaveAs ? 1230785806 : -189574681);
                    dialog.AddExtension = true;
                    dialog.OverwritePrompt = true;
                    dialog.FileName = project.getName();
                    DialogResult result = dialog.ShowDialog();
                    if (DialogResult.OK != result)
                        return result;

                    if ("" == dialog.FileName)
                    {
                        return DialogResult.Cancel;
                    }
                    saveFile = dialog.FileName;
                }
                else
                {
                    saveFile = project.mFilePath;
                }

                // The path can be null here only when it was taken from mFilePath for a project
                // whose mSavedFileExists is set.
                if (saveFile == null) return DialogResult.No;

                // FileMode.Create truncates an existing file, so its old contents are replaced.
                FileStream file = new FileStream(saveFile, FileMode.Create, FileAccess.Write);
                project.SaveFile(file, true);
                file.Flush();
                file.Close();

                Toast okToast = Toast.makeText(string.Format(StringRes.GetString(-1770763380), Path.GetFileName(file.Name)), 7000, Toast.MsgType.SUCCESS);
                okToast.setFileLinkText(StringRes.GetString(-858622469), file.Name);
                okToast.show();

                return DialogResult.OK;

            }
            catch (Exception ex)
            {
                Log.e(TAG, ex.ToString());

                return DialogResult.No;
            }
        }

        /// <summary>
        /// Asks for a CSV target and lets ScProject.exportCSVFile write it; a null return means
        /// failure and gives No. The language flag is true when the default language is HUNGARIAN.
        /// </summary>
        private static DialogResult exportDataToCSV(ScProject project)
        {
            try
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "CSV File|*.csv";
                dialog.Title = StringRes.GetString(83282475);
                dialog.AddExtension = true;
                dialog.OverwritePrompt = true;
                dialog.FileName = project.getName();
                DialogResult result = dialog.ShowDialog();
                if (DialogResult.OK != result)
                    return result;

                if ("" == dialog.FileName)
                {
                    return DialogResult.Cancel;
                }
                string filePath = dialog.FileName;

                bool IsHungarianLogin = SupportLanguage.DefaultLanguage == SupportLanguage.HUNGARIAN; // 헝가리에서 실행 했는지 확인
                string fullPath = project.exportCSVFile(filePath, IsHungarianLogin);
                if (fullPath == null)
                {
                    return DialogResult.No;
                }
                Toast okToast = Toast.makeText(string.Format(StringRes.GetString(-1770763380), Path.GetFileName(fullPath)), 7000, Toast.MsgType.SUCCESS);
                okToast.setFileLinkText(StringRes.GetString(-858622469), fullPath);
                okToast.show();

                return DialogResult.OK;

            }
            catch (Exception ex)
            {
                Log.e(TAG, ex.ToString());

                return DialogResult.No;
            }
        }


        #endregion

        #region GUI: Snapshot View Tab
        //GUI Snapshot Data Update


        private void cacheSnapshotData(SensorDInfo[] sensorInfos, Boolean updateForce)
        {
            // On the first call the cache is sized to this reading. Each slot is then replaced
            // only when updateForce is set or the new entry has data, so a port with an empty
            // reading keeps its last value. Example: cached {a1, b1} and new {a2 with 0 values, b2
            // with 3} leave {a1, b2}. The first call also refreshes the buttons, since Start
            // depends on a non-null cache.
            Boolean first = (null == mSnapshotLastData);
            if (first)
            {
                mSnapshotLastData = new SensorDInfo[sensorInfos.Length];
            }

            for (int i = 0; i < sensorInfos.Length; i++)
            {
                SensorDInfo info = sensorInfos[i];
                if (updateForce || (null != info && 0 < info.dataCount()))
                {
                    mSnapshotLastData[i] = info;
                }
            }

            if (first)
            {
                this.uiUpdate_menuButtonsAndLayout();
            }
        }
        #endregion

        #region GUI: 컨텐츠,콘솔,문서 뷰
        /// <summary>
        /// Returns false when a content id of 0 or more is not listed in resource_files.xml, or
        /// that file is missing, or when a non-empty report path does not exist relative to the
        /// content folder. A negative id and an empty path skip their checks, so a project with
        /// neither returns true.
        /// </summary>
        private bool checkContentExists(int contentId, string reportPath)
        {
            if (0 <= contentId)
            {
                FileInfo contentDescriptorList_file = new FileInfo(Program.APP_DIR.APP_DATA__CONTENT.FullName + "\\resource_files.xml");

                if (!contentDescriptorList_file.Exists)
                { 
                    return false;
                }
                ContentDescriptorList contentDescriptorList = ContentDescriptorList.deserialize(contentDescriptorList_file);
                ContentDescriptor cd = contentDescriptorList.get(contentId);
                if (cd == null)
                {
                    return false;
                }
            }
            if (reportPath != null && 0 < reportPath.Length)
            {
                string path = Path.GetFullPath(Path.Combine(Program.APP_DIR.APP_DATA__CONTENT.FullName, reportPath));
                FileInfo reportPath_file = new FileInfo(path);
                if (!reportPath_file.Exists)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region GUI: Trash (wl_firmware check air...)

        /// <summary>
        /// science# 펌웨어 체크 후 업데이트 유도
        /// </summary>
        private Boolean checkFirmware()
        {
            // Compares the interface firmware version with a per-type minimum using strict
            // less-than: a Max device at 190 is below 193 and asks for an update, while one at 193
            // does not. Only when an update is needed and the user presses OK does it close the
            // device, start InterfaceFirmwareUpdate.exe and return true. Both callers then shut
            // the app down, even when the launch threw and was only logged.
            int firmwareVer = this.mSDK.getFirmwareVersion();
            this.mSDK.getFirmwareVersionText();
            Log.i("Program", "Interface firmware version: " + firmwareVer);

            bool needupdate = false;
            string firmware_device = "";

            // FreeLinker never asks for an update, and types not listed return false.
            switch (this.mConnectedDevice[0].DeviceType)
            {
                case DEVICE_TYPE.Max:
                    needupdate = (firmwareVer < 193);
                    break;
                case DEVICE_TYPE.Max3:
                    needupdate = (firmwareVer < 420220530);
                    break;
                case DEVICE_TYPE.FreeLinker2:
                    needupdate = (firmwareVer < 162);
                    break;
                case DEVICE_TYPE.SmartLinker:
                    needupdate = (firmwareVer < 169);
                    break;
                case DEVICE_TYPE.ScLite:
                    needupdate = (firmwareVer < 20160203);
                    break;
                case DEVICE_TYPE.SensorBox:
                    needupdate = (firmwareVer < 220160203);
                    break;
                case DEVICE_TYPE.ScPro:
                    needupdate = (firmwareVer < 242);
                    break;
                case DEVICE_TYPE.InternalDevice:
                    needupdate = (firmwareVer < 169);
                    break;
                case DEVICE_TYPE.QuickUSB:
                    return false;
                case DEVICE_TYPE.SmartCart:
                    needupdate = (firmwareVer < 620230829);
                    break;
                // The minimum here is -1, so any non-negative version passes.
                case DEVICE_TYPE.KDWeather:
                    needupdate = (firmwareVer < -1);
                    break;
                case DEVICE_TYPE.Wireless:
                    {
                        // 연결된 센서보드에 따라서 무선 센서의 버젼을 가져온다.
                        if (DEVICE_CONN_TYPE.USB_VIRTUAL_COM == this.mConnectedDevice[0].ConnectType)
                        {
                            // A wireless device over a USB virtual COM port is not checked.
                            return false;
                        }

                        // The lookup key is the first six characters of the wireless device name
                        // in lower case; a name of exactly unknown skips the check.
                        string deviceName = this.mSDK.getWirelessDeviceName();
                        if (deviceName == "unknown")
                        {
                            return false;
                        }

                        string headName = deviceName.Substring(0, 6);
                        int latestVersion = WLSensorUtil.getSensorFimwareversion(headName.ToLower());
                        needupdate = (firmwareVer < latestVersion);

                        if (needupdate)
                        {
                            // wlsensor becomes the updater's argument; every other type passes an
                            // empty string.
                            firmware_device = "wlsensor";
                        }
                    }
                    break;
                case DEVICE_TYPE.FreeLinker:
                    break;
                default:
                    return false;
            }

            if (needupdate)
            {
                Log.i("Program", "Last firmware version: " + 20160203);
                Log.i("Program", "start updating firmware");
                InputDialog dlg = new InputDialog(StringRes.GetString(-825926336), InputType.MESSAGE, StringRes.GetString(711038973), InputDialogButtons.OKNo);
                dlg.fitToScreenCenter();
                DialogResult result = dlg.ShowDialog();
                if (result == DialogResult.OK)
                {
                    try
                    {
                        this.mSDK.closeDevice();
                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        startInfo.FileName = Path.Combine(Program.APP_DIR.APP_INSTALL.FullName, "InterfaceFirmwareUpdate.exe");
                        startInfo.Arguments = firmware_device;
                        Process.Start(startInfo);
                    }
                    catch(Exception e)
                    {
                        Log.d("dev", " Process.Start error: " + e.ToString());
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Makes the project current and rebuilds the charts. When its content or report is
        /// missing, the user may choose Ignore to load it anyway; any other answer returns with the
        /// old project untouched. Views with no tables, or whose first table has null X data, are
        /// removed first. Then all chart controls are recreated and restacked, and the content and
        /// report open when they exist.
        /// </summary>
        private void onProjectLoaded(ScProject project)
        {
            bool showContent = checkContentExists(project.mContentID, project.mReportPath);
            if (!showContent)
            {
                InputDialog dlg = new InputDialog(StringRes.GetString(-608413092), InputType.MESSAGE, StringRes.GetString(-250450126), InputDialogButtons.IgnoreAbort);
                DialogResult result = dlg.ShowDialog();
                if (DialogResult.Ignore != result)
                {
                    return;
                }
            }

            this.mProject = project;

            // Removals are collected first, because removing from mViewList inside its foreach
            // would throw.
            List<ExperimentView> removeList = new List<ExperimentView>();
            foreach (ExperimentView view in mProject.mViewList)
            {
                if (view.mTables.Count != 0)
                {
                    if (view.mTables[0].mXData.Data == null)
                    {
                        Log.d(TAG, "mXData.Data = null delete view " + view.ToString());
                        removeList.Add(view);
                    }     
                }
                else
                {
                    Log.d(TAG, "mTables.Count = 0 delete view " + view.ToString());
                    removeList.Add(view);
                }
            }
            foreach (ExperimentView view in removeList)
            {
                mProject.mViewList.Remove(view);
            }

            // Charts from the previous project are removed before createChart adds new ones;
            // otherwise an id already in mChartDic would make Dictionary.Add throw.
            this.clearAllChartAndThumbnail();

            foreach (ExperimentView view in mProject.mViewList)
            {
                this.createChart(view);
            }

            this.invalidateChartSizeAndVisible();
            this.centerPanel_Experiment.imageListView_thumb.Refresh();

            // showContent is false after Ignore, so a missing content or report is not opened.
            if (showContent)
            {
                if (0 <= mProject.mContentID)
                {
                    this.centerPanel_ContentView.open(mProject.mContentID, false);
                }
                if (mProject.mReportPath != null && 0 < mProject.mReportPath.Length)
                {
                    this.centerPanel_ReportView.open(mProject.mReportPath);
                }
            }
        }

        /// <summary>
        /// Merges views from another project into the current one. After the same missing-content
        /// prompt as onProjectLoaded, each view whose id is not present yet and whose first table
        /// has X data is appended; views with a known id are skipped. Example: current ids {1, 2}
        /// and added {2, 3} add only view 3. Then links are rebuilt, all charts are recreated, and
        /// the added project's content and report are opened.
        /// </summary>
        private void onProjectAdded(ScProject project)
        {
            bool showContent = checkContentExists(project.mContentID, project.mReportPath);
            if (!showContent)
            {
                InputDialog dlg = new InputDialog(StringRes.GetString(-608413092), InputType.MESSAGE, StringRes.GetString(-250450126), InputDialogButtons.IgnoreAbort);
                DialogResult result = dlg.ShowDialog();
                if (DialogResult.Ignore != result)
                {
                    return;
                }
            }

            foreach (ExperimentView view in project.mViewList)
            {
                bool match = false;
                foreach (ExperimentView view2 in mProject.mViewList)
                {
                    if (view.mId == view2.mId)
                    {
                        match = true;
                        break;
                    }
                }

                if (match == false)
                {
                    if (view.mTables.Count != 0)
                    {
                        if (view.mTables[0].mXData.Data != null)
                        {
                            this.mProject.mViewList.Add(view);
                        }
                    }
                }
            }

            // Runs after all views are in and before the charts are recreated from them.
            this.mProject.datalinkRebuild();

            this.clearAllChartAndThumbnail();

            foreach (ExperimentView view in this.mProject.mViewList)
            {
                this.createChart(view);
            }

            this.invalidateChartSizeAndVisible();
            this.centerPanel_Experiment.imageListView_thumb.Refresh();

            if (showContent)
            {
                if (0 <= project.mContentID)
                {
                    this.centerPanel_ContentView.open(project.mContentID, false);
                }
                if (project.mReportPath != null && 0 < project.mReportPath.Length)
                {
                    this.centerPanel_ReportView.open(project.mReportPath);
                }
            }
        }
        #endregion
    }
}
