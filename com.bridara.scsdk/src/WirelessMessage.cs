/*
 * Builds and parses the fixed-size packets exchanged with a wireless sensor. A message is a
 * command byte plus typed parameters; the constructor checks those parameters against the command.
 * getByteArray lays them out in a 12-byte body ending in an additive checksum, Base64-encodes the
 * body to 16 bytes and wraps it in two-byte start and end markers. On the receiving side, the
 * nested WirelessMessageRecvParser accumulates stream bytes in a circular buffer, locates complete
 * 20-byte frames by their end marker, decodes them and turns each valid body into a message
 * through parseMessage, discarding malformed frames.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.bridara.common;

namespace com.bridara.scsdk
{
    /// <summary>
    /// 무선센서와의 메세지
    /// </summary>
    public class WirelessMessage {
        #region STATICS
        public const string TAG = "WirelessMesasge";
        /// <summary>
        /// Start and end markers of each frame; both byte values lie outside the Base64 alphabet,
        /// so they cannot occur inside an encoded body.
        /// </summary>
        public static readonly byte[] STX = { 0x7B, 0x7B };
        public static readonly byte[] ETX = { 0x7D, 0x7D };
        /// <summary>
        /// 12 raw bytes: byte 0 is the command, bytes 1..10 the payload, byte 11 the checksum; 12
        /// is a multiple of 3, so Base64 yields exactly 16 characters with no padding, and the
        /// framed packet is 2 + 16 + 2 = 20 bytes.
        /// </summary>
        private const int BODY_SIZE = 12;
        private const int ENCODED_BODY_SIZE = 16;
        private const int PACKET_SIZE = (2 + ENCODED_BODY_SIZE + 2);
        #endregion

        #region ENUM
        /// <summary>
        /// Requests use uppercase letters and the matching acks use the lowercase letter, so a
        /// command and its reply share one letter.
        /// </summary>
        public enum Command : byte {
            UNKNOWN = 0x00,
            REQ_NAME = (byte)'N',
            ACK_NAME = (byte)'n',

            REQ_SNAPSHOT = (byte)'S',
            ACK_SNAPSHOT = (byte)'s',

            // 기능 완성되기 전까지 상수변경 류의 작업 금지!!!
            ACK_MULTI_SNAPSHOT = (byte)'t',
            ACK_MULTI_SNAPSHOT_FULL_UNIT = (byte)'u',

            REQ_MEASURE = (byte)'M',
            /// <summary>
            /// An alias with the same byte value as REQ_MEASURE, so both names parse and serialise
            /// identically.
            /// </summary>
            REQ_START_MEASURE = REQ_MEASURE,
            ACK_MEASURE = (byte)'m',

            REQ_WRITE_REG = (byte)'W',
            ACK_WRITE_REG = (byte)'w',

            REQ_READ_REG = (byte)'R',
            ACK_READ_REG = (byte)'r',

            REQ_USER_CALIBRATION = (byte)'C',
            ACK_USER_CALIBRATION = (byte)'c',

            REQ_RESET_USER_CALIBRATION = (byte)'X',
            ACK_RESET_USER_CALIBRATION = (byte)'x',

            REQ_READ_FIRMWARE_VERSION = (byte)'V',
            ACK_READ_FIRMWARE_VERSION = (byte)'v',

            REQ_USER_SENSOR_SETUP = (byte)'P',
            ACK_USER_SENSOR_SETUP = (byte)'p'
        };


        /// <summary>
        /// Casting an undefined byte straight to the enum would succeed silently, so IsDefined
        /// gates the cast; any byte that is not a listed letter becomes UNKNOWN, which parseMessage
        /// then rejects.
        /// </summary>
        private static Command getCommandValueOf(byte value)
        {
            if (Enum.IsDefined(typeof(Command), value))
            {
                return (Command)value;
            }
            else
            {
                return Command.UNKNOWN;
            }
        }
        #endregion ENUM

        #region ATTRIBUTES
        private const Int16 MEASURE_INTERVAL_MS_MIN = 10;
        private const Int16 MEASURE_INTERVAL_MS_MAX = 10000;

        /// <summary>
        /// 메세지에 대한 파라메터 (low-level type으로 잘 분류되어 들어있음)
        /// </summary>
        public readonly object[] Params;

        /// <summary>
        /// 메세지의 Byte[] array
        /// </summary>
        private byte[] mBuffer;

        /// <summary>
        /// 커맨드
        /// </summary>
        public readonly WirelessMessage.Command Cmd;

        #endregion ATTRIBUTES

        /// <summary>
        /// Params keeps the caller's array as passed; the switch only verifies count and element
        /// types for each command and throws ArgumentException on a mismatch, so a constructed
        /// message has the shapes getByteArray and consumers cast to.
        /// </summary>
        public WirelessMessage(WirelessMessage.Command cmd, params object[] param)
        {
            this.Cmd = cmd;
            this.Params = param;

            switch (this.Cmd) {
                case Command.REQ_MEASURE:
                    // A null element makes GetType() throw NullReferenceException rather than
                    // ArgumentException; a boxed int also fails here, so callers must pass an
                    // explicit Int16.
                    if (1 == param.Length && param[0].GetType().IsAssignableFrom(typeof(Int16))) {}
                    else {
                        throw new ArgumentException(string.Format("Short 1개 인자로 넘어와야 함."));
                    }
                    break;
                case Command.ACK_MEASURE:
                case Command.ACK_SNAPSHOT:
                case Command.ACK_MULTI_SNAPSHOT:
                case Command.ACK_MULTI_SNAPSHOT_FULL_UNIT:
                    if (2 == param.Length && param[0].GetType().IsAssignableFrom(typeof(byte)) && param[1].GetType().IsAssignableFrom(typeof(byte[]))) {}
                    else {
                        throw new ArgumentException(string.Format("Byte, Byte[] 인자로 넘어와야 함."));
                    }
                    break;
                case Command.ACK_NAME:
                    if (2 == param.Length && param[0].GetType().IsAssignableFrom(typeof(byte)) && param[1].GetType().IsAssignableFrom(typeof(String))) {}
                    else {
                        throw new ArgumentException(string.Format("Byte, String 인자로 넘어와야 함."));
                    }
                    break;
                case Command.REQ_WRITE_REG:
                    if (2 == param.Length && param[0].GetType().IsAssignableFrom(typeof(byte)) && param[1].GetType().IsAssignableFrom(typeof(byte[]))) {}
                    else {
                        throw new ArgumentException(string.Format("Byte, Byte[] 인자로 넘어와야 함."));
                    }
                    break;
                case Command.ACK_WRITE_REG:
                    if (2 == param.Length && param[0].GetType().IsAssignableFrom(typeof(byte)) && param[1].GetType().IsAssignableFrom(typeof(bool))) {}
                    else {
                        throw new ArgumentException(string.Format("Byte, bool 인자로 넘어와야 함."));
                    }
                    break;
                case Command.REQ_READ_REG:
                    if (1 == param.Length && param[0].GetType().IsAssignableFrom(typeof(byte))) {}
                    else {
                        throw new ArgumentException(string.Format("byte 1개 인자로 넘어와야 함."));
                    }
                    break;
                case Command.ACK_READ_REG:
                    if (2 == param.Length && param[0].GetType().IsAssignableFrom(typeof(byte)) && param[1].GetType().IsAssignableFrom(typeof(byte[]))) {}
                    else {
                        throw new ArgumentException(string.Format("Byte, byte[] 인자로 넘어와야 함."));
                    }
                    break;
                case Command.REQ_USER_CALIBRATION:
                    if (1 == param.Length && param[0].GetType().IsAssignableFrom(typeof(float))) {}
                    else
                    {
                        throw new ArgumentException(string.Format("float 1개 인자로 넘어와야 함."));
                    }
                    break;
                case Command.ACK_READ_FIRMWARE_VERSION:
                    if (2 == param.Length && param[0].GetType().IsAssignableFrom(typeof(byte)) && param[1].GetType().IsAssignableFrom(typeof(string))) {}
                    else
                    {
                        throw new ArgumentException(string.Format("Byte, String 인자로 넘어와야 함."));
                    }
                    break;
                // These commands get no parameter check; parseMessage passes a null param array
                // for the three acks here, which is accepted because this case never reads it.
                case Command.REQ_NAME:
                case Command.REQ_USER_SENSOR_SETUP:
                case Command.REQ_SNAPSHOT:
                case Command.REQ_READ_FIRMWARE_VERSION:
                case Command.REQ_RESET_USER_CALIBRATION:
                case Command.ACK_USER_CALIBRATION:
                case Command.ACK_USER_SENSOR_SETUP:
                case Command.ACK_RESET_USER_CALIBRATION: //Do Nothing.
                    break;
                default:
                    // Reached for UNKNOWN and for any command added to the enum without a case
                    // here.
                    throw new ArgumentException("Enum이 추가되면 여기도 수정해야 합니다.");
            }
        }

        /// <summary>
        /// 바이트 버퍼의 CRC를 계산함.
        /// </summary>
        /// <param name="buffer">바이트 버퍼</param>
        /// <param name="startIndex">검사의 (inclusive) 시작</param>
        /// <param name="endIndex">검사의 (exclusive) 끝</param>
        /// <returns>계산된 CRC</returns>
        private static byte calcCheckSum(byte[] buffer, int startIndex, int endIndex)
        {
            byte sum = 0;

            for (int i = startIndex; i < endIndex; i++)
            {
                // A byte sum wraps modulo 256 (unchecked by default), e.g. 0xF0 + 0x20 gives 0x10;
                // the result is the low byte of the plain sum.
                sum += buffer[i];
            }

            return sum;
        }

        /// <summary>
        /// 바이트 버퍼로부터 무선센서와의 메세지 인스턴스 생성
        /// 제대로 파싱이 안되면 null값 리턴.
        /// 주요정보 두가지 Cmd, Params가 들어있음.
        /// </summary>
        /// <param name="buffer">무선센서와의 메세지 바이트 버퍼</param>
        /// <returns>무선센서와의 메세지 정보(Cmd, Params), 만약 메세지가 묶음 거부 처리되면 null</returns>
        private static WirelessMessage parseMessage(byte[] buffer)
        {
            // 버퍼의 CRC가 맞지 않는 경우 null 리턴
            if (calcCheckSum(buffer, 0, 11) != buffer[11])
                return null;

            // Runs only after the checksum over bytes 0..10 matched byte 11; buffer must hold at
            // least 12 bytes, which createFromRecvBuffer ensures by passing only 12-byte bodies.
            Command undone = getCommandValueOf(buffer[0]);
            if ((byte)undone == (byte)Command.UNKNOWN)
                return null;

            // Stays null for acks that carry no payload; the constructor accepts that for them.
            object[] param = null;
            switch (undone) {
                case Command.REQ_MEASURE:
                case Command.REQ_NAME:
                case Command.REQ_USER_CALIBRATION:
                case Command.REQ_READ_REG:
                case Command.REQ_SNAPSHOT:
                case Command.REQ_READ_FIRMWARE_VERSION:
                case Command.REQ_WRITE_REG:
                case Command.REQ_RESET_USER_CALIBRATION:
                case Command.REQ_USER_SENSOR_SETUP:
                    // Requests only go from this side to the sensor, so receiving one is logged
                    // and rejected with null.
                    Log.e(TAG, "센서쪽에서 Req Command가 올 일이 뭐가 있는지???");
                    // Requests only go from this side to the sensor, so they never become messages
                    // here.
                    return null;

                case Command.ACK_MEASURE:
                case Command.ACK_NAME:
                case Command.ACK_SNAPSHOT:

                    // 기능 완성되기 전까지 상수변경 류의 작업 금지!!!
                case Command.ACK_MULTI_SNAPSHOT:
                case Command.ACK_MULTI_SNAPSHOT_FULL_UNIT:
                    {
                        // Ack layout: byte 1 is the channel, bytes 2..10 are 9 data bytes, and the
                        // checksum byte is left out.
                        byte channel = buffer[1];
                        byte[] buff_temp = new byte[9];
                        Array.Copy(buffer, 2, buff_temp, 0, buff_temp.Length);
                        if (undone == Command.ACK_NAME) {
                            string str_name = System.Text.Encoding.UTF8.GetString(buff_temp);
                            // A short name padded with zero bytes, such as "wl100t" plus three
                            // NULs, comes out as "wl100t", so it can be compared by exact equality
                            // as WLSensorUtil.getSensorIDCode does.
                            param = new object[2] { channel, str_name.Replace("\0", String.Empty) }; // 센서 이름에 null값 들어가서 replace처리 함.
                        } else {
                            param = new object[2] { channel, buff_temp };
                        }
                        break;
                    }

                case Command.ACK_WRITE_REG:
                    {
                        byte addr = buffer[1];
                        // Any nonzero status byte counts as true; only 0 means false.
                        bool bvalue = (0 == buffer[2] ? false : true);
                        param = new object[2] { addr, bvalue };
                        break;
                    }

                case Command.ACK_READ_REG:
                    {
                        byte addr = buffer[1];
                        byte[] buff_temp = new byte[9];
                        Array.Copy(buffer, 2, buff_temp, 0, buff_temp.Length);
                        param = new object[2] { addr, buff_temp };
                        break;
                    }
                case Command.ACK_READ_FIRMWARE_VERSION:
                    {
                        byte Major = buffer[1];
                        byte[] buff_temp = new byte[9];
                        Array.Copy(buffer, 2, buff_temp, 0, buff_temp.Length);
                        string str_version = System.Text.Encoding.UTF8.GetString(buff_temp);
                        // Same 9-byte window as the name ack, with byte 1 kept separately as a raw
                        // number.
                        param = new object[2] { Major, str_version.Replace("\0", String.Empty) }; // 센서 이름에 null값 들어가서 replace처리 함.
                        break;
                    }
                case Command.ACK_USER_CALIBRATION:
                case Command.ACK_USER_SENSOR_SETUP:
                case Command.ACK_RESET_USER_CALIBRATION: { // Do Nothing 
                                }
                    break;
                default:
                    throw new ArgumentException("Enum 타입이 추가 되면 여기도 수정해야 합니다.");
            }

            // The parameters built above always match the constructor's type checks, so this does
            // not throw for the handled acks.
            return new WirelessMessage(undone, param);
        }

        /// <summary>
        /// 전송가능 형태의 바이트[]로 전환출력.
        /// </summary>
        /// <returns>전송가능 형태의 바이트[]</returns>
        public byte[] getByteArray()
        {
            // Built once on first call and cached; later calls return the same array instance, so
            // callers should not modify it.
            if (this.mBuffer == null)
            {
                // BODY + CRC, 그거에 대해 base64인코딩된 패킷.
                this.mBuffer = new byte[PACKET_SIZE];

                byte[] buffer = new byte[BODY_SIZE];
                // Unwritten payload bytes stay 0, and they still count toward the checksum.
                buffer[0] = (byte)this.Cmd;

                ByteBuffer bb = ByteBuffer.wrap(buffer);
                // Payload writes start right after the command byte.
                bb.position(1);

                switch (this.Cmd)
                {
                    case Command.REQ_MEASURE:
                        // The unboxing cast needs a boxed Int16 exactly. Example: 1000 (0x03E8)
                        // gives body bytes 0x4D, 0x03, 0xE8, and the checksum is (0x4D+0x03+0xE8)
                        // mod 256 = 0x38.
                        bb.putShortBigEndian((Int16)this.Params[0]);
                        break;
                    case Command.REQ_USER_SENSOR_SETUP:
                        // Two big-endian ints occupy bytes 1..8; the constructor does not check
                        // these parameters, so they must be boxed ints or the casts throw.
                        bb.putIntBigEndian((int)this.Params[0]);
                        bb.putIntBigEndian((int)this.Params[1]);
                        break;
                    case Command.REQ_NAME:
                    case Command.REQ_READ_FIRMWARE_VERSION:
                    case Command.REQ_SNAPSHOT:
                    case Command.REQ_RESET_USER_CALIBRATION:
                        // Do Nothing.
                        break;
                    case Command.REQ_WRITE_REG:
                        bb.put((byte)this.Params[0]);
                        // Address at byte 1, data from byte 2; at most 9 data bytes fit before the
                        // checksum slot at index 11.
                        bb.put((byte[])this.Params[1]);
                        break;
                    case Command.REQ_READ_REG:
                        bb.put((byte)this.Params[0]);
                        break;
                    case Command.REQ_USER_CALIBRATION:
                        // 4-byte big-endian float in bytes 1..4.
                        bb.putFloatBigEndian((float)this.Params[0]);
                        break;
                    case Command.ACK_NAME:
                    case Command.ACK_SNAPSHOT:
                    case Command.ACK_MEASURE:
                    case Command.ACK_READ_REG:
                    case Command.ACK_MULTI_SNAPSHOT: // 기능 완성되기 전까지 상수변경 류의 작업 금지!!!
                    case Command.ACK_MULTI_SNAPSHOT_FULL_UNIT: // 기능 완성되기 전까지 상수변경 류의 작업 금지!!!
                    case Command.ACK_READ_FIRMWARE_VERSION:
                    case Command.ACK_USER_CALIBRATION:
                    case Command.ACK_USER_SENSOR_SETUP:
                    case Command.ACK_WRITE_REG:
                    case Command.ACK_RESET_USER_CALIBRATION:
                        // 우리는 센서로 명령을 보내는 쪽이기 때문에 ACK를 만들지 않음. Do Nothing.
                        break;
                }

                
                // Written last so it covers the final payload in bytes 0..10.
                buffer[11] = calcCheckSum(buffer, 0, 11);

                // 12 input bytes encode to exactly 16 Base64 characters, which fills this array
                // with no padding.
                char[] charDest = new char[ENCODED_BODY_SIZE];

                // Base64 asdfweawefqwerfqwer -> ASjw823jljasdkj3SD==
                Convert.ToBase64CharArray(buffer, 0, buffer.Length, charDest, 0);
                // Base64 characters are ASCII, so UTF-8 gives one byte per character: 16 bytes.
                byte[] bodyEncoded = Encoding.UTF8.GetBytes(charDest);

                ByteBuffer sendBuffer = ByteBuffer.wrap(mBuffer);

                // 2 + 16 + 2 bytes fill the 20-byte mBuffer exactly.
                sendBuffer.put(STX);
                sendBuffer.put(bodyEncoded);
                sendBuffer.put(ETX);
            }
            return this.mBuffer;
        }

        /// <summary>
        /// 스트림 데이터를 인지해 무선센서와의 메세지 인스턴스를 생성하여 반환
        /// </summary>
        public class WirelessMessageRecvParser : com.bridara.common.ByteCircularBuffer
        {
            /// <summary>
            /// Scratch list reused across calls to collect the messages of one pass; it is cleared
            /// at the start of each call, so results never carry over.
            /// </summary>
            private List<WirelessMessage> tmpParseBuffer;

            public WirelessMessageRecvParser(int capacity)
                : base(capacity, false)
            {
                tmpParseBuffer = new List<WirelessMessage>();
            }

            /// <summary>
            /// 계속 누적해오던 바이트버퍼로부터 WirelessMessage[]을 만들어서 리턴함.
            /// </summary>
            /// <returns>WirelessMessage 배열</returns>
            public WirelessMessage[] createFromRecvBuffer()
            {
                // 이 함수로 들어왔다 나갈때는 tmpParseBuffer는 항상 비어있어야 합니다.
                // 해당 Setter에서 사용했을  수 있으니 비웁시다.
                tmpParseBuffer.Clear();

                // Fewer than 20 bytes cannot hold a complete frame, so the loop waits for more
                // data.
                while (PACKET_SIZE <= this.size())
                {
                    // Frames are anchored on the first end marker; a negative result means no end
                    // marker has arrived yet.
                    int etxStart = this.find(0, ETX); // ETX의 시작 autoindex
                    if (etxStart < 0)
                    {
                        Log.d(TAG, "ETX가 올때까지 기다립니다. endPos : " + etxStart);
                        // ETX가 없음. (메모리가 충분하다면 특정 바이트 수 이상 올 때 까지 )이 메소드 호출 하지 않음.  
                        break;
                    }

                    // A valid frame's start marker sits 18 bytes before its end marker (2 marker
                    // bytes + 16 body bytes), so the search starts there, clamped to 0.
                    int temp = etxStart - 18;
                    if (temp < 0)
                    {
                        temp = 0;
                    }

                    int stxStart = this.find(temp, STX); // STX의 시작 autoindex

                    // Accepted only if the start marker is exactly 18 bytes before the end marker.
                    // Example: ETX at 25 needs STX at 7, and the body is bytes 9..24; anything
                    // else is dropped through the end marker and the loop retries.
                    if (stxStart < 0 || (etxStart - stxStart) != (PACKET_SIZE - 2))
                    {
                        // STX 또는 ETX가 없거나, 정상적인 형태의 패킷이 아님.
                        this.drawBytes(etxStart + 1); // 해당 EXT까지는 버림.
                        continue;
                    }

                    byte[] encodedBody = new byte[ENCODED_BODY_SIZE];
                    // Reads the 16 encoded bytes that follow the two start-marker bytes.
                    this.getBytes(stxStart + STX.Length, encodedBody, 0, ENCODED_BODY_SIZE);

                    byte[] bodyDecoded;

                    try
                    {
                        char[] charDest = System.Text.Encoding.UTF8.GetString(encodedBody).ToCharArray();

                        // Throws FormatException for characters outside the Base64 alphabet or a
                        // malformed length.
                        bodyDecoded = Convert.FromBase64CharArray(charDest, 0, charDest.Length);
                    }
                    catch (FormatException)
                    {
                        Log.e(TAG, "Base64 디코딩을 할 수 없는 패킷이 왔습니다. (endPos+1)만큼 버립니다.");
                        this.drawBytes(etxStart + 1); // 해당 EXT까지는 버림.   
                        continue;
                    }

                    // 16 valid Base64 characters with '=' padding decode to fewer than 12 bytes,
                    // so only unpadded bodies reach parseMessage.
                    if (BODY_SIZE == bodyDecoded.Length)
                    {
                        // 버퍼의 CRC가 맞지 않는 경우 null 리턴
                        WirelessMessage message = parseMessage(bodyDecoded);
                        // A null from parseMessage (checksum mismatch, unknown command or a
                        // request) is dropped silently.
                        if (message != null)
                        {
                            tmpParseBuffer.Add(message);
                        }
                    }
                    else
                    {
                        Log.e(TAG, "STX, ETX는 정상적이지만, BODY의 데이터가 비정상입니다. 이 데이터는 버려야 합니다.");
                    }

                    // Consumes the frame whether or not it produced a message, so the next
                    // iteration starts after it.
                    this.drawBytes(etxStart + 1); // 해당 EXT까지는 버림.
                }

                // Copies the collected messages so the scratch list can be reused; the result is
                // empty when no complete valid frame was found.
                WirelessMessage[] result = new WirelessMessage[tmpParseBuffer.Count];

                for (int i = 0; i < tmpParseBuffer.Count; ++i)
                {
                    result[i] = tmpParseBuffer[i];
                }

                // Resets the base buffer's position when it reports it is almost full, after this
                // pass has consumed all the frames it could.
                if (this.isAlmostUsed())
                {
                    this.positionInitialize();
                }

                return result;
            }
        }
    }
}
