/*
 * Treats up to four USB sensors, matched by vendor and product ID, as the channels of one device,
 * tied together by three parallel per-channel arrays. checkCableConnectStatusChanged scans
 * attached USB devices and keeps each channel whose open sensor's location is still present. It
 * places newly seen devices into free slots of the detection cache. recognizeSensor then opens,
 * identifies and switches to digital mode each selected cached device, filling the sensor and info
 * slots that measurement, snapshot, zeroing and range calls walk by channel index.
 */
using System;
using System.Collections.Generic;

using com.bridara.common;

using LibUsbDotNet;
using LibUsbDotNet.Main;


namespace com.bridara.scsdk
{
    public class QUSBDevice : SMBLDevice
    {
        private const String TAG = "QUSBSensor";
        /// <summary>
        /// Sizes all three per-channel arrays and bounds every channel loop, so arrays passed in by
        /// callers must hold at least this many entries.
        /// </summary>
        private const int MAX_SENSOR_COUNT = 4;
        /// <summary>
        /// A scan considers only USB devices that report both this vendor ID and the product ID
        /// below.
        /// </summary>
        private const int VID = 0x0547;
        private const int PID = 0x1003;

        /// <summary>
        /// Provides the sensor information table that recognizeSensor uses to turn a sensor ID read
        /// from a device into channel info.
        /// </summary>
        private SMBLSDK mSDK;

        /// <summary>
        /// Indexed by channel: the USB registry entry assigned to that channel by the last scan, or
        /// null; recognizeSensor opens sensors from these entries.
        /// </summary>
        private UsbRegistry[] mNewDetectSensorCache; // 관리대상 usb이 아닌 것도 cache

        /// <summary>
        /// Opened sensors by channel; a slot is null when nothing was recognized there, and
        /// recognizeSensor keeps it in step with mSensorInfo.
        /// </summary>
        private QUSBSensor[] mQUSBSensors;

        /// <summary>
        /// Per-channel info objects that receive measured data; recognizeSensor sets and clears
        /// each one together with the matching sensor slot.
        /// </summary>
        private SensorDInfoImpl[] mSensorInfo;

        public QUSBDevice(SMBLSDK sdk, ConnectionWrapper[] connection)
            : base(connection)
        {
            mSDK = sdk;
            mNewDetectSensorCache = new UsbRegistry[MAX_SENSOR_COUNT];
            mQUSBSensors = new QUSBSensor[MAX_SENSOR_COUNT];
            mSensorInfo = new SensorDInfoImpl[MAX_SENSOR_COUNT];
        }

        //@Override
        public override int connect()
        {
            Log.d("devuser quick", "connect()");
            // Only records state; no USB device is opened here, since sensors are opened per
            // channel in recognizeSensor.
            mDeviceState = DeviceState.CONNECTED;

            return 0;
        }

        //@Override
        public override void preprocessDisconnect()
        {
            Log.d("devuser quick", "preprocessDisconnect()");
            mDeviceState = DeviceState.CLOSING;
        }

        //@Override
        public override void disConnect()
        {
            Log.d("devuser quick", "disConnect()");
            mDeviceState = DeviceState.NOT_CONNECT;

            // Open sensors are closed first, then every sensor slot is nulled so channels start
            // empty; mSensorInfo and the detection cache are left as they are.
            for (int i = 0; i < MAX_SENSOR_COUNT; ++i)
            {
                QUSBSensor sensor = mQUSBSensors[i];
                if (sensor != null && sensor.isOpen())
                {
                    sensor.disConnect();
                }
            }

            ArrayUtil.fill(mQUSBSensors, null);
        }

        //@Override
        public override CommandStatus checkDeviceType()
        {
            Log.d("devuser quick", "checkDeviceType()");

            // QuickUSB는 확장형 Device 임
            return CommandStatus.OK;
        }

        public override CommandStatus checkDeviceConnect()
        {
            Log.d("devuser quick", "checkDeviceConnect()");

            // usb는 connectLink가 쓸모없다. sensor의 존재여부로 판단한다.
            return CommandStatus.OK;
        }

        //@Override
        public override bool[] checkCableConnectStatusChanged()
        {
            Log.d("devuser quick", "checkCableConnectStatusChanged()");

            // Location strings of currently open sensors by channel; a channel whose sensor exists
            // but is closed keeps null here.
            string[] connectLocInfos = new string[MAX_SENSOR_COUNT]; // USB는 위치정보를 사용한다.
            bool[] changeds = new bool[MAX_SENSOR_COUNT];       // changed 삭제
            QUSBSensor sensor;
            for (int i = 0; i < MAX_SENSOR_COUNT; ++i) // USB는 센서쪽을 기준으로 연결해제를 확인해서
            {
                sensor = mQUSBSensors[i];

                // Every channel that holds a sensor starts out as changed and is cleared only if
                // its location is found again in this scan.
                if (sensor != null)
                {
                    changeds[i] = true;
                    if (sensor.isOpen())
                    {
                        connectLocInfos[i] = sensor.getConnectionLocationInfo();
                    }
                }
            }

            // The cache is rebuilt on every scan, so a device missing from this scan leaves its
            // channel null.
            ArrayUtil.fill(mNewDetectSensorCache, null);
            List<UsbRegistry> extensionDevice = new List<UsbRegistry>(); // 센서는 아니지만 usb라서 연결된 것
            UsbRegDeviceList sensorlist = UsbDevice.AllDevices;
            if (sensorlist.Count > 0)
            {
                foreach (UsbRegistry registry in sensorlist)
                {
                    // Devices with other IDs are skipped; a matching device whose location matches
                    // no open sensor is collected as new, while a match keeps its channel.
                    if ((VID == registry.Vid) && (PID == registry.Pid))
                    {
                        // USB 이상의 Device인 경우
                        String locInfo = registry.DeviceProperties["LocationInformation"].ToString();
                        int idx = ArrayUtil.indexOf(connectLocInfos, locInfo);
                        if (idx < 0)
                        {
                            extensionDevice.Add(registry);
                        }
                        else
                        {
                            changeds[idx] = false;
                            mNewDetectSensorCache[idx] = registry;
                        }
                    }
                }

                // Sensors of changed channels are closed here, but their objects stay in
                // mQUSBSensors until recognizeSensor replaces or clears them.
                if (ArrayUtil.countOf(changeds, true) > 0) // 변경된 부분이 있을 때 기존 변경된 센서 연결을 끊음
                {
                    for (int i = 0; i < MAX_SENSOR_COUNT; ++i)
                    {
                        if (changeds[i])
                        {
                            sensor = mQUSBSensors[i];
                            if (sensor != null)
                            {
                                sensor.disConnect();
                            }
                        }
                    }
                }

                // Example: sensors at locations A (channel 0) and B (channel 1), and the scan
                // finds A and C. Channel 0 matches, B's sensor is closed and C is new. The count
                // of null slots is 2, the loop runs once, and C fills the first null cache slot,
                // channel 1, giving [false, true, false, false].
                int undeteced = ArrayUtil.countOf(mQUSBSensors, null);
                if ((extensionDevice.Count > 0) && (undeteced > 0))
                { // 비어진 것에 우선 Device를 채움
                    // The number of null sensor slots caps how many new devices are taken, but
                    // each goes into the first null cache slot; devices beyond the cap are not
                    // placed.
                    for (int i = 0; (i < undeteced) && (i < extensionDevice.Count); ++i)
                    {
                        int idx = ArrayUtil.indexOf(mNewDetectSensorCache, null);
                        if (idx < 0)
                        {
                            break;
                        }
                        mNewDetectSensorCache[idx] = extensionDevice[i];
                        changeds[idx] = true;
                    }
                }
            }
            else
            {
                // When no USB device is enumerated at all, the result is null instead of an array
                // and no sensor is closed, so callers must handle null.
                changeds = null;
            }

            return changeds;
        }

        //@Override
        public override bool[] checkCableConnectStatusChanged_Async()
        {
            // Runs the same blocking scan as the synchronous call and returns its result
            // unchanged.
            Log.d("devuser quick", "checkCableConnectStatusChanged_Async()");

            // java sdk의 async와 동일락
            return checkCableConnectStatusChanged();
        }

        //@Override
        internal override bool recognizeSensor(bool[] channelSelect, SensorDInfoImpl[] recognizedSensors)
        {
            Log.d("devuser quick", "recognizeSensor()");

            // Only channels flagged in channelSelect are touched; unselected channels keep their
            // previous sensor and info.
            ScSensorInformations sensorInfos = mSDK.mSensorInfos;
            for (int i = 0; i < MAX_SENSOR_COUNT; ++i)
            {
                if (channelSelect[i])
                {
                    // A selected channel that got no registry entry in the last scan is cleared.
                    if (mNewDetectSensorCache[i] == null)
                    {
                        mQUSBSensors[i] = null;
                        mSensorInfo[i] = null;
                        continue;
                    }

                    QUSBSensor sensor = new QUSBSensor(
                        new USBConnection(mNewDetectSensorCache[i]));
                    // open returns 0 on success; identification and digital mode must then both
                    // succeed, and any failure closes the sensor and clears both slots for that
                    // channel.
                    if (sensor.open() == 0)
                    {
                        if (!sensor.recognizeSensor())
                        {
                            Log.e(TAG, "recognizeSensor fail");
                            sensor.disConnect();
                            mQUSBSensors[i] = null;
                            mSensorInfo[i] = null;
                            continue;
                        }

                        if (!sensor.setDigitalMode())
                        {
                            Log.e(TAG, "setDigitalMode fail");
                            sensor.disConnect();
                            mQUSBSensors[i] = null;
                            mSensorInfo[i] = null;
                            continue;
                        }

                        mQUSBSensors[i] = sensor;
                        // The sensor ID read from the device selects the sensor description from
                        // the SDK table that the channel info is built on.
                        ScSensorInfo sensorInfo = sensorInfos.findQUSBSensorInfoBySensorID(
                            sensor.getSensorId());
                        SensorDInfoImpl sensorDInfo = new SensorDInfoImpl(sensorInfo, i, false);
                        mSensorInfo[i] = sensorDInfo;
                        continue;
                    }

                    mQUSBSensors[i] = null;
                    mSensorInfo[i] = null;
                }
            }

            // All four slots are copied whatever was selected, so recognizedSensors needs room for
            // MAX_SENSOR_COUNT entries; the result is true even when every channel failed.
            Array.Copy(mSensorInfo, 0, recognizedSensors, 0, MAX_SENSOR_COUNT);

            return true;
        }

        //@Override
        public override bool checkSensorConnectStatus()
        {
            Log.d("devuser quick", "checkSensorConnectStatus()");

            // disable
            return true;
        }

        //@Override
        public override DEVICE_TYPE getType()
        {
            Log.d("devuser quick", "getType()");

            return DEVICE_TYPE.QuickUSB;
        }

        //@Override
        public override int getMaxChannelCount()
        {
            Log.d("devuser quick", "getMaxChannelCount()");

            return MAX_SENSOR_COUNT;
        }

        //@Override
        public override int getFirmwareVersion()
        {
            Log.d("devuser quick", "getFirmwareVersion()");

            // A fixed value, not read from any device; getFirmwareVersionText returns the same
            // digits as text.
            return 20160623; // c#의 경우 device에서 firmware 정보를 받을 필요 없음
        }

        //@Override
        public override String getFirmwareVersionText()
        {
            Log.d("devuser quick", "getFirmwareVersionText()");

            return "20160623"; // c#의 경우 device에서 firmware 정보를 받을 필요 없음
        }


        //@Override
        public override void setMeasureSetting(double measureIntervalSec, int measureTimeSec)
        {
            Log.d("devuser quick", "setMeasureSetting()");

            // Seconds become whole milliseconds through Math.Round, so 0.05 s gives 50 and 0.0014
            // s gives 1.
            int ms_interval = (int)Math.Round(measureIntervalSec * 1000); // 1000은 ms
            for (int i = 0; i < MAX_SENSOR_COUNT; ++i)
            {
                QUSBSensor sensor = mQUSBSensors[i];
                if (sensor != null && sensor.isOpen())
                {
                    sensor.setMeasureSetting(ms_interval);
                }
            }
        }

        //@Override
        public override bool startMeasure()
        {
            Log.d("devuser quick", "startMeasure()");

            bool res = false;

            // Photogate channels first have their data cleared and get a photogate control
            // command; any failure returns false before any sensor is told to start.
            for (int i = 0; i < MAX_SENSOR_COUNT; ++i)
            {
                // photogate인 경우는 측정 시작 명령 전에 먼저, 별도의 센서 명령이 필요하다.
                SensorDInfoImpl info = mSensorInfo[i];
                if (info != null && mQUSBSensors[i] != null &&
                    (int)SENSOR_ID_CODE.QUSB_PHOTOGATE_1023 == (int)info.getSensorId())
                {
                    info.clearPhotogateData();
                    if (!mQUSBSensors[i].sensorControl_Photogate(info))
                    {
                        return false;
                    }
                }
            }

            // Sensors start in channel order, and a failure returns at once, leaving earlier
            // sensors started and the state unchanged. With no open sensor the result stays false
            // while the state still becomes RUNNING.
            for (int i = 0; i < MAX_SENSOR_COUNT; ++i)
            {
                QUSBSensor sensor = mQUSBSensors[i];
                if (sensor != null && sensor.isOpen())
                {
                    res = sensor.startMeasure();
                    if (!res)
                    {
                        return res;
                    }
                }
            }

            mDeviceState = DeviceState.RUNNING;

            return res;
        }

        //@Override
        public override bool stopMeasure()
        {
            Log.d("devuser quick", "stopMeasure()");

            // Starts as true, so a device with no open sensor reports success; the first failing
            // sensor returns false and leaves the state unchanged.
            bool res = true;
            for (int i = 0; i < MAX_SENSOR_COUNT; ++i)
            {
                QUSBSensor sensor = mQUSBSensors[i];
                if (sensor != null && sensor.isOpen())
                {
                    res = sensor.stopMeasure();
                    if (!res)
                    {
                        return res;
                    }
                }
            }

            mDeviceState = DeviceState.CONNECTED;

            return res;
        }

        internal override bool readMeasureData(SensorDInfoImpl[] retValues)
        {
            Log.d("devuser quick", "readMeasureData()");

            bool res = false;
            // count becomes the smallest pending count among present sensors, so every channel
            // reads the same number of samples: with 12 and 9 pending, 9 are read from each.
            int count = Int32.MaxValue;
            for (int i = 0; i < MAX_SENSOR_COUNT; ++i)
            {
                QUSBSensor sensor = mQUSBSensors[i];
                if (sensor != null)
                {
                    count = Math.Min(count, sensor.getMeasureDataCount());
                }
            }

            for (int i = 0; i < MAX_SENSOR_COUNT; ++i)
            {
                QUSBSensor sensor = mQUSBSensors[i];
                if (sensor != null)
                {
                    // When any sensor has nothing pending, count is 0 and no channel reads, yet
                    // each info is still returned. mSensorInfo[i] must be non-null wherever a
                    // sensor is present, which recognizeSensor ensures.
                    if (0 < count)
                    {
                        res = sensor.readMeasureData(mSensorInfo[i], count);
                        mSensorInfo[i].makeSnapshotCache();
                    }
                    retValues[i] = mSensorInfo[i];
                }
                else
                {
                    retValues[i] = null;
                }
            }

            // The result is that of the last channel read, not a combined result of all channels.
            return res;
        }

        //@Override
        public override void setSnapshotSetting(float snapshotInterval) {
            // Nothing is sent or stored here.
            Log.d("devuser quick", "setSnapshotSetting()");

            // 실제 setting은 snapshot 요청 시에 변경해서 보낸다.
        }

        internal override bool readSnapshotData(SensorDInfoImpl[] retValues)
        {
            Log.d("devuser quick", "readSnapshotData()");

            bool res = false;
            for (int i = 0; i < MAX_SENSOR_COUNT; ++i)
            {
                QUSBSensor sensor = mQUSBSensors[i];

                // Only open sensors are read, and as with measurement data the returned value
                // reflects the last channel read.
                if (sensor != null && sensor.isOpen())
                {
                    res = sensor.readSnapshotData(mSensorInfo[i]);
                    mSensorInfo[i].makeSnapshotCache();
                    retValues[i] = mSensorInfo[i];
                }
                else
                {
                    retValues[i] = null;
                }
            }

            return res;
        }

        //@Override
        public override bool setCalibration(int channel, int pointIndex, float pointValue)
        {
            Log.d("devuser quick", "setCalibration()");
            // Calibration is not supported by this device and always reports failure.
            return false;
        }

        //@Override
        public override bool resetCalibration(int channel)
        {
            Log.d("devuser quick", "resetCalibration()");
            return false;
        }

        //@Override
        public override bool setCurrentValueAsZero(int channel, bool setAsZero)
        {
            Log.d("devuser quick", "setCurrentValueAsZero()");

            // Zeroing is applied to the channel info only, with no device command; channel must be
            // within 0 to MAX_SENSOR_COUNT - 1 or indexing throws.
            SensorDInfoImpl info = mSensorInfo[channel];
            if (info == null || !info.canZeroSet())
            {
                return false;
            }

            return info.setCurrentValueAsZero(setAsZero);
        }

        //@Override
        public override bool setCurrentValueAsCustomSet(int channel, bool isSetCustomValue, double value)
        {
            // Uses the same canZeroSet check as zeroing, then stores the custom value on the
            // channel info.
            SensorDInfoImpl info = mSensorInfo[channel];
            if (info == null || !info.canZeroSet())
            {
                return false;
            }

            return info.setCurrentValueAsCustomSet(isSetCustomValue, value);
        }

        //@Override
        public override bool setRange(int channel, int unitIndex, int rangeIndex)
        {
            Log.d("devuser quick", "setRange()");

            // A range change needs an open sensor and an info that allows range changes, and
            // rangeIndex must fall within the chosen unit's range list.
            QUSBSensor sensor = mQUSBSensors[channel];
            if (sensor != null && sensor.isOpen())
            {
                SensorDInfoImpl sensorInfo = mSensorInfo[channel];
                if (sensorInfo == null || !sensorInfo.canRangeChange())
                {
                    return false;
                }

                if (rangeIndex < 0 || sensorInfo.getUnit(unitIndex).Ranges.Count <= rangeIndex)
                {
                    // 없는 레인지를 설정하려고 한 경우
                    return false;
                }

                SENSOR_ID_CODE sid = sensorInfo.getSensorId();
                // For these sensor IDs the range is recorded only on the channel info; no command
                // is sent to the sensor.
                if ((int)sid == (int)SENSOR_ID_CODE.QUSB_TEMP_1001 ||
                    (int)sid == (int)SENSOR_ID_CODE.QUSB_MAGNETIC_FIELD_1_1007 || // (mT)
                    (int)sid == (int)SENSOR_ID_CODE.QUSB_DIFFERENTIAL_VOLTAGE_PROBE_1009 || // 센서에서 변경값을 적용시키지 않음 
                    (int)sid == (int)SENSOR_ID_CODE.QUSB_CURRENT_PROBE_1010 || // 센서에서 변경값을 적용시키지 않음 
                    (int)sid == (int)SENSOR_ID_CODE.QUSB_ACCELEROMETER_5G_1014 ||
                    (int)sid == (int)SENSOR_ID_CODE.QUSB_ACCELEROMETER_25G_1048 ||
                    (int)sid == (int)SENSOR_ID_CODE.QUSB_MAGNETIC_FIELD_2_1063)
                {
                    // 0(mm/s^2), 1(m/s^2), 2(g) => 0(m/s^2), 1(g)
                    // java sdk 와 동일
                    sensorInfo.setUnitRange(unitIndex, rangeIndex);
                    return true;
                }
                else if ((int)SENSOR_ID_CODE.QUSB_PHOTOGATE_1023 == (int)sid)
                {
                    // Photogate ranges are likewise recorded only on the info.
                    sensorInfo.setUnitRange(unitIndex, rangeIndex);
                    return true;
                }
                else if ((int)SENSOR_ID_CODE.QUSB_FORCE_SENSOR_1029 == (int)sid ||
                         (int)SENSOR_ID_CODE.QUSB_PHOTOMETRIC_LIGHT_1033 == (int)sid)
                {
                    // Force and photometric light sensors receive the range on the device first,
                    // and the info is updated only if the device accepts it; any other sensor ID
                    // falls through to false.
                    int rangeIndex2 = rangeIndex;
                    if ((int)SENSOR_ID_CODE.QUSB_FORCE_SENSOR_1029 == (int)sensorInfo.getSensorId())
                    {
                        // force sensor는 0(low) / 1(high), java의 force sensor 범위표시와 일치시킨다.
                        // 레인지 개수는 그대로(2개)지만. 값 범위는 (low : -20 ~ 20 / high : -50 ~ 50)으로 바뀐다.
                        rangeIndex2 = (2 == rangeIndex2) ? 0 : rangeIndex2;
                        // Example: a force sensor asked for index 3 sends 1 to the device while
                        // the info stores 3; index 2 sends 0, and indexes 0 and 1 pass through
                        // unchanged.
                        rangeIndex2 = (3 == rangeIndex2) ? 1 : rangeIndex2;
                    }

                    bool res = sensor.setRange(unitIndex, rangeIndex2);

                    if (!res)
                    {
                        return false;
                    }

                    sensorInfo.setUnitRange(unitIndex, rangeIndex);
                    return true;
                }
            }

            return false;
        }

        //@Override
        public override bool doSpecialCommand(int cmd, Object[] cmdParam)
        {
            Log.d("devuser quick", "doSpecialCommand()");

            // No special command is handled; every command reports failure.
            return false;
        }

        //@Override
        public override void setChangeSensor(int channel, bool isChanged)
        {
            // java는 실제 센서 반환값을 받지 않아 쓸데없음.
        }
    }

}
