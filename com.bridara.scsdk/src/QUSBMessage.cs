using System;
using System.Text;


using System.Globalization;
using System.Threading;

using com.bridara.common;

using System.Runtime.CompilerServices;


namespace com.bridara.scsdk
{
#pragma warning disable 1591
    // QUSBMessage는 내부적으로 Checksum 을 계산하는 부분을 가지고 있다.
    // 사용자가 이를 계산하는 것은 별도로 의미가 없으며, 
    // 외부에서참조하도록 약속된 값이 달라지지 않도록 상수 ERRNO_* 로 정의한다.
    public class QUSBMessage
    {
        /// <summary>
        /// A frame is STX, then four ASCII digits each for command, parameter and data length, then
        /// the data, three ASCII checksum digits and ETX. Its size is always 17 plus the data
        /// length. Data starts at offset 13 and the checksum at size minus 4.
        /// </summary>
        private const string TAG = "QUSBMessage";

        // 전문 문자열에 들어가는 static 문자열
        public const byte STX = 0x02;
        public const byte ETX = 0x03;
        public const byte CHAR_0 = 0x30;

        // QUSBMessage String 은 앞 뒤 Dummmy 부분이 붙어있는 길이로 계산된다.
        // 순수 data 만의 byte length 를 계산하기 위해서는 반드시 17 부터 시작해야 한다.
        public const int MIN_FRAME_SIZE = 2 // STX 와 ETX 가 각각 포함된 사이즈
                                        + 4 // commandCode 가 포함된 사이즈
                                        + 4 // parameter 가 포함된 사이즈
                                        + 4 // data Length 가 포함된 사이즈
                                        + 3; // check sum 이 포함된 사이즈
        private const int MAX_DATA_LENGTH = 40;
        /// <summary>
        /// 17 + 40 gives 57 bytes.
        /// </summary>
        public const int MAX_FRAME_SIZE = MIN_FRAME_SIZE + MAX_DATA_LENGTH;

        public const int ERRNO_SUCCESS = 0;

        public const int ERRNO_PARSE_PACKETSIZE_TOO_SMALL = -1;     // 라인에서 조회될 메시지 크기가 17미만 일경우 (Too Small)
        public const int ERRNO_PARSE_PACKETSIZE_INVALID = -2;   // 라인에 수신된 메시지 길이가 "바이너리/문자열"데이타 길이 3번째 4바이트에 기술된 데이타 길이와

        // 일치하지 않는 경우
        public const int ERRNO_PARSE_PACKETSIZE_TOO_HUGE = -3;// 라인에서 수신된 메시지 크기가 40을 초과할 경우,

        public const int ERRNO_PARSE_START_CODE_NOT_EXIST = -4;  // 라인에 수신된 메시지가 17byte 이상이지만, STX가 없는 경우

        public const int ERRNO_PARSE_INVALID_STARTCODE = -5; // 라인에 수신된 메시지가 17byte이상이며, STX는 있지만 마지막 ETX가 없는 경우

        public const int ERRNO_PARSE_INVALID_ENDCODE = -6;

        public const int ERRNO_PARSE_INVALID_CHECKSUM = -7;

        public const int ERRNO_PARSE_PARTIAL_PACKET = -8;

        public const int ERRNO_PARSE_INVALID_DATA_SIZE = -9;
        public const int ERRNO_PARSE_ERROR = -10;

        /// <summary>
        /// Splits IDs such as QUSB_TEMP-1001-V003 at each dash.
        /// </summary>
        private static char[] SENSOR_ID_DELIMITOR = { '-' };

        // ******************************************
        //       H S S   M e s s a g e   T y p e
        // ******************************************
        // QUSBSensor Only
        // QUSB_INI 커맨드는 반드시 한번은 보내줘어야 함. 디지털 모드에서는 앞에서 구한 ID만을 리턴
        public const int REQUEST_QUSB_INIT_COMMAND = 7777;

        // Connection Check
        public const int REQUEST_CHECK_CONNECTION_COMMAND = 1000;
        public const int REQUEST_CHECK_CONNECTION_PARAM = 0;

        // ID Setting
        public const int REQUEST_ID_COMMAND = 1003;
        public const int REQUEST_ID_SET_PARAM = 1;
        public const int REQUEST_ID_READ_PARAM = 2;

        // Read Mode Setting
        public const int REQUEST_READ_TYPE_COMMAND = 1004;
        public const int REQUEST_READ_TYPE_REAL_PARAM = 1;
        public const int REQUEST_READ_TYPE_CHECK_PARAM = 2;

        // Base Unit Setting
        public const int REQUEST_BASE_UNIT_COMMAND = 1006;
        public const int REQUEST_BASE_UNIT_WRITE_PARAM = 1;
        public const int REQUEST_BASE_UNIT_READ_PARAM = 2;

        // Range Setting
        public const int REQUEST_RANGE_SET_COMMAND = 1008;
        public const int REQUEST_RANGE_SET_PARAM = 19;

        // Measuring Start/Stop
        public const int REQUEST_MEASURE_COMMAND = 2000;
        public const int REQEUST_MEASURE_START_PARAM = 1;
        public const int REQEUST_MEASURE_STOP_PARAM = 0;


        public const int REQUEST_MEASURE_MODE_COMMAND = 2001;
        public const int REQUEST_MEASURE_MODE_PARAM_DIGITAL = 1;

        public const int REQUEST_SAMPLING_RATE_COMMAND = 2002;
        public const int REQUEST_SAMPLING_RATE_SET_PARAM = 1;
        public const int REQUEST_SAMPLING_RATE_GET_PARAM = 2;

        // Set Slit Mode ( Photogate Only )
        public const int REQUEST_SLITMODE_COMMAND = 2004;
        public const int REQUEST_SLITMODE_SET_PARAM = 0;
        // Set Slit Count ( Photogate Only )
        public const int REQUEST_SLITCOUNT_COMMAND = 2005;
        public const int REQUEST_SLITCOUNT_SET_PARAM = 0;

        // Request One Shot Snap Shot Data
        public const int REQUEST_ONESHOT_COMMAND = 3000;
        public const int REQUEST_ONESHOT_PARAM = 2;

        //#####################################################################
        //                     R E S P O N S E     M E S S A G E
        //#####################################################################
        // Connection Check
        public const int RESPONSE_CHECK_CONNECTION_COMMAND = 1000;
        public const int RESPONSE_CHECK_CONNECTION_PARAM = 0;

        // ID Setting
        public const int RESPONSE_ID_COMMAND = 1003;
        public const int RESPONSE_ID_READ_PARAM = 2;

        // Read Mode Setting
        public const int RESPONSE_READ_TYPE_COMMAND = 1004;
        public const int RESPONSE_READ_TYPE_DIGITAL_PARAM = 1;

        // Base Unit Setting
        // ADC 값(8bit) Only에 대한 응답은 Base Unit 설정 Response 메시지에 대해서만 응답을 보내는 것으로 함(접수번호 286##)
        public const int RESPONSE_BASE_UNIT_COMMAND = 1006;
        public const int RESPONSE_BASE_UNIT_WRITE_PARAM = 1;
        public const int RESPONSE_BASE_UNIT_READ_PARAM = 2;

        // Range Setting
        public const int RESPONSE_RANGE_SET_COMMAND = 1008;
        public const int RESPONSE_RANGE_SET_PARAM = 19;

        // Measuring Start / Stop
        public const int RESPONSE_MEASURE_COMMAND = 2000;
        public const int RESPONSE_MEASURE_START_PARAM = 1;
        public const int RESPONSE_MEASURE_STOP_PARAM = 0;

        // Set Sampling Rate
        public const int RESPONSE_SAMPLING_RATE_COMMAND = 2002;
        public const int RESPONSE_SAMPLING_RATE_SET_PARAM = 1;
        public const int RESPONSE_SAMPLING_RATE_GET_PARAM = 2;

        // Set Slit Mode ( Photogate Only )
        public const int RESPONSE_SLITMODE_COMMAND = 2004;

        // Set Slit Count ( Photogate Only )
        public const int RESPONSE_SLITCOUNT_COMMAND = 2005;

        // Request One Shot Snap Shot Data
        // 측정이 시작되지 않은 상태에서 스냅샷 요청을 받았을 경우,
        // 최대 대기 시간 내에 측정 데이터가 들어오지 않는 경우에 응답을 보냄
        // 스냅샷 요청이 처리된 경우, 응답은 3001 Response가 아님. 스냅샷 데이터 Response를 보냄
        public const int RESPONSE_ONESHOT_COMMAND = 3000;

        // Sampling Data
        public const int RESPONSE_SAMPLING_DATA_PARAM = 0;

        //#####################################################################
        //                        E N D
        //#####################################################################
        public readonly int Cmd;    // commandCode;
        public readonly int Param;      // dataParam;
        private string mData;
        private byte[] mBinData;
        private byte[] mBuffer; // QUSBMessage.toString() 에 사용되는 바이너리 전문
        // List가 필요없다. 50자를 넘으면, 바이너리 값을 문자열로 변화하여 보낸다.
        // binary value를 보낼 경우에도, 50자를 넘지 않도록 해야 한다.
        // 하나의 thin protocol 은 한번에 보내도록 코딩되어 있다. fragment based protocol은 아직 없다.

        public static QUSBMessage PACKET_PASSWORD = new QUSBMessage(7777, 0, 9112);
        public static QUSBMessage PACKET_CONN_TEST = new QUSBMessage(1000, 0);
        public static QUSBMessage PACKET_MEASURE_START = new QUSBMessage(2000, 1);
        public static QUSBMessage PACKET_MEASURE_STOP = new QUSBMessage(2000, 0);
        public static QUSBMessage PACKET_READ_ID = new QUSBMessage(1003, 2);
        public static QUSBMessage PACKET_SET_ID = new QUSBMessage(1003, 1);
        public static QUSBMessage PACKET_READ_SNAPSHOT = new QUSBMessage(3000, 2);
        public static QUSBMessage PACKET_SET_SAMPLING = new QUSBMessage(2002, 1);
        public static QUSBMessage PACKET_SET_RANGE = new QUSBMessage(1008, 19);
        public static QUSBMessage PACKET_SET_DIGITAL_MODE = new QUSBMessage(2001, 1);
        public static QUSBMessage PACKET_SET_READ_TYPE_REAL = new QUSBMessage(1004, 1);
        public static QUSBMessage PACKET_READ_TYPE_CHECK = new QUSBMessage(1004, 2);
        public static QUSBMessage PACKET_SET_SLITMODE = new QUSBMessage(2004, 0);
        public static QUSBMessage PACKET_SET_SLITCOUNT = new QUSBMessage(2005, 0, 1);

        /// <summary>
        /// Formatting and parsing always use en-US, so floats carry '.' as the decimal point
        /// whatever the machine culture.
        /// </summary>
        private static IFormatProvider CULTURE_US = CultureInfo.CreateSpecificCulture("en-US");


        public QUSBMessage(int cmd, int param)
        {
            this.Cmd = cmd;
            this.Param = param;
        }

        public QUSBMessage(int cmd, int param, Object data)
        {
            this.Cmd = cmd;
            this.Param = param;

            setData(data);
        }


        public void setData(Object data)
        {
            // A null argument leaves the message without data, which gives a 17-byte frame.
            if (data != null)
            {
                if (data is int)
                {
                    setIntData((int)data);
                }
                else if (data is float)
                {
                    setFloatData((float)data);
                }
                else if (data is string)
                {
                    setStringData((string)data);
                }
                else if (data is double)
                {
                    try
                    {
                        setFloatData((float)((double)data));
                    }
                    catch (FormatException e)
                    {
                        Log.e(TAG, "data의 형식이 잘못 되었습니다." + e.ToString());
                    }
                    catch (OverflowException e)
                    {
                        if ((double)data < Single.MinValue)
                        {
                            setFloatData(Single.MinValue);
                        }
                        else if (Single.MaxValue < (double)data)
                        {
                            setFloatData(Single.MaxValue);
                        }

                        Log.e(TAG, "setData overflow occur!!" + e.ToString());
                    }
                }
                else
                {
                    // Other types, such as long or short, are rejected rather than converted.
                    throw new ArgumentException("data 는 반드시 int, float, string 타입 중의 하나이어야 합니다.!");
                }
            }
        }

        public void setIntData(int data)
        {
            // Only the last four digits are kept: 12345 becomes "D2345" and 7 becomes "D0007".
            // Each setter clears mBuffer so the next getByteArray rebuilds the frame.
            mData = String.Format("D{0:0000}", (data % 10000));
            mBuffer = null;
        }

        public void setFloatData(float data)
        {
            // At most one decimal is kept, rounded: 2.46 becomes "F2.5" and 3.0 becomes "F3".
            mData = String.Format(CULTURE_US, "F{0:0.#}", data);
            mBuffer = null;
        }

        public void setStringData(string data)
        {
            // The string is cut to 13 characters, so with the 'S' prefix the data field is at most
            // 14 bytes. A null string throws.
            data = ((13 < data.Length)
                ? data.Substring(0, 13) : data);

            mData = String.Format("S{0}", data);
            mBuffer = null;
        }

        public string getString()
        {
            // Each typed getter accepts only data whose type letter matches and returns the value
            // without that letter.
            if ((null == mData) || (mData.Length < 1) || ('S' != mData[0]))
            {
                throw new InvalidOperationException();
            }
            return mData.Substring(1);
        }

        public int getInt()
        {
            if ((null == mData) || (mData.Length < 1) || ('D' != mData[0]))
            {
                throw new InvalidOperationException();
            }

            return int.Parse(mData.Substring(1), CULTURE_US);
        }

        public float getFloat()
        {
            if ((null == mData) || (mData.Length < 1) || ('F' != mData[0]))
            {
                throw new InvalidOperationException();
            }

            return float.Parse(mData.Substring(1), CULTURE_US);
        }

        public byte[] getBinary()
        {
            // Binary data exists only on parsed 'B' messages; no setter fills it.
            if (null == mBinData)
            {
                throw new InvalidOperationException();
            }

            return mBinData;
        }

        public uint getBinaryUint24()
        {
            if (null == mBinData)
            {
                throw new InvalidOperationException();
            }

            return ByteUtil.castByteArray_To_Uint24(mBinData, 0, false);
        }

        // D는 int 형 정수, F는 float 형 실수, S는 String, B는 binary, E는 에러
        public char getDataType()
        {
            // Text data is checked before binary; a parsed message holds only one of the two.
            if (mData != null)
            {
                Log.e("devuser quick usb mData", mData);

                char dataType = mData[0];
                switch (dataType)
                {
                    case 'D':
                    case 'F':
                    case 'S':
                        return dataType;
                    default:
                        throw new InvalidOperationException();
                }
            }
            else if (mBinData != null)
            {
                return 'B';
            }
            else throw new InvalidOperationException();
        }


        // toString 했을 때의 바이너리 data를 반환한다.

        // QUSBMessage String 을 byte[] 로 구성한다. 
        // 내부적으로 메시지 생성에 필요한 character[] 배열을 생성하였고,
        // 제어 문자열(STX/ETX) 처리도 해주었다.
        // 결과값 byte 배열의 length 는 전문 string 과 같다.
        public byte[] getByteArray()
        {
            // The frame is built once and cached until a setter clears it. Parsed messages reuse
            // the bytes received.
            if (null == mBuffer)
            {
                int length = MIN_FRAME_SIZE;
                int dataLength = 0;
                byte[] data = null;

                if (mData != null)
                {
                    dataLength = mData.Length;
                    data = System.Text.Encoding.ASCII.GetBytes(mData);
                }
                else if (mBinData != null)
                {
                    dataLength = mBinData.Length;
                    data = mBinData;
                }

                // For example, PACKET_CONN_TEST has no data, so its frame is 17 bytes with the
                // length field "0000".
                byte[] message = new byte[length + dataLength];

                message[0] = STX; // Start of Text
                string cmdStr = String.Format("{0:0000}", Cmd);
                for (int i = 0; i < cmdStr.Length; ++i)
                {
                    message[1 + i] = (byte)cmdStr[i];
                }

                string paramStr = String.Format("{0:0000}", Param);
                for (int i = 0; i < paramStr.Length; ++i)
                {
                    message[5 + i] = (byte)paramStr[i];
                }

                string dataLenStr = String.Format("{0:0000}", dataLength); // DataLength
                for (int i = 0; i < dataLenStr.Length; ++i)
                {
                    message[9 + i] = (byte)dataLenStr[i];
                }

                if (data != null)
                {
                    Array.Copy(data, 0, message, 13, dataLength);
                }

                // The checksum covers command, parameter, length and data, excluding STX, summed
                // modulo 256. For PACKET_CONN_TEST the digits "100000000000" add up to 577, which
                // gives 65 and the field "065".
                byte cs = calcCheckSum(message, 1, 13 + dataLength);
                // A byte is 0 to 255, so three digits always fill the field exactly.
                string csStr = String.Format("{0:000}", cs);

                for (int i = 0; i < csStr.Length; ++i)
                {
                    message[13 + dataLength + i] = (byte)csStr[i];
                }

                // ETX always lands on the last byte, right after the three checksum digits.
                message[length + dataLength - 1] = ETX; // End of Text
                mBuffer = message;

                return message;
            }
            else
            {
                return mBuffer;
            }
        }

        // 전체 전문의 문자열 길이를 리턴한다. 바이트 단위 전문 길이를 계산할 때 유용하다.
        public int length()
        {
            // The frame is built first if needed, so the length is that of the bytes actually
            // sent.
            if (null == mBuffer)
            {
                getByteArray();
            }

            return mBuffer.Length;
        }

        public override string ToString()
        {
            if (mData != null)
            {
                return String.Format("Cmd : {0}, Param : {1}, Data : {2}", Cmd, Param, mData);
            }
            else if (mBinData != null)
            {
                return String.Format("Cmd : {0}, Param : {1}, BinData : {2}", Cmd, Param, ByteUtil.toHexString(mBinData, 0, mBinData.Length));
            }

            return String.Format("Cmd : {0}, Param : {1}", Cmd, Param);
        }

        // java의 Thread otherDevice는 c#에서 배제시킨다.
        public static int parseMessage(ByteBuffer buffer, out QUSBMessage message) // static generic(template) 불가
        {
            message = null;
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            int cmdCode;
            try
            {
                // Command digits sit at offsets 1 to 4. A non-digit byte ends parsing with
                // ERRNO_PARSE_ERROR, and message stays null.
                cmdCode = int.Parse(System.Text.Encoding.ASCII.GetString(
                    buffer.array(), 1, 4), QUSBMessage.CULTURE_US);
            }
            catch (Exception e)
            {
                Log.e(TAG, "잘못된 char 가 포함되어 있는 packet 이다.\n" + e.ToString());
                return ERRNO_PARSE_ERROR;
            }

            switch (cmdCode)
            {
                // Frames with command 2002 are accepted without comparing checksums.
                case REQUEST_SAMPLING_RATE_COMMAND: // compatibility 체크 규칙이 달라 체크 하지 않는다.
                    break;
                default:
                    // Check CheckSum
                    if (getCheckSum(buffer) != calcCheckSum(buffer.array(), 1,
                        buffer.capacity() - 4))
                    {
                        return ERRNO_PARSE_INVALID_CHECKSUM;
                    }
                    break;
            }


            int param;
            int dataLength;

            string data = null;
            byte[] binData = null;

            try
            {
                param = int.Parse(System.Text.Encoding.ASCII.GetString(
                    buffer.array(), 5, 4), QUSBMessage.CULTURE_US);
                dataLength = int.Parse(System.Text.Encoding.ASCII.GetString(
                    buffer.array(), 9, 4), QUSBMessage.CULTURE_US);

                // The declared length must equal the bytes between header and checksum; for a
                // 22-byte buffer it must be 5.
                if ((buffer.capacity() - MIN_FRAME_SIZE) != dataLength)
                {
                    return ERRNO_PARSE_INVALID_DATA_SIZE;
                }

                if (0 < dataLength)
                {
                    // The type letter counts toward the data length. For 'B', the binary part is
                    // the remaining dataLength minus 1 bytes, starting at offset 14.
                    char dataType = (char)buffer.getAt(13);
                    switch (dataType)
                    {
                        case 'D':
                        case 'F':
                        case 'S':
                            // Text data keeps its type letter so the typed getters can check it.
                            data = System.Text.Encoding.ASCII.GetString(
                                buffer.array(), 13, dataLength);
                            break;
                        case 'B':
                            binData = new byte[dataLength - 1];
                            buffer.getAt(14, binData, 0, binData.Length);
                            break;
                        default:
                            throw new ArgumentException("데이터 타입은 S, F, D, B 중에 하나여야 하는데???");
                    }
                }
            }
            catch (Exception e)
            {
                Log.e(TAG, "체크썸을 확인하지 않아야 하는 커맨드들 중에서 Error 가 나는 경우일 것이다.\n" + e.ToString());
                return ERRNO_PARSE_ERROR;
            }


            // HSSSensor의 QUSB Message는 IMSDevice 구분하기 위해 QUSB_INIT를 요청했을 때에만 의미있음            

            message = new QUSBMessage(cmdCode, param);
            message.mData = data;
            message.mBinData = binData;
            // The received bytes become the cached frame, so getByteArray returns them unchanged.
            message.mBuffer = buffer.array();
            return ERRNO_SUCCESS;
        }

        private static byte calcCheckSum(byte[] buffer, int startIndex, int endIndex)
        {
            byte res = 0;
            // endIndex is exclusive, and the byte sum wraps modulo 256 to match a checksum field
            // of 0 to 255.
            for (int i = startIndex; i < endIndex; ++i)
            {
                res += buffer[i];
            }
            return res; // java sdk의 callchecksum과 달리 int형일 필요가 없다
        }

        private static byte getCheckSum(ByteBuffer buffer)
        {
            byte res = 0;
            for (int i = 0; i < 3; ++i)
            {
                // Reads the three ASCII digits just before ETX; "065" gives 65.
                res = (byte)((res * 10) + (buffer.getAt(buffer.capacity() - 4 + i) - CHAR_0));
            }

            return res;
        }

        public Pair<bool, SENSOR_ID_CODE> getSensorIdCode()
        {
            // Only responses to a sensor ID read are decoded; anything else reports false with
            // SC_UNKNOWN.
            if ((Cmd != REQUEST_ID_COMMAND) || (Param != REQUEST_ID_READ_PARAM))
            {
                // 이 커맨드가 QUSBMessage로 들어올리가 없겠지
                return new Pair<bool, SENSOR_ID_CODE>(false, SENSOR_ID_CODE.SC_UNKNOWN);
            }

            SENSOR_ID_CODE scodeId = SENSOR_ID_CODE.SC_UNKNOWN;
            // getString sits outside the try below, so it throws if the data is not a string.
            string[] sensorId = getString().Split(
                SENSOR_ID_DELIMITOR);
            try
            {
                // mData includes the 'S', so "S123" takes the short form: 123 plus 80000 gives
                // 80123. In the long form, QUSB_TEMP-1001-V003 yields "1001", and 1001 % 1000 = 1
                // gives 80001.
                if (mData.Length <= 4)
                {
                    // 이거슨 SMBL Sensor ID
                    scodeId = (SENSOR_ID_CODE)(int.Parse(getString(), CULTURE_US) + 80000);
                }
                else
                {
                    // QUSB_TEMP-1001-V003
                    scodeId = (SENSOR_ID_CODE)((int.Parse(sensorId[1], CULTURE_US) % 1000) + 80000);
                }
            }
            catch (Exception e)
            {
                // On a parse failure the code stays SC_UNKNOWN, and the flag still follows the
                // prefix test below.
                Log.e(TAG, "getSensorIdCode - parsing error");
                Log.e(TAG, e.ToString());
            }


            // 1001-V001
            if (sensorId[0].StartsWith("QUSB"))
            { // 이거슨 QUSB
                return new Pair<bool, SENSOR_ID_CODE>(true, scodeId);
            }

            // 이거슨 SMBL Sensor ID
            return new Pair<bool, SENSOR_ID_CODE>(false, scodeId);
        }

        // 가끔 int형이 호출할 곳이 없는 경우 등에 사용하기 위하여 SENSOR_ID_CODE를 int 값으로 뱉어낼 때가 있다
        public object getValuableData()
        {
            object returnData = null;
            try
            {
                switch (Cmd)
                {
                    case REQUEST_ID_COMMAND:
                        if (Param == REQUEST_ID_READ_PARAM)
                        {
                            // Dash-separated IDs use the second part; otherwise the last four
                            // characters: "S1001" gives 1001 % 1000 = 1, so
                            // 80001. A failed parse is logged and null is returned, as it is for
                            // other commands.
                            string[] idParts = mData.Split(SENSOR_ID_DELIMITOR);
                            returnData = (SENSOR_ID_CODE)((int.Parse(
                                (1 < idParts.Length) ? idParts[1] : mData.Substring(mData.Length - 4), CULTURE_US) % 1000) + 80000);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                Log.e(TAG, e.ToString());
            }


            return returnData;
        }

        public static int verify(ByteBuffer buffer, out QUSBMessage message)
        {
            message = null;

            int bufferLength = buffer.capacity();
            // Check buffer length
            if (bufferLength < MIN_FRAME_SIZE)
            {
                return ERRNO_PARSE_PACKETSIZE_TOO_SMALL;
            }

            // Check Begin Of Text
            if (STX != buffer.getAt(0))
            {
                return ERRNO_PARSE_INVALID_STARTCODE;
            }

            // Check End Of Text
            if (ETX != buffer.getAt(bufferLength - 1))
            {
                return ERRNO_PARSE_INVALID_ENDCODE;
            }


            // Only frames with a valid size and both delimiters reach parseMessage.
            return parseMessage(buffer, out message);
        }

        // byte[] 로 받아서 verify 하는 함수는 불필요하다. ByteBuffer 에 집어 넣는 과정에서
        // verify 가 이미 수행되기 때문이다.
    }
#pragma warning restore 1591
}
