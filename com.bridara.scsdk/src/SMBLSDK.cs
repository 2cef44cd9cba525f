/*
 * Keeps one process-wide SDK object that loads sensor definitions for a chosen language from
 * compressed embedded XML, opens at most one device at a time and drives it from two background
 * timers. While a device is open and no measurement runs, DetectAndSnapshotTimer checks the link,
 * watches for sensor cable changes and reads snapshot values. During a measurement, MeasureTimer
 * reads measure data and stops the run once the set measure time has passed. Both timers share
 * mOpenDevice and mSensorDynamicInfos and are switched between with pauseAll, resumeSnapshot and
 * measureStart. Readings go to DataListener objects as cloned arrays, and disconnect,
 * sensor-change and stop events go to DeviceStateListener objects.
 */
using com.bridara.common;
using com.bridara.scsdk.Properties;
using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System.Threading;

namespace com.bridara.scsdk
{
    /// <summary>
    /// SMBL 프로토콜 기반 제품을 제어하기 위한 SDK입니다.
    /// </summary>
    public class SMBLSDK
    {
        #region constant
        private const string TAG = "SMBLSDK";
        /// <summary>
        /// Tick thresholds in milliseconds for DetectAndSnapshotTimer: the link check, the sensor
        /// cable check and the snapshot read. The sensor check value is also MeasureTimer's cable
        /// check threshold and the base of the wait in sensorControl_SetCalibration.
        /// </summary>
        private const int INTERFACE_CONN_CHECK_INTERVAL_MS = 770;
        private const int SENSOR_CONN_CHECK_INTERVAL_MS = 450;
        /// <summary>
        /// Also sent to the device in seconds when it is opened: 330 / 1000.0f gives 0.33.
        /// </summary>
        private const int SNAPSHOT_INTERVAL_MS = 330;

        /// <summary>
        /// MeasureTimer reads measure data once at least this many milliseconds have built up since
        /// its last read.
        /// </summary>
        private const int MEASURE_INTERVAL_MS = 100;

        /// <summary>
        /// Declared long so that an int count of seconds multiplied by it is computed as long;
        /// 3,000,000 s becomes 3,000,000,000 ms, which would not fit in an int.
        /// </summary>
        private const long SEC_TO_MS = 1000;
        #endregion constant

        #region instance
        /// <summary>
        /// Null until initialize succeeds and again after release. Nothing locks access to it, so
        /// initialize and release are expected to run on one thread.
        /// </summary>
        internal static SMBLSDK _instance;

        /// <summary>
        /// SDK의 인스턴스를 반환합니다. 
        /// 초기화(Initialize) 함수를 통해 성공적으로 초기화되었어야 합니다.
        /// </summary>
        public static SMBLSDK getInstance()
        {
            // Returns null before initialize has succeeded or after release, so callers must check
            // the result or keep to the required call order.
            return _instance;
        }
        /// <summary>
        /// SDK를 사용하기 위해 반드시 해당 함수를 호출해야 합니다. 
        /// </summary>
        /// <param name="language">언어에 따라 센서 타입에 대한 텍스트가 결정됩니다. 예를들어 한국어인 경우 LANG_KOREAN을 넣어줍니다.</param>
        /// <returns>성공시 0 실패시 오류 코드</returns>
        public static int initialize(SupportLanguage language)
        {
            // Return codes: 0 on success, 1 when an instance already exists (it is left
            // untouched), 2 when the sensor XML for the language cannot be loaded.
            Log.i(TAG, "Initialize SDK!!!");
            if (_instance != null)
            {
                Log.e(TAG, "초기화 함수가 두번 호출되었음!");
                return 1;
            }

            // Assigned before loading so that the load runs on the new object and a failed load
            // can be undone through release().
            _instance = new SMBLSDK();
            bool success = _instance.loadSensorXML(language);
            if (success == false)
            {
                Log.e(TAG, "센서 정보 XML 파일 읽기 오류");
                // Release clears _instance, so a later initialize call starts again from nothing
                // instead of hitting the double-call check.
                SMBLSDK.release();
                return 2;
            }

            // Timers are set going only once the sensor definitions are in place.
            _instance.start();

            return 0;
        }
        /// <summary>
        /// SDK 사용을 종료하기 위해 반드시 해당 함수를 호출해야 합니다. 
        /// </summary>
        public static void release()
        {
            // With no instance this does nothing, so a second release call has no effect.
            if (_instance != null)
            {
                _instance.destory();
            }
            _instance = null;
        }
        #endregion instance

        #region private_constructors
        /// <summary>
        /// Creates both timers and the two listener lists; the timers get __init only later in
        /// start(), after the XML has loaded.
        /// </summary>
        private SMBLSDK()
        {
            mSensorDetectTimer = new DetectAndSnapshotTimer(this, INTERFACE_CONN_CHECK_INTERVAL_MS, SENSOR_CONN_CHECK_INTERVAL_MS, SNAPSHOT_INTERVAL_MS);
            mSensorMeasureTimer = new MeasureTimer(this, MEASURE_INTERVAL_MS, SENSOR_CONN_CHECK_INTERVAL_MS);
            // This list object is also the lock for every add, remove, clear and copy of device
            // state listeners.
            mDeviceStateListener = new List<DeviceStateListener>();
            // Unlike the state listener list, the data listener list is guarded by lock(this).
            mDataListener = new List<DataListener>();
        }

        /// <summary>
        /// Chooses the embedded compressed XML for the language, decompresses it and deserializes
        /// it into mSensorInfos. Returns false for an unsupported language, a decompress or reader
        /// failure, or a deserialize failure; returns true after postLoadProc has run.
        /// </summary>
        private bool loadSensorXML(SupportLanguage language)
        {
            // When definitions are already loaded they are kept, even if a different language is
            // asked for, and the call still reports success.
            if (mSensorInfos != null)
            {
                Log.e(TAG, "초기화 함수가 두번 호출되었음!");
                return true;
            }

            byte[] xmlbuffer = null;
            // Ten language codes map to their own resource; any other code returns false before
            // anything is decompressed.
            switch (language.Code)
            {
                case SupportLanguage.LanguageCode.English:
                    xmlbuffer = Resources.SMBLSensors_english;
                    break;
                case SupportLanguage.LanguageCode.Korean:
                    xmlbuffer = Resources.SMBLSensors_korea;
                    break;
                case SupportLanguage.LanguageCode.Turkish:
                    xmlbuffer = Resources.SMBLSensors_turkish;
                    break;
                case SupportLanguage.LanguageCode.Portuguese:
                    xmlbuffer = Resources.SMBLSensors_portuguese;
                    break;
                case SupportLanguage.LanguageCode.Japanese:
                    xmlbuffer = Resources.SMBLSensors_japanese;
                    break;
                case SupportLanguage.LanguageCode.Hebrew:
                    xmlbuffer = Resources.SMBLSensors_hebrew;
                    break;
                case SupportLanguage.LanguageCode.Hungarian:
                    xmlbuffer = Resources.SMBLSensors_hungarian;
                    break;
                case SupportLanguage.LanguageCode.Vietnamese:
                    xmlbuffer = Resources.SMBLSensors_vietnamese;
                    break;
                case SupportLanguage.LanguageCode.Spanish:
                    xmlbuffer = Resources.SMBLSensors_spanish;
                    break;
                case SupportLanguage.LanguageCode.Chinese:
                    xmlbuffer = Resources.SMBLSensors_chinese;
                    break;
                default:
                    Log.e(TAG, "지원하지 않는 언어입니다.!");
                    return false;
            }

            TextReader reader = null;
            try
            {
                // The decompressed bytes are wrapped in a reader over a memory stream, so the
                // whole document is held in memory before parsing.
                byte[] dec_buffer = DotNetCompress.Decompress(xmlbuffer);
                reader = new StreamReader(new MemoryStream(dec_buffer));
            }
            catch (Exception e)
            {
                Log.e(TAG, e.ToString());
                return false;
            }

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ScSensorInformations));               
                // A deserialize exception is only logged here; mSensorInfos then stays null and
                // the check below turns that into a false return.
                mSensorInfos = (ScSensorInformations)serializer.Deserialize(reader);
            }
            catch (Exception e)
            {
                Log.e(TAG, e.ToString());
            }

            if (mSensorInfos == null)
            {
                Log.e(TAG, "xml file open error = " + language);
                return false;
            }
            // Runs only on a successfully deserialized object, before anything else can query it.
            mSensorInfos.postLoadProc();
            Log.d(TAG, "xmlversion = " + mSensorInfos.XMLVersion);

            return true;
        }
        #endregion private_constructors

        #region private_session

        /// <summary>
        /// Runs while a device is idle: link checks, cable change detection and snapshot reads.
        /// </summary>
        private DetectAndSnapshotTimer mSensorDetectTimer;
        /// <summary>
        /// Runs only during a measurement; resumeSnapshot and pauseAll keep it paused otherwise.
        /// </summary>
        private MeasureTimer mSensorMeasureTimer;

        #region attribute


        /// <summary>
        /// Set under lock(this) by the three firmware update methods and cleared by their worker
        /// threads. While it is true, measureStart, measureStop and the sensorControl and special
        /// command calls return false without touching the device.
        /// </summary>
        private bool mIsFirmwareUpdating;

        /// <summary>
        /// Measure time limit in milliseconds, taken from setMeasureSetting; MeasureTimer stops the
        /// run once the elapsed total goes beyond it.
        /// </summary>
        private long mMeasureTimeMS;
        /// <summary>
        /// Reset to 0 by measureStart and increased by every MeasureTimer tick.
        /// </summary>
        private long mMeasureElapsedTimeMS;

        /// <summary>
        /// Non-null only after openDevice has passed every check; __closeDevice disconnects it and
        /// sets it back to null.
        /// </summary>
        private SMBLDevice mOpenDevice;

        private List<DeviceStateListener> mDeviceStateListener;
        private List<DataListener> mDataListener;

        /// <summary>
        /// One slot per channel, sized by the device's maximum channel count; slots stay null until
        /// recognizeSensor fills them. A null array also marks that no device is open, which
        /// __closeDevice checks first.
        /// </summary>
        private SensorDInfoImpl[] mSensorDynamicInfos;
        #endregion attribute

        #endregion private_session

        #region public_static_methods
        /// <summary>
        /// 센서ID에 해당하는 센서 이름을 반환합니다.
        /// </summary>
        /// <param name="mcode">센서ID(SENSOR_ID_CODE) 값으로 넣어줍니다.</param>
        public string Wirelesssensorgetname(SENSOR_ID_CODE mcode)
        {
            string ret = "";
            // Looks up the wireless sensor definition for the ID in the loaded XML; an unknown ID
            // gives the empty string rather than null.
            ScSensorInfo info = mSensorInfos.findWirelessSensorInfoBySensorID(mcode);
            if (info != null)
                return info.BasicInfo.fullname;
            else
                return ret;
        }

        public void Sensordetectnow()
        {
            // Asks the detect timer to run without waiting for its next tick; whether a device is
            // open is checked inside its onTick.
            mSensorDetectTimer.__triggerNow();
        }
        #endregion public_static_methods
        #region public_session

        #region SENSOR_NOT_WIRELESS

        #region LIFE_CYCLE
        /// <summary>
        /// Loaded once per SDK object by loadSensorXML and read by the name and unit lookups.
        /// </summary>
        internal ScSensorInformations mSensorInfos;
        private void start()
        {
            // Both timers get __init here; openDevice, measureStart and resumeSnapshot later
            // decide which of them is paused.
            mSensorDetectTimer.__init();
            mSensorMeasureTimer.__init();
        }
        /// <summary>
        /// Stops the detect timer first, then the measure timer, joining each. A join exception is
        /// only logged, so the measure timer is still stopped after the detect timer's join fails.
        /// </summary>
        private void destory()
        {
            mSensorDetectTimer.__destory();
            try
            {
                mSensorDetectTimer.__join();
            }
            catch (Exception e)
            {
                Log.e(TAG, "mSensorDetectTimer.join() // " + e.ToString());
            }
            mSensorMeasureTimer.__destory();
            try
            {
                mSensorMeasureTimer.__join();
            }
            catch (Exception e)
            {
                Log.e(TAG, "mSensorMeasureTimer.join() // " + e.ToString());
            }
        }
        #endregion LIFE_CYCLE

        #region DEVICE
        /// <summary>
        /// ConnectionWrapper 객체를 이용하여 Device 타입과 이름을 알아냅니다.
        /// </summary>
        /// <returns>Device 타입을 반환하며 알수없는 타입이거나 오류인경우 
        /// null을 반환합니다.</returns>
        public DEVICE_TYPE? checkDeviceType(ConnectionWrapper conn, bool checkMBL, bool checkSMBL, out string name, out SENSOR_ID_CODE did)
        {
            // The out values are set first so every return leaves them defined: an empty name and
            // SC_UNKNOWN unless the wireless probe fills them.
            name = "";
            did = SENSOR_ID_CODE.SC_UNKNOWN;
            if (conn == null)
            {
                return null;
            }

            // SMBL probing tries, in order, SmartLinker, WirelessDevice and FreeLinker2 over the
            // same connection, each time with a new device object that is disconnected before the
            // next probe or return.
            if (checkSMBL)
            {
                {
                    SmartLinker dev = new SmartLinker(this, new ConnectionWrapper[] { conn });
                    try
                    {
                        // A failed connect ends the whole check with null; later probes, including
                        // the MBL one, are not tried.
                        if (dev.connect() != 0)
                        {
                            dev.disConnect();
                            Log.e(TAG, "SmartLinker // Device 에 연결할 수 없습니다.!!!");
                            return null;
                        }
                        // A firmware version above 0 counts as a match, and the reported type
                        // comes from the probe object.
                        if (0 < dev.getFirmwareVersion(2))
                        {
                            DEVICE_TYPE type = dev.getType();
                            dev.disConnect();
                            return type;
                        }
                        dev.disConnect();
                    }
                    catch (ThreadInterruptedException)
                    {
                        // An interrupted thread still gets the connection closed before the
                        // interruption is passed on to the caller.
                        dev.disConnect();
                        throw;
                    }
                }

                {
                    WirelessDevice dev = new WirelessDevice(this, new ConnectionWrapper[] { conn }, DEVICE_TYPE.Wireless);
                    try
                    {
                        if (dev.connect() != 0)
                        {
                            dev.disConnect();
                            Log.e(TAG, "WirelessDevice // Device 에 연결할 수 없습니다!!!!");
                            return null;
                        }
                        // A result of 0 means the name and did outputs were filled by the device,
                        // so only this probe can return them with values other than the defaults.
                        if (dev.getNameAsync(ref name, ref did) == 0)
                        {
                            DEVICE_TYPE type = dev.getType();
                            dev.disConnect();
                            Log.d(TAG, "getNameAsync  did : " + did);
                            return type;
                        }
                        dev.disConnect();
                    }
                    catch (ThreadInterruptedException e)
                    {
                        dev.disConnect();

                        throw e;
                    }
                }
                {
                    // Same test as the SmartLinker probe, but run through a FreeLinker2 object.
                    FreeLinker2 dev = new FreeLinker2(this, new ConnectionWrapper[] { conn });
                    try
                    {
                        if (dev.connect() != 0)
                        {
                            dev.disConnect();
                            Log.e(TAG, "SmartLinker // Device 에 연결할 수 없습니다.!!!");
                            return null;
                        }
                        if (0 < dev.getFirmwareVersion(2))
                        {
                            DEVICE_TYPE type = dev.getType();
                            dev.disConnect();
                            return type;
                        }
                        dev.disConnect();
                    }
                    catch (ThreadInterruptedException e)
                    {
                        dev.disConnect();
                        throw e;
                    }
                }
            }

            // The MBL probe runs when checkSMBL is false or when no SMBL probe matched. It starts
            // as DEVICE_TYPE.Unknown and reports the type found by checkDeviceType.
            if (checkMBL)
            {
                {
                    FreeLinker dev = new FreeLinker(this, new ConnectionWrapper[] { conn }, DEVICE_TYPE.Unknown);
                    try
                    {
                        if (dev.connect() != 0)
                        {
                            dev.disConnect();
                            Log.e(TAG, "FreeLinker // Device 에 연결할 수 없습니다.!!!");
                            return null;
                        }
                        // Only SUCCESS counts as a match; WAIT, CANCELED or any other status falls
                        // through to the null return.
                        CommandStatus result = dev.checkDeviceType(2, 500);
                        if (CommandStatus.SUCCESS == result)
                        {
                            DEVICE_TYPE type = dev.getType();
                            dev.disConnect();
                            return type;
                        }
                        dev.disConnect();
                    }
                    catch (ThreadInterruptedException e)
                    {
                        dev.disConnect();

                        throw e;
                    }
                }
            }
            // Reached when both flags are false or when no probe recognised the device.
            return null;
        }
        /// <summary>
        /// Device 상태 변경 노티를 받을 리스너를 추가합니다.
        /// </summary>
        public void addDeviceStateListener(DeviceStateListener listener)
        {
            // Null listeners are ignored, and adding a listener that is already in the list leaves
            // the list unchanged.
            if (listener != null)
            {
                lock (mDeviceStateListener)
                {
                    if (mDeviceStateListener.Contains(listener) == false)
                    {
                        mDeviceStateListener.Add(listener);
                    }
                }
            }
        }

        /// <summary>
        /// Device 상태 변경 노티를 받을 리스너를 제거합니다.
        /// </summary>
        /// <param name="listener"></param>
        public void removeDeviceStateListener(DeviceStateListener listener)
        {
            if (listener != null)
            {
                lock (mDeviceStateListener)
                {
                    // Removing a listener that is not in the list changes nothing.
                    mDeviceStateListener.Remove(listener);
                }
            }
        }

        /// <summary>
        /// Listeners are called on a copy taken under the lock, so a callback can add or remove
        /// listeners without changing the list being iterated and without holding the lock.
        /// </summary>
        internal List<DeviceStateListener> getDeviceStateListenerClone()
        {
            List<DeviceStateListener> result = new List<DeviceStateListener>();
            lock (mDeviceStateListener)
            {
                result.AddRange(mDeviceStateListener);
            }
            return result;
        }
        /// <summary>
        /// Device 상태 변경 노티를 받을 리스너를 모두 제거합니다.
        /// </summary>
        public void clearDeviceStateListener()
        {
            // Takes the same lock as add and remove, so a clear cannot interleave with them;
            // callbacks already running on a copy still finish.
            lock (mDeviceStateListener)
            {
                mDeviceStateListener.Clear();
            }
        }
        #region DATA_LISTENER
        /// <summary>
        /// Data 노티를 받을 리스너를 추가합니다.
        /// </summary>
        public void addDataListener(DataListener listener)
        {
            if (listener != null)
            {
                // lock(this) is the same monitor held by openDevice, __closeDevice and the
                // firmware update starters, so adding a data listener waits while any of those
                // runs on another thread.
                lock (this)
                {
                    if (mDataListener.Contains(listener) == false)
                    {
                        mDataListener.Add(listener);
                    }
                }
            }
        }

        /// <summary>
        /// Data 노티를 받을 리스너를 제거합니다.
        /// </summary>
        /// <param name="listener"></param>
        public void removeDataListener(DataListener listener)
        {
            if (listener != null)
            {
                lock (this)
                {
                    mDataListener.Remove(listener);
                }
            }
        }

        /// <summary>
        /// Copied under lock(this) for the same reason as the device state listener copy; both
        /// timers call listeners on this copy.
        /// </summary>
        internal List<DataListener> getDataListenerClone()
        {
            List<DataListener> result = new List<DataListener>();
            lock (this)
            {
                result.AddRange(mDataListener);
            }
            return result;
        }
        #endregion DATA_LISTENER
        #endregion DEVICE

        #region DEVICE_CONTROL
        /// <summary>
        /// Device와 통신하기 위한 connWrapper를 설정합니다. 
        /// </summary>
        /// <param name="connWrapper">open한 connWrapper 객체</param>
        /// <param name="deviceType">SMBL Device 정보</param>
        /// <returns>성공시 0 실패시 오류 코드</returns>
        public int openDevice(ConnectionWrapper[] connWrapper, DEVICE_TYPE deviceType)
        {
            // The whole open sequence runs under lock(this): create, connect, check the
            // connection, stop any measurement, read the firmware, check the type, then size the
            // sensor array and switch to snapshot mode.
            lock (this)
            {
                // Return codes before any I/O: 18 when a device is already open, 19 for a null
                // connection array, 20 when the type has no case below (for example
                // DEVICE_TYPE.Unknown).
                if (mOpenDevice != null)
                {
                    Log.e(TAG, "close first before open");
                    return 18;
                }

                if (connWrapper == null)
                {
                    Log.e(TAG, "parameter error!!!");
                    return 19;
                }

                SMBLDevice dev = null;
                // Several product types share one implementation: ScLite, ScPro, Max, Max3 and
                // FreeLinker use FreeLinker; KDWeather, SmartCart, SensorBox and SmartLinker use
                // SmartLinker. InternalDevice throws NotSupportedException instead of returning a
                // code.
                switch (deviceType)
                {
                    case DEVICE_TYPE.ScLite:
                    case DEVICE_TYPE.ScPro:
                    case DEVICE_TYPE.Max:
                    case DEVICE_TYPE.Max3:
                    case DEVICE_TYPE.FreeLinker:
                        dev = new FreeLinker(this, connWrapper, deviceType);
                        break;
                    case DEVICE_TYPE.FreeLinker2:
                        dev = new FreeLinker2(this, connWrapper);
                        break;

                    case DEVICE_TYPE.KDWeather:
                    case DEVICE_TYPE.SmartCart:
                    case DEVICE_TYPE.SensorBox:
                    case DEVICE_TYPE.SmartLinker:
                        dev = new SmartLinker(this, connWrapper);
                        break;
                    case DEVICE_TYPE.QuickUSB:
                        dev = new QUSBDevice(this, connWrapper);
                        break;
                    case DEVICE_TYPE.InternalDevice:
                        throw new NotSupportedException();
                    case DEVICE_TYPE.Wireless:
                        dev = new WirelessDevice(this, connWrapper, deviceType);
                        break;
                }

                if (dev == null)
                {
                    Log.e(TAG, "device is null!!!!");
                    return 20;
                }

                // A nonzero connect result is returned to the caller as it is, after
                // disconnecting.
                int result = dev.connect();
                if (result != 0)
                {
                    dev.disConnect();
                    Log.e(TAG, "device connect fail!!!");
                    return result;
                }

                CommandStatus ret;
                try
                {
                    // An exception from the check is handled as CANCELED, so it ends up as 514
                    // like a cancelled command.
                    ret = dev.checkDeviceConnect();
                }
                catch (Exception)
                {
                    ret = CommandStatus.CANCELED;
                }
                if (ret != CommandStatus.SUCCESS)
                {
                    dev.disConnect();
                    Log.e(TAG, "device checkDeviceConnect fail!!!");
                    // Status mapping used by both device checks: WAIT gives 513, CANCELED gives
                    // 514 and any other non-success status gives 512.
                    switch (ret)
                    {
                        case CommandStatus.WAIT:
                            return 513;
                        case CommandStatus.CANCELED:
                            return 514;
                        default:
                            return 512;
                    }
                }

                bool isOK = true;
                try
                {
                    // Wireless devices skip the stop command; for all other types a false result
                    // or an exception rejects the device with 512.
                    if (dev.getType() != DEVICE_TYPE.Wireless)
                    {
                        isOK = dev.stopMeasure();
                    }
                }
                catch (Exception)
                {
                    isOK = false;
                }
                if (isOK == false)
                {
                    dev.disConnect();
                    Log.e(TAG, "device init fail!!!");
                    return 512;
                }

                int fw = dev.getFirmwareVersion();
                if (fw < 0)
                {
                    return 512;
                }

                try
                {
                    // Second check after the firmware read, using the same exception handling and
                    // code mapping as checkDeviceConnect.
                    ret = dev.checkDeviceType();
                }
                catch (Exception)
                {
                    ret = CommandStatus.CANCELED;
                }
                if (ret != CommandStatus.SUCCESS)
                {
                    dev.disConnect();
                    Log.e(TAG, "device checkDeviceType fail!!!");
                    switch (ret)
                    {
                        case CommandStatus.WAIT:
                            return 513;
                        case CommandStatus.CANCELED:
                            return 514;
                        default:
                            return 512;
                    }

                }

                // Slots start null; the detect timer's recognizeSensor call fills them when cable
                // changes are reported.
                mSensorDynamicInfos = new SensorDInfoImpl[dev.getMaxChannelCount()];
                // The detect timer is resumed before mOpenDevice is set below, so any tick in
                // between sees no device and only resets its counters.
                resumeSnapshot();

                dev.setSnapshotSetting(SNAPSHOT_INTERVAL_MS / 1000.0f);

                // Assigned last, so on every earlier error return mOpenDevice stays null and
                // another openDevice call is not refused with 18.
                mOpenDevice = dev;
                return 0;
            }
        }

        public void pauseAll()
        {
            // Pauses both timers, so no link check, snapshot or measure read runs until one of
            // them is resumed.
            mSensorMeasureTimer.__pause();
            mSensorDetectTimer.__pause();
        }

        /// <summary>
        /// Snapshot mode: the measure timer is paused and the detect timer resumed. measureStart,
        /// measure stop, calibration and openDevice all return to this mode.
        /// </summary>
        public void resumeSnapshot()
        {
            mSensorMeasureTimer.__pause();
            mSensorDetectTimer.__resume();
        }

        /// <summary>
        /// Device 연결을 종료합니다.
        /// </summary>
        public void closeDevice()
        {
            // Closes with reason 0 and without calling onDeviceDisconnected on listeners.
            __closeDevice(0, false);
        }
        /// <summary>
        /// Shared close path. Timer-driven closes pass reason 21 when the link check or sensor
        /// recognition fails and 513 when a cable status read returns null, and they notify
        /// listeners.
        /// </summary>
        private void __closeDevice(int reason, bool notifyClose)
        {
            lock (this)
            {
                Log.d(TAG, "Closing Device!!!");

                // A null sensor array means nothing is open, so closing twice, or before any open,
                // only logs and returns.
                if (mSensorDynamicInfos == null)
                {
                    return;
                }

                if (mOpenDevice != null)
                {
                    // preprocessDisconnect runs before the timers are paused and before listeners
                    // hear about the close.
                    mOpenDevice.preprocessDisconnect();
                }

                mSensorDetectTimer.__pause();
                mSensorMeasureTimer.__pause();

                if (notifyClose)
                {
                    // Listeners are called while mOpenDevice is still set and lock(this) is held;
                    // lock(this) is reentrant, so a listener on this thread may call back into the
                    // SDK.
                    List<DeviceStateListener> listenerList = getDeviceStateListenerClone();
                    foreach (DeviceStateListener listener in listenerList)
                    {
                        listener.onDeviceDisconnected(reason);
                    }
                }

                if (mOpenDevice != null)
                {
                    mOpenDevice.disConnect();
                    mOpenDevice = null;
                }
                // Clearing the array is what later close calls check to see that the device is
                // already closed.
                mSensorDynamicInfos = null;
                Log.d(TAG, "Device Closed!!!");
            }
        }

        /// <summary>
        /// Detect and snapshot work for an idle device. Each tick adds the elapsed milliseconds to
        /// three counters, and each task runs when its counter reaches its interval; a failed link
        /// check, a null cable status or a failed recognition closes the device with listener
        /// notification.
        /// </summary>
        private class DetectAndSnapshotTimer : KdTimer
        {
            private readonly SMBLSDK mParent;
            private readonly long mIntervalCheckInterfaceConnection;
            private readonly long mIntervalCheckSensorConnection;
            private readonly long mIntervalReadSnapshot;

            /// <summary>
            /// Milliseconds built up since each task last ran; each one is set to 0 when its task
            /// runs.
            /// </summary>
            private long mRemainInterfaceConn;
            private long mRemainSensorConn;
            private long mRemainSnapshot;


            /// <summary>
            /// The value 5 and the name are passed unchanged to the KdTimer base constructor.
            /// </summary>
            public DetectAndSnapshotTimer(SMBLSDK parent, long intervalCheckInterfaceConnection, long intervalCheckSensorConnection, long intervalReadSnapshot)
                : base(5, "DetectAndSnapshotTimer")
            {
                mParent = parent;
                mIntervalCheckInterfaceConnection = intervalCheckInterfaceConnection;
                mIntervalCheckSensorConnection = intervalCheckSensorConnection;
                mIntervalReadSnapshot = intervalReadSnapshot;
            }
            private void clear()
            {
                mRemainInterfaceConn = 0;
                mRemainSensorConn = 0;
                mRemainSnapshot = 0;
            }
            /// <summary>
            /// The three tasks run in a fixed order in one tick: link check, then cable/sensor
            /// check, then snapshot. A close in either of the first two returns before the later
            /// tasks.
            /// </summary>
            public override void onTick(long elapsedTimeMs)
            {
                mRemainInterfaceConn += elapsedTimeMs;
                mRemainSensorConn += elapsedTimeMs;
                mRemainSnapshot += elapsedTimeMs;

                // With no device open the counters are reset, so after an open each task waits a
                // full interval before its first run.
                if (mParent.mOpenDevice == null)
                {
                    Log.e(TAG, "Device is not open!!!!");
                    clear();
                    return;
                }

                // With 770 ms and ticks of 100 ms, the counter reaches 800 on the eighth tick and
                // the check runs then. A successful snapshot also resets this counter, so while
                // snapshots keep succeeding every 330 ms the counter never reaches 770 and the
                // explicit link check does not run.
                if (mIntervalCheckInterfaceConnection <= mRemainInterfaceConn)
                {
                    Log.d(TAG, "Check Interface Connection");
                    mRemainInterfaceConn = 0;
                    CommandStatus ret = mParent.mOpenDevice.checkDeviceConnect();
                    if (ret != CommandStatus.SUCCESS)
                    {
                        mParent.__closeDevice(21, true);
                        return;
                    }
                }

                if (mIntervalCheckSensorConnection <= mRemainSensorConn)
                {
                    mRemainSensorConn = 0;
                    // One flag per channel, true where the cable state changed; a null result is
                    // handled as a lost device and closes it with 513.
                    bool[] changedState = mParent.mOpenDevice.checkCableConnectStatusChanged();
                    if (changedState == null)
                    {
                        mParent.__closeDevice(513, true);
                        return;
                    }
                    else if (0 < ArrayUtil.countOf(changedState, true))
                    {
                        List<DeviceStateListener> listenerList = mParent.getDeviceStateListenerClone();
                        foreach (DeviceStateListener listener in listenerList)
                        {
                            // onDetectNewSensor is called before recognition, as soon as any flag
                            // is true.
                            listener.onDetectNewSensor();
                        }

                        // A listener called just above may have closed the device on this thread,
                        // which nulls the sensor array; in that case recognition is skipped.
                        if (mParent.mSensorDynamicInfos == null)
                            return;

                        // Recognition updates the slots of mSensorDynamicInfos for the changed
                        // channels.
                        bool devResult = mParent.mOpenDevice.recognizeSensor(changedState, mParent.mSensorDynamicInfos);
                        if (devResult == false)
                        {
                            mParent.__closeDevice(21, true);
                            return;
                        }
                        else
                        {
                            // Only the array is copied; the elements are the same SensorDInfoImpl
                            // objects the timers keep updating, unlike the snapshot path, which
                            // clones each element.
                            SensorDInfo[] sensorInfoClones = new SensorDInfo[mParent.mSensorDynamicInfos.Length];
                            for (int i = 0; i < mParent.mSensorDynamicInfos.Length; i++)
                            {
                                sensorInfoClones[i] = mParent.mSensorDynamicInfos[i];
                            }

                            foreach (DeviceStateListener listener in listenerList)
                            {
                                listener.onSensorChanged(sensorInfoClones);
                            }

                            // A failure here is only logged; the device stays open.
                            devResult = mParent.mOpenDevice.checkSensorConnectStatus();
                            if (!devResult)
                            {
                                Log.e(TAG, "Check Sensor Connect Fail!!!!");
                            }
                        }
                    }
                }

                if (mIntervalReadSnapshot <= mRemainSnapshot)
                {
                    mRemainSnapshot = 0;

                    // Snapshots are read only when at least one slot holds an ID that
                    // EnumUtil.SENSOR_ID_CODE_isSensor accepts.
                    if (0 < mParent.getSensorCount() && mParent.mSensorDynamicInfos != null)
                    {
                        bool snapshotResult = mParent.mOpenDevice.readSnapshotData(mParent.mSensorDynamicInfos);
                        if (snapshotResult && mParent.mSensorDynamicInfos != null)
                        {
                            // A successful snapshot counts as proof of a working link, so the
                            // separate link check timer starts over.
                            mRemainInterfaceConn = 0;
                            SensorDInfo[] sensorInfoClones = new SensorDInfo[mParent.mSensorDynamicInfos.Length];
                            for (int i = 0; i < mParent.mSensorDynamicInfos.Length; i++)
                            {
                                SensorDInfoImpl origin = mParent.mSensorDynamicInfos[i];
                                if (origin != null)
                                {
                                    // Each listener batch gets a clone with the zero set applied,
                                    // while the original slot is cleared for the next read; the
                                    // zero set never changes the stored data.
                                    SensorDInfoImpl sensorInfoClone = (SensorDInfoImpl)origin.makeClone();
                                    sensorInfoClone.applyZeroSet();
                                    sensorInfoClones[i] = sensorInfoClone;
                                    origin.clearData();
                                }
                                else
                                {
                                    // Empty channels keep their position as null, so listeners can
                                    // still index the array by channel.
                                    sensorInfoClones[i] = null;
                                }
                            }

                            List<DataListener> dataListenerList = mParent.getDataListenerClone();
                            foreach (DataListener listener in dataListenerList)
                            {
                                listener.onReadSnapshotValue(sensorInfoClones);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Measure-time reads. Each tick adds the elapsed milliseconds to its own read and cable
        /// counters and to the parent's measure total. It stops the run when the total passes
        /// mMeasureTimeMS or a cable change appears, and closes the device when the cable status
        /// read returns null.
        /// </summary>
        private class MeasureTimer : KdTimer
        {
            private readonly SMBLSDK mParent;
            private readonly long mIntervalReadMS;
            private readonly long mIntervalCheckSensorConnection;

            private long mElapsedTimeMS;
            private long mRemainSensorConn;

            /// <summary>
            /// The parameters are measureInterval then intervalCheckSensorConnection, the opposite
            /// of the order of the fields they are stored in.
            /// </summary>
            public MeasureTimer(SMBLSDK parent, long measureInterval, long intervalCheckSensorConnection)
                : base(5, "MeasureTimer")
            {
                mParent = parent;
                mIntervalCheckSensorConnection = intervalCheckSensorConnection;
                mIntervalReadMS = measureInterval;
            }
            private void clear()
            {
                // Resets only this timer's counters; the parent's mMeasureElapsedTimeMS keeps its
                // total.
                mElapsedTimeMS = 0;
                mRemainSensorConn = 0;
            }
            public override void onTick(long elapsedTimeMs)
            {
                try
                {
                    mElapsedTimeMS += elapsedTimeMs;
                    mRemainSensorConn += elapsedTimeMs;

                    // The parent total grows even when the tick then returns because no device is
                    // open.
                    mParent.mMeasureElapsedTimeMS += elapsedTimeMs;
                    if (mParent.mOpenDevice == null)
                    {
                        Log.e(TAG, "Device is not open!!!!");
                        clear();
                        return;
                    }

                    // The test is strictly greater: with a 10 s setting the limit is 10000, so a
                    // total of exactly 10000 still reads and the next tick stops with reason 768.
                    // While mMeasureTimeMS is 0, the first tick with any elapsed time stops the
                    // run.
                    if (mParent.mMeasureTimeMS < mParent.mMeasureElapsedTimeMS)
                    {
                        mParent.__measureStop(768, true);
                        return;
                    }

                    if (mIntervalCheckSensorConnection <= mRemainSensorConn)
                    {
                        mRemainSensorConn = 0;
                        // Uses the _Async variant of the cable status read during a measurement,
                        // while the detect timer uses the plain one.
                        bool[] changedState = mParent.mOpenDevice.checkCableConnectStatusChanged_Async();
                        if (changedState == null)
                        {
                            // This timer pauses itself before the close, which pauses both timers
                            // again under the lock.
                            __pause();
                            mParent.__closeDevice(513, true);
                            return;
                        }
                        else if (0 < ArrayUtil.countOf(changedState, true))
                        {
                            // Any changed cable stops the measurement with reason 769; recognition
                            // of the new sensor is left to the detect timer once snapshot mode
                            // resumes.
                            mParent.__measureStop(769, true);
                            return;
                        }
                    }

                    if (mIntervalReadMS <= mElapsedTimeMS)
                    {
                        // The counter is set to 0 rather than reduced by the interval, so any
                        // excess is dropped: with 70 ms ticks the counter reads 70, then 140,
                        // triggers a read and restarts from 0, giving a read every 140 ms.
                        mElapsedTimeMS -= mElapsedTimeMS;
                        bool devResult = mParent.mOpenDevice.readMeasureData(mParent.mSensorDynamicInfos);
                        if (devResult)
                        {
                            // Clones each slot, applies the zero set to the clone and clears the
                            // original, as the snapshot path does, then passes the array to
                            // onReadMeasureValue.
                            SensorDInfo[] sensorInfoClones = new SensorDInfo[mParent.mSensorDynamicInfos.Length];
                            for (int i = 0; i < mParent.mSensorDynamicInfos.Length; i++)
                            {
                                SensorDInfoImpl origin = mParent.mSensorDynamicInfos[i];
                                if (origin != null)
                                {
                                    SensorDInfoImpl sensorInfoClone = (SensorDInfoImpl)origin.makeClone();
                                    sensorInfoClone.applyZeroSet();
                                    sensorInfoClones[i] = sensorInfoClone;
                                    origin.clearData();
                                }
                                else
                                {
                                    sensorInfoClones[i] = null;
                                }
                            }

                            List<DataListener> dataListenerList = mParent.getDataListenerClone();
                            foreach (DataListener listener in dataListenerList)
                            {
                                listener.onReadMeasureValue(sensorInfoClones);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception is logged and the tick ends; later ticks still run.
                    Log.e(TAG, e.ToString());
                }
            }
        }

        /// <summary>
        /// Builds a display string: the device type name, then the connection type in parentheses
        /// when known, then a newline and the firmware version in parentheses when it is above 0,
        /// as in "FreeLinker" followed by "\n(105)" for version 105. Without an open device the
        /// result is empty.
        /// </summary>
        public string getDeviceAndConnectionInfo()
        {
            string result = "";
            if (mOpenDevice != null)
            {
                result = mOpenDevice.getType().ToString();
                DEVICE_CONN_TYPE? connType = mOpenDevice.getConnectionType();
                if (connType != null)
                {
                    result += "(" + connType + ")";
                }

                int ver = getFirmwareVersion();
                if (0 < ver)
                {
                    result += "\n(" + ver + ")";
                }
            }
            return result;
        }
        /// <summary>
        /// Interface의 펌웨어 버전을 알아냅니다.
        /// </summary>
        public int getFirmwareVersion()
        {
            // Returns -1 when no device is open or the device call throws;
            // getDeviceAndConnectionInfo leaves the version out in that case.
            if (mOpenDevice != null)
            {
                try
                {
                    return mOpenDevice.getFirmwareVersion();
                }
                catch (Exception e)
                {
                    Log.e(TAG, e.ToString());
                }
            }
            return -1;
        }


        /// <summary>
        /// Interface의 펌웨어 버전을 알아냅니다.
        /// </summary>
        public string getFirmwareVersionText()
        {
            // Returns the empty string when no device is open or the device call throws.
            if (mOpenDevice != null)
            {
                try
                {
                    return mOpenDevice.getFirmwareVersionText();
                }
                catch (Exception e)
                {
                    Log.e(TAG, e.ToString());
                }
            }
            return string.Empty;
        }

        #region FIRMWARE_UPDATE
        /// <summary>
        /// Interface의 펌웨어를 업데이트 합니다.
        /// </summary>
        public void firmwareUpdate_MBL(DEVICE_TYPE deviceType, int comPort, string targetFileName, string patchFileName)
        {
            // Works only with no device open, only for the five MBL product types and only when
            // the target file exists; patchFileName is passed on without any check. The update
            // runs on a new thread, and this call returns at once.
            if (mOpenDevice != null)
            {
                throw new ArgumentException("장치가 Open 되지 않은 상태에서 호출되어야 합니다.");
            }

            switch (deviceType)
            {
                case DEVICE_TYPE.FreeLinker:
                case DEVICE_TYPE.Max:
                case DEVICE_TYPE.Max3:
                case DEVICE_TYPE.ScPro:
                case DEVICE_TYPE.ScLite:
                    break;
                default:
                    throw new NotSupportedException("업데이트가 지원되지 않는 인터페이스 입니다.");
            }

            if (targetFileName == null || !File.Exists(targetFileName))
            {
                throw new ArgumentException();
            }

            try
            {
                lock (this)
                {
                    // A second request while an update is running does nothing and reports nothing
                    // to the caller.
                    if (!mIsFirmwareUpdating)
                    {
                        // Set before the thread starts, which clears it when it ends.
                        mIsFirmwareUpdating = true;
                        Thread thr = new Thread(__firmwareUpdate_MBL_threadProc);
                        // The four arguments travel to the worker thread boxed in one object
                        // array, and the thread proc unpacks them in the same order.
                        thr.Start(new object[] { deviceType, comPort, targetFileName, patchFileName });
                    }
                }
            }
            catch (Exception e)
            {
                Log.e(TAG, e.ToString());
            }
        }

        void __firmwareUpdate_MBL_threadProc(object param)
        {
            object[] listedParam = (object[])param;

            // The update itself is done by FreeLinker's static firmwareUpdate, which is given this
            // SDK object and the unpacked arguments.
            FreeLinker.firmwareUpdate(this,
                (DEVICE_TYPE)listedParam[0],
                (int)listedParam[1],
                (string)listedParam[2],
                (string)listedParam[3]);

            mIsFirmwareUpdating = false;
        }


        /// <summary>
        /// Interface의 펌웨어를 업데이트 합니다.
        /// </summary>
        public void firmwareUpdate_SMBL(byte[] bin_a, byte[] bin_b)
        {
            // Needs an open device whose reported type is FreeLinker2, SmartLinker, SensorBox,
            // SmartCart or KDWeather; otherwise ArgumentException is thrown before any state
            // changes.
            if (mOpenDevice == null || (DEVICE_TYPE.FreeLinker2 != mOpenDevice.getType() && DEVICE_TYPE.SmartLinker != mOpenDevice.getType() && DEVICE_TYPE.SensorBox != mOpenDevice.getType() && DEVICE_TYPE.SmartCart != mOpenDevice.getType() && DEVICE_TYPE.KDWeather != mOpenDevice.getType()))
            {
                throw new ArgumentException("SMBL 인터페이스가 연결된 상태에서 호출해야 합니다.!!!!!");
            }

            try
            {
                lock (this)
                {
                    if (!mIsFirmwareUpdating)
                    {
                        // Both timers are paused for the update, and nothing on this path resumes
                        // them; onFirmwareUpdateEnd closes the device instead.
                        mSensorDetectTimer.__pause();
                        mSensorMeasureTimer.__pause();

                        mIsFirmwareUpdating = true;
                        Thread thr = new Thread(__firmwareUpdate_SMBL_threadProc);
                        thr.Start(new object[] { bin_a, bin_b });
                    }
                }
            }
            catch (Exception e)
            {
                Log.e(TAG, e.ToString());
            }
        }

        void __firmwareUpdate_SMBL_threadProc(object param)
        {
            object[] listedParam = (object[])param;

            byte[] bin_a = (byte[])listedParam[0];
            byte[] bin_b = (byte[])listedParam[1];

            // Dispatch is by the object's runtime class, not by its reported type: KDWeather,
            // SmartCart and SensorBox are opened as SmartLinker objects, so they take the first
            // branch.
            if (mOpenDevice is SmartLinker)
            {
                SmartLinker smblDev = (SmartLinker)mOpenDevice;
                smblDev.firmwareUpdate(bin_a, bin_b);
            }
            else if (mOpenDevice is FreeLinker2)
            {
                FreeLinker2 smblDev = (FreeLinker2)mOpenDevice;
                smblDev.firmwareUpdate(bin_a, bin_b);
            }

            mIsFirmwareUpdating = false;
        }

        /// <summary>
        /// Wireless 의 펌웨어를 업데이트 합니다.
        /// </summary>
        public void firmwareUpdate_Wireless(byte[] bin)
        {
            // Needs an open device that reports DEVICE_TYPE.Wireless; the timers are then paused
            // as in the SMBL update.
            if (mOpenDevice == null || DEVICE_TYPE.Wireless != mOpenDevice.getType())
            {
                throw new ArgumentException("무선 센서 인터페이스가 연결된 상태에서 호출해야 합니다.!!!!!");
            }

            try
            {
                lock (this)
                {
                    if (!mIsFirmwareUpdating)
                    {
                        mSensorDetectTimer.__pause();
                        mSensorMeasureTimer.__pause();

                        mIsFirmwareUpdating = true;
                        Thread thr = new Thread(__firmwareUpdate_Wireless_threadProc);
                        thr.Start(new object[] { bin });
                    }
                }
            }
            catch (Exception e)
            {
                Log.e(TAG, e.ToString());
            }
        }

        void __firmwareUpdate_Wireless_threadProc(object param)
        {
            object[] listedParam = (object[])param;

            byte[] bin = (byte[])listedParam[0];

            // The type check in firmwareUpdate_Wireless is what allows this cast to succeed.
            WirelessDevice wirelessDev = (WirelessDevice)mOpenDevice;
            wirelessDev.firmwareUpdate(bin);
            mIsFirmwareUpdating = false;
        }

        public string getWirelessDeviceName()
        {
            // Requires an open WirelessDevice; with no device open or another class open, the cast
            // or the call throws to the caller.
            WirelessDevice wirelessDev = (WirelessDevice)mOpenDevice;
            string name = wirelessDev.getWirelessSensorOriginName();
            return name;
        }
        public void onFirmwareUpdateEnd()
        {
            // Closes with reason 0 and without listener notification, which also pauses both
            // timers and clears the sensor array.
            closeDevice();
        }
        public bool getIsFirmwareUpdating()
        {
            return mIsFirmwareUpdating;
        }

        public void setIsFirmwareUpdating(bool flag)
        {
            // Writes the flag directly without lock(this), so it can override the value the update
            // methods and worker threads set.
            mIsFirmwareUpdating = flag;
        }
        #endregion FIRMWARE_UPDATE
        /// <summary>
        /// Open된 Device 가 연결된 인터페이스의 타입을 알아냅니다.
        /// </summary>
        public DEVICE_TYPE? getDeviceType()
        {
            // Null when no device is open.
            if (mOpenDevice != null)
            {
                return mOpenDevice.getType();
            }

            return null;
        }

        /// <summary>
        /// Open된 Device 가 연결된 채널의 종류를 알아냅니다.
        /// </summary>
        public DEVICE_CONN_TYPE? getConnectionType()
        {
            // Null when no device is open, or when the open device reports no connection type.
            if (mOpenDevice != null)
            {
                return mOpenDevice.getConnectionType();
            }
            return null;
        }
        #endregion DEVICE_CONTROL

        #region SENSOR_CONTROL

        #region MEASURE
        /// <summary>
        /// 연결된 장치에서 센서로부터 메저를 하는 측정 설정을 합니다.
        /// </summary>
        /// <param name="measureIntervalSec">측정 주기(단위:초)</param>
        /// <param name="measureTimeSec">측정 시간(단위:초)</param>
        public void setMeasureSetting(double measureIntervalSec, int measureTimeSec)
        {
            // Sends the settings to the device only when one is open, but the time limit is always
            // stored: 60 s gives mMeasureTimeMS = 60 * 1000 = 60000, which MeasureTimer compares
            // against.
            if (mOpenDevice != null)
            {
                mOpenDevice.setMeasureSetting(measureIntervalSec, measureTimeSec);
            }

            mMeasureTimeMS = measureTimeSec * SEC_TO_MS;
        }

        /// <summary>
        /// 메저를 수행합니다.
        /// </summary>
        /// <returns>성공시 true 실패시 false</returns>
        public bool measureStart()
        {
            // Refused while a firmware update runs or when no device is open; an exception from
            // the device is logged and gives false.
            if (mIsFirmwareUpdating)
            {
                Log.e(TAG, "measureStart error while firmware updating");
                return false;
            }

            if (mOpenDevice != null)
            {
                try
                {
                    // The elapsed total restarts here, so each run gets the full measure time.
                    mMeasureElapsedTimeMS = 0;
                    // Snapshot work is paused before the start command and only the measure timer
                    // is resumed after it succeeds; if the device refuses, snapshot mode is
                    // restored.
                    mSensorDetectTimer.__pause();
                    bool isOK = mOpenDevice.startMeasure();
                    if (isOK)
                    {
                        mSensorMeasureTimer.__resume();
                    }
                    else
                    {
                        resumeSnapshot();
                    }
                    return isOK;
                }
                catch (Exception e)
                {
                    Log.e(TAG, e.ToString());
                }
            }
            return false;
        }

        /// <summary>
        /// 메저를 중단합니다. 
        /// </summary>
        /// <returns>성공시 true 실패시 false</returns>
        public bool measureStop()
        {
            if (mIsFirmwareUpdating)
            {
                Log.e(TAG, "measureStop error while firmware updating");
                return false;
            }

            // A user stop passes reason 0 and does not notify listeners.
            return __measureStop(0, false);

        }
        /// <summary>
        /// Sends the stop command. Only on success does it switch back to snapshot mode and, if
        /// asked, call onDeviceMeasureStopped with the reason; on failure the timers are left as
        /// they were.
        /// </summary>
        private bool __measureStop(int reason, bool notifyStop)
        {
            if (mOpenDevice != null)
            {
                try
                {
                    bool isOK = mOpenDevice.stopMeasure();
                    if (isOK)
                    {
                        resumeSnapshot();
                        if (notifyStop)
                        {
                            List<DeviceStateListener> listenerList = getDeviceStateListenerClone();
                            foreach (DeviceStateListener listener in listenerList)
                            {
                                listener.onDeviceMeasureStopped(reason);
                            }
                        }
                    }
                    return isOK;
                }
                catch (ThreadInterruptedException e)
                {
                    // A thread interruption is passed to the caller, while any other exception is
                    // logged and gives false.
                    throw e;
                }
                catch (Exception e)
                {
                    Log.e(TAG, e.ToString());
                }
            }
            return false;
        }

        #endregion MEASURE

        #region SENSOR_DEVICE_CONTROL
        /// <summary>
        /// ZERO SET을 제어합니다.
        /// </summary>
        /// <param name="channel">채널 정보입니다. Common 에 정의된 채널 정보를 넘겨야 합니다.</param>
        /// <param name="setAsZero">ZERO SET이 변경된 값입니다.</param>
        /// <returns>성공시 true 실패시 false</returns>
        public bool sensorControl_ZeroSet(int channel, bool setAsZero)
        {
            // Like the other sensor controls, refused while an update runs, with no device open,
            // or when the device state is not CONNECTED; otherwise the device call's result is
            // returned.
            if (mIsFirmwareUpdating)
            {
                Log.e(TAG, "sensorControl_ZeroSet error while firmware updating");
                return false;
            }

            if (mOpenDevice != null)
            {
                if (mOpenDevice.getDeviceState() != DeviceState.CONNECTED)
                {
                    return false;
                }

                Log.d(TAG, "sensorControl_ZeroSet // channel = " + channel);

                return mOpenDevice.setCurrentValueAsZero(channel, setAsZero);
            }
            return false;
        }

        /// <summary>
        /// 사용자 지정 값 설정을 제어합니다.
        /// </summary>
        /// <param name="channel">채널 정보입니다. Common 에 정의된 채널 정보를 넘겨야 합니다.</param>
        /// <param name="isCustomValueSet">사용자 지정 값 설정 여부입니다.</param>
        /// <param name="value">설정할 값입니다.</param>
        /// <returns>성공시 true 실패시 false</returns>
        public bool sensorControl_CustomValueSet(int channel, bool isCustomValueSet, double value)
        {
            // Same checks as the zero set; the value is passed to the device together with the
            // on/off flag.
            if (mIsFirmwareUpdating)
            {
                Log.e(TAG, "sensorControl_CustomValueSet error while firmware updating");
                return false;
            }

            if (mOpenDevice != null)
            {
                if (mOpenDevice.getDeviceState() != DeviceState.CONNECTED)
                {
                    return false;
                }

                Log.d(TAG, "sensorControl_ZeroSet // channel = " + channel);

                return mOpenDevice.setCurrentValueAsCustomSet(channel, isCustomValueSet, value);
            }
            return false;
        }
        /// <summary>
        /// 센서의 Range를 조정합니다.
        /// </summary>
        /// <param name="channel">Channel 정보입니다. Common 에 정의된 채널 정보를 넘겨야 합니다.</param>
        /// <param name="rangeIndex">Custom Range를 위한 정보입니다. ScRangeInfo의 입력 기능 true 인 경우 의미가 있습니다.<br/>
        /// 또한 무선 센서의 프로브의 경우 단위에 따라 의미가 달라집니다.
        /// 0 -> SC_UNIT_NONE
        /// 1 -> SC_UNIT_VOLT
        /// 2 -> SC_UNIT_CODE
        /// 3 -> SC_UNIT_AMP
        /// 4 -> SC_UNIT_MILLIAMP
        /// 5 -> SC_UNIT_MICROAMP
        /// 6 -> SC_UNIT_MA_MULTY_10
        /// 7 -> SC_UNIT_HIGH_VOLT        
        /// </param>
        /// <returns>성공시 true 실패시 false</returns>
        public bool sensorControl_ChangeRange(int channel, int unitIndex, int rangeIndex)
        {
            // The request is logged before any check, so refused calls are logged too; unitIndex
            // and rangeIndex are passed to setRange unchanged.
            if (mIsFirmwareUpdating)
            {
                Log.e(TAG, "sensorControl_ChangeRange error while firmware updating");
                return false;
            }

            Log.d(TAG, "sensorControl_ChangeRange // channel = " + channel + ", range = " + rangeIndex);

            if (mOpenDevice != null)
            {
                if (mOpenDevice.getDeviceState() != DeviceState.CONNECTED)
                {
                    return false;
                }
                return mOpenDevice.setRange(channel, unitIndex, rangeIndex);
            }
            return false;
        }

        /// <summary>
        /// 센서 캘리, OFFSET 조정을 수행합니다.
        /// </summary>
        /// <param name="channel">Channel 정보 입니다. Common 에 정의된 채널 정보를 넘겨야 합니다.</param>
        /// <param name="pointIndex">PointIndex 정보입니다.  ScRangeInfo.CalibrationPointCount-1, ScRangeInfo.CalibrationPointCount-2 에 해당하는 Index입니다. <br/>
        /// 무선 센서의 프로브의 경우 단위에 따라 의미가 달라집니다.
        /// ScRangeInfo.CalibrationPointCount-1 = Offset 조정시, ScRangeInfo.CalibrationPointCount-2 = Calibration 조정시 필요함
        /// </param>
        /// <param name="pointValue">조정시 값을 입력 합니다. ScWirelessSensorInfo , ScRangeInfo.CalibrationPointValue 
        /// 이 정보들중 ValueControlType에 따라 정해진 경우 넣어줍니다.</param>
        /// <returns>성공시 true 실패시 false</returns>
        public bool sensorControl_SetCalibration(int channel, int pointIndex, float pointValue)
        {
            // Refused under the same conditions as the other sensor controls.
            if (mIsFirmwareUpdating)
            {
                Log.e(TAG, "sensorControl_SetCalibration error while firmware updating");
                return false;
            }

            Log.d(TAG, "sensorControl_SetCalibration // channel = " + channel + ", range = " + pointIndex);

            if (mOpenDevice != null)
            {
                if (mOpenDevice.getDeviceState() != DeviceState.CONNECTED)
                {
                    return false;
                }

                // Both timers are paused, then the thread sleeps 450 + 50 = 500 ms, longer than
                // one sensor check interval, before the calibration command is sent.
                mSensorDetectTimer.__pause();
                mSensorMeasureTimer.__pause();
                bool result = false;
                try
                {
                    Thread.Sleep(SENSOR_CONN_CHECK_INTERVAL_MS + 50);
                    // An exception from the device is logged, and the call then returns false.
                    result = mOpenDevice.setCalibration(channel, pointIndex, pointValue);
                }
                catch (Exception e)
                {
                    Log.e(TAG, e.ToString());
                }
                // Snapshot mode is restored whether or not calibration worked, so a measure timer
                // that was running stays paused afterwards.
                resumeSnapshot();
                return result;
            }
            return false;
        }


        /// <summary>
        /// 센서 캘리, OFFSET 리셋을 수행합니다.
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public bool sensorControl_ResetCalibration(int channel)
        {
            // Same pause-and-resume pattern as calibration but without the wait; an exception from
            // resetCalibration skips resumeSnapshot and leaves both timers paused.
            if (mIsFirmwareUpdating)
            {
                Log.e(TAG, "sensorControl_ResetCalibration error while firmware updating");
                return false;
            }

            Log.d(TAG, "sensorControl_ResetCalibration // channel = " + channel);

            if (mOpenDevice != null)
            {
                if (mOpenDevice.getDeviceState() != DeviceState.CONNECTED)
                {
                    return false;
                }

                mSensorDetectTimer.__pause();
                mSensorMeasureTimer.__pause();
                bool result = mOpenDevice.resetCalibration(channel);
                resumeSnapshot();
                return result;
            }
            return false;
        }
        /// <summary>
        /// 데이터로가 아닌 다른 특별한 기능을 제공하기 위해 사용합니다. 
        /// </summary>
        /// <param name="cmd">command를 지정합니다.</param>
        /// <param name="cmdParam">추가 command parameter</param>
        /// <returns>성공시 true 실패시 false</returns>
        public bool doSpecialCommand(int cmd, object[] cmdParam)
        {
            // Checks as for the sensor controls, then passes cmd and cmdParam to the device and
            // returns its result.
            if (mIsFirmwareUpdating)
            {
                Log.d(TAG, "doSpecialCommand error while firmware updating");
                return false;
            }

            Log.d(TAG, "deviceControl // cmd = " + cmd);

            if (mOpenDevice != null)
            {
                if (mOpenDevice.getDeviceState() != DeviceState.CONNECTED)
                {
                    return false;
                }

                bool result = mOpenDevice.doSpecialCommand(cmd, cmdParam);    //장치 컨트롤 명령
                return result;
            }
            return false;
        }
        #endregion SENSOR_DEVICE_CONTROL
        #endregion SENSOR_CONTROL

        /// <summary>
        /// Counts slots holding an ID that EnumUtil.SENSOR_ID_CODE_isSensor accepts; empty slots
        /// and other IDs are skipped. Needs a non-null sensor array.
        /// </summary>
        private int getSensorCount()
        {
            int count = 0;
            for (int idx = 0; idx < mSensorDynamicInfos.Length; idx++)
            {
                if (mSensorDynamicInfos[idx] != null && EnumUtil.SENSOR_ID_CODE_isSensor(mSensorDynamicInfos[idx].getSensorId()))
                {
                    count++;
                }
            }
            return count;
        }
        public ScUnitInfo findUnitInfoByUnitId(string unitId)
        {
            // Looks the unit up in the definitions loaded by initialize.
            return mSensorInfos.findUnitInfoByUnitId(unitId);
        }

        public void setChangeSensor(int channel, bool enabled)
        {
            // Needs an open device; with mOpenDevice null the call throws NullReferenceException.
            mOpenDevice.setChangeSensor(channel, enabled);
        }
        #endregion SENSOR_NOT_WIRELESS

        #endregion public_session
    }
}
