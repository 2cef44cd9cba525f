/**
 * @file ExperimentPanel.cs
 * @date 2017. 10. 23.
 */
using com.bridara.common;
using com.bridara.scapp.uicommon;
using com.bridara.scsdk;
using SharpCommonFramework;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace com.bridara.scapp
{
    public partial class ExperimentPanel : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Also used as the control's Name in InitializeComponent and as the log tag in
        /// updateSnapshot.
        /// </summary>
        const string TAG = "ExperimentPanel";

        /// <summary>
        /// mLargeSnapshots and mSmallSnapshots are filled here, so they are set before initText and
        /// any update method, which all index them.
        /// </summary>
        public ExperimentPanel()
        {
            InitializeComponent();

            // Each of the four large and four small controls gets its channel image in A to D
            // order, the same order used by the arrays below.
            this.largeSnapshotControl_A.pictureBox_channel_name.Image = Properties.Resources.snapshot_channel_a;
            this.largeSnapshotControl_B.pictureBox_channel_name.Image = Properties.Resources.snapshot_channel_b;
            this.largeSnapshotControl_C.pictureBox_channel_name.Image = Properties.Resources.snapshot_channel_c;
            this.largeSnapshotControl_D.pictureBox_channel_name.Image = Properties.Resources.snapshot_channel_d;
            this.smallSnapshotControl_A.pictureBox_channel_name.Image = Properties.Resources.snapshot_channel_a;
            this.smallSnapshotControl_B.pictureBox_channel_name.Image = Properties.Resources.snapshot_channel_b;
            this.smallSnapshotControl_C.pictureBox_channel_name.Image = Properties.Resources.snapshot_channel_c;
            this.smallSnapshotControl_D.pictureBox_channel_name.Image = Properties.Resources.snapshot_channel_d;

            // Index i in both arrays matches position i of the sensor arrays passed to the update
            // methods. Channel A is slot 0 and D is slot 3.
            mLargeSnapshots = new LargeSnapshotControl[] { this.largeSnapshotControl_A, this.largeSnapshotControl_B, this.largeSnapshotControl_C, this.largeSnapshotControl_D };
            mSmallSnapshots = new SmallSnapshotControl[] { this.smallSnapshotControl_A, this.smallSnapshotControl_B, this.smallSnapshotControl_C, this.smallSnapshotControl_D };

            initText();

            // This replaces the designer height of 270. updateSnapshot later resizes the panel to
            // fit the shown controls.
            panel_LargeSnapshot.Height = 120;
        }
        private void initText()
        {
            // If StringRes is not ready, the method returns at once. The designer fonts and the
            // built-in label texts then stay in place.
            if (!StringRes.isInitialized())
            {
                return;
            }

            foreach (LargeSnapshotControl control in this.mLargeSnapshots)
            {
                control.NameFont = FontManager.getInstance().APP_FONT_SENSOR_NAME.getFont();
                control.DataFont = FontManager.getInstance().APP_FONT_SENSOR_DATA.getFont();
                // rearrange is called after the new fonts are set, so the title layout is rebuilt
                // for them.
                control.flowLayoutPanel_title.rearrange();
            }

            foreach (SmallSnapshotControl control in this.mSmallSnapshots)
            {
                control.DataFont = FontManager.getInstance().APP_FONT_SENSOR_DATA.getFont();
                control.flowLayoutPanel_data.rearrange();
            }

            this.label_disconn_message.Font = FontManager.getInstance().DIALOG_FONT_CONTENT_STRONG.getFont();
            this.label_disconn_message.Text = StringRes.GetString(1322964981);

            this.label_no_sensor_large.Font = FontManager.getInstance().DIALOG_FONT_CONTENT_STRONG.getFont();
            this.label_no_sensor_large.Text = StringRes.GetString(984995013);
            this.label_no_sensor_small.Font = FontManager.getInstance().DIALOG_FONT_CONTENT_STRONG.getFont();
            this.label_no_sensor_small.Text = StringRes.GetString(984995013);
            this.imageListView_thumb.Font= FontManager.getInstance().DIALOG_FONT_CONTENT.getFont();
        }

        // Indicator 관련 함수 START

        public void indicator_circler_enable(bool enabel)
        {

            // Both spinners are shown or hidden together and started or stopped with that state.
            this.indicator_refresh_sensor_large.Visible = enabel;
            this.indicator_refresh_sensor_small.Visible = enabel;

            if (enabel)
            {
                indicator_refresh_sensor_large.Start();
                indicator_refresh_sensor_small.Start();
            }
            else
            {
                indicator_refresh_sensor_large.Stop();
                indicator_refresh_sensor_small.Stop();
            }
        }

        // Indicator 관련 함수 END


        // 진입점 1
        public void updateSensor(SensorDInfo[] retSensorValues, bool sensorUpdates ,DeviceInfo[] deviceInfo = null)
        {
            // noSensor is true for null, for an empty array (0 nulls counted equals length 0), or
            // when every element is null. For example, [null, null] gives count 2, which equals
            // length 2.
            bool noSensor = (retSensorValues == null ||
                retSensorValues.Length == ArrayUtil.countOf(retSensorValues, null));
            this.label_no_sensor_large.Visible = noSensor;
            this.label_no_sensor_small.Visible = noSensor;

            // Every sensor update stops and hides the refresh spinners, whatever it contains.
            this.indicator_circler_enable(false);

            // With no sensors, all four slots in both rows are hidden and cleared, whatever the
            // array length.
            if (noSensor)
            {
                // 센서가 전부 해제 되었을때
                for (int i = 0; i < this.mLargeSnapshots.Length; i++)
                {
                    mLargeSnapshots[i].Visible = false;
                    mLargeSnapshots[i].ClearData();
                }
                for (int i = 0; i < this.mSmallSnapshots.Length; i++)
                {
                    mSmallSnapshots[i].Visible = false;
                    mSmallSnapshots[i].ClearData();
                }
                return;
            }

            // Otherwise each position i drives large and small control i. A null entry hides and
            // clears that slot. A non-null entry loads its info before being made visible. Slots
            // at or past the array length are not touched.
            for (int i = 0; i < retSensorValues.Length; i++)
            {
                SensorDInfo info = retSensorValues[i];
                if (info == null)
                {
                    mLargeSnapshots[i].Visible = false;
                    mLargeSnapshots[i].ClearData(); 
                    mSmallSnapshots[i].Visible = false;
                    mSmallSnapshots[i].ClearData();
                } else
                {
                    mLargeSnapshots[i].SetSensorInfo(info, deviceInfo, i);
                    mSmallSnapshots[i].SetSensorInfo(info);
                    mLargeSnapshots[i].Visible = true;
                    mSmallSnapshots[i].Visible = true;
                }
            }
        }
        // 진입점2
        public void updateSensorMenuEnable(bool isRunning,SensorDInfo[] retSensorValues)
        {
            // A null array does nothing. Otherwise the manage button on each large control up to
            // the array length is enabled only while isRunning is false.
            if (retSensorValues != null) {
                for (int i = 0; i < retSensorValues.Length; i++) {
                    mLargeSnapshots[i].SetSensorManageButtonEnable(!isRunning);
                }
            }
        }
        // 진입점 3
        public void updateSnapshot(SensorDInfo[] retSensorValues, bool showAbsValue)
        {
            // Snapshot data is written only to non-null positions whose control is already
            // visible. Visibility is decided by updateSensor.
            if (retSensorValues == null)
            {
                Log.e(TAG, "updateSnapshot() first param is null !!!!");
                return;
            }
            // height ends as the largest minSize height among the visible large controls. If none
            // is visible, it stays 0 and the panel collapses.
            int height = 0;
            for (int i = 0; i < retSensorValues.Length; i++)
            {
                SensorDInfo info = retSensorValues[i];
                if (info != null)
                {
                    if (mLargeSnapshots[i].Visible)
                    {
                        mLargeSnapshots[i].SetSnapshotData(info, showAbsValue);
                        // Example: visible controls with min heights 180 and 210 give height 210.
                        height = Math.Max(mLargeSnapshots[i].minSize().Height,height);
                    }
                    if (mSmallSnapshots[i].Visible)
                    {
                        mSmallSnapshots[i].SetSnapshotData(info, showAbsValue);
                    }
                }
            }
            // The panel and all four large controls, hidden ones included, are resized only when
            // the computed height differs from the panel's current height.
            if (panel_LargeSnapshot.Height != height)
            {
                panel_LargeSnapshot.Height = height;
                foreach (var snap in mLargeSnapshots) {
                    snap.Height = height;
                }
            }
        }
    }
}
