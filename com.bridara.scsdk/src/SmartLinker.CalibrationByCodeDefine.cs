/*
 * Turns raw sensor readings into calibrated values and decodes acknowledgement packets from the
 * device. The rain-gauge value comes from piecewise interpolation over a factory table. The heart
 * rate comes from counting zero crossings. Region_ReadAndParse.readAndParse takes the complete
 * messages out of mSMBLMessageBuffer and passes each one to processPacket, which switches on the
 * command. Most acks store their payload fields on the parent SmartLinker, set mFlag on a matching
 * wait object and PulseAll it under that object's lock. Read acks first unpack their samples into
 * mOneShotReadBuffer or RWData. Measurement acks append samples to four per-channel circular
 * buffers, and a run ack empties those buffers.
 */
using System;
using com.bridara.common;

namespace com.bridara.scsdk
{
    public partial class SmartLinker : SMBLDevice
    {
        protected partial class Region_Calibration
        {
            /// <summary>
            /// Turns a bucket count taken over read_time_sec seconds into a calibrated value. Each
            /// factory point pairs a SensorValue entry, which is compared with per_sec_cnt, with an
            /// ADC entry. A point yields ADC / (3600 / SensorValue), and the result is that figure
            /// times PI/10 times bukectcount. Values beyond the first or last point clamp to that
            /// point, and values between two points are interpolated linearly. If no adjacent pair
            /// brackets per_sec_cnt, cal_value1 stays 0 and the method returns 0.
            /// </summary>
            internal double __calibrationByCodeDefine_WeatherRainGauge_CC(SensorDInfoImpl sensorValue, double read_time_sec,
                int bukectcount)
            {
                double PI = 3.14159265358979;
                double result = 0;
                // This is double division. With bukectcount 0 it gives infinity, or NaN when
                // read_time_sec is also 0, and the final multiply by bukectcount then yields 0 as
                // long as cal_value1 is finite.
                double per_sec_cnt = read_time_sec / bukectcount; //bukectcount 하나당 초
                double cal_value1 = 0;
                double cal_value2 = 0;
                int position = 0;
                // These are local copies of the factory table, and only indexes 0 through 6 are
                // filled by the loop below.
                double[] _mKTypeCoEfficients_SensorValue_ByFactory = new double [8];
                double[] _mKTypeCoEfficients_ADCValue_ByFactory = new double [8];
                double t1 = 0;
                double t1_cali_value = 0;
                double t2 = 0;
                double t2_cali_value = 0;
                double tr = 0;
                for (int i = 0; i < 7; i++)
                {
                    _mKTypeCoEfficients_SensorValue_ByFactory[i] =
                        sensorValue.mKTypeCoEfficients_SensorValue_ByFactory[i];
                    _mKTypeCoEfficients_ADCValue_ByFactory[i] = sensorValue.mKTypeCoEfficients_ADCValue_ByFactory[i];
                }

                // position ends as the highest index in 0..6 whose sensor and ADC entries are both
                // nonzero. It stays 0 if none are, and then every branch uses entry 0. Entries
                // between 0 and position are not checked for zero.
                for (int i = 0; i < 7; i++)
                {
                    if ((_mKTypeCoEfficients_SensorValue_ByFactory[i] != 0) &&
                        (_mKTypeCoEfficients_ADCValue_ByFactory[i] != 0))
                    {
                        position = i;
                    }
                }

                // The table is read as descending: entry 0 holds the largest seconds-per-count
                // value and entry position the smallest. A per_sec_cnt at or above entry 0 clamps
                // to entry 0. Here tr is counts per hour at that point, so an entry of 60 seconds
                // gives tr = 60.
                if (per_sec_cnt >= _mKTypeCoEfficients_SensorValue_ByFactory[0])
                {
                    tr = 3600 / _mKTypeCoEfficients_SensorValue_ByFactory[0];
                    cal_value1 = _mKTypeCoEfficients_ADCValue_ByFactory[0] / tr;
                }
                else if (per_sec_cnt <= _mKTypeCoEfficients_SensorValue_ByFactory[position])
                {
                    // A per_sec_cnt at or below the last valid point clamps to entry position in
                    // the same way.
                    tr = 3600 / _mKTypeCoEfficients_SensorValue_ByFactory[position];
                    cal_value1 = _mKTypeCoEfficients_ADCValue_ByFactory[position] / tr;
                }
                else
                {
                    // Finds the first i with S[i] >= per_sec_cnt >= S[i+1] and blends the two
                    // points' ADC/tr values with weight t. Example: S = {60, 30, 10}, ADC[1] = 12,
                    // ADC[2] = 36 and per_sec_cnt 20 give i = 1, t1 = 120, t2 = 360 and t = 0.5.
                    // Then cal_value1 = 0.1 * 0.5 + 0.1 * 0.5 = 0.1.
                    for (int i = 0; i < position; i++)
                    {
                        if ((per_sec_cnt <= _mKTypeCoEfficients_SensorValue_ByFactory[i]) &&
                            (per_sec_cnt >= _mKTypeCoEfficients_SensorValue_ByFactory[i + 1]))
                        {
                            t1 = 3600 / _mKTypeCoEfficients_SensorValue_ByFactory[i];
                            t1_cali_value =
                                _mKTypeCoEfficients_ADCValue_ByFactory[i] / t1;
                            t2 =
                                3600 / _mKTypeCoEfficients_SensorValue_ByFactory[
                                    i + 1];
                            t2_cali_value =
                                _mKTypeCoEfficients_ADCValue_ByFactory[i + 1] / t2;
                            double tmp = _mKTypeCoEfficients_SensorValue_ByFactory[i] -
                                         _mKTypeCoEfficients_SensorValue_ByFactory[i + 1];
                            // Inside the bracket, t runs from 0 at S[i] to 1 at S[i+1]. If two
                            // neighbours are equal and per_sec_cnt equals them, tmp is 0 and t
                            // becomes NaN.
                            double t = (Math.Abs(_mKTypeCoEfficients_SensorValue_ByFactory[i] - per_sec_cnt)) /
                                       (tmp);
                            double tr2 = 1.0D - t;
                            tr = t1 * tr2 + t2 * t;
                            cal_value1 = t1_cali_value * tr2 + t2_cali_value * t;
                            break;
                        }
                    }
                }

                // Continuing the example with bukectcount 30: cal_value2 = 0.1 * PI / 10 ≈ 0.0314,
                // so the result is about 0.942.
                cal_value2 = cal_value1 * PI / 10;
                result = bukectcount * cal_value2;
                return result;
            }

            /// <summary>
            /// Estimates beats per minute from a window of samples spaced interval_sec apart by
            /// counting sign changes. Three crossings (start, middle, end) make one beat, and the
            /// samples between the first and third give its duration. The window's rate, beat /
            /// interval * 60, is pushed into innerAvgBpm, and the rounded running average is
            /// returned. A window with no complete beat returns 0 and leaves innerAvgBpm unchanged.
            /// </summary>
            internal double __calibrationByCodeDefine_Inner_HeartBeatSensor(DoubleAvgBuffer list,
                DoubleAvgBuffer innerAvgBpm, float interval_sec)
            {
                double prev = 0;
                double value;
                float interval = 0;
                int beat = 0;
                int vcnt = 0;
                // vs is the sample index of the crossing that opened the current beat, and vcnt
                // counts the crossings since then.
                int vs = -1;
                bool isFirstValue = false;
                // Any sample beyond ±5000 sets this flag, and only the next crossing clears it, so
                // it marks a half-cycle that contained an outlier.
                bool isOver5000Value = false;
                for (int i = 0; i < list.size(); i++)
                {
                    value = list.get(i);
                    if (value > 5000 || value < -5000) isOver5000Value = true;
                    // A run of zeros, including zeros at the start, leaves prev at 0 and sets
                    // isFirstValue. The next nonzero sample is then taken as a fresh start rather
                    // than as a crossing. Without leading zeros, the first nonzero sample meets
                    // prev = 0 and does count as a crossing.
                    if (prev == 0 && value == 0)
                    {
                        isFirstValue = true;
                    }
                    else
                    {
                        if (isFirstValue)
                        {
                            isFirstValue = false;
                        }
                        else if (prev * value <= 0)
                        {
                            // This is reached on a crossing. The test prev * value <= 0 is met by
                            // a sign flip and also by a step from a nonzero value to zero.
                            if (!isOver5000Value)
                            {
                                vcnt++;
                                // The third crossing closes one beat. With interval_sec 0.01 and
                                // crossings at samples 10, 60 and 110, beat becomes 1 and interval
                                // (110 - 10) * 0.01 = 1.0 s, giving 60 bpm. vcnt then drops to 1,
                                // so the line below makes crossing 110 open the next beat.
                                if (vcnt == 3)
                                {
                                    beat += 1;
                                    interval += (i - vs) * interval_sec;
                                    vcnt -= 2;
                                }

                                if (vcnt == 1)
                                {
                                    vs = i;
                                }
                            }

                            // An outlier in the half-cycle discards the beat in progress and
                            // restarts the count at this crossing.
                            if (isOver5000Value)
                            {
                                vcnt = 1;
                                vs = i;
                            }

                            isOver5000Value = false;
                        }

                        prev = value;
                    }
                }

                int result = 0;
                if (0 < beat)
                {
                    // Because interval is a float, beat / interval is float division. interval is
                    // positive whenever beat is, provided interval_sec is positive, since i is
                    // always greater than vs.
                    innerAvgBpm.push_back(beat / interval * 60.0);
                    // Math.Round uses round-half-to-even, so an average of 72.5 returns 72.
                    result = (int) Math.Round(innerAvgBpm.Avg());
                }

                return result;
            }

            /// <summary>
            /// Returns the plain mean of every element the buffer reports through size() and get().
            /// An empty buffer gives 0.0 / 0, which is NaN.
            /// </summary>
            internal double __calibrationByCodeDefine_Inner_HeartBeatSensor_bpm_avg(CircularBuffer<double> list)
            {
                double sumValue = 0.0;
                int count = 0;
                for (int i = list.size() - 1; i >= 0; i--)
                {
                    double value = list.get(i);
                    sumValue += value;
                    count++;
                }

                return sumValue / count;
            }

            private static int[] GPS_FILTER_VALUE = {0x01FFFFFF, 0x03FFFFFF};

            /// <summary>
            /// Reinterprets the four bytes of value as a float after reversing the order
            /// BitConverter reports. On a little-endian host, 0x0000803F gives bytes 3F 80 00 00,
            /// which reverse to 00 00 80 3F. Read back, that is bit pattern 0x3F800000, which is
            /// 1.0f.
            /// </summary>
            internal static float int32ToFloatWithReverseByteOrder(int value)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                byte[] bytes2 = new byte [bytes.Length];
                for (int i = 0; i < bytes.Length; i++)
                {
                    bytes2[bytes.Length - i - 1] = bytes[i];
                }

                return BitConverter.ToSingle(bytes2, 0);
            }

            internal class DoubleAvgBuffer : CircularBuffer<double>
            {
                public DoubleAvgBuffer(int size) : base(size, true)
                {
                }

                /// <summary>
                /// Sums every slot of mArray, not only the filled ones, and divides by mCount. The
                /// result equals the mean of the pushed values only while unwritten slots hold 0.
                /// An mCount of 0 gives NaN or infinity.
                /// </summary>
                public double Avg()
                {
                    double result = 0;
                    for (int i = 0; i < mArray.Length; i++)
                    {
                        result += mArray[i];
                    }

                    return result / mCount;
                }
            }
        }

        private partial class Region_ReadAndParse
        {
            private const string TAG = "Region_ReadAndParse";

            /// <summary>
            /// Capacity of each of the four per-channel sample buffers created in the constructor.
            /// </summary>
            private const int MEASURE_CHANNEL_BUFFER_MAX_SIZE = (65536);

            private readonly SmartLinker mParent;

            /// <summary>
            /// Reassembles incoming bytes into SMBLMessage objects; readAndParse drains it.
            /// </summary>
            internal SMBLMessageResvParser mSMBLMessageBuffer;

            /// <summary>
            /// Byte offset where each channel's data begins in the latest measurement packet. Each
            /// process_MeasureDataAck call rewrites it.
            /// </summary>
            private int[] mPacketDataStartIdx;

            /// <summary>
            /// Number of 4-byte samples each channel carries in the latest measurement packet.
            /// </summary>
            private int[] mPacketDataCounts;

            /// <summary>
            /// Per-channel queue of measured samples. process_MeasureDataAck appends to it, and a
            /// run ack empties it.
            /// </summary>
            internal CircularBuffer<int>[] mMeasuredDataBuffer;

            /// <summary>
            /// Per-channel running total of complete multisample groups (samples divided by
            /// MultiCount) since the last run ack.
            /// </summary>
            internal int[] mMeasuredDataCounts;

            /// <summary>
            /// Sizes every per-channel array for four channels, matching the 0-to-3 channel loops
            /// used elsewhere in this class.
            /// </summary>
            public Region_ReadAndParse(SmartLinker parent)
            {
                mParent = parent;
                mSMBLMessageBuffer =
                    new SMBLMessageResvParser(MAX_MSG_QUE_SIZE,
                        true);
                mPacketDataStartIdx = new int[4];
                mPacketDataCounts = new int[4];
                mMeasuredDataBuffer = new CircularBuffer<int>[4];
                for (int i = (0); i < 4; i++)
                {
                    mMeasuredDataBuffer[i] =
                        new CircularBuffer<int>(MEASURE_CHANNEL_BUFFER_MAX_SIZE,
                            false);
                }

                mMeasuredDataCounts = new int[4];
            }

            /// <summary>
            /// Drains every complete message now in the receive buffer and dispatches them in
            /// arrival order. The try wraps the whole loop, so an exception from one message is
            /// logged and the rest of that createFromRecvBuffer batch is not dispatched.
            /// processPacket's return value is not checked.
            /// </summary>
            public void readAndParse()
            {
                try
                {
                    SMBLMessage[] messages = mSMBLMessageBuffer.createFromRecvBuffer();
                    for (int i = (0); i < messages.Length; i++)
                    {
                        processPacket(messages[i]);
                    }
                }
                catch (Exception e)
                {
                    Log.e("SmartLinker@ReadThread",
                        e.ToString());
                }
            }

            /// <summary>
            /// Dispatches one message by its command. For each ack, the relevant fields are written
            /// under the lock of the wait object its request uses. Then mFlag is set to OK or FAIL
            /// and PulseAll wakes every thread waiting on that object, which sees the stored data
            /// once it reacquires the lock. Separate wait objects keep firmware-update writes,
            /// reads, writes, connection checks, sensor checks and sensor selection from waking
            /// each other. Returns false only for an unrecognised command.
            /// </summary>
            private bool processPacket(SMBLMessage msg)
            {
                ByteBuffer msgrBuf = msg.getBuffer();
                int idx;
                switch (msg.getCmd())
                {
                    case SMBLMessage.Cmd.MTSYNC_CMD_OSUPDATE_END_ACK:
                    {
                        lock (mParent.mWaitAckSyncObj)
                        {
                            Log.d(TAG, "MTSYNC_CMD_OSUPDATE_END_ACK.......=" +
                                       SystemUtil.currentTimeMillis());
                            mParent.mWaitAckSyncObj.mFlag =
                                CommandStatus.OK;
                            System.Threading.Monitor.PulseAll(mParent.mWaitAckSyncObj);
                        }
                    }
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_OSUPDATE_WRITE_ACK:
                    {
                        lock (mParent.mWaitAckSyncObj_FirmwareUpdate)
                        {
                            Log.d(TAG, "MTSYNC_CMD_OSUPDATE_WRITE_ACK.......=" +
                                       SystemUtil.currentTimeMillis());
                            mParent.mWaitAckSyncObj_FirmwareUpdate.mFlag =
                                CommandStatus.OK;
                            System.Threading.Monitor.PulseAll(mParent.mWaitAckSyncObj_FirmwareUpdate);
                        }
                    }
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_OSUPDATE_INIT_ACK:
                    {
                        lock (mParent.mWaitAckSyncObj)
                        {
                            // Payload integers start at byte 12 of the message. This ack also
                            // carries a second value at byte offset MULTISAMPLING_BLOCK_NUM.
                            mParent.mFirmwareSideFlag = msgrBuf.getIntAt(12);
                            mParent.mFirmwareVersionIdx = msgrBuf.getIntAt(MULTISAMPLING_BLOCK_NUM);
                            Log.d(TAG,
                                "MTSYNC_CMD_OSUPDATE_INIT_ACK // mFirmwareSideFlag=" +
                                mParent.mFirmwareSideFlag + "mFirmwareVersionIdx=" +
                                mParent.mFirmwareVersionIdx);
                            mParent.mWaitAckSyncObj.mFlag =
                                CommandStatus.OK;
                            System.Threading.Monitor.PulseAll(mParent.mWaitAckSyncObj);
                        }
                    }
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_GET_VERSION_ACK:
                    {
                        lock (mParent.mWaitAckSyncObj)
                        {
                            mParent.mFirmwareDate = msgrBuf.getIntAt(12);
                            Log.d(TAG,
                                "MTSYNC_CMD_GET_VERSION_ACK.....FirmwareVersion..=" +
                                mParent.mFirmwareDate);
                            mParent.mWaitAckSyncObj.mFlag =
                                CommandStatus.OK;
                            System.Threading.Monitor.PulseAll(
                                mParent.mWaitAckSyncObj);
                        }
                    }
                        break;
                    // Both snapshot-read decoders set the flag and pulse mWaitAckSyncObj_Read
                    // themselves.
                    case SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_ACK:
                    {
                        process_OneShotReadAck_OLD(msgrBuf);
                    }
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_BYTE_ACK:
                    {
                        process_OneShotReadAck(msgrBuf);
                    }
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_FAIL_ACK:
                    {
                        // mOneShotReadBuffer is emptied before FAIL is reported, so it holds no
                        // data from an earlier read when the waiter resumes.
                        lock (mParent.mWaitAckSyncObj_Read)
                        {
                            mParent.mOneShotReadBuffer.clear();
                            mParent.mWaitAckSyncObj_Read.mFlag =
                                CommandStatus.FAIL;
                            System.Threading.Monitor.PulseAll(
                                mParent.mWaitAckSyncObj_Read);
                        }
                    }
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_WRITE_ACK:
                    {
                        lock (mParent.mWaitAckSyncObj_Write)
                        {
                            mParent.mWaitAckSyncObj_Write.mFlag =
                                CommandStatus.OK;
                            System.Threading.Monitor.PulseAll(
                                mParent.mWaitAckSyncObj_Write);
                        }
                    }
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_WRITE_FAIL_ACK:
                    {
                        lock (mParent.mWaitAckSyncObj_Write)
                        {
                            mParent.mWaitAckSyncObj_Write.mFlag =
                                CommandStatus.FAIL;
                            System.Threading.Monitor.PulseAll(
                                mParent.mWaitAckSyncObj_Write);
                        }
                    }
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_I2C_ONECHANNEL_READ_32BYTE_ACK:
                        Log.d(TAG, "MTSYNC_CMD_SNAPSHOT_READ_BYTE_ACK........");
                        process_OneShotRead32ByteAck(msgrBuf);
                        break;
                    // Unlike the snapshot read failure, this case leaves mOneShotReadBuffer and
                    // RWData as they were.
                    case SMBLMessage.Cmd.MTSYNC_CMD_I2C_ONECHANNEL_READ_FAIL_ACK:
                    {
                        lock (mParent.mWaitAckSyncObj_Read)
                        {
                            mParent.mWaitAckSyncObj_Read.mFlag =
                                CommandStatus.FAIL;
                            System.Threading.Monitor.PulseAll(
                                mParent.mWaitAckSyncObj_Read);
                        }
                    }
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_I2C_ONECHANNEL_WRITE_32BYTE_ACK:
                    {
                        lock (mParent.mWaitAckSyncObj_Write)
                        {
                            mParent.mWaitAckSyncObj_Write.mFlag =
                                CommandStatus.OK;
                            System.Threading.Monitor.PulseAll(
                                mParent.mWaitAckSyncObj_Write);
                        }
                    }
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_I2C_ONECHANNEL_WRITE_FAIL_ACK:
                    {
                        lock (mParent.mWaitAckSyncObj_Write)
                        {
                            mParent.mWaitAckSyncObj_Write.mFlag =
                                CommandStatus.FAIL;
                            System.Threading.Monitor.PulseAll(
                                mParent.mWaitAckSyncObj_Write);
                        }
                    }
                        break;
                    // Empties all four channel buffers and zeroes their group counts before waking
                    // the waiter, so samples from an earlier run are gone by the time it resumes.
                    case SMBLMessage.Cmd.MTSYNC_CMD_RUN_ACK:
                    {
                        lock (mParent.mWaitAckSyncObj)
                        {
                            for (int i = (0); i < mMeasuredDataBuffer.Length; i++)
                            {
                                mMeasuredDataBuffer[i].clear();
                            }

                            ArrayUtil.fill<int>(mMeasuredDataCounts, 0);
                            mParent.mWaitAckSyncObj.mFlag =
                                CommandStatus.OK;
                            System.Threading.Monitor.PulseAll(mParent.mWaitAckSyncObj);
                        }
                    }
                        break;
                    // Measurement data is only queued here; no wait object is pulsed.
                    case SMBLMessage.Cmd.MTSYNC_CMD_RUN_READ_VARIABLE_ACK:
                    {
                        process_MeasureDataAck(msgrBuf);
                    }
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_RUN_READ_BYTE_VARIABLE_ACK:
                    {
                        process_MeasureDataVariableSizeAck(msgrBuf);
                    }
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_STOP_ACK:
                    {
                        lock (mParent.mWaitAckSyncObj)
                        {
                            mParent.mWaitAckSyncObj.mFlag =
                                CommandStatus.OK;
                            System.Threading.Monitor.PulseAll(mParent.mWaitAckSyncObj);
                        }
                    }
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_CONNECT_OK:
                    {
                        lock (mParent.mWaitAckSyncObj)
                        {
                            mParent.mWaitAckSyncObj.mFlag =
                                CommandStatus.OK;
                            System.Threading.Monitor.PulseAll(mParent.mWaitAckSyncObj);
                        }
                    }
                        break;
                    // In all three connect-status acks, mCmdCheckCableConnect_Result takes the
                    // first payload integer.
                    case SMBLMessage.Cmd.MTSYNC_CMD_SENSOR_CONNECT_STATUS_ACK:
                    {
                        lock (mParent.mWaitAckSyncObj_CheckConnect)
                        {
                            mParent.mCmdCheckCableConnect_Result = msgrBuf.getIntAt(12);
                            mParent.mWaitAckSyncObj_CheckConnect.mFlag =
                                CommandStatus.OK;
                            System.Threading.Monitor.PulseAll(mParent.mWaitAckSyncObj_CheckConnect);
                        }
                    }
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_SENSOR_CONNECT_BATTERY_STATUS_ACK:
                    {
                        lock (mParent.mWaitAckSyncObj_CheckConnect)
                        {
                            mParent.mCmdCheckCableConnect_Result = msgrBuf.getIntAt(12);
                            idx = msgrBuf.getIntAt(MULTISAMPLING_BLOCK_NUM);
                            // Only values below 65536 replace mBatteryFlag, and larger values
                            // leave the previous flag in place. Negative values also pass this
                            // check.
                            if (idx < 65536) mParent.mBatteryFlag = idx;
                            mParent.mWaitAckSyncObj_CheckConnect.mFlag =
                                CommandStatus.OK;
                            System.Threading.Monitor.PulseAll(mParent.mWaitAckSyncObj_CheckConnect);
                        }
                    }
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_SENSOR_CONNECT_BATTERY_ADRESS_STATUS_ACK: //CheckCableConnect New
                    {
                        lock (mParent.mWaitAckSyncObj_CheckConnect)
                        {
                            mParent.mCmdCheckCableConnect_Result = msgrBuf.getIntAt(12);
                            idx = msgrBuf.getIntAt(MULTISAMPLING_BLOCK_NUM);
                            if (idx < 65536) mParent.mBatteryFlag = idx;
                            // The sensor address integer is read from offset
                            // KTYPE_REGISTER_FACTORY_POINTS and split into bytes in
                            // mSensorDetectAddress starting at index 0.
                            int sensor_address = msgrBuf.getIntAt(KTYPE_REGISTER_FACTORY_POINTS);
                            ByteUtil.castInt32_To_ByteArray(sensor_address, true,
                                mParent.mSensorDetectAddress, 0);

                            mParent.mWaitAckSyncObj_CheckConnect.mFlag =
                                CommandStatus.OK;
                            System.Threading.Monitor.PulseAll(mParent.mWaitAckSyncObj_CheckConnect);
                        }
                    }
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_SET_SENSORCHECKDATA_SIMPLE_ACK:
                    {
                        lock (mParent.mWaitAckSyncObj_SensorCheck)
                        {
                            mParent.mWaitAckSyncObj_SensorCheck.mFlag =
                                CommandStatus.OK;
                            System.Threading.Monitor.PulseAll(mParent.mWaitAckSyncObj_SensorCheck);
                        }
                    }
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_INNER_SENSOR_ENABLE_ACK:
                    {
                        lock (mParent.mWaitAckSyncObj_SmartLinker2SensorSelect)
                        {
                            mParent.mWaitAckSyncObj_SmartLinker2SensorSelect.mFlag =
                                CommandStatus.OK;
                            System.Threading.Monitor.PulseAll(mParent.mWaitAckSyncObj_SmartLinker2SensorSelect);
                        }
                    }
                        break;
                    // These two commands are accepted with no action: nothing is stored, no waiter
                    // is woken and processPacket still returns true.
                    case SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_LARGE_ACK:
                    case SMBLMessage.Cmd.MTSYNC_CMD_CHECKSUM_ERROR_ACK:
                        break;
                    // Unknown commands are logged and reported as false, and no wait object is
                    // touched.
                    default:
                        Log.e(TAG,
                            "Unknown Ack Command // " + msg.getCmd());
                        return false;
                }

                return true;
            }

            /// <summary>
            /// Clears mOneShotReadBuffer and copies a fixed block of 4 channels × 8 integers (128
            /// bytes) into it, reading from byte offset MULTISAMPLING_BLOCK_NUM. Channel i lands at
            /// byte i * 32 whether or not it is enabled. Then it reports OK. Each value is also
            /// written to the debug log.
            /// </summary>
            private bool process_OneShotReadAck_OLD(ByteBuffer oneshotReadAck)
            {
                int srcdata_index = MULTISAMPLING_BLOCK_NUM;
                int desdata_index = 0;
                int i, j;
                lock (mParent.mWaitAckSyncObj_Read)
                {
                    mParent.mOneShotReadBuffer.clear();
                    for (i = 0; i < 4; i++)
                    {
                        for (j = 0; j < 8; j++)
                        {
                            Log.d("kbm", "r=" + desdata_index + ",d=" + oneshotReadAck.getIntAt(srcdata_index));
                            mParent.mOneShotReadBuffer.putIntAt(
                                desdata_index, oneshotReadAck.getIntAt(srcdata_index));
                            srcdata_index += 4;
                            desdata_index += 4;
                        }
                    }

                    mParent.mWaitAckSyncObj_Read.mFlag =
                        CommandStatus.OK;
                    System.Threading.Monitor.PulseAll(
                        mParent.mWaitAckSyncObj_Read);
                }

                return true;
            }

            /// <summary>
            /// Unpacks a byte-packed read reply into mOneShotReadBuffer using the read descriptor.
            /// Bytes 12 to 27 hold four per-channel byte lengths, and the data begins at byte 28.
            /// Each enabled channel contributes MultiCount[i] samples, each widened to a 4-byte
            /// slot by its IIC_Bnum[i] width code, and lands at byte i * 32. If a read position
            /// falls outside 1 to 4095, it reports FAIL and returns false; otherwise it reports OK.
            /// </summary>
            private bool process_OneShotReadAck(ByteBuffer oneshotReadAck)
            {
                lock (mParent.mWaitAckSyncObj_Read)
                {
                    // Channel 0's data starts right after the four length integers at bytes 12,
                    // 16, 20 and 24.
                    int srcdata_index = 12 + 16; //16!!
                    for (int i = 0; i < 4; i++)
                    {
                        if (mParent.mOneShotReadDelegator.mI2CDesc_Read.ChannelEnable[i] != 0)
                        {
                            int m = mParent.mOneShotReadDelegator.mI2CDesc_Read.MultiCount[i];
                            int byte_read_idx = srcdata_index;
                            int desdata_index = i * 8 * 4;
                            for (int j = 0; j < m; j++)
                            {
                                // The bound is checked before each sample, so a bad length stops
                                // the whole reply. FAIL is set and the waiter is woken, but slots
                                // already written stay in mOneShotReadBuffer.
                                if (byte_read_idx >= 4096 || byte_read_idx <= 0)
                                {
                                    Log.e("kbm",
                                        "byte_read_idx==============================================================");
                                    Log.e("kbm", "byte_read_idx=" + byte_read_idx + ",srcdata_index=" + srcdata_index +
                                                 ",desdata_index=" + desdata_index);
                                    Log.e("kbm",
                                        "byte_read_idx==============================================================");
                                    mParent.mWaitAckSyncObj_Read.mFlag =
                                        CommandStatus.FAIL;
                                    System.Threading.Monitor.PulseAll(
                                        mParent.mWaitAckSyncObj_Read);
                                    return false;
                                }

                                // Codes 1 to 3 read that many bytes, reverse them into the low end
                                // of the slot and zero the rest. Code 4 reverses four bytes,
                                // except on FreeLinker2, where they are taken as they are. For
                                // example, code 2 turns bytes 12 34 into 34 12 00 00.
                                switch (
                                    mParent.mOneShotReadDelegator.mI2CDesc_Read.IIC_Bnum
                                        [i])
                                {
                                    case 0: //4byte
                                        mParent.mOneShotReadBuffer.putIntAt(
                                            desdata_index, oneshotReadAck.getIntAt(byte_read_idx));
                                        byte_read_idx += 4;
                                        desdata_index += 4;
                                        break;
                                    case 1:
                                        mParent.mOneShotReadBuffer.putAt(
                                            desdata_index, oneshotReadAck.getAt(byte_read_idx));
                                        mParent.mOneShotReadBuffer.putAt(desdata_index + 1, (byte)0);
                                        mParent.mOneShotReadBuffer.putAt(desdata_index + 2, (byte)0);
                                        mParent.mOneShotReadBuffer.putAt(desdata_index + 3, (byte)0);
                                        byte_read_idx += 1;
                                        desdata_index += 4;
                                        break;
                                    case 2:
                                        mParent.mOneShotReadBuffer.putAt(
                                            desdata_index, oneshotReadAck.getAt(byte_read_idx + 1));
                                        mParent.mOneShotReadBuffer.putAt(
                                            desdata_index + 1, oneshotReadAck.getAt(byte_read_idx));
                                        mParent.mOneShotReadBuffer.putAt(desdata_index + 2, (byte)0);
                                        mParent.mOneShotReadBuffer.putAt(desdata_index + 3, (byte)0);
                                        byte_read_idx += 2;
                                        desdata_index += 4;
                                        break;
                                    case 3:
                                        mParent.mOneShotReadBuffer.putAt(
                                            desdata_index, oneshotReadAck.getAt(byte_read_idx + 2));
                                        mParent.mOneShotReadBuffer.putAt(
                                            desdata_index + 1, oneshotReadAck.getAt(byte_read_idx + 1));
                                        mParent.mOneShotReadBuffer.putAt(
                                            desdata_index + 2, oneshotReadAck.getAt(byte_read_idx));
                                        mParent.mOneShotReadBuffer.putAt(desdata_index + 3, (byte)0);
                                        byte_read_idx += 3;
                                        desdata_index += 4;
                                        break;
                                    case 4:
                                        if (mParent.mDeviceType == DEVICE_TYPE.FreeLinker2)
                                        {
                                            mParent.mOneShotReadBuffer.putIntAt(
                                                desdata_index, oneshotReadAck.getIntAt(byte_read_idx));
                                            byte_read_idx += 4;
                                            desdata_index += 4;
                                        }
                                        else
                                        {
                                            mParent.mOneShotReadBuffer.putAt(
                                                desdata_index, oneshotReadAck.getAt(byte_read_idx + 3));
                                            mParent.mOneShotReadBuffer.putAt(
                                                desdata_index + 1, oneshotReadAck.getAt(byte_read_idx + 2));
                                            mParent.mOneShotReadBuffer.putAt(
                                                desdata_index + 2, oneshotReadAck.getAt(byte_read_idx + 1));
                                            mParent.mOneShotReadBuffer.putAt(
                                                desdata_index + 3, oneshotReadAck.getAt(byte_read_idx));
                                            byte_read_idx += 4;
                                            desdata_index += 4;
                                        }

                                        break;
                                    // Other codes copy IIC_Bnum[i] raw bytes without reversing or
                                    // padding, so the destination advances by the code value
                                    // rather than by 4. Any exception is logged and the loop moves
                                    // on to the next sample.
                                    default:
                                        try
                                        {
                                            for (int k = 0;
                                                 k < mParent.mOneShotReadDelegator.mI2CDesc_Read.IIC_Bnum[i];
                                                 k++)
                                            {
                                                mParent.mOneShotReadBuffer.putAt(desdata_index,
                                                    oneshotReadAck.getAt(byte_read_idx));
                                                desdata_index += 1;
                                                byte_read_idx += 1;
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            Log.e(TAG, e.ToString());
                                        }

                                        break;
                                }
                            }

                            // Advances by the channel's declared byte length, not by the bytes
                            // consumed, so the header length decides where the next enabled
                            // channel starts. Disabled channels do not advance it. Example:
                            // channels 0 and 2 enabled, code 2, MultiCount 2, length 4. Channel 0
                            // reads bytes 28 to 31 into slots 0 and 4, and channel 2 reads bytes
                            // 32 to 35 into slots 64 and 68.
                            srcdata_index += oneshotReadAck.getIntAt(12 + i * 4);
                        }
                    }

                    mParent.mWaitAckSyncObj_Read.mFlag =
                        CommandStatus.OK;
                    System.Threading.Monitor.PulseAll(mParent.mWaitAckSyncObj_Read);
                }

                return true;
            }

            /// <summary>
            /// Copies RWCount raw bytes, starting at byte offset MULTISAMPLING_BLOCK_NUM, into
            /// RWData from index 0, then reports OK. Nothing here catches an exception from the
            /// bulk get, so it reaches readAndParse's handler and the waiter is not pulsed.
            /// </summary>
            private void process_OneShotRead32ByteAck(ByteBuffer oneshotReadAck)
            {
                lock (mParent.mWaitAckSyncObj_Read)
                {
                    int byte_read_idx = MULTISAMPLING_BLOCK_NUM;
                    // Moves the buffer's read cursor so the bulk get begins at the payload.
                    oneshotReadAck.position(byte_read_idx);
                    oneshotReadAck.get(mParent.mOneShotReadDelegator.mI2CDesc_Read32Byte.RWData, 0,
                        (int)mParent.mOneShotReadDelegator.mI2CDesc_Read32Byte.RWCount);
                    Log.d("RWData", mParent.mOneShotReadDelegator.mI2CDesc_Read32Byte.RWData[0] + "," +
                                    mParent.mOneShotReadDelegator.mI2CDesc_Read32Byte.RWData[1]);
                    mParent.mWaitAckSyncObj_Read.mFlag =
                        CommandStatus.OK;
                    System.Threading.Monitor.PulseAll(mParent.mWaitAckSyncObj_Read);
                }
            }

            /// <summary>
            /// Locks on this instance while it splits one measurement packet by channel. Header
            /// integers at bytes 8, 12, 16 and 20 give each channel's byte length. The data follows
            /// from byte 24 with all four channels back to back, so the offsets count disabled
            /// channels too. For example, lengths 32, 0, 16, 0 give start offsets 24, 56, 56, 72
            /// and counts 8, 0, 4, 0.
            /// </summary>
            private void process_MeasureDataAck(ByteBuffer measureAck)
            {
                lock (this)
                {
                    int packetDataStartIndex = 24;
                    int packetDataSzSumOfChannels = 0;
                    for (int i = (0); i < 4; i++)
                    {
                        int packetDataSz = measureAck.getIntAt((2 + i) * 4);
                        mPacketDataCounts[i] = packetDataSz / 4;
                        mPacketDataStartIdx[i] = packetDataStartIndex + packetDataSzSumOfChannels;
                        packetDataSzSumOfChannels += packetDataSz;
                    }

                    for (int i = (0); i < 4; i++)
                    {
                        if (mParent.mCmdMeasureStart_I2CDesc.ChannelEnable[i] != 0)
                        {
                            int packetDataCount = mPacketDataCounts[i];
                            // A count above MULTISAMPLING_BLOCK_NUM abandons the rest of the
                            // packet. Channels earlier in the loop have already been appended and
                            // counted.
                            if (MULTISAMPLING_BLOCK_NUM < packetDataCount)
                            {
                                Log.e(TAG,
                                    "@ReadThrad @process_MeasureDataAck // Data Counts("
                                    + packetDataCount +
                                    ") is bigger than MULTISAMPLING_BLOCK_NUM");
                                return;
                            }

                            for (int j = 0; j < packetDataCount; j++)
                            {
                                mMeasuredDataBuffer[i].push_back(measureAck.getIntAt(mPacketDataStartIdx[i] + j * 4));
                            }

                            // Integer division counts only complete multisample groups. With
                            // MultiCount 4, 8 samples add 2, while 6 samples add 1 and drop the
                            // remainder from the tally, not from the buffer. A MultiCount of 0
                            // throws DivideByZeroException, which readAndParse logs.
                            mMeasuredDataCounts[i] +=
                                packetDataCount / mParent.mCmdMeasureStart_I2CDesc.MultiCount[i];
                        }
                    }
                }
            }
        }
    }
}
