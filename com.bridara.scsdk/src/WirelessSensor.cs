/*
 * Drives one wireless sensor over a ConnectionWrapper: requests go out as WirelessMessage byte
 * arrays, and replies come back through the DataReceived callback, which parses them and
 * dispatches each one by command. Request/reply calls go through writeCmdAndWaitAck. It arms the
 * shared SyncObj with the expected ack and blocks on that object's monitor until processPacket
 * pulses it or the timeout ends. In measurement mode the start and stop messages are written
 * several times without waiting for a reply. Each kept ACK_MEASURE frame is decoded into raw unit
 * values that are pushed into a circular buffer with a timestamp, and readMeasuredData later pops
 * them, calibrates them and appends data blocks to a SensorDInfoImpl. The sensor identity comes
 * from the ACK_NAME reply and decides how many values a frame holds and how they are encoded; a
 * no-response timer, cleared by every received chunk, raises the disconnect event when it runs
 * out.
 */
using System;
using System.Linq;
using System.Text;

using com.bridara.common;
using com.bridara.scsdk.data;

namespace com.bridara.scsdk
{
    class WirelessSensor
    {
        #region class
        /// <summary>
        /// Wait handle shared by the sending thread in writeCmdAndWaitAck and the receive path in
        /// processPacket; both lock this object, and the receiver sets the flag and calls PulseAll
        /// to wake the sender.
        /// </summary>
        internal class SyncObj
        {
            public readonly string mTag;
            /// <summary>
            /// Left internal so processPacket can set it directly while holding the lock on this
            /// object.
            /// </summary>
            internal CommandStatus mFlag = CommandStatus.WAIT;
            private WirelessMessage.Command mCmd;
            /// <summary>
            /// Millisecond timestamp taken by resetFlag; getWaitTime returns the time elapsed since
            /// then.
            /// </summary>
            private long mWriteTime;

            public SyncObj(String tag)
            {
                mTag = tag;
            }
            public long getWaitTime()
            {
                return SystemUtil.currentTimeMillis() - mWriteTime;
            }
            /// <summary>
            /// Records which ack is expected, its status and when the wait began.
            /// writeCmdAndWaitAck calls it under the lock before writing, so if the receiver runs
            /// on another thread it cannot change the flag until Monitor.Wait releases the lock.
            /// </summary>
            public void resetFlag(WirelessMessage.Command cmd, CommandStatus flag)
            {
                mCmd = cmd;
                mFlag = flag;
                mWriteTime = SystemUtil.currentTimeMillis();
            }
            public CommandStatus getFlag()
            {
                return mFlag;
            }
            public WirelessMessage.Command getCmd()
            {
                return mCmd;
            }
        }
        #endregion
        /// <summary>
        /// Raised with the index given to the constructor, so a handler shared by several sensors
        /// can tell which one dropped.
        /// </summary>
        public delegate void DisconnectedEvent(int index);
        public event DisconnectedEvent disconnectEvent;
        #region private variable
        private const string TAG = "WirelessSensor";
        /// <summary>
        /// Number of snapshot failures in a row that readSnapshotData tolerates before it reports
        /// failure.
        /// </summary>
        private const int MAX_RETRY_COUNT = 5;
        /// <summary>
        /// setSensorInit never sets myUnitCount above this, which keeps mLastSnapshotDatas and
        /// mSensorMeasureValues in range.
        /// </summary>
        private const int MAX_UNIT_COUNT = 4; // 1기기에서 공급할수 있는 최대 센서 갯수
        private const int DATA_BLOCK_BUFFER_SIZE = 8192;
        private const int DEFAULT_TIMEOUT = 1000;
        /// <summary>
        /// Capacity shared by the receive parser and both circular measurement buffers.
        /// </summary>
        private const int WIRELESS_MEASURE_BUFFER_SIZE = 1048576;

        private ConnectionWrapper mConnection = null;
        private WirelessMessage.WirelessMessageRecvParser mWirelessMessageBuffer = null;
        private String mSensorOriginName = null;
        private SENSOR_ID_CODE myID = SENSOR_ID_CODE.NO_ID;
        private bool myisUnsigned = false;
        /// <summary>
        /// The stop request is a REQ_START_MEASURE carrying a zero interval; WriteStopMeasure sends
        /// it.
        /// </summary>
        private WirelessMessage measureStopMSG = new WirelessMessage(WirelessMessage.Command.REQ_START_MEASURE, (short)0);
        private WirelessSensor.SyncObj mWaitAckSyncObj = new WirelessSensor.SyncObj("sync object");
        /// <summary>
        /// Number of values stored per sample and read back per group by readMeasuredData; it can
        /// differ from the number of fields decoded from a frame.
        /// </summary>
        private int myUnitCount = 1;
        /// <summary>
        /// Number of fields decoded from each frame; for example, the motion sensor decodes 1 and
        /// stores 3.
        /// </summary>
        private int myAcessunitCount = 1;
        /// <summary>
        /// When true a frame carries one 4-byte float; otherwise it carries myAcessunitCount 16-bit
        /// integers.
        /// </summary>
        private bool myisFloatRead = true;
        private bool mIsFirstRecognize = true;
        /// <summary>
        /// -1 means the no-response timer is stopped; checkNoResponse starts it and every received
        /// data chunk stops it again.
        /// </summary>
        private long notResponseTime = -1;
        /// <summary>
        /// Time of the last stopMeasure in milliseconds, used to limit how often a stop is sent
        /// again.
        /// </summary>
        private long lastStopMeasureTime = (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);

        private float[] mLastSnapshotDatas = null;
        private float[] mSensorMeasureValues = null;
        private String mFirmwareVersion = null;

        internal CircularBuffer<float> mMeasuredDataBuffer = null;
        internal CircularBuffer<DateTime> mMeasuredTimeBuffer = null;
        private DataBlockPool mDataBlockPool = null;
        private DateTime mMeasureStartTime;
        private bool mRunning = false;
        private int mMeasureDataIndex = 0;
        /// <summary>
        /// Device sample interval in seconds; readMeasuredData also multiplies it by the sample
        /// index to get each time offset.
        /// </summary>
        private double mMeasureIntervalSec = 0.2;
        private bool isFoundSensorInfo = false;
        private bool isReceivingDatas = false;
        private int mIndex = -1;
        private bool isStartMeasureRV = false;
        /// <summary>
        /// Decimation factor: only one of every mExtractFrequencyCount ACK_MEASURE frames is kept.
        /// mRemainedIgnoreDataCount counts down to the next kept frame.
        /// </summary>
        private int mExtractFrequencyCount = 1;
        private int mRemainedIgnoreDataCount = 0;
        private bool checkChangeSensor = false;
        /// <summary>
        /// Allowed silence before checkNoResponse raises a disconnect; startMeasure raises it for
        /// the photogate.
        /// </summary>
        private int checkresponsetime_msec = 3000;
        /// <summary>
        /// Scratch output of getSensorValuesfrombuffer, overwritten by each decode, so callers copy
        /// it out before the next frame is processed.
        /// </summary>
        private float[] msensorvalues = new float[16];
        /// <summary>
        /// Results written by the SpeedAcceleration helper and copied back into msensorvalues.
        /// </summary>
        private double[] computevalues = new double[4];
        private SpeedAcceleration motionmeterTospeed = new SpeedAcceleration();
        /// <summary>
        /// Stays -1 unless the last snapshot reply carried a battery byte.
        /// </summary>
        private int batterylevel = -1;
        private int snapshot_error_count = 0;
        #endregion
        #region public
        public SensorDInfoImpl mSensorInfo = null;
        private bool isincludemotionsensor = false;
        /// <summary>
        /// Replies arrive by event rather than by polling, because UseReadMethod is turned off. The
        /// sensor stays NO_ID and unidentified until an ACK_NAME reply is processed.
        /// </summary>
        public WirelessSensor(ConnectionWrapper connection, int index, DisconnectedEvent mdiseventhandler)
        {
            this.mConnection = connection;
            this.mIndex = index;
            disconnectEvent += mdiseventhandler;
            this.mWirelessMessageBuffer = new WirelessMessage.WirelessMessageRecvParser(WIRELESS_MEASURE_BUFFER_SIZE);
            this.mLastSnapshotDatas = new float[MAX_UNIT_COUNT];
            this.mSensorMeasureValues = new float[MAX_UNIT_COUNT];
            this.mMeasuredDataBuffer = new CircularBuffer<float>(WIRELESS_MEASURE_BUFFER_SIZE, true);
            this.mMeasuredTimeBuffer = new CircularBuffer<DateTime>(WIRELESS_MEASURE_BUFFER_SIZE, true);
            this.mDataBlockPool = new DataBlockPool(MAX_UNIT_COUNT, DATA_BLOCK_BUFFER_SIZE);

            // The handler uses mWirelessMessageBuffer, so it is subscribed only after the parser
            // above has been created.
            mConnection.DataReceived += onConnectionWrapper_DataReceived;
            mConnection.UseReadMethod = false;
            this.mRunning = false;
            this.mMeasureDataIndex = 0;
            this.mMeasureIntervalSec = 0.2;
            isFoundSensorInfo = false;
            this.checkresponsetime_msec = 3000;
            this.snapshot_error_count = 0;
            motionmeterTospeed = new SpeedAcceleration();
        }
        public ConnectionWrapper getConnection()
        {
            return mConnection;
        }
        public void resetResponseTime()
        {
            notResponseTime = -1;
        }
        public bool getcheckChangeSensor()
        {
            return checkChangeSensor;
        }
        /// <summary>
        /// Setting the flag clears the cached name and re-arms first recognition, so the next
        /// recognizeSensor asks the device for its name again.
        /// </summary>
        public void setcheckChangeSensor(bool checkChange)
        {
            this.checkChangeSensor = checkChange;
            if (checkChange)
            {
                mIsFirstRecognize = true;
                mSensorOriginName = null;
            }
        }
        /// <summary>
        /// Any nonzero result from the connection is reported as 260.
        /// </summary>
        public int open()
        {
            if (mConnection.open() == 0)
            {
                return 0;
            }
            return 260;
        }
        public bool isOpen()
        {
            return mConnection.isOpen();
        }
        /// <summary>
        /// Raises the disconnect event only; the underlying connection is closed by closeSensor.
        /// </summary>
        public void close()
        {
			Log.d(TAG, "close() ");
            disconnectEvent(mIndex);
        }
        public void closeSensor()
        {
            mConnection.close();
        }
        public SENSOR_ID_CODE getSensorId()
        {
            return myID;
        }
        #endregion
        #region private function
        /// <summary>
        /// Each chunk is appended to the parser, and the complete messages it returns are
        /// dispatched in order. Any received data then stops the no-response timer.
        /// </summary>
        private void onConnectionWrapper_DataReceived(byte[] buffer, int byteCounts)
        {
            mWirelessMessageBuffer.pushBytes(buffer,0, byteCounts);

            WirelessMessage[] messages = mWirelessMessageBuffer.createFromRecvBuffer();
            foreach (WirelessMessage msg in messages)
            {
                processPacket(msg);
            }
            notResponseTime = -1;
        }
        private bool processPacket(WirelessMessage msg)
        {
            switch (msg.Cmd)
            {
                case (WirelessMessage.Command.ACK_NAME):
                    lock (mWaitAckSyncObj)
                    {
                        // A name reply is accepted only while writeCmdAndWaitAck is waiting for
                        // ACK_NAME; otherwise it is dropped without waking anyone.
                        if (mWaitAckSyncObj.getCmd() == msg.Cmd)
                        {
                            string response = ((string)msg.Params[1]) ?? string.Empty;
                            // The id key is the first six characters, lower-cased and trimmed; for
                            // example "ABC123XY" gives "abc123", and a shorter reply such as "ab"
                            // is used whole.
                            string xsname = response.Substring(0, Math.Min(6, response.Length));
                            string idname = xsname.ToLower().Trim();
                            SENSOR_ID_CODE sensor_id_code = WLSensorUtil.getSensorIDCode(idname);
                            // An unrecognised name leaves the identity unchanged but still
                            // completes the wait. getOriginName then sees OK with a null name and
                            // returns "unknown".
                            if (sensor_id_code != SENSOR_ID_CODE.NO_ID)
                            {
                                setSensorInit(sensor_id_code, idname);
                            }
                            mWaitAckSyncObj.mFlag = CommandStatus.OK;
                            System.Threading.Monitor.PulseAll(mWaitAckSyncObj);
                        }
                    }
                    break;
                case WirelessMessage.Command.ACK_SNAPSHOT:
                case WirelessMessage.Command.ACK_MULTI_SNAPSHOT:
                case WirelessMessage.Command.ACK_MULTI_SNAPSHOT_FULL_UNIT:
                    // Unlike ACK_NAME, snapshot replies are decoded and the waiter is signalled
                    // without comparing against the expected command.
                    lock (mWaitAckSyncObj)
                    {
                        setSnapshotValues((byte[])msg.Params[1], msg.Cmd);
                        mWaitAckSyncObj.mFlag = CommandStatus.OK;
                        System.Threading.Monitor.PulseAll(mWaitAckSyncObj);
                    }
                    break;
                case WirelessMessage.Command.ACK_MEASURE:
                    // Decimation trace with a factor of 3: the counter goes 3 to 2 (skip), then to
                    // 1 (skip), then to 0 (kept and reset to 3). So one frame in three is stored.
                    mRemainedIgnoreDataCount--;
                    if (0 >= mRemainedIgnoreDataCount)
                    {
                        mRemainedIgnoreDataCount = mExtractFrequencyCount;
                        lock (mWaitAckSyncObj)
                        {
                            isReceivingDatas = true;
                            // Frames arriving after a stop mean the device is still sending;
                            // stopMeasureAtInterval sends the stop again, at most once per
                            // interval.
                            if (mRunning)
                            {
                                // One timestamp is pushed per kept frame; readMeasuredData pops
                                // one timestamp for each group of myUnitCount values.
                                if (setMeasuredValues((byte[])msg.Params[1]))
                                {
                                    mMeasuredTimeBuffer.push_back(DateTime.Now);
                                }
                            }
                            else
                            {
                                stopMeasureAtInterval();
                            }
                            mWaitAckSyncObj.mFlag = CommandStatus.OK;
                            System.Threading.Monitor.PulseAll(mWaitAckSyncObj);
                        }
                    }
                    break;
                case WirelessMessage.Command.ACK_READ_FIRMWARE_VERSION:
                    lock (mWaitAckSyncObj)
                    {
                        mFirmwareVersion = (String)msg.Params[1];
                        mWaitAckSyncObj.mFlag = CommandStatus.OK;
                        System.Threading.Monitor.PulseAll(mWaitAckSyncObj);
                    }
                    break;
                case WirelessMessage.Command.ACK_RESET_USER_CALIBRATION:
                    lock (mWaitAckSyncObj)
                    {
                        mWaitAckSyncObj.mFlag = CommandStatus.OK;
                        System.Threading.Monitor.PulseAll(mWaitAckSyncObj);
                    }
                    break;
                case WirelessMessage.Command.ACK_USER_CALIBRATION:
                    lock (mWaitAckSyncObj)
                    {
                        mWaitAckSyncObj.mFlag = CommandStatus.OK;
                        System.Threading.Monitor.PulseAll(mWaitAckSyncObj);
                    }
                    break;
				case WirelessMessage.Command.REQ_USER_CALIBRATION:
                case WirelessMessage.Command.REQ_NAME:
                case WirelessMessage.Command.REQ_READ_REG:
                case WirelessMessage.Command.REQ_SNAPSHOT:
                case WirelessMessage.Command.REQ_READ_FIRMWARE_VERSION:
                case WirelessMessage.Command.REQ_WRITE_REG:
                case WirelessMessage.Command.REQ_RESET_USER_CALIBRATION:
					// Request commands coming back from the device are treated as a programming
					// error and throw.
					throw new System.InvalidProgramException("받은 패킷에서 요청할 일이 있을까?");
            }
            return false;
        }
        /// <summary>
        /// Sends the message three times back to back; the result reflects only the last write.
        /// </summary>
        private bool writeStartAndStopMeasure(WirelessMessage message)
        {
            byte[] buf = message.getByteArray();
            int sended = -1;
            int i = -1;
            for (i = 0; i < 3; ++i)
            {
                sended = mConnection.writeBytes(buf);
            }
            // Success means only that the last write reported the full buffer length.
            return (buf.Length == sended);
        }
        /// <summary>
        /// Same three-fold send as above, with a 4 ms pause after each write.
        /// </summary>
        private bool writeStartMeasure(WirelessMessage message)
        {
            byte[] buf = message.getByteArray();
            int sended = -1;
            int i = -1;
            for (i = 0; i < 3; ++i)
            {
                sended = mConnection.writeBytes(buf);
                System.Threading.Thread.Sleep(4);
            }
            return (buf.Length == sended);
        }
        /// <summary>
        /// Sends the zero-interval stop message three times, 4 ms apart; only the last write
        /// decides the result.
        /// </summary>
        private bool WriteStopMeasure()
        {
            byte[] buf = measureStopMSG.getByteArray();
            int sended = -1;
            int i = -1;
            for (i = 0; i < 3; ++i)
            {
                sended = mConnection.writeBytes(buf);
                System.Threading.Thread.Sleep(4);
            }

            return (buf.Length == sended);
        }
        /// <summary>
        /// The first call starts the timer and returns true. A later call returns false, resets the
        /// timer and raises the disconnect event once more than interval ms have passed with no
        /// data received. For example, with interval 3000 and a start at 10000 ms, a call at 13001
        /// ms disconnects.
        /// </summary>
        private bool checkNoResponse(int interval = 3000)
        {
            if (notResponseTime == -1)
            {
                notResponseTime = (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);
            }
            else
            {
				if (interval < ((DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond) - notResponseTime))
                {
					Log.d(TAG, "checkNoResponse close() sensor : " + myID);
                    notResponseTime = -1;
                    close();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns FAIL if the no-response window has already expired, WAIT if the write reports 0
        /// bytes or the ack times out, FAIL on a negative write result, and otherwise the flag set
        /// by the receiver. The timer is cleared only by received data, so repeated unanswered
        /// commands eventually raise a disconnect.
        /// </summary>
        private CommandStatus writeCmdAndWaitAck(WirelessMessage message, WirelessMessage.Command ackCommand, int timeoutMS, String debugMsg)
        {
            if (!checkNoResponse(checkresponsetime_msec))
            {
                return CommandStatus.FAIL;
            }

            lock (mWaitAckSyncObj)
            {
                byte[] buf = message.getByteArray();
                mWaitAckSyncObj.resetFlag(ackCommand, CommandStatus.WAIT);
                int bytes_write = mConnection.writeBytes(buf);
                if (bytes_write == 0)
                {
                    return CommandStatus.WAIT;
                }
                else if (bytes_write < 0)
                {
                    return CommandStatus.FAIL;
                }
                if (debugMsg != null)
                {
                    Log.d(TAG, debugMsg);
                }
                // Monitor.Wait releases the lock while blocked so the receive path can take it,
                // reacquires it before returning, and returns false on timeout.
                bool waitResult = System.Threading.Monitor.Wait(mWaitAckSyncObj, timeoutMS);
                if (waitResult == false)
                {
					Log.e(TAG, "timeout occur!!" + message.Cmd.ToString() + "sensor : " + myID+ " time : "+DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                    return CommandStatus.WAIT;
                }
                CommandStatus status = mWaitAckSyncObj.getFlag();
                switch (status)
                {
                    case (CommandStatus.FAIL):
                        Log.d(TAG, "commandstatus: fail");
                        break;
                    case (CommandStatus.WAIT):
                        Log.d(TAG, "commandstatus: wait");
                        break;
                    default:
                        break;
                }
                return status;
            }
        }

        /// <summary>
        /// Formats each byte as a bracketed hex token followed by a comma; for example {0x0A, 0xFF}
        /// gives "[0x0a],[0xff],", including the trailing comma.
        /// </summary>
        public static String ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("[0x{0:x2}],", b);
            return hex.ToString();
        }

        /// <summary>
        /// Decodes the bytes as ASCII text.
        /// </summary>
        public static String ByteArrayToAsciiString(byte[] ba)
        {
            return Encoding.ASCII.GetString(ba);
        }

		/// <summary>
		/// Only the photogate type is affected; it is sent both setup parameters as zero.
		/// </summary>
		public void resetPhotoGateSetting()
		{
			if (getSensorId() == SENSOR_ID_CODE.WIRELESS_PHOTOGATE_120)
			{
				setSensorSetup(0, 0);
			}
		}

		/// <summary>
		/// The command code is cast from an integer, and the call succeeds only if the matching ack
		/// arrives with OK within DEFAULT_TIMEOUT.
		/// </summary>
		public bool setSensorSetup(int param1, int param2)
		{
			int cmd = 80;
			CommandStatus status = writeCmdAndWaitAck(
				new WirelessMessage((WirelessMessage.Command)cmd, param1, param2),
				WirelessMessage.Command.ACK_USER_SENSOR_SETUP, DEFAULT_TIMEOUT, "setSensorSetup");
			if (status == CommandStatus.OK)
			{
				return true;
			}
			return false;
		}
		public bool setCalibration(int pointIndex, float value)
        {
            int cmd = 67;
            // Only the magnitude is sent: -2.5 is scaled to 25 and divided back to 2.5.
            CommandStatus status = writeCmdAndWaitAck(
                new WirelessMessage((WirelessMessage.Command)cmd, (float)(Math.Abs(value * 10)) / 10.0f),
                WirelessMessage.Command.ACK_USER_CALIBRATION, DEFAULT_TIMEOUT, "setCalibration");
            if (status == CommandStatus.OK)
            {
                return true;
            }
            // After a failed calibration the no-response timer is cleared, so the failure does not
            // count toward a disconnect.
            resetResponseTime();
            return false;
        }
        public bool resetCalibration()
        {
            CommandStatus status = writeCmdAndWaitAck(
                new WirelessMessage(WirelessMessage.Command.REQ_RESET_USER_CALIBRATION),
                WirelessMessage.Command.ACK_RESET_USER_CALIBRATION, DEFAULT_TIMEOUT, "resetCalibration");
            if (status == CommandStatus.OK)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The device interval is clamped to 1 to 500 ms (10 to 500 over Bluetooth). Longer
        /// intervals are reached by decimation: 1200 ms gives a 500 ms device interval and a factor
        /// of 1200/500 = 2, so every second frame is kept. The countdown restarts at the new
        /// factor.
        /// </summary>
        public bool setMeasureSetting(int intervalMS)
        {
            int interval = Math.Min(intervalMS, 500);
            int minval = 1;
            if (mConnection.getType() == DEVICE_CONN_TYPE.BLUETOOTH)
            {
                minval = 10;
            }
            interval = Math.Max(interval, minval);
            mMeasureIntervalSec = (double)(interval) / 1000.0;
            mExtractFrequencyCount = Math.Max(intervalMS / 500, 1);
            mRemainedIgnoreDataCount = mExtractFrequencyCount;


            return true; // 측정주기 변경은 서버에 통보할 필요가 없다.
        }
        /// <summary>
        /// Sends only the start request and leaves buffers and flags untouched; startMeasureforSync
        /// does the local reset without sending, so together they split startMeasure in two.
        /// </summary>
        public void startMeasureWriteonly()
        {
            // The interval is sent in milliseconds as a short; 0.2 s becomes 200.
            isStartMeasureRV = writeStartMeasure(new WirelessMessage(WirelessMessage.Command.REQ_START_MEASURE, (short)(mMeasureIntervalSec * 1000)));
        }
        /// <summary>
        /// The flag set here decides whether later frames from non-motion sensors are passed
        /// through the SpeedAcceleration buffering in getSensorValuesfrombuffer.
        /// </summary>
        public void startMeasureforSync(bool isinmotionsensor)
        {
			this.isincludemotionsensor = isinmotionsensor;
            motionmeterTospeed.init(mMeasureIntervalSec);
            mMeasuredDataBuffer.clear();
            mMeasuredTimeBuffer.clear();

            this.isReceivingDatas = false;
            this.mRunning = true;
            this.mMeasureDataIndex = 0;
            this.mMeasureStartTime = DateTime.Now;
			Log.d(TAG, " ID:  " +myID +  " startMeasureforSync celar :  time : "+DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
		}

        /// <summary>
        /// Buffers are cleared and mRunning is set before the start is written, so the first frames
        /// are stored rather than treated as late frames that trigger a stop.
        /// </summary>
        public bool startMeasure()
        {
            motionmeterTospeed.init(mMeasureIntervalSec);
            mMeasuredDataBuffer.clear();
            mMeasuredTimeBuffer.clear();

            this.isReceivingDatas = false;
            this.mRunning = true;
			
            isStartMeasureRV = writeStartMeasure(new WirelessMessage(WirelessMessage.Command.REQ_START_MEASURE, (short)(mMeasureIntervalSec * 1000)));
            if (getSensorId() == SENSOR_ID_CODE.WIRELESS_PHOTOGATE_120)
            {
                // Photogate data arrive only on gate events, so the response window is widened and
                // the start counts as successful whatever the write returned.
                checkresponsetime_msec = 1000000;
                isStartMeasureRV=true;
            }
            else
            {
                checkresponsetime_msec = 3000;
            }

            if (isStartMeasureRV)
            {
                mMeasureDataIndex = 0;
                mMeasureStartTime = DateTime.Now;
                return true;
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// Sends the stop again only if more than minInterval ms have passed since the last
        /// stopMeasure. stopMeasure updates that time, so repeats happen at most once per interval.
        /// </summary>
        private void stopMeasureAtInterval(int minInterval = 1000)
        {
            long n = (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);
            if (minInterval < n - lastStopMeasureTime)
            {
                Log.d(TAG, "1초를 기다려도 실험이 종료되지않았음. 다시 종료요청한다. 정지요청 후 : " + (n - lastStopMeasureTime));
                stopMeasure();
            }
        }
        /// <summary>
        /// Unread samples in both buffers are discarded, the response window returns to 3000 ms and
        /// the timer is stopped before the stop request is written.
        /// </summary>
        public bool stopMeasure()
        {
            lastStopMeasureTime = (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);

            mMeasuredDataBuffer.clear();
            mMeasuredTimeBuffer.clear();

            mRunning = false;
            checkresponsetime_msec = 3000;
            notResponseTime = -1;
            this.isReceivingDatas = false;
            return WriteStopMeasure();
        }
        /// <summary>
        /// Only logs while measurement is running and no frame has arrived yet; it changes no
        /// state.
        /// </summary>
        public void checkReceivingData()
        {
            if (mRunning && !isReceivingDatas)
            {
                if (getSensorId() != SENSOR_ID_CODE.WIRELESS_PHOTOGATE_120)
                {
                    Log.d(TAG, mSensorOriginName + " 실험중이며 데이터가 들어오길 기다림");
                }
                else
                {
                    Log.d(TAG, "포토게이트는 실험 데이터가 이벤트에 따라 들어온다.");
                }
            }
        }
        internal int getMeasureDataCount()
        {
            return mMeasuredDataBuffer.size();
        }
        internal int getMeasureTimeCount()
        {
            return mMeasuredTimeBuffer.size();
        }
        public int getBattery()
        {
            return batterylevel;
        }
        /// <summary>
        /// Returns true when a sensor change has been flagged, when the sensor has not been
        /// identified, or when measuring and the no-response window has expired, which also raises
        /// the disconnect event. Calling it while measuring starts the timer if it is not running.
        /// </summary>
        public bool getConnectStatusChanged()
        {
            if (checkChangeSensor)
            {
                return true;
            }
            else
            {
                if (mRunning)
                { 
                    if(!checkNoResponse(checkresponsetime_msec))
                    {
                        return true;
                    }
                }
                if (!isFoundSensorInfo)
                {
                    return true;
                }
                return false;
            }
            
        }
        /// <summary>
        /// On first recognition the name must be readable; an "unknown" result returns false and
        /// keeps the first-time flag set, so the next call asks again. Connections other than USB
        /// also get the photogate setup reset.
        /// </summary>
        public bool recognizeSensor(Boolean isUsbConnect)
        {
            if (mIsFirstRecognize)
            {
                if (getOriginName() == "unknown")
                {
                    return false;
                }
                mIsFirstRecognize = false;
            }

            if (!isUsbConnect)
            {
                resetPhotoGateSetting();
            }
            return true;

        }

        /// <summary>
        /// Starts from one float field and one stored value, then overrides per type; for example,
        /// humidity decodes two signed 16-bit fields and stores two values.
        /// </summary>
        internal void setSensorInit(SENSOR_ID_CODE Id, string sensorname)
        {
            mSensorOriginName = sensorname;
            myID = Id;
            isFoundSensorInfo = true;
            myUnitCount = 1;
            myAcessunitCount = 1;
            myisFloatRead = true;
            myisUnsigned = false;
            switch (myID)
            {
                case (SENSOR_ID_CODE.WIRELESS_MOTION_106):
                    myUnitCount = 3;
                    myAcessunitCount = 1;
                    break;
                case (SENSOR_ID_CODE.WIRELESS_CO2_111C):
                    myisFloatRead = false;
                    break;
                case (SENSOR_ID_CODE.WIRELESS_FINE_DUST_115):
                case (SENSOR_ID_CODE.WIRELESS_HUMIDITY_117):
                    myUnitCount = 2;
                    myAcessunitCount = 2;
                    myisFloatRead = false;
                    break;
                case (SENSOR_ID_CODE.WIRELESS_RGB_112C):
                    myUnitCount = 3;
                    myAcessunitCount = 3;
                    myisFloatRead = false;
                    myisUnsigned = true;
                    break;
                case (SENSOR_ID_CODE.WIRELESS_MAGNETIC_FIELD_108):
                case (SENSOR_ID_CODE.WIRELESS_MAGNETIC_FIELD_108_50):
                case (SENSOR_ID_CODE.WIRELESS_SMART_CART):
                    myUnitCount = 3;
                    myAcessunitCount = 3;
                    myisFloatRead = false;
                    break;
                case (SENSOR_ID_CODE.WIRELESS_FORCE_105):
                    myUnitCount = 4;
                    myAcessunitCount = 4;
                    myisFloatRead = false;
                    break;
			}
		}
		/// <summary>
		/// Decodes one frame starting at the given offset into msensorvalues and returns how many
		/// values are valid, or 0. The required length is 4 bytes for a float and 2 bytes per field
		/// otherwise; a force sensor at offset 0 needs 4 × 2 = 8 bytes. Every float type set in
		/// setSensorInit has one accessed unit, so the float path reads a single value.
		/// </summary>
		internal int getSensorValuesfrombuffer(byte[] buffer, int is_multiread_addIndex)
        {
            int requiredLength = is_multiread_addIndex + (this.myisFloatRead ? 4 : this.myAcessunitCount * 2);
            if (buffer == null || is_multiread_addIndex < 0 || buffer.Length < requiredLength)
            {
                return 0;
            }
            for (int i = 0; i < this.myAcessunitCount; i++)
            {
                if (this.myisFloatRead)
                {
                    msensorvalues[i] = BitConverter.ToSingle(buffer, is_multiread_addIndex);
                }
                else
                {
                    if (!myisUnsigned)
                    {
                        msensorvalues[i] = BitConverter.ToInt16(buffer, (i * 2) + is_multiread_addIndex);
                    }
                    else
                    {
                        msensorvalues[i] = BitConverter.ToUInt16(buffer, (i * 2) + is_multiread_addIndex);
                    }
                }
            }
            // The motion sensor turns its single decoded value into three outputs through
            // add_distance_meter. When the helper returns false, the frame yields no values.
            if (myID == SENSOR_ID_CODE.WIRELESS_MOTION_106)
            {
                if (!(motionmeterTospeed.add_distance_meter(msensorvalues[0], computevalues)))
                {
                    return 0;
                }
                else
                {
                    msensorvalues[0] = (float)computevalues[0];
                    msensorvalues[1] = (float)computevalues[1];
                    msensorvalues[2] = (float)computevalues[2];
                }
            }
            else
            {
                // Other sensors go through add_buffering only when measurement was started with
                // the motion-sensor flag; a false result drops the frame.
                if (this.isincludemotionsensor == true)
                {
                    if (!(motionmeterTospeed.add_buffering(msensorvalues, computevalues, myAcessunitCount)))
                    {
                        return 0;
                    }
                    else
                    {
                        for (int i = 0; i < myAcessunitCount; i++)
                        {
                            msensorvalues[i] = (float)computevalues[i];
                        }
                    }
                }
            }
            // For the motion sensor this is 3, although only one field was decoded.
            return myUnitCount;
        }
        /// <summary>
        /// A frame that is too short or not accepted by the motion helper adds nothing, but the
        /// result is still true.
        /// </summary>
        internal bool setMeasuredValues(byte[] buffer)
        {
            int sensorcount = getSensorValuesfrombuffer(buffer, 0);
            for (int i = 0; i < sensorcount; i++)
            {
                mMeasuredDataBuffer.push_back(msensorvalues[i]);
            }
            return true;
        }
        /// <summary>
        /// Layouts: ACK_MULTI_SNAPSHOT has the unit index in byte 0, the battery in byte 1 and
        /// values from byte 2. ACK_MULTI_SNAPSHOT_FULL_UNIT has the battery in byte 0 and values
        /// from byte 1. ACK_SNAPSHOT has no header and a unit index of 0.
        /// </summary>
        internal void setSnapshotValues(byte[] buffer, WirelessMessage.Command cmd)
        {
            int unitIndex = 0;
            batterylevel = -1;
            int is_multiread_addIndex = 0;
            int headerLength = 0;
            if (cmd == WirelessMessage.Command.ACK_MULTI_SNAPSHOT)
            {
                headerLength = 2;
            }
            else if (cmd == WirelessMessage.Command.ACK_MULTI_SNAPSHOT_FULL_UNIT)
            {
                headerLength = 1;
            }
            if (buffer == null || buffer.Length < headerLength)
            {
                return;
            }
            if (cmd == WirelessMessage.Command.ACK_MULTI_SNAPSHOT)
            {
                // The byte's hex text is parsed as a decimal number: 0x05 becomes "05" and then 5,
                // while 0x0A becomes "0A", which fails to parse and drops the snapshot.
                if (!int.TryParse(BitConverter.ToString(buffer, 0, 1), out unitIndex))
                {
                    return;
                }
                // Parsing the hex text in base 16 gives the byte value itself; 0x64 becomes "64"
                // and then 100.
                batterylevel = System.Convert.ToInt32(BitConverter.ToString(buffer, 1, 1), 16);
                is_multiread_addIndex = 2;
            }
            if (cmd == WirelessMessage.Command.ACK_MULTI_SNAPSHOT_FULL_UNIT)
            {
                batterylevel = System.Convert.ToInt32(BitConverter.ToString(buffer, 0, 1), 16);
                is_multiread_addIndex = 1;
            }
            // For the other two snapshot commands unitIndex is still 0, so this compares 0 with
            // the value expected for the sensor type.
            if (changeCheck(unitIndex, myID, cmd))
            {
                return;
            }

            int sensorcount = getSensorValuesfrombuffer(buffer, is_multiread_addIndex);
            for (int i = 0; i < sensorcount; i++)
            {
                mLastSnapshotDatas[i] = msensorvalues[i];
            }

            return;
        }
        /// <summary>
        /// Maps the sensor type to the unit index it should report; types not listed expect 0. A
        /// mismatch flags a sensor change, which clears the cached name.
        /// </summary>
        private bool changeCheck(int bufferInfo, SENSOR_ID_CODE idCode, WirelessMessage.Command cmd)
        {
            if (cmd == WirelessMessage.Command.ACK_MEASURE)
            {
                return false;
            }
            int expectedInfo = 0;
            switch (idCode)
            {
                case SENSOR_ID_CODE.WIRELESS_MAGNETIC_FIELD_108:
                case SENSOR_ID_CODE.WIRELESS_RGB_112L:
                    expectedInfo = 0;
                    break;
                case SENSOR_ID_CODE.WIRELESS_RGB_112C:
                case SENSOR_ID_CODE.WIRELESS_MAGNETIC_FIELD_108_50:
                    expectedInfo = 1;
                    break;
                case SENSOR_ID_CODE.WIRELESS_RGB_112U:
                    expectedInfo = 2;
                    break;
                case SENSOR_ID_CODE.WIRELESS_COLORIMETER_128_A:
                    expectedInfo = 0;
                    break;
                case SENSOR_ID_CODE.WIRELESS_COLORIMETER_128_B:
                    expectedInfo = 1;
                    break;
                case SENSOR_ID_CODE.WIRELESS_COLORIMETER_128_C:
                    expectedInfo = 2;
                    break;
                case SENSOR_ID_CODE.WIRELESS_COLORIMETER_128_D:
                    expectedInfo = 3;
                    break;
                case SENSOR_ID_CODE.WIRELESS_COLORIMETER_128_E:
                    expectedInfo = 4;
                    break;
                case SENSOR_ID_CODE.WIRELESS_COLORIMETER_128_F:
                    expectedInfo = 5;
                    break;
                case SENSOR_ID_CODE.WIRELESS_TURBIDITY_128_T:
                    expectedInfo = 6;
                    break;
            }
            if (expectedInfo != bufferInfo)
            {
                setcheckChangeSensor(true);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Pops whole groups only; with 7 values and myUnitCount 3, two samples are popped and one
        /// value stays buffered. The time offset is the interval times mMeasureDataIndex, and the
        /// index advances only when doCalibration stores a block.
        /// </summary>
        internal bool readMeasuredData(SensorDInfoImpl mSinfo, int readCount)
        {
            int dataCount = mMeasuredDataBuffer.size() / myUnitCount;
            for (int i = 0; i < dataCount; i++)
            {
                mMeasuredDataBuffer.pop(mSensorMeasureValues, myUnitCount);
                if (doCalibration(mSinfo, mMeasureIntervalSec * mMeasureDataIndex, mSensorMeasureValues, myUnitCount, mMeasuredTimeBuffer.pop()))
                {
                    mMeasureDataIndex++;
                }
			}
            return true;
        }

        /// <summary>
        /// Returns the cached name, or asks the device once per call; recognizeSensor checks for
        /// the "unknown" result.
        /// </summary>
        internal String getOriginName()
        {
            if (mSensorOriginName != null)
            {
               
                return mSensorOriginName;
            }
            CommandStatus status = writeCmdAndWaitAck(new WirelessMessage(WirelessMessage.Command.REQ_NAME), WirelessMessage.Command.ACK_NAME, DEFAULT_TIMEOUT, "recognizeSensor - get name");
            if (status == CommandStatus.OK && mSensorOriginName != null)
            {
                Log.d(TAG, "getOriginName 고유아뒤: "+mSensorOriginName);
                return mSensorOriginName;
            }
            return "unknown";
       
        }
        /// <summary>
        /// Cached after the first success. The request waits only 200 ms, and "V001" is returned
        /// when no OK reply arrives.
        /// </summary>
        internal String readFirmwareVersion()
        {
            if (mFirmwareVersion != null)
            {
                return mFirmwareVersion;
            }
            CommandStatus status = writeCmdAndWaitAck(new WirelessMessage(WirelessMessage.Command.REQ_READ_FIRMWARE_VERSION), WirelessMessage.Command.ACK_READ_FIRMWARE_VERSION, 200, "nizeSensor - get firmware version");
            if (status == CommandStatus.OK)
            {
                return mFirmwareVersion;
            }
            return "V001";
        }
        /// <summary>
        /// Does nothing while measuring. Failures are tolerated in a row: error counts 1 to 4 still
        /// return true, and the fifth consecutive failure returns false. A success resets the
        /// count.
        /// </summary>
        internal bool readSnapshotData(SensorDInfoImpl retValues)
        {
            if (mRunning)
            {
                return true;
            }
            CommandStatus status = writeCmdAndWaitAck(
                new WirelessMessage(WirelessMessage.Command.REQ_SNAPSHOT),
                WirelessMessage.Command.ACK_SNAPSHOT, 200, null);
            if (status != CommandStatus.OK)
            {
                snapshot_error_count++;
                if (snapshot_error_count < MAX_RETRY_COUNT)
                {
                    return true;
                }
                return false;
            }
            else
            {
                snapshot_error_count = 0;
                // If the reply failed to decode or failed the unit check, mLastSnapshotDatas still
                // holds the previous values, and those are what get calibrated here.
                doCalibration(retValues, 0, mLastSnapshotDatas, myUnitCount, DateTime.Now);
                retValues.makeSnapshotCache();
                return true;
            }
        }
        /// <summary>
        /// Allocates a pooled block with one value per unit, applies each unit's calibration
        /// function and appends the block to sensorInfo.mDatas, incrementing its reference count. A
        /// dropped photogate velocity sample gives back its reference and returns false, and an
        /// unknown function type throws.
        /// </summary>
        private bool doCalibration(SensorDInfoImpl sensorInfo, Double dataOffset, float[] originalValues, int unitCount, DateTime measureTime)
        {
            if (sensorInfo == null) return false;

            DataBlockPool.BlockImpl currentData = mDataBlockPool.alloc();
            currentData.setDataOffset(dataOffset);
            currentData.setSize(unitCount);

            for (int i = 0; i < unitCount; ++i)
            {
                SENSOR_CAL_FUNCS cal_func = sensorInfo.getCalibFunc(i).ncalFunction;
                double[] cal_params = sensorInfo.getCalibFunc(i).FunctionParams;

                switch (cal_func)
                {
                    case SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_1:
                        {
                            double factor = cal_params[0];
                            double bias = cal_params[1];
                            // Linear calibration, raw × factor + bias: a raw value of 2 with
                            // parameters [1.5, 0.3] gives 3.3.
                            currentData.setData(i, originalValues[i] * factor + bias);
                            break;
                        }
                    case SENSOR_CAL_FUNCS.CAL_FUNC_DIGITAL_WL_DROPCOUNT:
						{
							double factor = sensorInfo.mPhotogateOpt_Drop_Volumn;
                            double bias = 0;
                            currentData.setData(i, originalValues[i] * factor + bias);
                            break;
                        }
                    case SENSOR_CAL_FUNCS.CAL_FUNC_DIGITAL_PHOTOGATE_DROPCOUNT:
                        {
                            // The raw value is ignored and each event adds to the drop count; the
                            // third event with a drop volume of 0.05 gives 0.15. The offset is the
                            // elapsed time since the measurement started.
                            currentData.setSize(1);
                            if (mRunning)
                            {
                                sensorInfo.mPhotogateDropCount++;
                                double drop = sensorInfo.mPhotogateDropCount * sensorInfo.mPhotogateOpt_Drop_Volumn;
                                currentData.setData(0, drop);
                                DateTime now = DateTime.Now;
                                // Integer milliseconds divided by 1000 gives the offset in seconds
                                // to millisecond resolution.
                                double diffTicks = (now.Ticks - mMeasureStartTime.Ticks) / TimeSpan.TicksPerMillisecond;

                                currentData.setDataOffset(diffTicks/1000);
                            }
                            else
                            {
                                currentData.setData(0, 0);
                                currentData.setDataOffset(0.0);
                            }
                        }
						break;
					case SENSOR_CAL_FUNCS.CAL_FUNC_DIGITAL_PHOTOGATE_VELOCITY:
                        {
                            if (mRunning)
                            {
                                if (sensorInfo.mPhotogateOpt_Velocity_Mode == 0)
                                {
                                    // In velocity mode 0 the validity flag flips on every event,
                                    // so alternate samples are dropped.
                                    sensorInfo.mPhotogateOpt_Velocity_User_IsValidThisData = !sensorInfo.mPhotogateOpt_Velocity_User_IsValidThisData;
                                    if (sensorInfo.mPhotogateOpt_Velocity_User_IsValidThisData == false)
                                    {
                                        currentData.decrRef();
                                        return false;
                                    }
                                }
                                currentData.setSize(1);
                                double averageTime = originalValues[0];
                                // Velocity is the configured distance divided by the raw time
                                // value; a distance of 0.1 and a time of 0.05 give 2, and a time
                                // of zero gives 0 instead of dividing.
                                double velocity = averageTime == 0 ? 0 : (sensorInfo.mPhotogateOpt_Velocity_Distance / averageTime);
                                currentData.setData(0, velocity);
                                double diffTicks = ((DateTime.Now.Ticks - mMeasureStartTime.Ticks) / TimeSpan.TicksPerMillisecond);
                                currentData.setDataOffset(diffTicks/1000);
                            }
                            else
                            {
                                currentData.setSize(1);
                                currentData.setData(0, 0);
                                currentData.setDataOffset( 0.0);
                            }

                            break;
                        }
                    default:
                        throw new System.NotImplementedException("XML 에 새로운 교정 함수 타입이 추가되면, 여기도 수정해야 합니다!");
                }
            }
            // The block is stored in the list first, and then its reference count is incremented
            // for that stored reference.
            sensorInfo.mDatas.Add(currentData);
            currentData.incrRef();
            return true;
        }
        #endregion
    }
}
