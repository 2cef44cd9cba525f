/*
 * Converts raw sensor readings into physical values and parses device acknowledgements for the
 * FreeLinker2 device. Region_Calibration turns factory coefficient tables into rain amounts,
 * counts zero crossings in a waveform to get a heart rate, and reinterprets byte-swapped integers
 * as floats. Region_ReadAndParse pulls complete messages out of the receive parser and dispatches
 * each one by command code. Most acknowledgement handlers write any payload into fields of the
 * parent device, set a status flag on the matching sync object and call PulseAll under its lock,
 * which wakes threads waiting on that object. Data is always stored before the flag is set, so a
 * woken waiter sees finished results.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

using com.bridara.common;

namespace com.bridara.scsdk
{
    public partial class FreeLinker2 : SMBLDevice
    {
        #region Region_Calibration

        protected partial class Region_Calibration
        {
            /// <summary>
            /// Holds two bit masks, with the low 25 and the low 26 bits set.
            /// </summary>
            static int[] GPS_FILTER_VALUE = new int[]
            {
                0x01FFFFFF,
                0x03FFFFFF
            };
            /// <summary>
            /// Looks up rain intensity for the average time per bucket tip in a factory table of
            /// (time, ADC) pairs. The time column is expected to run from longest to shortest. The
            /// result is the tip count times intensity·π/10. Example: times {60, 30} and ADC {1.2,
            /// 1.5}, with 90 s and 2 tips, give _time 45. That falls between the entries, so
            /// intensity is 0.02·0.5 + 0.0125·0.5 = 0.01625, and the result is 2·0.01625·π/10 ≈
            /// 0.0102.
            /// </summary>
            internal double __calibrationByCodeDefine_WeatherRainGauge_CC(SensorDInfoImpl sensorValue, double read_time_sec, int bukectcount)
            {
                double g_PI = 3.14159265358979;
                double _value = 0;
                double _area = 0;
                // Average seconds per bucket tip. A zero bukectcount makes this infinite or NaN
                // rather than throwing, because the division is done in double.
                double _time = read_time_sec / bukectcount;
                int max_val_idx = 0;

                double[] mKTypeCoEfficients_SensorValue_ByFactory = new double[8];
                double[] mKTypeCoEfficients_ADCValue_ByFactory = new double[8];

                double temp_speed = 0;
                double temp_intensity = 0;
                double temp_speed_left = 0;
                double temp_intensity_left = 0;

                // Only the first seven coefficient pairs are copied, so slot 7 of each local array
                // stays 0.
                for (int i = 0; i < 7; i++)
                {
                    mKTypeCoEfficients_SensorValue_ByFactory[i] = sensorValue.mKTypeCoEfficients_SensorValue_ByFactory[i];
                    mKTypeCoEfficients_ADCValue_ByFactory[i] = sensorValue.mKTypeCoEfficients_ADCValue_ByFactory[i];
                }

                // Records the last index where both time and ADC are nonzero, so the table ends at
                // the last usable row. If no row qualifies, it stays 0.
                for (int i = 0; i < 7; i += 1)
                {
                    if ((mKTypeCoEfficients_SensorValue_ByFactory[i] != 0.0) && (mKTypeCoEfficients_ADCValue_ByFactory[i] != 0.0))
                    {
                        max_val_idx = i;
                    }
                }

                // Times at or beyond the first (longest) entry are clamped to the first row. Times
                // at or below the last usable row are clamped to that row.
                if (_time >= mKTypeCoEfficients_SensorValue_ByFactory[0])
                {
                    // Intensity per row works out as ADC·time/3600, since speed is 3600/time.
                    temp_speed = 3600 / mKTypeCoEfficients_SensorValue_ByFactory[0];
                    temp_intensity = mKTypeCoEfficients_ADCValue_ByFactory[0] / temp_speed;
                }
                else if (_time <= mKTypeCoEfficients_SensorValue_ByFactory[max_val_idx])
                {
                    temp_speed = 3600 / mKTypeCoEfficients_SensorValue_ByFactory[max_val_idx];
                    temp_intensity = mKTypeCoEfficients_ADCValue_ByFactory[max_val_idx] / temp_speed;
                }
                else
                {
                    // Finds the adjacent pair whose times bracket _time, with the larger time on
                    // the left, and blends the two rows linearly.
                    for (int i = 0; i < max_val_idx; i += 1)
                    {
                        if ((_time <= mKTypeCoEfficients_SensorValue_ByFactory[i]) && (_time >= mKTypeCoEfficients_SensorValue_ByFactory[i + 1]))
                        {
                            temp_speed_left = 3600 / mKTypeCoEfficients_SensorValue_ByFactory[i];
                            temp_intensity_left = mKTypeCoEfficients_ADCValue_ByFactory[i] / temp_speed_left;
                            double temp_speed_right = 3600 / mKTypeCoEfficients_SensorValue_ByFactory[i + 1];
                            double temp_intensity_right = mKTypeCoEfficients_ADCValue_ByFactory[i + 1] / temp_speed_right;

                            double temp_delta_x = mKTypeCoEfficients_SensorValue_ByFactory[i] - mKTypeCoEfficients_SensorValue_ByFactory[i + 1];
                            // Fraction of the way from the left row toward the right row. It is 0
                            // at the left time and 1 at the right time.
                            double temp_selector = Math.Abs(mKTypeCoEfficients_SensorValue_ByFactory[i] - _time) / temp_delta_x;

                            double temp_left_coefficient = 1.0 - temp_selector;
                            // The left row is weighted by 1−selector and the right row by
                            // selector.
                            temp_speed = temp_speed_left * temp_left_coefficient + temp_speed_right * temp_selector;
                            temp_intensity = temp_intensity_left * temp_left_coefficient + temp_intensity_right * temp_selector;
                            break;
                        }
                    }
                }

                // Only temp_intensity feeds the returned value.
                _area = temp_intensity * g_PI / 10;
                _value = bukectcount * _area;

                return _value;
            }

            /// <summary>
            /// 특정 구간의 한 Pulse에 대한 평균을 리턴한다.
            /// </summary>        
            internal double __calibrationByCodeDefine_Inner_HeartBeatSensor(DoubleAvgBuffer list, DoubleAvgBuffer innerAvgBpm, float interval_sec)
            {
                double prev_value = 0;
                double value = 0;

                float sec = 0.0f;

                int peak = 0;
                int select = 0;

                int startIndex = -1;

                bool skipFlag = false;
                bool skipStart = false;

                // A sign change, or any product of zero between neighbours, counts as a crossing.
                // Every second crossing after the start closes one cycle.
                for (int i = 0; i < list.size(); i++)
                {
                    value = list.get(i);

                    // A sample beyond ±5000 marks the waveform as disturbed. At the next crossing,
                    // counting restarts from that crossing instead of closing a cycle.
                    if (value > 5000 || value < -5000)
                        skipStart = true;

                    // Runs of zero samples are skipped without updating prev_value. This keeps a
                    // stretch of silence from producing crossings.
                    if (prev_value == 0 && value == 0)
                    {
                        skipFlag = true;
                        continue;
                    }

                    // The first nonzero sample after a zero run only primes prev_value. Otherwise
                    // it would count as a crossing against the 0.
                    if (skipFlag)
                    {
                        skipFlag = false;
                        prev_value = value;
                        continue;
                    }

                    if ((prev_value * value) <= 0)
                    {
                        if (!skipStart)
                        {
                            select++;

                            // The third crossing ends a cycle that began at startIndex. Example:
                            // crossings at 10, 60 and 110 with 0.01 s spacing add 1.0 s for one
                            // peak, giving 60 bpm. select then drops to 1, so this crossing starts
                            // the next cycle.
                            if (select == 3)
                            {
                                peak++;
                                sec += (i - startIndex) * interval_sec;
                                select -= 2;
                            }

                            // Also runs right after a completed cycle, because select was just
                            // reset to 1.
                            if (select == 1)
                                startIndex = i;
                        }

                        // start_peak first zero crossing-index - 파형 시작의 노이즈를 줄이기 위해서.
                        if (skipStart)
                        {
                            // After a disturbed stretch, the current crossing becomes the new
                            // start. Any half-counted cycle is dropped.
                            select = 1;
                            startIndex = i;
                        }
                        skipStart = false;
                    }
                    prev_value = value;
                }

                int peakbpm = 0;

                if (peak > 0)
                {
                    // Peaks per second of cycle time, times 60. Example: 3 peaks over 2.5 s gives
                    // 72.
                    innerAvgBpm.push_back(peak / sec * 60.0);

                    peakbpm = (int)(Math.Round(innerAvgBpm.Avg()));
                }

                return peakbpm;
            }


            /// <summary>
            /// Returns the plain mean of every element in list. An empty buffer gives 0/0, which is
            /// NaN.
            /// </summary>
            internal double __calibrationByCodeDefine_Inner_HeartBeatSensor_bpm_avg(CircularBuffer<double> list)
            {
                double value = 0;
                int nAvg = 0;
                for (int i = list.size() - 1; i >= 0; i--)
                {
                    double val = list.get(i);
                    value = value + val;
                    nAvg++;
                }
                return value / nAvg;
            }

            /// <summary>
            /// Reverses the int's bytes and reads them back as a float. On a little-endian host,
            /// 0x0000803F becomes bytes 3F 80 00 00, which reverse to 00 00 80 3F and read as
            /// 0x3F800000, which is 1.0f.
            /// </summary>
            internal static float int32ToFloatWithReverseByteOrder(int value)
            {
                byte[] intBytes = BitConverter.GetBytes(value);
                byte[] revBytes = new byte[intBytes.Length];
                for (int i = 0; i < intBytes.Length; i++)
                {
                    revBytes[intBytes.Length - i - 1] = intBytes[i];
                }
                return BitConverter.ToSingle(revBytes, 0);
            }

            /// <summary>
            /// A double circular buffer that can report the mean of its contents.
            /// </summary>
            internal class DoubleAvgBuffer : CircularBuffer<double>
            {

                public DoubleAvgBuffer(int size)
                    : base(size, true)
                {

                }
                /// <summary>
                /// Sums every slot of the backing array, not just the filled ones, and divides by
                /// the current element count.
                /// </summary>
                public double Avg()
                {
                    double sum = 0;
                    for (int i = 0; i < mArray.Length; i++)
                    {
                        sum += mArray[i];
                    }
                    return sum / mCount;
                }
            }
        }



        #endregion Region_Calibration

        #region Region_ReadAndParse

        private partial class Region_ReadAndParse
        {

            /// <summary>
            /// Sets up four channels of bookkeeping. Each channel gets a measurement buffer of
            /// 65536 ints plus start-index and count arrays.
            /// </summary>
            public Region_ReadAndParse(FreeLinker2 parent)
            {
                mParent = parent;
                mSMBLMessageBuffer = new SMBLMessageResvParser(MAX_MSG_QUE_SIZE, true);

                mPacketDataStartIdx = new int[4];
                mPacketDataCounts = new int[4];
                mMeasuredDataBuffer = new CircularBuffer<int>[4];
                for (int i = 0; i < 4; i++)
                {
                    mMeasuredDataBuffer[i] = new CircularBuffer<int>(MEASURE_CHANNEL_BUFFER_MAX_SIZE, false);
                }
                mMeasuredDataCounts = new int[4];
            }

            private const string TAG = "Region_ReadAndParse";
            private const int MEASURE_CHANNEL_BUFFER_MAX_SIZE = 1024 * 64;

            readonly FreeLinker2 mParent;


            //Message Queue....
            internal SMBLMessageResvParser mSMBLMessageBuffer;

            //parameters
            int[] mPacketDataStartIdx; //셋다 4개짜리 어레이
            int[] mPacketDataCounts;

            // 측정 데이터 위치...
            internal CircularBuffer<int>[] mMeasuredDataBuffer;    /* 각 channel별 측정 buffer */
            internal int[] mMeasuredDataCounts;

            /// <summary>
            /// Called repeatedly to drain the receive buffer. Each call handles every message that
            /// can be built from the bytes received so far.
            /// </summary>
            public void readAndParse()
            {
                try
                {
                    SMBLMessage[] messages = mSMBLMessageBuffer.createFromRecvBuffer();
                    // Messages are handled in arrival order.
                    for (int i = 0; i < messages.Length; ++i)
                    {
                        processPacket(messages[i]);
                    }
                }
                catch (Exception e)
                {
                    // An exception from parsing or from any handler is logged and ends this call.
                    // Messages after the failing one in the same batch are not processed.
                    Log.e("SmartLinker@ReadThread", e.ToString());
                }
            }

            /// <summary>
            /// Dispatches one message by command code. Returns false only for an unrecognised code,
            /// and readAndParse ignores the value. Handlers for the same sync object share a flag,
            /// so the waiter tells results apart by which command it sent.
            /// </summary>
            bool processPacket(SMBLMessage msg)
            {
                com.bridara.common.ByteBuffer buffer = msg.getBuffer();
                switch (msg.getCmd())
                {
                    case SMBLMessage.Cmd.MTSYNC_CMD_OSUPDATE_END_ACK:
                        // Taking the lock is required before PulseAll. It also keeps the flag
                        // write and the wake-up atomic with respect to a waiter checking the flag.
                        lock (mParent.mWaitAckSyncObj)
                        {
                            Log.d(Region_ReadAndParse.TAG, "MTSYNC_CMD_OSUPDATE_END_ACK.......=" + SystemUtil.currentTimeMillis());
                            mParent.mWaitAckSyncObj.mFlag = CommandStatus.OK;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj);
                        }
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_OSUPDATE_WRITE_ACK:
                        lock (mParent.mWaitAckSyncObj_FirmwareUpdate)
                        {
                            Log.d(Region_ReadAndParse.TAG, "MTSYNC_CMD_OSUPDATE_WRITE_ACK.......=" + SystemUtil.currentTimeMillis());
                            mParent.mWaitAckSyncObj_FirmwareUpdate.mFlag = CommandStatus.OK;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj_FirmwareUpdate);
                        }
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_OSUPDATE_INIT_ACK:
                        lock (mParent.mWaitAckSyncObj)
                        {
                            // The payload carries two ints: a side flag at offset 0 and a version
                            // index at offset 4. Both are stored before the waiter is released.
                            mParent.mFirmwareSideFlag = buffer.getIntAt(SMBLMessage.OFF_PAYLOAD + 0);
                            mParent.mFirmwareVersionIdx = buffer.getIntAt(SMBLMessage.OFF_PAYLOAD + 4);
                            Log.d(Region_ReadAndParse.TAG, "MTSYNC_CMD_OSUPDATE_INIT_ACK // mFirmwareSideFlag=" + mParent.mFirmwareSideFlag + 
                                                           "mFirmwareVersionIdx=" + mParent.mFirmwareVersionIdx);
                            mParent.mWaitAckSyncObj.mFlag = CommandStatus.OK;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj);
                        }
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_GET_VERSION_ACK:
                        lock (mParent.mWaitAckSyncObj)
                        {
                            Int32 version;

                            version = buffer.getIntAt(SMBLMessage.OFF_PAYLOAD + 0);
                            mParent.mFirmwareDate = version;

                            Log.d(Region_ReadAndParse.TAG, "MTSYNC_CMD_GET_VERSION_ACK.....FirmwareVersion..=" + mParent.mFirmwareDate);
                            mParent.mWaitAckSyncObj.mFlag = CommandStatus.OK;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj);
                        }
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_ACK:
                        process_OneShotReadAck_OLD(buffer);
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_BYTE_ACK:
                        process_OneShotReadAck(buffer);
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_FAIL_ACK:
                        lock (mParent.mWaitAckSyncObj_Read)
                        {
                            // On read failure, the read buffer is emptied so a waiter cannot pick
                            // up data from an earlier read.
                            mParent.mOneShotReadBuffer.clear();
                            mParent.mWaitAckSyncObj_Read.mFlag = CommandStatus.FAIL;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj_Read);
                        }
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_WRITE_ACK:
                        lock (mParent.mWaitAckSyncObj_Write)
                        {
                            mParent.mWaitAckSyncObj_Write.mFlag = CommandStatus.OK;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj_Write);
                        }
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_WRITE_FAIL_ACK:
                        lock (mParent.mWaitAckSyncObj_Write)
                        {
                            mParent.mWaitAckSyncObj_Write.mFlag = CommandStatus.FAIL;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj_Write);
                        }
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_I2C_ONECHANNEL_READ_32BYTE_ACK:
                        Log.d(TAG, "MTSYNC_CMD_SNAPSHOT_READ_BYTE_ACK........");
                        process_OneShotRead32ByteAck(buffer);
                        break;
                    case SMBLMessage.Cmd.MTSYNC_CMD_I2C_ONECHANNEL_READ_FAIL_ACK:
                        lock (mParent.mWaitAckSyncObj_Read)
                        {
                            mParent.mWaitAckSyncObj_Read.mFlag = CommandStatus.FAIL;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj_Read);
                        }
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_I2C_ONECHANNEL_WRITE_32BYTE_ACK:
                        lock (mParent.mWaitAckSyncObj_Write)
                        {
                            mParent.mWaitAckSyncObj_Write.mFlag = CommandStatus.OK;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj_Write);
                        }
                        break;
 
                    case SMBLMessage.Cmd.MTSYNC_CMD_I2C_ONECHANNEL_WRITE_FAIL_ACK:
                        lock (mParent.mWaitAckSyncObj_Write)
                        {
                            mParent.mWaitAckSyncObj_Write.mFlag = CommandStatus.FAIL;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj_Write);
                        }
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_RUN_ACK:
                        lock (mParent.mWaitAckSyncObj)
                        {
                            // A run acknowledgement resets every channel buffer and count before
                            // signalling. The run then starts from empty buffers.
                            for (int i = 0; i < mMeasuredDataBuffer.Length; ++i)
                                mMeasuredDataBuffer[i].clear();

                            ArrayUtil.fill(mMeasuredDataCounts, 0);
                            mParent.mWaitAckSyncObj.mFlag = CommandStatus.OK;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj);
                        }
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_RUN_READ_VARIABLE_ACK:
                        process_MeasureDataAck(buffer);
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_RUN_READ_BYTE_VARIABLE_ACK:                       
                        process_MeasureDataVariableSizeAck(buffer);
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_STOP_ACK:
                        lock (mParent.mWaitAckSyncObj)
                        {
                            mParent.mWaitAckSyncObj.mFlag = CommandStatus.OK;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj);
                        }
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_CONNECT_OK:
                        lock (mParent.mWaitAckSyncObj)
                        {
                            mParent.mWaitAckSyncObj.mFlag = CommandStatus.OK;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj);
                        }
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_SENSOR_CONNECT_STATUS_ACK:
                        lock (mParent.mWaitAckSyncObj_CheckConnect)
                        {
                            mParent.mCmdCheckCableConnect_Result = buffer.getIntAt(SMBLMessage.OFF_PAYLOAD + 0);
                            mParent.mWaitAckSyncObj_CheckConnect.mFlag = CommandStatus.OK;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj_CheckConnect);
                        }
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_SENSOR_CONNECT_BATTERY_STATUS_ACK:
                        lock (mParent.mWaitAckSyncObj_CheckConnect)
                        {
                            mParent.mCmdCheckCableConnect_Result = buffer.getIntAt(SMBLMessage.OFF_PAYLOAD + 0);

                            // Only values below 65536 replace the stored battery value. Larger
                            // values leave the previous reading in place.
                            int batteryRate = buffer.getIntAt(SMBLMessage.OFF_PAYLOAD + 4);

                            if (batteryRate < 65536)
                                mParent.mBatteryFlag = batteryRate;

                            mParent.mWaitAckSyncObj_CheckConnect.mFlag = CommandStatus.OK;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj_CheckConnect);
                        }
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_SENSOR_CONNECT_BATTERY_ADRESS_STATUS_ACK:
                        lock (mParent.mWaitAckSyncObj_CheckConnect)
                        {
                            mParent.mCmdCheckCableConnect_Result = buffer.getIntAt(SMBLMessage.OFF_PAYLOAD + 0);

                            int batteryRate = buffer.getIntAt(SMBLMessage.OFF_PAYLOAD + 4);

                            if (batteryRate < 65536)
                                mParent.mBatteryFlag = batteryRate;

                            // The third payload int is unpacked into the parent's address bytes,
                            // starting at offset 0.
                            int addresscheck = buffer.getIntAt(SMBLMessage.OFF_PAYLOAD + 8);
                            ByteUtil.castInt32_To_ByteArray(addresscheck, true, mParent.mSensorDetectAddress, 0);

                            mParent.mWaitAckSyncObj_CheckConnect.mFlag = CommandStatus.OK;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj_CheckConnect);
                        }
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_SET_SENSORCHECKDATA_SIMPLE_ACK:
                        lock (mParent.mWaitAckSyncObj_SensorCheck)
                        {
                            mParent.mWaitAckSyncObj_SensorCheck.mFlag = CommandStatus.OK;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj_SensorCheck);
                        }
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_INNER_SENSOR_ENABLE_ACK:
                        lock (mParent.mWaitAckSyncObj_SmartLinker2SensorSelect)
                        {
                            mParent.mWaitAckSyncObj_SmartLinker2SensorSelect.mFlag = CommandStatus.OK;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj_SmartLinker2SensorSelect);
                        }
                        break;

                    case SMBLMessage.Cmd.MTSYNC_CMD_SET_FREELINKER2_SENSOR_SETUP_ACK:
                        lock (mParent.mWaitAckSyncObj_FreeLinker2SetRange)
                        {
                            mParent.mWaitAckSyncObj_FreeLinker2SetRange.mFlag = CommandStatus.OK;
                            Monitor.PulseAll(mParent.mWaitAckSyncObj_FreeLinker2SetRange);
                        }
                        break;

                    // These two codes are recognised but need no action. They count as handled and
                    // return true.
                    case SMBLMessage.Cmd.MTSYNC_CMD_SNAPSHOT_READ_LARGE_ACK:
                    case SMBLMessage.Cmd.MTSYNC_CMD_CHECKSUM_ERROR_ACK:
                        break;

                    // Unknown codes are logged and reported as unhandled. No waiter is signalled.
                    default:
                        Log.e(TAG, "Unknown Ack Command // " + msg.getCmd());
                        return false;
                }
                return true;
            }

            /// <summary>
            /// Copies a fixed layout of 4 groups × 8 ints, starting 4 bytes into the payload. They
            /// land at destination offsets 0, 4, …, 124 of the read buffer, and the waiter is then
            /// signalled with OK.
            /// </summary>
            bool process_OneShotReadAck_OLD(com.bridara.common.ByteBuffer oneshotReadAck)
            {
                lock (mParent.mWaitAckSyncObj_Read)
                {
                    int byte_read_idx = SMBLMessage.OFF_PAYLOAD + 4;
                    int data_index = 0;
                    mParent.mOneShotReadBuffer.clear();
                    for (int mpu = 0; mpu < 4; mpu++)
                    {
                        for (int ch = 0; ch < 8; ch++)
                        {
                            Log.d("OneShotRead", "r=" + data_index + ",d=" + oneshotReadAck.getIntAt(byte_read_idx));

                            mParent.mOneShotReadBuffer.putIntAt(data_index, oneshotReadAck.getIntAt(byte_read_idx));
                            byte_read_idx += 4;
                            data_index += 4;
                        }
                    }
                    mParent.mWaitAckSyncObj_Read.mFlag = CommandStatus.OK;
                    Monitor.PulseAll(mParent.mWaitAckSyncObj_Read);
                }

                return true;

            }


            /// <summary>
            /// Unpacks a read acknowledgement whose payload starts with four ints giving each
            /// channel's byte length. Channel data follows from payload offset 16. Each enabled
            /// channel's values are widened to 4-byte slots in the read buffer, starting at channel
            /// × 32. Width and count come from the read descriptor, so the descriptor must match
            /// the request that produced this ack.
            /// </summary>
            bool process_OneShotReadAck(com.bridara.common.ByteBuffer oneshotReadAck)
            {
                lock (mParent.mWaitAckSyncObj_Read)
                {
                    int byte_read_idx = SMBLMessage.OFF_PAYLOAD + 16;
                    int datasize = 0;
                    int data_index = 0;

                    for (int ch = 0; ch < 4; ch++)
                    {
                        // Disabled channels are skipped entirely, and their header length does not
                        // advance the source position.
                        if (mParent.mOneShotReadDelegator.mI2CDesc_Read.ChannelEnable[ch] != 0)
                        {
                            int count = mParent.mOneShotReadDelegator.mI2CDesc_Read.MultiCount[ch];
                            int read_idx = byte_read_idx;
                            // Each channel owns a 32-byte region of the destination, room for
                            // eight 4-byte values.
                            int ch_idx = ch * 8 * 4;
                            
                            for (int multicount = 0; multicount < count; multicount++)
                            {
                                // The source position is checked before each value. Out of range
                                // ends the read with FAIL, and values already copied stay in the
                                // buffer.
                                if (read_idx >= 4096 || read_idx <= 0)
                                {
                                    Log.e("OneShotRead", "byte_read_idx==============================================================");
                                    Log.e("OneShotRead", "byte_read_idx=" + read_idx + ",srcdata_index=" + byte_read_idx + ",desdata_index=" + ch_idx);
                                    Log.e("OneShotRead", "byte_read_idx==============================================================");
                                    mParent.mWaitAckSyncObj_Read.mFlag = CommandStatus.FAIL;
                                    Monitor.PulseAll(mParent.mWaitAckSyncObj_Read);
                                    return false;
                                }

                                switch (mParent.mOneShotReadDelegator.mI2CDesc_Read.IIC_Bnum[ch])
                                {
                                    case 0x00://int
                                        mParent.mOneShotReadBuffer.putIntAt(ch_idx, oneshotReadAck.getIntAt(read_idx));
                                        read_idx += 4;
                                        ch_idx += 4;
                                        break;
                                    // Narrow values are copied with their bytes in reverse order
                                    // and zero-padded to four bytes. Example: two source bytes
                                    // 0x12 0x34 become destination bytes 34 12 00 00.
                                    case 0x01://1byteread
                                        mParent.mOneShotReadBuffer.putAt(ch_idx, oneshotReadAck.getAt(read_idx));
                                        mParent.mOneShotReadBuffer.putAt(ch_idx + 1, 0);
                                        mParent.mOneShotReadBuffer.putAt(ch_idx + 2, 0);
                                        mParent.mOneShotReadBuffer.putAt(ch_idx + 3, 0);
                                        read_idx += 1;
                                        ch_idx += 4;
                                        break;
                                    case 0x02://2byteread
                                        mParent.mOneShotReadBuffer.putAt(ch_idx, oneshotReadAck.getAt(read_idx + 1));
                                        mParent.mOneShotReadBuffer.putAt(ch_idx + 1, oneshotReadAck.getAt(read_idx));
                                        mParent.mOneShotReadBuffer.putAt(ch_idx + 2, 0);
                                        mParent.mOneShotReadBuffer.putAt(ch_idx + 3, 0);
                                        read_idx += 2;
                                        ch_idx += 4;
                                        break;
                                    case 0x03://3byteread
                                        mParent.mOneShotReadBuffer.putAt(ch_idx, oneshotReadAck.getAt(read_idx + 2));
                                        mParent.mOneShotReadBuffer.putAt(ch_idx + 1, oneshotReadAck.getAt(read_idx + 1));
                                        mParent.mOneShotReadBuffer.putAt(ch_idx + 2, oneshotReadAck.getAt(read_idx));
                                        mParent.mOneShotReadBuffer.putAt(ch_idx + 3, 0);
                                        read_idx += 3;
                                        ch_idx += 4;
                                        break;
                                    case 0x04://freelinker2 uses int
                                        // For FreeLinker2, the int is copied through
                                        // getIntAt/putIntAt unchanged. Other device types get the
                                        // four bytes reversed, like the narrower widths.
                                        if (mParent.mDeviceType == DEVICE_TYPE.FreeLinker2)
                                        {
                                            mParent.mOneShotReadBuffer.putIntAt(ch_idx, oneshotReadAck.getIntAt(read_idx));
                                            read_idx += 4;
                                            ch_idx += 4;
                                        }
                                        else
                                        {
                                            mParent.mOneShotReadBuffer.putAt(ch_idx, oneshotReadAck.getAt(read_idx + 3));
                                            mParent.mOneShotReadBuffer.putAt(ch_idx + 1, oneshotReadAck.getAt(read_idx + 2));
                                            mParent.mOneShotReadBuffer.putAt(ch_idx + 2, oneshotReadAck.getAt(read_idx + 1));
                                            mParent.mOneShotReadBuffer.putAt(ch_idx + 3, oneshotReadAck.getAt(read_idx));
                                            read_idx += 4;
                                            ch_idx += 4;
                                        }
                                        break;
                                    default:
                                        // Other widths copy that many bytes as they are. If a copy
                                        // throws, it is logged and the remaining values are still
                                        // processed.
                                        try
                                        {
                                            for (int j = 0; j < mParent.mOneShotReadDelegator.mI2CDesc_Read.IIC_Bnum[ch]; j++)
                                            {
                                                mParent.mOneShotReadBuffer.putAt(ch_idx, oneshotReadAck.getAt(read_idx));
                                                ch_idx++;
                                                read_idx++;
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            Log.e(TAG, e.ToString());
                                        }
                                        break;
                                }
                            }
                            // The next enabled channel starts after this channel's declared byte
                            // length. Example: length 6 at header slot 0 moves the source from
                            // payload+16 to payload+22.
                            byte_read_idx += oneshotReadAck.getIntAt(SMBLMessage.OFF_PAYLOAD + ch * 4);
                        }
                    }       
                    mParent.mWaitAckSyncObj_Read.mFlag = CommandStatus.OK;
                    Monitor.PulseAll(mParent.mWaitAckSyncObj_Read);
                }
                return true;
            }

            /// <summary>
            /// Copies a single-channel read result into the 32-byte descriptor's RWData. The sensor
            /// ID stored in the message is adjusted first, so RWData carries the adjusted ID.
            /// </summary>
            void process_OneShotRead32ByteAck(com.bridara.common.ByteBuffer oneshotReadAck)
            {
                lock (mParent.mWaitAckSyncObj_Read)
                {
                    int byte_read_idx = SMBLMessage.OFF_PAYLOAD + 4;


                    // Read from absolute offset 8, not from OFF_PAYLOAD. The sensor ID is taken
                    // only when this value is at least 8. Otherwise the ID stays 0.
                    int payload_read = oneshotReadAck.getIntAt(8);
                    int sensor_ID = 0;

                    if (8 <= payload_read) sensor_ID = oneshotReadAck.getIntAt(SMBLMessage.OFF_PAYLOAD + 4);

                    Console.WriteLine("sensor ID : " + sensor_ID);

                    // One particular ID is replaced by another when the channel byte at absolute
                    // offset 12 is a valid index and that channel is marked as changed.
                    if (sensor_ID == 0x4D303332)
                    {
                        byte ch = oneshotReadAck.getAt(12);

                        if (ch < mParent.mIsSensorChanged.Length && mParent.mIsSensorChanged[ch])
                        {
                            sensor_ID = 0x4D303939;
                        }
                    }


                    // Writing the ID back into the message makes the copy below, which starts at
                    // the same offset, pass the substituted ID to RWData.
                    oneshotReadAck.putIntAt(SMBLMessage.OFF_PAYLOAD + 4, sensor_ID);

                    // Copies RWCount bytes starting at the ID position into RWData from index 0.
                    // The copy finishes under the lock before the waiter is woken.
                    oneshotReadAck.position(byte_read_idx);
                    oneshotReadAck.get(mParent.mOneShotReadDelegator.mI2CDesc_Read32Byte.RWData, 0, mParent.mOneShotReadDelegator.mI2CDesc_Read32Byte.RWCount);

                    Log.d("RWData", mParent.mOneShotReadDelegator.mI2CDesc_Read32Byte.RWData[0] + "," + mParent.mOneShotReadDelegator.mI2CDesc_Read32Byte.RWData[1]);

                    mParent.mWaitAckSyncObj_Read.mFlag = CommandStatus.OK;
                    Monitor.PulseAll(mParent.mWaitAckSyncObj_Read);
                }
            }
        }
        #endregion Region_ReadAndParse
    }
}
