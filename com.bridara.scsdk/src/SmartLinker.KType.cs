/*
 * Drives K-type sensors attached to the linker. It sends a command and waits on a shared lock
 * object for its acknowledgement, and it turns raw battery and register values into states,
 * percentages and hex text. It also feeds received bytes into the message parser. The nested
 * initialiser reads each K-type sensor's id and then, depending on the sensor, either starts it
 * directly or first reads its calibration register blocks. From those blocks it builds the
 * coefficients of the sensor's calibration function, and only after that sends the start command.
 */
using System;

using com.bridara.common;

namespace com.bridara.scsdk
{
    public partial class SmartLinker : SMBLDevice
    {

        /// <summary>
        /// command를 송신한 이후 ack를 기다리는 상황까지 제어하는 Method. 
        /// </summary>
        /// <param name="waitTimeoutMs">수신 대기 시간 단위 :  ms:</param>
        internal CommandStatus writeCommandWaitAck(SMBLMessage cmd, SyncObj syncObj, long waitTimeoutMs)
        {
            CommandStatus flag;

            // The lock is held from the flag reset through the write until Monitor.Wait releases
            // it. A signaller that also locks syncObj therefore cannot set the flag and pulse
            // before this thread is already waiting. Leaving the lock block through either early
            // return releases the lock.
            lock (syncObj)
            {
                // Marks this command as pending, so that after the wait a flag still at WAIT means
                // no acknowledgement arrived within the timeout.
                syncObj.resetFlag(cmd.getCmd(), CommandStatus.WAIT);

                // The write result decides whether waiting makes sense at all: zero is treated as
                // a write timeout and returned as WAIT, negative as an error and returned as FAIL,
                // and in both cases no wait is done.
                int rc = mConnection.writeBytes(cmd.getByteArray());

                if (rc == 0) //time out!!
                {
                    return CommandStatus.WAIT;
                }
                else if (rc < 0) // error
                {
                    return CommandStatus.FAIL;
                }

                // Releases the lock and blocks until syncObj is pulsed or the timeout passes. The
                // long timeout is cast to int, so values above int.MaxValue do not survive the
                // cast.
                System.Threading.Monitor.Wait(syncObj, (int)waitTimeoutMs);

                // The flag is read while the lock is held again, so it reflects whatever the
                // signalling side stored before pulsing, or WAIT if nothing did.
                flag = syncObj.getFlag();

                // The switch only logs: FAIL and WAIT each write an error line and OK writes
                // nothing, and the flag is returned unchanged in every case.
                switch (flag)
                {
                    case CommandStatus.FAIL:
                         com.bridara.common.Log.e("sdkdev", "SDK WaitforACK Fail !!!! " + syncObj.mTag + " :: response time : " + syncObj.getWaitTime() + "ms" );
                        break;
                    case CommandStatus.WAIT:
                        com.bridara.common.Log.e("SmartLinker@writeCommandWaitAck", "Wait Timeout !!" + syncObj.mTag );
                        break;

                    case CommandStatus.OK:
                        break;  
                  
                }
            }

            return flag;
        }

        /// <summary>
        /// Derives the state from mBatteryFlag. A negative value is Unknown, a value of 10000 or
        /// more takes the charging branch, and anything else is treated as discharging. The
        /// remaining percentage then picks between the two states of each branch.
        /// </summary>
        private BatteryState getBatteryState()
        {
            if (mBatteryFlag < 0)
                return BatteryState.Unknown;

            // Worked values: 10100 gives remains 100 and so FullCharged; 10085 gives 85 and so
            // Charge; 12 gives LowAlert; 40 gives Discharge.
            if (mBatteryFlag >= 10000)
            {
                if (getBatteryRemains() >= 100)
                    return BatteryState.FullCharged;
                else
                    return BatteryState.Charge;
            }
            else
            {
                if (getBatteryRemains() < 15)
                    return BatteryState.LowAlert;
                else
                    return BatteryState.Discharge;
            }
        }

        /// <summary>
        /// Returns -1 for an unknown flag, otherwise a value from 0 to 100 taken from the low
        /// digits of the flag.
        /// </summary>
        private int getBatteryRemains()
        {
            if (mBatteryFlag < 0)
                return -1;
            // If the last three digits reach 100 the result is capped at 100. Otherwise the last
            // two digits are used, for example 10100 % 1000 = 100 gives 100, while 10085 % 1000 =
            // 85 gives 10085 % 100 = 85.
            if (mBatteryFlag % 1000 >= 100)
                return 100;
            else
                return mBatteryFlag % 100;
        }

        /// <summary>
        /// Reinterprets the 32 bits of an int as an unsigned value in a long, so -1 becomes
        /// 4294967295 and non-negative values are unchanged.
        /// </summary>
        private static long getUnsignedInt(int x)
        {
            return x & 0x00000000ffffffffL;
        }

        /// <summary>
        /// Keeps only the low 16 bits, so -1 becomes 65535 and 0x12345 becomes 0x2345.
        /// </summary>
        private static long getUnsignedShort(int x)
        {
            return x & 0x0000ffff;
        }

        /// <summary>
        /// Receive callback: the bytes are appended to the shared message buffer, and then the
        /// parser consumes whatever complete messages that buffer now holds.
        /// </summary>
        private void onConnectionWrapper_DataReceived(byte[] buffer, int byteCounts)
        {
            // The push must come before readAndParse, because the parser reads only from
            // mSMBLMessageBuffer and not from the callback's buffer argument.
            _readAndParse.mSMBLMessageBuffer.pushBytes(buffer, 0, byteCounts);

            _readAndParse.readAndParse();
            
        }

        public OneShotReadDelegator getReadDelegator()
        {
            return mOneShotReadDelegator;
        }

        /**
         * 
         * @return OneShotWriteDelegator
         */
        public OneShotWriteDelegator getWriteDelegator()
        {
            return mOneShotWriteDelegator;
        }

        /**
         * Bye Array를 헥사 코드로 변환 하여 출력
         *
         * @param buffer  변환할 대상 Byte array
         * @param offset
         * @param length
         * @return 16진수로 변경한 문자열.
         */
        private static string toHexString(ByteBuffer buffer, int offset, int length)
        {
            // lastIndex is exclusive, so the loop covers exactly length bytes starting at offset.
            int lastIndex = offset + length;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            for (int i = offset; i < lastIndex; i++)
            {
                sb.Append(ByteUtil.toHexString(buffer.getAt(i)));

                // Grouping follows the absolute index i, not the position relative to offset. A
                // double space follows indices 3, 7, 11 and so on, so offset 2 with length 4 puts
                // the wide gap after the second byte. Every byte, including the last, is followed
                // by a separator, so the text ends with one or two spaces.
                if (i % 4 == 3)
                {
                    sb.Append("  ");
                }
                else
                {
                    sb.Append(" ");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// This override has an empty body, so channel change notifications have no effect on this
        /// class.
        /// </summary>
        public override void setChangeSensor(int channel, bool isChanged)
        {
        }

        //<editor-fold defaultstate="collapsed" desc="Region Init Sensor and Save Sensor Info  and  call back interface ">

        internal partial class Region_InitSensor
        {
            /// <summary>
            /// Parent device whose read delegator, constants and log tag the initialisation steps
            /// use.
            /// </summary>
            private readonly SmartLinker mParent;

            public Region_InitSensor(SmartLinker parent)
            {
                this.mParent = parent;
            }

            /// <summary>
            /// Initialises one K-type channel and returns true when the sensor is ready. The id
            /// read only has to succeed; its value is logged but the branch is chosen from
            /// sensor.getSensorId(). The first two groups read calibration and then send the start
            /// command. The third group only sends the start command. Any other id returns true
            /// with nothing sent.
            /// </summary>
            internal bool _KType(int channel, SensorDInfoImpl sensor)
            {
                int isSuccess;

                // A result of -1 means the read failed, and initialisation stops before any
                // calibration read or start command.
                isSuccess = mParent.mOneShotReadDelegator.readKTypeSensorId(channel);

                if (isSuccess == -1)
                {
                    return false;
                }

                Log.d(SmartLinker.TAG, "Init_Ktype_Sensor read= " + isSuccess.ToString("X"));

                // Calibration must be read before the start command: if the calibration read
                // fails, the start command is not sent and the method returns false.
                switch (sensor.getSensorId())
                {
                    case SENSOR_ID_CODE.SMBL_KTYPE_PHELECTRODE:// pH
                    case SENSOR_ID_CODE.SMBL_KTYPE_MOTION:
                    case SENSOR_ID_CODE.SMBL_KTYPE_MAGNETICFIELD:
                    case SENSOR_ID_CODE.SMBL_KTYPE_KTEMPERATURE:
                    case SENSOR_ID_CODE.SMBL_KTYPE_O2:
                    case SENSOR_ID_CODE.SMBL_KTYPE_CO2://이산화탄소

                    case SENSOR_ID_CODE.SMBL_KTYPE_PRESSURE_TYPEB:

                    case SENSOR_ID_CODE.SMBL_KTYPE_PRESSURE_TYPEA:

                    case SENSOR_ID_CODE.SMBL_KTYPE_VOLTAGE:
                    case SENSOR_ID_CODE.SMBL_KTYPE_CURRENT:
                        // The first and second groups behave identically: a failed calibration
                        // read or a failed start each log an error and return false.
                        if (_Ktype_Calibrationinfos(channel, sensor))
                        {
                            if (_KType_StartCommand(channel))
                            {
                                return true;
                            }
                            else
                            {
                                Log.e("sdkdev", "Ktype_Command_Start retry = ");
                                return false;
                            }
                        }
                        else
                        {
                            Log.e("sdkdev", "Read_Ktype_Calibrationinfos fail ");
                            return false;
                        }
                    case SENSOR_ID_CODE.SMBL_KTYPE_GALVANOMETER:// 검류
                    case SENSOR_ID_CODE.SMBL_KTYPE_CONDUCTIVITY:// 전도도
                    case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY_TYPE_B://염도
                    case SENSOR_ID_CODE.SMBL_KTYPE_HGH:
                    case SENSOR_ID_CODE.SMBL_KTYPE_WHEATHER_RAINGAUGE://우량
                    case SENSOR_ID_CODE.SMBL_KTYPE_WIND_VANE://풍향
                    case SENSOR_ID_CODE.SMBL_KTYPE_WIND_SPEED://풍속
                    case SENSOR_ID_CODE.SMBL_KTYPE_FLOW://유량
                    case SENSOR_ID_CODE.SMBL_KTYPE_SOUNDLEVEL://음량
                    case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY://염도
                    case SENSOR_ID_CODE.SMBL_KTYPE_ORP:
                    case SENSOR_ID_CODE.SMBL_KTYPE_DO:// 용존산소량
                    {
                        if (_Ktype_Calibrationinfos(channel, sensor))
                        {
                            if (_KType_StartCommand(channel))
                            {
                                return true;
                            }
                            else
                            {
                                Log.e("sdkdev", "Ktype_Command_Start retry = ");
                                return false;
                            }
                        }
                        else
                        {
                            Log.e("sdkdev", "Read_Ktype_Calibrationinfos fail ");
                            return false;
                        }
                    }
                    case SENSOR_ID_CODE.SMBL_KTYPE_HUMIDITY://습도
                    case SENSOR_ID_CODE.SMBL_KTYPE_RADIATION://방사선량
                    case SENSOR_ID_CODE.SMBL_KTYPE_WEATHER://대기압
                    case SENSOR_ID_CODE.SMBL_KTYPE_DUST:
                    case SENSOR_ID_CODE.SMBL_KTYPE_GAS_VOLUMN:
                    {
                        // These sensors are started without reading any calibration blocks, so
                        // their calibration function is not touched here.
                        if (_KType_StartCommand(channel))
                        {
                            return true;
                        }
                        else
                        {
                            Log.e("sdkdev", "Ktype_Command_Start retry = ");
                            return false;
                        }
                    }
                    // Sensor ids not listed above are reported as initialised without any command
                    // being sent to the channel.
                    default:
                    {
                        return true;
                    }
                }
            }

            /// <summary>
            /// Reads the sensor's calibration registers over three 32-byte block reads and stores
            /// factory and user points and ADC values in sensorInfo. It then fills the first
            /// calibration function's type and parameters. It returns false on a failed read, a NaN
            /// point, an unsigned factory ADC of 65535, calibration type 0, or invalid temperature
            /// inputs. Only a run that reaches the end calls the post-read processing.
            /// </summary>
            internal bool _Ktype_Calibrationinfos(int channel, SensorDInfoImpl sensorInfo)
            {
                // Each block read transfers this many bytes, and each block is copied into the
                // mirror buffer at its own register address.
                int length = 32;


                byte sccAddress = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;

                // recvBytes mirrors the register map indexed by register address, so later getAt,
                // getShortAt and getFloatAt calls use the register constants directly as offsets.
                // Bytes outside the three copied blocks stay zero.
                byte[] recvBytes = new byte[128];

                ByteBuffer regReadBuffer = ByteBuffer.wrap(recvBytes);

                byte[] temp = new byte[length];


                //////First Block Read (32 Byte)

                bool isSuccess = mParent.mOneShotReadDelegator._readCompactKType_32Byte(channel, sccAddress, MULTISAMPLING_BLOCK_NUM, length, temp);

                if (!isSuccess)
                {
                    return false;
                }


                // The first block is requested and stored at the address MULTISAMPLING_BLOCK_NUM,
                // so the calibration type is taken from the buffer only after this copy.
                System.Array.Copy(temp, 0, recvBytes, MULTISAMPLING_BLOCK_NUM, length);

                // Only the first entry of the sensor's calibration function list is configured by
                // this method.
                CalibrationFunction indivualCalFunction = sensorInfo.mCalibrationFuncList[0];

                int measuredchCount = 0;
                // Masking with 0xFF reads the type byte as 0 to 255 rather than as a signed byte.
                int ktype_cal_info = (regReadBuffer.getAt(KTYPE_REGISTER_FACTORY_CALIB_TYPE) & 0xFF);

                com.bridara.common.Log.d("sdkdev", "Read_Ktype_Calibrationinfos  type  = 0x" + ktype_cal_info.ToString("X"));


                // For the listed sensors the stored type is overridden. pH, conductivity and
                // salinity type B always use type 3, and O2, salinity, ORP and DO always use type
                // 2. For example, a pH sensor whose register holds 0 is treated as type 3 and
                // reads three points instead of failing.
                switch (sensorInfo.getSensorId())
                {
                    case SENSOR_ID_CODE.SMBL_KTYPE_PHELECTRODE:
                    case SENSOR_ID_CODE.SMBL_KTYPE_CONDUCTIVITY:
                    case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY_TYPE_B: //염도 2019.09.23 추가. 
                        {
                            if (3 != ktype_cal_info)
                            {
                                Log.e(TAG, "Calibration Function Type Invalid. ADJUST!!!");
                                ktype_cal_info = 3;
                            }
                            break;
                        }
                    case SENSOR_ID_CODE.SMBL_KTYPE_O2:
                    case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY:
                    case SENSOR_ID_CODE.SMBL_KTYPE_ORP:
                    case SENSOR_ID_CODE.SMBL_KTYPE_DO://2019.08.30 추가.
                        {
                            if (2 != ktype_cal_info)
                            {
                                Log.e(TAG, "Calibration Function Type Invalid. ADJUST!!!");
                                ktype_cal_info = 2;
                            }
                            break;
                        }

                }


                // Maps the type byte to a function and to measuredchCount, the number of
                // calibration points read from each table.
                switch (ktype_cal_info)
                {
                    // Type 0 sets the function to none and returns false, so no further blocks are
                    // read and the start command is not sent.
                    case 0://NONE CAL
                        indivualCalFunction.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_NONE;
                        return false;

                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        {
                            // Type n selects the enum value n-1 steps after CAL_FUNC_KTYPE_1POINT
                            // and reads n points. For example, type 3 gives an offset of 2 and
                            // measuredchCount of 3.
                            indivualCalFunction.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_1POINT + (ktype_cal_info - 1);
                            measuredchCount = ktype_cal_info;
                            break;
                        }

                    // These types read seven points but leave ncalFunction as it already was, so
                    // the parameter switch below acts on the function set before this call.
                    case 8:
                    case 54:
                    case 55:
                    case 131:
                        {
                            measuredchCount = 7;
                            break;
                        }
                    // Any other type returns true at once: no further blocks are read, no
                    // parameters are built and the post-read processing is skipped.
                    default:
                        {
                            return true;
                        }
                }

                com.bridara.common.Log.d("sdkdev", "Read_Ktype_Calibrationinfos ncalFunction  = " + indivualCalFunction.ncalFunction);


                // Second block read, at the factory ADC register, stored at that same offset in
                // the mirror buffer.
                isSuccess = mParent.mOneShotReadDelegator._readCompactKType_32Byte(channel, sccAddress, KTYPE_REGISTER_FACTORY_ADC, length, temp);



                if (!isSuccess)
                {
                    return false;
                }

                System.Array.Copy(temp, 0, recvBytes, KTYPE_REGISTER_FACTORY_ADC, length);

                //////Block Read [50h ~ 6F] (32 Byte)
                isSuccess = mParent.mOneShotReadDelegator._readCompactKType_32Byte(channel, sccAddress, 0x50, length, temp);

                if (!isSuccess)
                {
                    return false;
                }

                // Third block read, covering registers 0x50 to 0x6F, copied to offset 0x50.
                System.Array.Copy(temp, 0, recvBytes, 0x50, length);

                //////FACTORY CALIBRATION VALUES
                for (int i = 0; i < measuredchCount; i++)
                {
                    // Factory points are 4-byte floats laid out consecutively, so point i sits at
                    // FACTORY_POINTS + 4*i. A NaN point aborts the whole read.
                    float point = regReadBuffer.getFloatAt(KTYPE_REGISTER_FACTORY_POINTS + (i * 4));
                    if (float.IsNaN(point))
                    {
                        Log.e("sdkdev", "SimpleI2CRead_ktype error 0");
                        return false;
                    }
                    sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[i] = point;
                }

                for (int i = 0; i < measuredchCount; i++)
                {

                    int value;

                    // ADC values are 2-byte words at 2*i steps. For a signed sensor 0xFFFF reads
                    // as -1, while for an unsigned sensor it reads as 65535, which the check just
                    // below rejects.
                    if (sensorInfo.getStaticStatus().SCCAccess.isSigned)
                    {
                        short a = regReadBuffer.getShortAt(KTYPE_REGISTER_FACTORY_ADC + (i * 2));
                        value = a;
                    }
                    else
                    {
                        value = regReadBuffer.getShortAt(KTYPE_REGISTER_FACTORY_ADC + (i * 2)) & 0xffff;
                    }

                    // The value is stored before the 65535 check, so on that failure the array
                    // already holds the rejected value.
                    sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[i] = value;
                    /////Avoiding Reset Problem
                    if (value >= 65535)
                    {
                        Log.e("sdkdev", "read factory cal adc = =========================================");
                        return false;
                    }
                }



                // Runs after all factory points and ADC values are stored and before the user
                // tables are read.
                _KType_CalibrationValueAdjust(channel, sensorInfo);

                /////USER CALIBRATION VALUES

                for (int i = 0; i < measuredchCount; i++)
                {
                    // User points and ADC values use the same layouts as the factory ones, but
                    // here a 65535 ADC value is not rejected.
                    float point = regReadBuffer.getFloatAt(KTYPE_REGISTER_USER_POINTS + (i * 4));
                    if (float.IsNaN(point))
                    {
                        Log.e("sdkdev", "SimpleI2CRead_ktype error 0");
                        return false;
                    }
                    sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[i] = point;
                }
                for (int i = 0; i < measuredchCount; i++)
                {
                    int value;

                    if (sensorInfo.getStaticStatus().SCCAccess.isSigned)
                    {
                        short a = regReadBuffer.getShortAt(KTYPE_REGISTER_USER_ADC + (i * 2));
                        value = a;
                    }
                    else
                    {
                        value = regReadBuffer.getShortAt(KTYPE_REGISTER_USER_ADC + (i * 2)) & 0xffff;
                    }
                    sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[i] = value;
                }

                //유저 보정 데이터 공장 기본값인 0.0, 0 이 아닌것만 유효한것으로 인식하도록 수.
                System.Boolean isUserValueSet = 0.0f != sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[0] ||
                                              0 != sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[0];
                // User calibration counts only when the first user point or first user ADC value
                // differs from 0 and the user type byte is 1 to 7. For example, user point 0.0
                // with ADC 0 falls back to the factory values even if the type byte is 2.
                int agg = (regReadBuffer.getAt(KTYPE_REGISTER_USER_CALIB_TYPE) & 0xFF);
                if (isUserValueSet && agg >= 1 && agg < 8)
                { //ok
                    sensorInfo.mIsUserCalibrationSet = true;
                }
                else
                {
                    sensorInfo.mIsUserCalibrationSet = false;
                }

                com.bridara.common.Log.d("sdkdev", " issetuser =" + sensorInfo.mIsUserCalibrationSet);

                // A fresh parameter array of length MULTISAMPLING_BLOCK_NUM is created before
                // every function-specific fill, so no parameters from an earlier call remain.
                indivualCalFunction.FunctionParams = new double[MULTISAMPLING_BLOCK_NUM];

                // Each case below writes its own parameter layout, using user values when
                // mIsUserCalibrationSet is true and factory values otherwise. The temperature case
                // mixes both tables, and the wind cases use only the factory tables.
                switch (indivualCalFunction.ncalFunction)
                {
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_1POINT:
                        {
                            double A;

                            /////User CalibrationCheck
                            if (sensorInfo.mIsUserCalibrationSet)
                            {
                                // Single scale factor through the origin. For example, point 50.0
                                // at ADC 2000 gives A = 0.025.
                                A = sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[0] / sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[0];
                            }
                            else
                            {
                                A = sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[0] / sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[0];

                            }

                            indivualCalFunction.FunctionParams[0] = A;

                            break;
                        }
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT:
                        {
                            double A, B;

                            /////User CalibrationCheck
                            if (sensorInfo.mIsUserCalibrationSet)
                            {
                                // Line through the two points: slope A, and intercept B so that
                                // value = A*adc + B. For example, 0.0 at ADC 1000 and 10.0 at ADC
                                // 3000 give A = 0.005 and B = 10 - 0.005*3000 = -5.
                                A = (sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[0] - sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[1])
                                / (sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[0] - sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[1]);
                                B = sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[1] - A * sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[1];
                            }
                            else
                            {
                                A = (sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[0] - sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[1])
                                / (sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[0] - sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1]);
                                B = sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[1] - A * sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1];
                            }


                            indivualCalFunction.FunctionParams[0] = A;
                            indivualCalFunction.FunctionParams[1] = B;

                            com.bridara.common.Log.d("sdkdev", "k cal AA = " + A);
                            com.bridara.common.Log.d("sdkdev", "k cal BB = " + B);

                            break;
                        }
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_3POINT:
                        {

                            double[] _ADCValue = new double[4];
                            double[] _Sensor_Value = new double[4];
                            double swap;

                            int i, j;

                            /////User CalibrationCheck
                            if (sensorInfo.mIsUserCalibrationSet)
                            {
                                _Sensor_Value[0] = sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[0];
                                _Sensor_Value[1] = sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[1];
                                _Sensor_Value[2] = sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[2];

                                _ADCValue[0] = sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[0];
                                _ADCValue[1] = sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[1];
                                _ADCValue[2] = sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[2];

                            }
                            else
                            {
                                _Sensor_Value[0] = sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[0];
                                _Sensor_Value[1] = sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[1];
                                _Sensor_Value[2] = sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[2];

                                _ADCValue[0] = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[0];
                                _ADCValue[1] = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1];
                                _ADCValue[2] = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[2];

                            }
                            // Sorts the three points by ADC value in ascending order, swapping the
                            // sensor values along so each pair stays matched. For example, ADC
                            // (3000, 1000, 2000) with values (30, 10, 20) becomes (1000, 2000,
                            // 3000) with (10, 20, 30).
                            for (i = 0; i < 2; i++)
                            {
                                for (j = i + 1; j < 3; j++)
                                {
                                    if (_ADCValue[i] > _ADCValue[j])
                                    {
                                        swap = _ADCValue[j];
                                        _ADCValue[j] = _ADCValue[i];
                                        _ADCValue[i] = swap;
                                        swap = _Sensor_Value[j];
                                        _Sensor_Value[j] = _Sensor_Value[i];
                                        _Sensor_Value[i] = swap;
                                    }
                                }
                            }

                            com.bridara.common.Log.d("sdkdev", "k cal adc max = " + _ADCValue[2]);
                            com.bridara.common.Log.d("sdkdev", "k cal adc mid = " + _ADCValue[1]);
                            com.bridara.common.Log.d("sdkdev", "k cal adc min = " + _ADCValue[0]);

                            com.bridara.common.Log.d("sdkdev", "k cal point max = " + _Sensor_Value[2]);
                            com.bridara.common.Log.d("sdkdev", "k cal point mid = " + _Sensor_Value[1]);
                            com.bridara.common.Log.d("sdkdev", "k cal point min = " + _Sensor_Value[0]);

                            {
                                double A1, B1,
                                        A2, B2;

                                // Two segments, each given as a slope and the sensor value at its
                                // lower point rather than an intercept at ADC 0. With the sorted
                                // example this gives A1 = 10/1000 = 0.01, B1 = 10, A2 = 0.01 and
                                // B2 = 20.
                                A1 = (_Sensor_Value[1] - _Sensor_Value[0]) / (_ADCValue[1] - _ADCValue[0]);
                                B1 = _Sensor_Value[0];

                                A2 = (_Sensor_Value[2] - _Sensor_Value[1]) / (_ADCValue[2] - _ADCValue[1]);
                                B2 = _Sensor_Value[1];


                                // Layout: [0] and [1] are the lower segment, [2] and [3] the upper
                                // segment, [4] is the middle ADC breakpoint (2000 in the example)
                                // and [5] the lowest ADC (1000). The break below leaves the outer
                                // switch.
                                indivualCalFunction.FunctionParams[0] = A1;
                                indivualCalFunction.FunctionParams[1] = B1;
                                indivualCalFunction.FunctionParams[2] = A2;
                                indivualCalFunction.FunctionParams[3] = B2;
                                indivualCalFunction.FunctionParams[4] = _ADCValue[1];
                                indivualCalFunction.FunctionParams[5] = _ADCValue[0];

                                com.bridara.common.Log.d("sdkdev", "k cal AA1 = " + A1);
                                com.bridara.common.Log.d("sdkdev", "k cal BB1 = " + B1);
                                com.bridara.common.Log.d("sdkdev", "k cal AA2 = " + A2);
                                com.bridara.common.Log.d("sdkdev", "k cal BB2 = " + B2);
                                com.bridara.common.Log.d("sdkdev", "k cal mid = " + _ADCValue[1]);
                                com.bridara.common.Log.d("sdkdev", "k cal min = " + _ADCValue[0]);

                                break;
                            }

                        }
                    case SENSOR_CAL_FUNCS.CAL_FUNC_K_TEMPERATURE_C:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_K_TEMPERATURE_F:
                    case SENSOR_CAL_FUNCS.CAL_FUNC_K_TEMPERATURE_K:
                        {
                            double a2_1, b2_1, a3_1, b3_1, /* temperature entity calibration register */
                               aa_2, bb_2, gain_2; /* HGH entity calibration register */

                            // These differences pair factory ADC entries 4/5 with 0/1 and 5/6 with
                            // 1/2, so this case needs at least seven factory entries, which
                            // measuredchCount 7 provides.
                            a2_1 = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[4] - sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[5];
                            b2_1 = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[0] - sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1];
                            a3_1 = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[5] - sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[6];
                            b3_1 = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1] - sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[2];

                            /* HGH user calibration register. */
                            /* ADCValue slope. */
                            aa_2 = sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[0];
                            /* Calibrated data slope. */
                            bb_2 = sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[1];
                            /* HGH user calibration register. */
                            gain_2 = ((float)(sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[4] - sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[5]) /
                                     (float)(sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[0] - sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[1]));

                            com.bridara.common.Log.d("sdkdev", "k a2_1 = " + a2_1);
                            com.bridara.common.Log.d("sdkdev", "k b2_1 = " + b2_1);
                            com.bridara.common.Log.d("sdkdev", "k a3_1 = " + a3_1);
                            com.bridara.common.Log.d("sdkdev", "k b3_1 = " + b3_1);
                            com.bridara.common.Log.d("sdkdev", "k a_2 = " + aa_2);
                            com.bridara.common.Log.d("sdkdev", "k b_2 = " + bb_2);
                            com.bridara.common.Log.d("sdkdev", "k gain_2 = " + gain_2);

                            /* HGH user calibration input Value. */
                            double gain = gain_2;

                            // Applies the user gain to the user ADC pairs, so aa2_2 and bb2_2 are
                            // the residual offsets whose midpoint becomes offset_2.
                            double aa2_2 = sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[4] - sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[0] * gain;
                            double bb2_2 = sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[5] - sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[1] * gain;

                            com.bridara.common.Log.d("sdkdev", "k aa2_2 = " + aa2_2);
                            com.bridara.common.Log.d("sdkdev", "k bb2_2 = " + bb2_2);

                            /* Calculation temperature and HGH robust Value */
                            double gain_1_1, aa2_1, bb2_1, offset_1_1, offset_1_2, gain_1_2;
                            double aa3_1, bb3_1;

                            // Any NaN among the inputs ends the read with false before any
                            // parameter is stored.
                            if (double.IsNaN(a2_1) || double.IsNaN(b2_1) ||
                                double.IsNaN(a3_1) || double.IsNaN(b3_1) || double.IsNaN(aa_2) ||
                                double.IsNaN(bb_2) || double.IsNaN(gain_2) ||
                                double.IsNaN(aa2_2) || double.IsNaN(bb2_2))
                                return false;

                            // A zero user gain also ends the read with false.
                            if (gain_2 == 0) return false;


                            /* HGH NTC robust calibration. */
                            gain_1_1 = a2_1 / b2_1;
                            // Same pattern as the user pair, using factory entries 4 and 0, and 5
                            // and 1, with gain_1_1 = a2_1 / b2_1.
                            aa2_1 = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[4] - sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[0] * gain_1_1;
                            bb2_1 = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[5] - sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1] * gain_1_1;

                            // Both branches give the midpoint of the two offsets. For example,
                            // aa2_1 = 100 and bb2_1 = 120 give offset_1_1 = 110.
                            if (aa2_1 >= bb2_1)
                                offset_1_1 = (aa2_1 + bb2_1) / (double)2.0;
                            else
                                offset_1_1 = (bb2_1 + aa2_1) / (double)2.0;

                            /* Ambient temperature robust calibration */
                            gain_1_2 = a3_1 / b3_1;
                            // Second factory pair, entries 5 and 1, and 6 and 2, scaled by
                            // gain_1_2 = a3_1 / b3_1, giving the offset midpoint offset_1_2.
                            aa3_1 = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[5] - sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1] * gain_1_2;
                            bb3_1
                                    = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[6] - sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[2] * gain_1_2;

                            if (aa3_1 >= bb3_1)
                                offset_1_2 = (aa3_1 + bb3_1) / (double)2.0;
                            else
                                offset_1_2 = (bb3_1 + aa3_1) / (double)2.0;

                            /* HGH user calibration */
                            double offset_2;
                            // Midpoint of the two user residuals, computed the same way as the
                            // factory offsets.
                            if (aa2_2 >= bb2_2)
                                offset_2 = (aa2_2 + bb2_2) / (double)2.0;
                            else
                                offset_2 = (bb2_2 + aa2_2) / (double)2.0;


                            com.bridara.common.Log.d("sdkdev", "k gain_1_1 = " + gain_1_1);
                            com.bridara.common.Log.d("sdkdev", "k gain_1_2 = " + gain_1_2);
                            com.bridara.common.Log.d("sdkdev", "k aa2_1 = " + aa2_1);
                            com.bridara.common.Log.d("sdkdev", "k bb2_1 = " + bb2_1);

                            com.bridara.common.Log.d("sdkdev", "k aa3_1 = " + aa3_1);
                            com.bridara.common.Log.d("sdkdev", "k bb3_1 = " + bb3_1);

                            com.bridara.common.Log.d("sdkdev", "k offset_1_1 = " + offset_1_1);
                            com.bridara.common.Log.d("sdkdev", "k offset_1_2 = " + offset_1_2);

                            com.bridara.common.Log.d("sdkdev", "k offset_2 = " + offset_2);

                            // Layout: [0] factory ADC entry 1, [1] and [2] the first factory gain
                            // and offset, [3] and [4] the second factory gain and offset, [5] and
                            // [6] the user gain and offset, [7] user point 1, [8] user point 0.
                            indivualCalFunction.FunctionParams[0] = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1];
                            indivualCalFunction.FunctionParams[1] = gain_1_1;
                            indivualCalFunction.FunctionParams[2] = offset_1_1;
                            indivualCalFunction.FunctionParams[3] = gain_1_2;
                            indivualCalFunction.FunctionParams[4] = offset_1_2;
                            indivualCalFunction.FunctionParams[5] = gain_2;
                            indivualCalFunction.FunctionParams[6] = offset_2;
                            indivualCalFunction.FunctionParams[7] = bb_2;
                            indivualCalFunction.FunctionParams[8] = aa_2;

                            break;
                        }
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_WIND_VANE:
                        {
                            // Eight linear segments. Segment 0 runs from (0, 0) to factory point
                            // 0, segments 1 to 6 join consecutive factory points, and segment 7
                            // runs from point 6 to (360, 360). Each segment's slope goes to index
                            // 2i and its intercept to 2i+1, so indices 0 to 15 are written.
                            for (int i = 0; i < 8; i++)
                            {
                                float[] _Sensor_Val = sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory;
                                int[] _ADCValues = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory;
                                float val1;
                                int adcVal1;
                                float val2;
                                int adcVal2;
                                // For example, a first point of 45.0 at ADC 100 gives segment 0 a
                                // slope of 0.45 and an intercept of 0.
                                if (i <= 0)
                                {
                                    val1 = 0.0f;
                                    adcVal1 = 0;
                                    val2 = _Sensor_Val[0];
                                    adcVal2 = _ADCValues[0];
                                }
                                else if (7 <= i)
                                {
                                    val1 = _Sensor_Val[(6)];
                                    adcVal1 = _ADCValues[6];
                                    val2 = 360;
                                    adcVal2 = 360;
                                }
                                else
                                {
                                    val1 = _Sensor_Val[(i - 1)];
                                    adcVal1 = _ADCValues[(i - 1)];
                                    val2 = _Sensor_Val[i];
                                    adcVal2 = _ADCValues[i];
                                }

                                // The intercept val1 - A*adcVal1 makes value = A*adc + intercept
                                // pass through both ends of the segment.
                                double A = (val2 - val1) / (adcVal2 - adcVal1);
                                indivualCalFunction.FunctionParams[(i * 2)] = A;
                                indivualCalFunction.FunctionParams[(i * 2) + 1] = (val1 - (A * adcVal1));
                            }

                            break;
                        }
                    case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_WIND_SPEED:
                        {
                            float[] _Sensor_Val;
                            int[] _ADCValues;

                            // The parameter array is replaced with 21 entries: seven segments of
                            // three values each.
                            indivualCalFunction.FunctionParams = new double[21];

                            for (int i = 0; i < (7); i++)
                            {

                                _Sensor_Val = sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory;
                                _ADCValues = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory;


                                float val1, val2;
                                int adcVal1, adcVal2;
                                if (i <= 0)
                                {
                                    val1 = 0.0f;
                                    adcVal1 = 0;
                                    val2 = _Sensor_Val[0];
                                    adcVal2 = _ADCValues[0];
                                }
                                else
                                {
                                    val1 = _Sensor_Val[i - 1];
                                    adcVal1 = _ADCValues[i - 1];
                                    val2 = _Sensor_Val[i];
                                    adcVal2 = _ADCValues[i];
                                }

                                // Segment 0 starts at (0, 0) and each later segment starts at the
                                // previous factory point. There is no closing segment, unlike the
                                // wind vane case.
                                double A1 = (val2 - val1) / (adcVal2 - adcVal1);

                                // Per segment, [3i] is the starting ADC value, [3i+1] the slope
                                // and [3i+2] the intercept. Segment 0 therefore stores 0 as its
                                // start.
                                indivualCalFunction.FunctionParams[(i * 3)] = adcVal1;
                                indivualCalFunction.FunctionParams[(i * 3) + 1] = A1;
                                indivualCalFunction.FunctionParams[(i * 3) + 2] = (val1 - (A1 * (adcVal1)));

                            }


                            break;
                        }

                }

                // Reached only when every read and check above passed and the type was 1 to 7, 8,
                // 54, 55 or 131. The early-return paths never reach this call.
                _KType_Process_After_CalibrationInfo_Read(sensorInfo);

                return true;
            }
        }
        //</editor-fold>
    }
}
