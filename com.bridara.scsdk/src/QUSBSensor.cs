/*
 * Drives a USB sensor through a USBConnection: commands go out either with writeCmd, which only
 * checks that every byte was written, or with writeCmdAndWaitAck, which blocks on the shared
 * SyncObj monitor until a matching reply arrives. Incoming bytes reach
 * onConnectionWrapper_DataReceived, are buffered and split into whole messages by
 * QUSBMessageResvParser, and each message is dispatched by processPacket. processPacket sets the
 * ack flag and wakes the waiter, and for measurement packets during a run pushes the value and its
 * arrival time into two parallel circular buffers. readMeasureData pops those pairs and
 * doCalibration turns each one into a pooled data block on the SensorDInfoImpl. open must succeed
 * before the other commands can get their replies.
 */
using System;
using System.Text;
using System.Threading;

using com.bridara.common;

namespace com.bridara.scsdk
{
    /**
     * 구체화된 QUSB 센서 객체
     */
    public class QUSBSensor
    {
        #region 내부 상수 정의
        private const string TAG = "QUSBSensor";

        private const int MAX_RETRY_COUNT = 5;
        /// <summary>
        /// Passed to DataBlockPool together with DATA_BLOCK_BUFFER_SIZE; doCalibration draws every
        /// output block from that pool.
        /// </summary>
        private const int MAX_UNIT_COUNT = 1;
        private const int DATA_BLOCK_BUFFER_SIZE = 256;

        /// <summary>
        /// Milliseconds handed to Monitor.Wait by every acked command in this class.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 1000;

        #endregion

        #region 변수 선언부
        /// <summary>
        /// The constructor throws unless a USBConnection is supplied, so this is never null after
        /// construction.
        /// </summary>
        private USBConnection mConnection;
        /// <summary>
        /// Serves as both the lock and the monitor for the ack handshake; it holds the command code
        /// being waited on and the result flag that processPacket writes before pulsing.
        /// </summary>
        private SyncObj mWaitAckSyncObj = new SyncObj("sync object");

        /// <summary>
        /// Holds up to 4096 received bytes, so a packet split across several DataReceived calls is
        /// kept until it is complete; only the receive handler touches it.
        /// </summary>
        private QUSBMessageResvParser mQUSBMessageBuffer;

        /// <summary>
        /// Cleared by the first recognizeSensor call that gets an OK reply and never set again.
        /// </summary>
        private bool mIsFirstRecognize = true;
        /// <summary>
        /// Assigned by processPacket from a successful ID reply; until then it holds the enum's
        /// default value.
        /// </summary>
        private SENSOR_ID_CODE mId;			// 센서 ID

        // readSnapshot 을 구현하기 위해서 필요한 데이터
        private float mLastSnapshotData;

        // 측정값 저장 공간
        internal CircularBuffer<float> mMeasuredDataBuffer;
        /// <summary>
        /// Pushed together with mMeasuredDataBuffer in processPacket and popped together in
        /// readMeasureData, so the value and time at the same position belong to the same sample.
        /// </summary>
        internal CircularBuffer<DateTime> mMeasuredTimeBuffer;
        /// <summary>
        /// doCalibration allocates one block per sample, releases it with decrRef when the sample
        /// is absorbed, and adds a reference when the block is stored in mDatas.
        /// </summary>
        private DataBlockPool mDataBlockPool;
        /// <summary>
        /// Reset by startMeasure and stopMeasure; the drop count and velocity modes subtract it
        /// from each sample's arrival time to get the elapsed-time offset.
        /// </summary>
        private DateTime mMeasureStartTime;


        // 검색 텀 설정
        private bool mRunning;
        /// <summary>
        /// Counts only the samples doCalibration accepted since the last start or stop, so dropped
        /// photogate samples leave no gap in the time axis.
        /// </summary>
        private int mMeasureDataIndex;
        /// <summary>
        /// Seconds between samples: 0.2 until setMeasureSetting gets an OK reply, e.g. 50 ms then
        /// makes it 0.05.
        /// </summary>
        private double mMeasureIntervalSec;

        #endregion

        #region 라이프 사이클 메서드
        /**
        * connection 을 통해 QUSBSensor를 생성한다.
        * 이 객체의 OverLap 매트릭스는 항상 1:1 이다.
        * @param connection QUSBSensor 에 사용할 connection 객체
        * @throws ArgumentException connection 이 USB 객체가 아닌경우
        */
        public QUSBSensor(ConnectionWrapper connection)
        {
            // The as-cast yields null for both a null argument and a wrapper of another type, so
            // the single check below rejects both.
            mConnection = connection as USBConnection;
            if (mConnection == null)
            {
                throw new ArgumentException("반드시 QUsbDevice 를 사용하려면, ConnectionWrapper 객체는 반드시 USBConnection 타입이어야 합니다.");
            }
            // 버퍼 생성 (4096바이트)
            mQUSBMessageBuffer = new QUSBMessageResvParser(4096);
            mMeasuredDataBuffer = new CircularBuffer<float>();
            mMeasuredTimeBuffer = new CircularBuffer<DateTime>();
            mDataBlockPool = new DataBlockPool(MAX_UNIT_COUNT, DATA_BLOCK_BUFFER_SIZE);

            // The handler must be attached before any acked command is sent, otherwise no reply
            // reaches processPacket and every wait ends in a timeout.
            mConnection.DataReceived += new ConnectionWrapper.DataReceivedEventHandler(onConnectionWrapper_DataReceived);
            mConnection.UseReadMethod = false;
            mRunning = false;
            mMeasureDataIndex = 0;
            // Default interval, kept until setMeasureSetting succeeds.
            mMeasureIntervalSec = 0.2;
        }
        #endregion

        #region Public Method

        /** 연결이 이루어진 상태인지 판단한다.
         *  @return 연결이 완료된 상태이면, true 를 리턴하고, 그렇지 않으면, false를 리턴한다.
         */
        public bool isOpen()
        {
            return mConnection.isOpen();
        }

        /**
         * 센서에 실제로 연결을 시도한다. <br>
         * (연결 도중 USB 센서가 제거되더라도, 이미 open 이 된상태에서는 open 호출자에게 통보하지 않는다. (사용자 코드 호드 개선) <br>
         * 반드시, disconnect() 를 호출해서 이미 open 된 상태에서에 대한 결과를 얻어야 한다.)<br>
         * @return 연결 완료가 완료되면, 0 을, 그렇지 않으면, 258 을 리턴한다.
         */
        public int open()
        {
            // USBConnection 의 open() 쪽은, 동일 한 ConnectionXXX 객체로 다수의 USB 센서를 제어하지
            // 못하는 제약이 있다.
            int status = mConnection.open();
            // The && short-circuits, so the stop command is sent only when the connection opened
            // with status 0, and it must be acknowledged before setup continues.
            if (status == 0 && stopMeasure())
            {
                // A. 측정을 중단해야만, 초기설정에 대한 커맨드를 수신할 수 있으므로, 측정을 중단한다.
                // B. 패킷 암호를 설정한다.
                bool ret = this.writeCmd(QUSBMessage.PACKET_PASSWORD);
                // The password packet is sent with writeCmd, so success only means the whole byte
                // array was written, not that the sensor accepted it.
                if (ret)
                {
                    // C. 초기 Setting 한 번에, 1번 레인지를 설정
                    ret = this.setRange(0, 0);
                    if (ret)
                    {
                        // D.ok
                        return 0;
                    }
                }
            }

            // Any failed step closes the connection so the sensor is not left half configured;
            // every failure path returns 258.
            mConnection.close();
            return 258;
        }

        /** 연결을 끊는 행위
         */
        public void disConnect()
        {
            mConnection.close();
        }

        public bool isFirstRecognize()
        {
            return this.mIsFirstRecognize;
        }

        /** 센서 ID 를 리턴.
         */
        public SENSOR_ID_CODE getSensorId()
        {
            return mId;
        }

        /**
         * CMD_MEASURE_START 프로토콜과 센서의 SLIT_MODE 를 참조해서MID 명령을 보낼 프로토콜을 만드는 행위.
         * 이미 내장된 버퍼를 비우는 행위가 포함됨.<br><br>
         *
         * 측정 시작... Command(0x00) ... "0x000xCC"<br>
         * 1. Photogate <br>
         * 1)	Time : PACKET_MEASURE_START, (PACKET_SET_SLITCOUNT = 0x01/ PACKET_SET_SLITMODE = 0x00) <br>
         * 2)	Pulse : PACKET_MEASURE_START, (PACKET_SET_SLITCOUNT = 0x01/ PACKET_SET_SLITMODE = 0x01) <br>
         * 3)	Velocity : PACKET_MEASURE_START, (PACKET_SET_SLITCOUNT = 0x01/ PACKET_SET_SLITMODE = 0x02) <br>
         * 4)	Drop : PACKET_MEASURE_START <br>
         *
         * 2. Balance <br>
         * 1)	Stand : PACKET_MEASURE_START <br>
         * 2)	Hanging : PACKET_MEASURE_START <br>
         *
         * 3. Other : PACKET_MEASURE_START <br>
         */
        public bool startMeasure()
        {
            // Stale samples from an earlier run are discarded before the start command, so the new
            // run's offsets begin from index 0.
            this.mMeasuredDataBuffer.clear();
            this.mMeasuredTimeBuffer.clear();
            // Sent without waiting for a reply; true means only that all bytes were written.
            bool retValue = this.writeCmd(QUSBMessage.PACKET_MEASURE_START);

            if (retValue)
            {
                // Once this is set, processPacket buffers every measurement packet and the
                // photogate calibration branches stop returning zero.
                this.mRunning = true;
                this.mMeasureDataIndex = 0;
                // Reference point for the elapsed-time offsets computed in doCalibration.
                this.mMeasureStartTime = DateTime.Now;
                return true;
            }

            return false;
        }

        public bool stopMeasure()
        {
            this.mMeasuredDataBuffer.clear();
            this.mMeasuredTimeBuffer.clear();
            // Unlike startMeasure this waits for an acknowledgement; on anything but OK the run
            // flag and index are left unchanged.
            CommandStatus status = this.writeCmdAndWaitAck(QUSBMessage.PACKET_MEASURE_STOP, DEFAULT_TIMEOUT, "stopMeasure");
            if (status == CommandStatus.OK)
            {
                this.mRunning = false;
                this.mMeasureDataIndex = 0;
                this.mMeasureStartTime = DateTime.Now;
                return true;
            }

            return false;
        }

        /**
        * 센서에 PACKET_READ_ID 프로토콜을 보내서 센서의 ID 를 얻는 행위.
        * @return
        */
        public bool recognizeSensor()
        {
            CommandStatus status = this.writeCmdAndWaitAck(QUSBMessage.PACKET_READ_ID, DEFAULT_TIMEOUT, "recognizeSensor - get id");
            // Every OK reply returns true; the flag only records whether any ID read has
            // succeeded. The ID itself is stored by processPacket before the waiter is woken.
            if (status == CommandStatus.OK && this.mIsFirstRecognize)
            {
                this.mIsFirstRecognize = false;
                return true;
            }

            return (status == CommandStatus.OK);
        }

        /**
         * setMeasureSetting 함수는 Sensor 의 옵션 값을 셋팅하는 함수입니다.
         * @param intervalMS : unit : Ms
         * @return
         */

        public bool setMeasureSetting(int intervalMS)
        {
            QUSBMessage msg = QUSBMessage.PACKET_SET_SAMPLING;
            msg.setData(intervalMS);
            CommandStatus status = this.writeCmdAndWaitAck(msg, DEFAULT_TIMEOUT, "setMeasureSetting");
            if (status == CommandStatus.OK)
            {
                // Stored in seconds only after the OK reply, e.g. 100 ms gives 0.1;
                // readMeasureData multiplies it by the sample index.
                this.mMeasureIntervalSec = (double)intervalMS / (double)1000;
                return true;
            }
            return false;
        }

        /*
         * 센서의 Range 값을 설정합니다.
         * @param rangeIndex : range index
         * @return
         */
        public bool setRange(int unitIndex, int rangeIndex)
        {
            // rangeIndex becomes the packet data, and success needs an OK reply within
            // DEFAULT_TIMEOUT.
            QUSBMessage msg = QUSBMessage.PACKET_SET_RANGE;
            msg.setData(rangeIndex);
            CommandStatus status = this.writeCmdAndWaitAck(msg, DEFAULT_TIMEOUT, "setRange");
            return (status == CommandStatus.OK);
        }
        #endregion

        #region Private Method

        /** PACKET_MEASURE_START 프로토콜을 보내면, 패킷을 수신받아서 mMeasuredDataBuffer 에 데이터를 Push 한다.
         * Push 방식이 필요한 UI 어플리케이션을 위하여 다른 함수에서 주기적으로 새로 갱신된 데이터량을 질의 하는 방법으로 구현한다.
         * @return
         */
        internal int getMeasureDataCount()
        {
            // Samples buffered by processPacket and not yet popped; callers poll this to choose
            // readCount for readMeasureData.
            return this.mMeasuredDataBuffer.size();
        }

        internal bool readMeasureData(SensorDInfoImpl retValues, int readCount)
        {
            // Each pass pops one value and its matching time together, keeping the two buffers
            // aligned; a readCount taken from getMeasureDataCount stays within what was buffered.
            for (int i = 0; i < readCount; i++)
            {
                // The offset is interval times accepted-sample index, e.g. 0.2 s × 3 = 0.6 s; the
                // index advances only when doCalibration keeps the sample.
                if (this.doCalibration(retValues, this.mMeasureIntervalSec * this.mMeasureDataIndex, this.mMeasuredDataBuffer.pop(), this.mMeasuredTimeBuffer.pop()))
                {
                    this.mMeasureDataIndex++;
                }
            }
            // Stream reads drop any cached snapshot, while readSnapshotData builds a fresh one.
            retValues.clearSnapshotCache();

            return true;
        }

        internal bool readSnapshotData(SensorDInfoImpl retValues)
        {
            // Photogate and balance sensors are calibrated from a raw value of 0 without a
            // request; every other ID sends a snapshot request and uses the value the reply left
            // in mLastSnapshotData.
            if (SENSOR_ID_CODE.QUSB_PHOTOGATE_1023 == this.mId)
            {
                // 광전문의 경우에는 패킷을 보내지 않고, 바로 교정 작업을 한 뒤에 리턴한다.
                this.doCalibration(retValues, 0.0, 0, DateTime.Now);
            }
            else if (SENSOR_ID_CODE.QUSB_BALANCE_200G_1053 == this.mId || SENSOR_ID_CODE.QUSB_BALANCE_500G_1054 == this.mId)
            {
                // 질량 센서의 경우에도 패킷을 보내지 않고, 바로 교정 작업을 한 뒤에 리턴한다.
                this.doCalibration(retValues, 0.0, 0, DateTime.Now);
            }
            else
            {
                // processPacket stores the value from the measurement reply before it sets the
                // flag and pulses, so it is in place when this returns OK.
                CommandStatus status = this.writeCmdAndWaitAck(QUSBMessage.PACKET_READ_SNAPSHOT, DEFAULT_TIMEOUT, "readSnapshot");
                if (status != CommandStatus.OK)
                {
                    return false;
                }

                this.doCalibration(retValues, 0.0, this.mLastSnapshotData, DateTime.Now);
            }
            retValues.makeSnapshotCache();
            return true;
        }

        /// <summary>
        /// Allocates a pooled block holding one value and offset and fills it according to the
        /// sensor's calibration function. It returns false and releases the block when the sample
        /// is absorbed (photogate accumulation or skipped velocity sample). Otherwise it adds the
        /// block to sensorInfo.mDatas and takes a reference for it.
        /// </summary>
        private bool doCalibration(SensorDInfoImpl sensorInfo, double dataOffset, float originalValue, DateTime measureTime)
        {
            DataBlockPool.BlockImpl data = this.mDataBlockPool.alloc();
            data.setDataOffset(dataOffset);
            data.setSize(1);


            SENSOR_CAL_FUNCS ncalcFunction = sensorInfo.getCalibFunc().ncalFunction;
            double[] fParams = sensorInfo.getCalibFunc().FunctionParams;
            switch (ncalcFunction)
            {
                // Linear calibration: e.g. a = 0.5, b = 1 and a raw value of 10 give 6.
                case SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_1:
                    {
                        double a = fParams[0];
                        double b = fParams[1];
                        data.setData(0, (double)(originalValue * a + b));
                    }
                    break;
                // Only time mode 3 accumulates several readings into one value; all other modes
                // emit each calibrated reading directly.
                case SENSOR_CAL_FUNCS.CAL_FUNC_QUSB_PHOTOGATE_TIME:
                    {
                        if (this.mRunning)
                        {
                            double a = fParams[0];
                            double b = fParams[1];
                            // 1. 일단 계산해보고
                            double calculatedValue = (double)(a * originalValue + b);

                            // 2. 1개의 Value 를 Display 해야 하는 '시점'에 데이터가 여러 개로 나뉘어서 올 수 있기 때문에
                            //    사용자의 센서 셋팅에 따라 누적할 개수를 정한다.
                            int cachedSlitOpt = sensorInfo.mPhotogateOpt_Time_Mode;
                            int cachedDropOpt = 1;
                            if (3 == cachedSlitOpt)
                            {
                                // In mode 3 the number of readings to sum comes from the user's
                                // slit count setting; a count of 1 or less emits each reading on
                                // its own.
                                cachedDropOpt = (int)sensorInfo.mPhotogateOpt_Time_SlitCount;
                            }

                            // 3. 센서에 사용자가 설정한 값을 세팅한 count 에 도달했는 지 확인하는 작업
                            if (cachedDropOpt <= 1)
                            {
                                data.setData(0, calculatedValue);
                            }
                            else
                            {
                                // The counter and running sum live on sensorInfo so the
                                // accumulation spans calls; e.g. with a count of 3 and readings
                                // 0.1, 0.2, 0.3 the first two return false and the third emits
                                // 0.6.
                                sensorInfo.mQusbPhotogate_SlitCount++;
                                sensorInfo.mQusbPhotogate_TimeSum += calculatedValue;

                                // (사용자가 셋팅한) 패킷의 형태 만족 X -> 유효하지 않으므로 다음 데이터 입력을 대기
                                if (sensorInfo.mQusbPhotogate_SlitCount < cachedDropOpt)
                                {
                                    // The block is released here because it is never added to
                                    // mDatas.
                                    data.decrRef();
                                    return false;
                                }

                                // (사용자가 셋팅한) 패킷의 형태 만족 O -> UI 에 보여줄 데이터가 완성된 것이므로 처리
                                data.setData(0, sensorInfo.mQusbPhotogate_TimeSum);
                                // Reset after emitting so the next group starts from zero.
                                sensorInfo.mQusbPhotogate_TimeSum = (double)0;
                                sensorInfo.mQusbPhotogate_SlitCount = 0;
                            }
                        }
                        else
                        {
                            // When no run is active a zero value at offset zero is emitted rather
                            // than dropping the sample, so snapshot reads still produce one block.
                            data.setData(0, 0.0);
                            data.setDataOffset(0.0);
                        }
                    }
                    break;
                case SENSOR_CAL_FUNCS.CAL_FUNC_QUSB_PHOTOGATE_DROPCOUNT:
                    {
                        // 경과 시간 계산
                        if (this.mRunning)
                        {
                            // 현재까지 누적된 값
                            sensorInfo.mPhotogateDropCount++;

                            // Cumulative volume is drop count times volume per drop, e.g. 5 drops
                            // × 0.05 gives 0.25.
                            double val = sensorInfo.mPhotogateDropCount * sensorInfo.mPhotogateOpt_Drop_Volumn;
                            data.setData(0, val);

                            // 포토게이트가 측정 되고 있을 때만 경과 시간을 계산 한다
                            long diffTime = (measureTime.Ticks - mMeasureStartTime.Ticks) / 10000;
                            // Ticks are 100 ns, so dividing by 10000 gives milliseconds and by
                            // 1000 seconds; e.g. 25,000,000 ticks give 2500 ms, an offset of 2.5
                            // s. This mode uses arrival time instead of interval times index.
                            data.setDataOffset((double)diffTime / 1000.0);
                        }
                        else
                        {
                            data.setData(0, 0.0);
                            data.setDataOffset(0.0);
                        }
                    }
                    break;
                case SENSOR_CAL_FUNCS.CAL_FUNC_QUSB_PHOTOGATE_VELOCITY:
                    {
                        // 경과 시간 계산
                        if (this.mRunning)
                        {
                            // Velocity 모드 0 에서는 데이터를 하나 걸러 하나만 유효한 데이터로 처리한다. (Such as 0, 1, 0, 1, ...등)
                            if (sensorInfo.mPhotogateOpt_Velocity_Mode == 0)
                            {
                                // Toggling on each reading alternates kept and skipped samples;
                                // which comes first depends on the flag's current value on
                                // sensorInfo.
                                sensorInfo.mPhotogateOpt_Velocity_User_IsValidThisData = !sensorInfo.mPhotogateOpt_Velocity_User_IsValidThisData;
                                if (!sensorInfo.mPhotogateOpt_Velocity_User_IsValidThisData)
                                {
                                    data.decrRef();
                                    return false;
                                }
                            }

                            double a = fParams[0];
                            double b = fParams[1];
                            double calculatedTimeInterval_s = a * originalValue + b;
                            // Velocity is distance over calibrated time, e.g. 0.1 / 0.02 = 5; a
                            // calibrated time of zero gives an infinite or NaN double rather than
                            // an exception.
                            data.setData(0, sensorInfo.mPhotogateOpt_Velocity_Distance / calculatedTimeInterval_s);

                            long diffTime = (measureTime.Ticks - mMeasureStartTime.Ticks) / 10000;
                            data.setDataOffset((double)diffTime / 1000.0);
                        }
                        else
                        {
                            data.setData(0, 0.0);
                            data.setDataOffset(0.0);
                        }
                    }
                    break;
                default:
                    // Reached for any calibration type other than the four handled above.
                    throw new NotImplementedException("XML 에 새로운 교정 함수 타입이 추가되면, 여기도 수정해야 합니다!");
            }

            // The block is now held by mDatas, which is why its reference count is raised next.
            sensorInfo.mDatas.Add(data);
            // sensorInfo.mDatas 에서 add 되었다는 의미로 ref count 를 증가시킴
            data.incrRef();

            return true;
        }

        /*************************************************
         * Photogate 객체에서 사용될 뿐, 다른 곳에서는 사용하지 않음
         *************************************************/
        internal bool sensorControl_Photogate(SensorDInfoImpl sensorInfo)
        {
            int sensorUnitIndex = sensorInfo.getUnit(0).SelectedRangeIndex;
            // SelectedRangeIndex is zero-based; adding one picks the 1, 2 or 3 branch below, and
            // any other range leaves the slit packet's data as it was.
            int cachedRangeIndex = sensorUnitIndex + 1;

            // A. Slit Mode Setting
            QUSBMessage setSlitPacket = QUSBMessage.PACKET_SET_SLITMODE;
            if (1 == cachedRangeIndex)
            {
                // Time modes 0 to 3 map to slit values 0, 1, 2 and 0; mode 3 is accumulated in
                // doCalibration instead.
                int mode = sensorInfo.mPhotogateOpt_Time_Mode;
                switch (mode)
                {
                    case 0: //time
                        setSlitPacket.setIntData(0);
                        break;
                    case 1:
                        setSlitPacket.setIntData(1);
                        break;
                    case 2:
                        setSlitPacket.setIntData(2);
                        break;
                    case 3:
                        setSlitPacket.setIntData(0);
                        break;
                }
            }
            else if (2 == cachedRangeIndex)
            {
                setSlitPacket.setIntData(1);
            }
            else if (3 == cachedRangeIndex)
            {
                // Velocity mode 2 maps to slit value 1, modes 1 and 0 to slit value 0.
                int timeInterval_htk100 = sensorInfo.mPhotogateOpt_Velocity_Mode;
                switch (timeInterval_htk100)
                {
                    case 2:
                        setSlitPacket.setIntData(1);
                        break;
                    case 1:
                        setSlitPacket.setIntData(0);
                        break;
                    case 0:
                        setSlitPacket.setIntData(0);
                        break;
                }
            }

            // The slit mode must be acknowledged before the slit count is sent; the first failure
            // returns without sending the second.
            CommandStatus status = this.writeCmdAndWaitAck(setSlitPacket, DEFAULT_TIMEOUT, "setSlitMode");
            if (status != CommandStatus.OK)
            {
                return false;
            }

            // B. SlitCount Setting
            status = this.writeCmdAndWaitAck(QUSBMessage.PACKET_SET_SLITCOUNT, DEFAULT_TIMEOUT, "setSlitCount");
            if (status != CommandStatus.OK)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region 구제화된 커맨드 Method
        /**
         * command 를 전송한다.
         * @param message QUSBMessage 객체
         * @return 성공 : true , 실패 : false
         */
        private bool writeCmd(QUSBMessage message)
        {
            byte[] cmd = message.getByteArray();
            // byteToSend 는 QUSBMessage 의 getHeaderByteDataArray().length + getDataByteDataArray().length
            // 보다 작거나 같을 수 있다.
            // (-1 == error, Zero == 버퍼사이즈 0, Non-Zero == 성공 적으로 보낸 바이트 수).
            int byteCounts = mConnection.writeBytes(cmd);

            // Fails on -1, on zero and on a partial write alike.
            return (cmd.Length == byteCounts);
        }

        /**
         * command 를 전송 후 결과를 가져 옵니다
         * @param message QUSBMessage 객체
         * @return 에러 없이 ack 받을시 CommandStatus.OK
         */
        private CommandStatus writeCmdAndWaitAck(QUSBMessage message, int timeoutMS, string debugMsg)
        {
            // The lock is held for the write and the wait, so only one acked command is in flight
            // at a time; Monitor.Wait releases it so the receive handler can take it, set the flag
            // and pulse.
            lock (mWaitAckSyncObj)
            {
                // The awaited code is registered before writing; a fast reply cannot be missed
                // because its handler needs this lock, which Monitor.Wait below releases.
                mWaitAckSyncObj.resetFlag(message.Cmd, CommandStatus.WAIT);

                // byteToSend 는 QUSBMessage 의 getHeaderByteDataArray().length + getDataByteDataArray().length
                // 보다 작거나 같을 수 있다.
                // (-1 == error, Zero == 버퍼사이즈 0, Non-Zero == 성공 적으로 보낸 바이트 수).

                byte[] cmd = message.getByteArray();
                int byteCounts = mConnection.writeBytes(cmd);
                if (byteCounts == 0) // 버퍼사이즈 0
                {
                    // A zero-byte write returns WAIT, the same value as a timeout; callers here
                    // treat anything but OK as failure.
                    return CommandStatus.WAIT;
                }
                else if (byteCounts < 0) // 에러
                {
                    return CommandStatus.FAIL;
                }

                if (debugMsg != null)
                {
                    Log.d(TAG, debugMsg);
                }

                // Returns false when no pulse arrives within timeoutMS milliseconds.
                bool notified = Monitor.Wait(mWaitAckSyncObj, timeoutMS);

                if (!notified)
                {
                    Log.e(TAG, "timeout occur!!" + message.ToString());
                    return CommandStatus.WAIT;
                }


                // The flag was written by processPacket before it pulsed; a reply that matched but
                // carried an unexpected parameter can leave it at WAIT.
                CommandStatus retValue = mWaitAckSyncObj.getFlag();
                switch (retValue)
                {
                    case CommandStatus.OK:
                        Log.d(TAG, "commandstatus: ok");
                        break;
                    case CommandStatus.FAIL:
                        Log.d(TAG, "commandstatus: fail");
                        break;
                    case CommandStatus.WAIT:
                        Log.d(TAG, "commandstatus: wait");
                        break;
                }

                return retValue;
            }
        }

        /// <summary>
        /// Every received chunk is appended to the parser; complete messages are dispatched in
        /// order, and a trailing partial packet stays buffered for the next call.
        /// </summary>
        private void onConnectionWrapper_DataReceived(byte[] buffer, int byteCounts)
        {
            Log.d("", "==============\nRead Bytes = " + byteCounts + "\n====================");
            if (byteCounts >= 2)
            {
                // Logs the bytes between the first and the last as UTF-8 text, only when there are
                // at least two.
                Log.d(TAG, System.Text.Encoding.UTF8.GetString(buffer, 1, byteCounts - 2));
            }

            this.mQUSBMessageBuffer.pushBytes(buffer, 0, byteCounts);
            QUSBMessage[] messages = this.mQUSBMessageBuffer.createFromRecvBuffer();
            foreach (QUSBMessage msg in messages)
            {
                this.processPacket(msg);
            }
        }

        /**
         * 구체화된 SensorDInfo 에 대한 데이터 저장. byte[] 값으로 들어오는 처리를 한다. <br>
         * @param msg 패킷 메세지
         */
        private bool processPacket(QUSBMessage msg)
        {
            // Reply handlers change the flag only when the reply code equals the code the waiter
            // registered, so a stray reply does not complete another command; the measurement
            // handler below is the exception.
            switch (msg.Cmd)
            {
                case 1003:  // 센서 ID 응답
                    {
                        lock (mWaitAckSyncObj)
                        {
                            if (mWaitAckSyncObj.getCmd() == msg.Cmd)
                            {
                                // Parameter 2 means success here; the flag is set before the ID is
                                // read, so an InvalidCastException still reports OK but leaves mId
                                // unchanged.
                                if (2 == msg.Param)
                                {
                                    mWaitAckSyncObj.mFlag = CommandStatus.OK;
                                    try
                                    {
                                        Pair<bool, SENSOR_ID_CODE> idCode = msg.getSensorIdCode();
                                        if (!idCode.first)
                                        {
                                            // When the reported ID is flagged as not set, the
                                            // resolved ID is written back to the sensor without
                                            // waiting for an acknowledgement.
                                            QUSBMessage setIdPacket = QUSBMessage.PACKET_SET_ID;
                                            setIdPacket.setData(EnumUtil.SENSOR_ID_CODE_toQUSBSensorId(idCode.second));
                                            this.writeCmd(setIdPacket);
                                        }
                                        this.mId = idCode.second;
                                    }
                                    catch (InvalidCastException e)
                                    {
                                        Log.e(TAG, e.ToString());
                                    }
                                }
                                else
                                {
                                    mWaitAckSyncObj.mFlag = CommandStatus.FAIL;
                                }
                                // Pulses after both the flag and mId are set, so the woken waiter
                                // sees both.
                                Monitor.PulseAll(mWaitAckSyncObj);
                            }
                        }
                    }
                    break;

                case 1004:
                    {
                        lock (mWaitAckSyncObj)
                        {
                            if (mWaitAckSyncObj.getCmd() == msg.Cmd)
                            {
                                // For this reply parameter 1 means success, the opposite of the
                                // reply handled further down where 0 means success.
                                if (0x01 == msg.Param)
                                {
                                    mWaitAckSyncObj.mFlag = CommandStatus.OK;
                                }
                                else
                                {
                                    mWaitAckSyncObj.mFlag = CommandStatus.FAIL;
                                }
                                Monitor.PulseAll(mWaitAckSyncObj);
                            }
                        }
                    }
                    break;

                case 1008:
                    {
                        lock (mWaitAckSyncObj)
                        {
                            if (mWaitAckSyncObj.getCmd() == msg.Cmd)
                            {
                                // Only parameter 19 sets OK; any other value still wakes the
                                // waiter with the flag left at WAIT, which callers treat as
                                // failure.
                                if (19 == msg.Param)
                                {
                                    mWaitAckSyncObj.mFlag = CommandStatus.OK;
                                }
                                Monitor.PulseAll(mWaitAckSyncObj);
                            }
                        }
                    }
                    break;

                // These three codes count as success whatever their parameter.
                case 2002:
                case 2004:
                case 2005:
                    {
                        lock (mWaitAckSyncObj)
                        {
                            if (mWaitAckSyncObj.getCmd() == msg.Cmd)
                            {
                                mWaitAckSyncObj.mFlag = CommandStatus.OK;
                                Monitor.PulseAll(mWaitAckSyncObj);
                            }
                        }
                    }
                    break;

                case 2000:  // OK, Fail 구분해줌
                    {
                        lock (mWaitAckSyncObj)
                        {
                            if (mWaitAckSyncObj.getCmd() == msg.Cmd)
                            {
                                // Here a parameter of 0 is success and anything else is failure.
                                if (msg.Param == 0x00)
                                {
                                    mWaitAckSyncObj.mFlag = CommandStatus.OK;
                                }
                                else
                                {
                                    mWaitAckSyncObj.mFlag = CommandStatus.FAIL;
                                }
                                Monitor.PulseAll(mWaitAckSyncObj);
                            }
                        }
                    }
                    break;

                case 3000:  // 측정값 패킷
                    {
                        lock (mWaitAckSyncObj)
                        {
                            if (msg.Param == 0x00)
                            {
                                // If looking up the data type throws, '\0' matches no case, so the
                                // previous value is kept and still buffered during a run.
                                char msgDataType = '\0';
                                try
                                {
                                    msgDataType = msg.getDataType();
                                }
                                catch (InvalidOperationException e)
                                {
                                Log.e(TAG, "data type not found - fatal error!!");
                                Log.e(TAG, e.ToString());
                                }
                            
                                switch (msgDataType)
                                {
                                    case 'D':  //DATA_INT :
                                                int k = msg.getInt();
                                                this.mLastSnapshotData = (float)k;
                                                break;
                                    case 'F'://DATA_FLOAT:
                                                float f = msg.getFloat();
                                                this.mLastSnapshotData = f;
                                                break;
                                    case 'B'://DATA_BINARY:
                                                    // The 24-bit unsigned binary value is stored as a
                                                    // float.
                                                    this.mLastSnapshotData = (float)msg.getBinaryUint24();
                                                    Log.d(TAG, string.Format("Hex : 0x{0}, Bin : {1}", ByteUtil.toHexString(msg.getBinary()), ByteUtil.toBinaryString(msg.getBinary(), ", ") ));
                                                    break;
                                    // These types leave mLastSnapshotData unchanged.
                                    case 'C'://DATA_CHAR:
                                                break;
                                    case 'E'://DATA_TIME_VALUE:
                                                break;
                                    case 'S'://DATA_STRING:
                                                break;
                                }
                                // Samples are buffered only during a run; the arrival time stored
                                // here is what the drop count and velocity modes use for their
                                // offsets.
                                if (this.mRunning)
                                {
                                    this.mMeasuredTimeBuffer.push_back(DateTime.Now);
                                    this.mMeasuredDataBuffer.push_back(this.mLastSnapshotData);
                                }
                            }

                            // Unlike the other handlers this sets OK and pulses without comparing
                            // command codes, so any pending acked command is woken with OK when a
                            // measurement packet arrives.
                            mWaitAckSyncObj.mFlag = CommandStatus.OK;
                            Monitor.PulseAll(mWaitAckSyncObj);
                        }
                    }
                    break;

                case 2001:  // Cmd 대상 : "PACKET_MEASURE_START_ACK"
                    lock (mWaitAckSyncObj)
                    {
                        if (mWaitAckSyncObj.getCmd() == msg.Cmd)
                        {
                            // Parameter 1 means success for this reply.
                            if (0x01 == msg.Param)
                            {
                                mWaitAckSyncObj.mFlag = CommandStatus.OK;
                            }
                            else
                            {
                                mWaitAckSyncObj.mFlag = CommandStatus.FAIL;
                            }
                            Monitor.PulseAll(mWaitAckSyncObj);
                        }
                    }
                    break;

                case 2003:
                    break;

                default:
                    break;
            }
            // The result is true for every message, including the ignored codes.
            return true;
        }
        #endregion

        #region QUSBMessage 조립 Method
        public String getConnectionLocationInfo()
        {
            return mConnection.getConnectionName();
        }

        internal bool setDigitalMode()
        {
            // The two settings are sent in order; the read-type command is sent only after the
            // mode command is acknowledged.
            CommandStatus status = this.writeCmdAndWaitAck(QUSBMessage.PACKET_SET_DIGITAL_MODE, DEFAULT_TIMEOUT, "setDigitalMode");
            if (status != CommandStatus.OK)
            {
                return false;
            }

            status = this.writeCmdAndWaitAck(QUSBMessage.PACKET_SET_READ_TYPE_REAL, DEFAULT_TIMEOUT, "setReadAsReal");
            if (status != CommandStatus.OK)
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
