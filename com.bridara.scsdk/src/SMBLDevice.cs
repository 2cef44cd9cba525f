/*
 * Declares an abstract base class for devices, with shared command and register codes as
 * constants, one connection taken from the constructor, and a device state that starts as
 * NOT_CONNECT. Subclasses supply every control, measurement and calibration method. The base keeps
 * only the connection type query, the state getter and a helper that restores state after a
 * stopped firmware update.
 */
using com.bridara.scsdk.data;

namespace com.bridara.scsdk
{
    public abstract class SMBLDevice
    {
        #region Common Constant
        public const int DEVICE_CONFIG_INNER_SENSOR = 0x1000;

        //*************************
        // CMD_CTRL_SENSOR_CONTROL
        public const int SENSOR_CONTROL_SMBL_MOTION_PENDULUM_READY = 0x1100 | 0x00;
        public const int SENSOR_CONTROL_SMBL_MOTION_PENDULUM_START = 0x1100 | 0x01;

        //*************************
        // CMD_CTRL_PROCESS        
        public const int PRO_GET_BANK_LIST = 0x2100 | 0x00;
        public const int PRO_GET_BANK_DATA = 0x2100 | 0x02;
        public const int PRO_DELETE_ALL_BANK = 0x2100 | 0x03;
        public const int PRO_DELETE_BANK = 0x2100 | 0x04;

        public const int KD_I2C_SENSOR_KTYPE_BASE_ADDRESS = 0x00;
        public const int KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS = 0x71;
        public const int KD_I2C_SENSOR_KTYPE_ATMEL_ADDRESS = 0xF1;

        // k-type register
        public const int KTYPE_REGISTER_FACTORY_CALIB_TYPE = 0x13;
        public const int KTYPE_REGISTER_FACTORY_POINTS = 0x14;
        public const int KTYPE_REGISTER_FACTORY_ADC = 0x30;

        public const int KTYPE_REGISTER_USER_CALIB_TYPE = 0x43;
        public const int KTYPE_REGISTER_USER_POINTS = 0x44;
        public const int KTYPE_REGISTER_USER_ADC = 0x60;
        public const int KTYPE_REGISTER_DEVICE_ID = 0x78;

        // prefix of a k-type register write (redefined address)
        public const int KD_I2C_SENSOR_KTYPE_REDEFINE1 = 0x57;
        public const int KD_I2C_SENSOR_KTYPE_REDEFINE2 = 0x5A;
        public const int KD_I2C_SENSOR_KTYPE_REDEFINE3 = 0xA5;
        #endregion

        #region Member Field        
        /// <summary>
        /// Readonly and assigned only in the constructor; it stays null when the constructor gets
        /// an empty array, which is why getConnectionType checks it.
        /// </summary>
        protected readonly ConnectionWrapper mConnection;
        /// <summary>
        /// Writable by subclasses; the base itself sets it only to NOT_CONNECT at construction and
        /// to a caller-supplied value in __firmwareUpdateAbort.
        /// </summary>
        protected DeviceState mDeviceState;
        #endregion

        #region Public-Abstract Methods
        // control 
        public abstract int connect();
        public abstract void preprocessDisconnect();
        public abstract void disConnect();
        
        public abstract CommandStatus checkDeviceType();
        public abstract CommandStatus checkDeviceConnect();

        public abstract bool[] checkCableConnectStatusChanged();        
        public abstract bool[] checkCableConnectStatusChanged_Async();        

        /// <summary>
        /// Internal, as are readMeasureData and readSnapshotData, so only this assembly can call
        /// them; all three take caller-supplied SensorDInfoImpl arrays instead of returning new
        /// ones.
        /// </summary>
        internal abstract bool recognizeSensor(bool[] channelSelect, SensorDInfoImpl[] recognizedSensors);
        public abstract bool checkSensorConnectStatus();
        
        public abstract DEVICE_TYPE getType();
        public abstract int getMaxChannelCount();
        public abstract int getFirmwareVersion();
        public abstract string getFirmwareVersionText();

        public abstract void setMeasureSetting(double measureIntervalSec, int measureTimeSec);
        public abstract bool startMeasure();
        public abstract bool stopMeasure();
        internal abstract bool readMeasureData(SensorDInfoImpl[] retValues);

        public abstract void setSnapshotSetting(float snapshotInterval);
        internal abstract bool readSnapshotData(SensorDInfoImpl[] retValues);


        // etc control
        public abstract bool setCalibration(int channel, int pointIndex, float pointValue);
        public abstract bool resetCalibration(int channel);
        public abstract bool setCurrentValueAsZero(int channel, bool setAsZero);
        public abstract bool setCurrentValueAsCustomSet(int channel, bool isSetCustomValue, double value);

        public abstract bool setRange(int channel, int unitIndex, int rangeIndex);
        public abstract bool doSpecialCommand(int cmd, object[] cmdParam);

        public abstract void setChangeSensor(int channel, bool isChanged);

        #endregion

        #region Constructor
        // only connection Constructor.
        public SMBLDevice(ConnectionWrapper[] connection)
        {
            // Only the first connection is kept and further elements are ignored; an empty array
            // leaves mConnection null, and a null array throws NullReferenceException on Length.
            if (connection.Length > 0)
            {
                mConnection = connection[0];
            }
            
            mDeviceState = DeviceState.NOT_CONNECT;
        }
        #endregion

        #region Getter and Setter
        /// <summary>
        /// Nullable so an instance built without a connection reports null instead of throwing.
        /// </summary>
        public DEVICE_CONN_TYPE? getConnectionType()
        {            
            if (mConnection != null)
            {
                return mConnection.getType();
            }
            return null;
        }

        public DeviceState getDeviceState()
        {
            return mDeviceState;
        }

        /// <summary>
        /// A firmware update that stopped after it started: the device state it had comes back,
        /// the SDK's updating flag is cleared and the connection timeout is 100 again.
        /// </summary>
        protected void __firmwareUpdateAbort(SMBLSDK sdk, DeviceState prevDeviceState)
        {
            // State is restored before sdk is dereferenced, so a null sdk throws only after the
            // state is already back.
            mDeviceState = prevDeviceState;
            sdk.setIsFirmwareUpdating(false);
            // mConnection is used without a null check, so this needs an instance built with at
            // least one connection.
            mConnection.setTimeout(100);
        }
        #endregion
    }
}
