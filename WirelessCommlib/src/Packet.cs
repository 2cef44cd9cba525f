using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Globalization;
using com.bridara.common;

namespace WirelessCommlib
{
    /// <summary>
    /// parsePacket(ref string msg, out Packet packet) 이 메쏘드에서 유효하지 않은 패킷을 처리하는 방식을 개선했다
    /// 잘못된 패킷 용량을 줄일 수 있다. 
    /// 단 문제점은 주어진 문자열 msg 그 전체가 처리완료 되었으나 뒤의 처리할 문자열이 없을때,-잘못된 패킷조차 모두 소모해 버리기 때문에-
    /// 그 문자열 msg 는 invalid character 문자열이 되는 경우가 생긴다. 기존 코드에서는 이 경우 NEED_MORE_DATA 를 돌려줬으나, 이로 인해 문제가 발생하기 때문에
    /// 임시로 case 1(in NeedMoreData) 을 case 2(TryAgain)로 바꿔서 처리했다. 단 자연스럽지는 않다.
    /// </summary>
    public class Packet
    {
        /// <summary>
        /// TAG
        /// </summary>
        private const String TAG = "Packet";

        /// <summary>
        /// 패킷 시작 글자
        /// </summary>
        private const char START = '{';

        /// <summary>
        /// 패킷 끝 글자
        /// </summary>
        private const char END = '}';

        /// <summary>
        /// 채널 시작 문자
        /// </summary>
        public const char CH_START = '(';

        /// <summary>
        /// 채널 끝 문자
        /// </summary>
        public const char CH_END = ')';

        /// <summary>
        /// 속성 정의
        /// </summary>
        private const char DELIMITOR_PROPERTY = ',';

        /// <summary>
        /// key, value 구분자
        /// </summary>
        private const char DELIMITOR_KEY_VALUE = '=';

        /// <summary>
        /// 헤더 + 본문 + 크기 + {} + 여백 
        /// </summary>
        public const int PACKET_MIN_SIZE = 15;

        /// <summary>
        /// 패킷 최대 크기
        /// </summary>
        private const int PACKET_MAX_SIZE = 300;

        /// <summary>
        /// 파이어웨어 다운로드시 한 블럭의 크기
        /// </summary>
        private const int FIRMWARE_BLOCK_SIZE = 256;

        /// <summary>
        /// 명령 Prefix
        /// </summary>
        public const String PREFIX_CMD = "CMD";

        /// <summary>
        /// 연도.월.일 prefix
        /// </summary>
        public const String PREFIX_DATE = "DATE";
        /// <summary>
        /// DATE 문자열 포맷
        /// </summary>
        public const String FORMAT_DATE = "yyMMdd";
        /// <summary>
        /// 시:분:초 prefix
        /// </summary>
        public const String PREFIX_TIME = "TIME";
        /// <summary>
        /// TIME 문자열 포맷
        /// </summary>
        public const String FORMAT_TIME = "HHmmss";

        /// <summary>
        /// CRC prefix
        /// </summary>
        public const String PREFIX_CRC = "CHS";

        /// <summary>
        /// prefix of Station ID 
        /// </summary>
        public const String PREFIX_SID = "SID";

        /// <summary>
        /// prefix of LoRa network ID 
        /// </summary>
        public const String PREFIX_LNID = "LNID";

        /// <summary>
        /// prefix of LoRa Tx Power
        /// </summary>
        public const String PREFIX_LNRP = "LNRP";

        /// <summary>
        /// DeviceIndex prefix
        /// </summary>
        public const String PREFIX_DEVICE_INDEX = "SIDX";

        /// <summary>
        /// Register 주소 prefix
        /// </summary>
        public const String PREFIX_STR_REG_ADDRESS = "ADDR";

        /// <summary>
        /// Device Address For RS-485
        /// </summary>
        public const String PREFIX_485_DEVICE_ADDRESS = "DADDR";

        /// <summary>
        /// 토양 체적 함수비 prefix
        /// </summary>
        public const String MSG_PREFIX_STR_SOIDMO = "SMO";

        /// <summary>
        /// 토양 온도 prefix
        /// </summary>
        public const String MSG_PREFIX_STR_SOILTEMP = "STP";

        /// <summary>
        /// 토양 체적열용량 EC(전기전도도) prefix
        /// </summary>
        public const String MSG_PREFIX_STR_SOILEC = "SEC";

        /// <summary>
        /// 대기온도 prefix
        /// </summary>
        public const String MSG_PREFIX_STR_AIRTEMP = "ATP";

        /// <summary>
        /// 대기습도 prefix
        /// </summary>
        public const String MSG_PREFIX_STR_HMIDITY = "HUM";

        /// <summary>
        /// CO2 prefix
        /// </summary>
        public const String MSG_PREFIX_STR_CO2 = "CO2";

        /// <summary>
        /// Hardware ID and Version, Hardware - HID
        /// </summary>
        public const String PREFIX_HID = "HID";

        /// <summary>
        /// prefix of LoRa Channel of Gateway1 Gid1 = Ch
        /// </summary>
        public const String PREFIX_LORA_GID1_CH = "LGID1";
        /// <summary>
        /// prefix of LoRa Channel of Gateway1 Gid2 
        /// </summary>
        public const String PREFIX_LORA_GID2 = "LGID2";

        /// <summary>
        /// 문자열 메시지 파라메터 명
        /// </summary>
        public const String MSG_PARAM_STRING = "STR";

        /// <summary>
        /// 숫자 메시지 파라메터 명
        /// </summary>
        public const String MSG_PARAM_INT = "INT";

        /// <summary>
        /// 숫자 메시지 파라메터 명
        /// </summary>
        public const String MSG_PARAM_FLOAT = "FLOAT";

        /// <summary>
        /// 그냥 10진수 문자열로 들어오는 16진수 형태의 문자열 바이트 배열
        /// </summary>
        public const String MSG_PARAM_STR_BYTE_ARRAY = "HBA";

        /// <summary>
        /// Raw ADC Valu 1
        /// </summary>
        public const String MSG_PARAM_STR_ADC1 = "ADC1";

        /// <summary>
        /// Raw ADC Value 2
        /// </summary>
        public const String MSG_PARAM_STR_ADC2 = "ADC2";

        /// <summary>
        /// Raw ADC Value 3
        /// </summary>
        public const String MSG_PARAM_STR_ADC3 = "ADC3";

        public const String SENSOR_NAME_TEMP = "TEMPERATURE";
        public const String SENSOR_NAME_HUMI = "HUMIDITY";
        public const String SENSOR_NAME_WINDSPEED = "WINDSPEED";
        public const String SENSOR_NAME_WINDVANE = "WINDVANE";
        public const String SENSOR_NAME_BARO = "BAROMETER";
        public const String SENSOR_NAME_RAINGAUGE = "RAINGAUGE";
        public const String SENSOR_NAME_RAINDETE = "RAINDETECTOR";
        public const String SENSOR_NAME_SOILTEMP = "SOILTEMP";
        public const String SENSOR_NAME_SOILMOISTURE = "SOILMOISTURE";
        public const String SENSOR_NAME_UV = "UV";
        public const String SENSOR_NAME_SOLARRADI = "SOLARRADI";
        public const String SENSOR_NAME_SUNSHINEDUR = "SUNSHINEDUR";
        public const String SENSOR_NAME_CO2 = "CO2";


        /// <summary>
        /// 처리 성공
        /// </summary>
        public const int SUCCESS = 0;

        /// <summary>
        /// 추가 데이터 필요
        /// </summary>
        public const int NEED_MORE_DATA = 1;

        /// <summary>
        /// 다시한번 시도해 보자
        /// </summary>
        public const int TRY_AGAIN = 2;

        private static char[] SPLIT_PARAM_PROPERTY = new char[] { DELIMITOR_PROPERTY };

        private static char[] SPLIT_PARAM_KEY_VALUE = new char[] { DELIMITOR_KEY_VALUE };

        private static CultureInfo DATETIME_CULTURE = CultureInfo.CreateSpecificCulture("en-US");

        /// <summary>
        /// 커맨드 시퀀스 용량
        /// </summary>
        public static int COMMAND_LENGTH = Enum.GetValues(typeof(COMMAND)).Length;

        /// <summary>
        /// 패킷 LoRa Base station sub configuration query
        /// </summary>
        public static Packet PACKET_GET_LORA_BS_SUB = new Packet(COMMAND.CMD_GET_LORA_BS_SUB);

        /// <summary>
        /// 패킷 LoRa Base Station configuration query
        /// </summary>
        public static Packet PACKET_GET_LORA_BS = new Packet(COMMAND.CMD_GET_LORA_BS);

        /// <summary>
        /// 패킷 LoRa RS configuration query
        /// </summary>
        public static Packet PACKET_GET_LORA_RS = new Packet(COMMAND.CMD_GET_LORA_RS);
        /// <summary>
        /// This returns a new instance each call, unlike the shared PACKET_GET_LORA_RS, whose
        /// encoded text is cached.
        /// </summary>
        public static Packet createPacket_GetLoRaRS()
        {
            return new Packet(COMMAND.CMD_GET_LORA_RS);
        }
        
        public static Packet PACKET_GET_SERIALNUMBER = new Packet(COMMAND.CMD_GET_SERIALNUMBER);

        public static Packet createPacket_SetSerialnumver(string fver)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(Packet.MSG_PARAM_STRING, fver);
            return new Packet(COMMAND.CMD_SET_SERIALNUMBER, param);
        }

        public static Packet createPacket_SetBuilddate(string bdate)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(Packet.MSG_PARAM_STRING, bdate);
            return new Packet(COMMAND.CMD_SET_DEVICE_BUILDDATE, param);
        }

        public static Packet PACKET_GET_LORA_DEVICE_INDEX = new Packet(COMMAND.CMD_GET_LORA_DEVICE_INDEX);

        public static Packet PACKET_GET_DEVICENAME = new Packet(COMMAND.CMD_GET_DEVICE_NAME);

        public static Packet PACKET_READ_SENSOR = new Packet(COMMAND.CMD_SENSOR_READ);

        public static Packet PACKET_GET_FIRMWARE_VER = new Packet(COMMAND.CMD_GET_FIRMWARE_VER);

        public static Packet PACKET_SET_FLASH_WRITE_SETUP = new Packet(COMMAND.CMD_FLASH_WRITE_SETUP);

        public static Packet createPacket_SetDeviceindex(string midx)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(PREFIX_DEVICE_INDEX, midx);
            return new Packet(COMMAND.CMD_SET_LORA_DEVICE_INDEX, param);
        }
        /// <summary>
        /// Parameters are emitted in dictionary enumeration order. The checksum is computed over
        /// the text actually emitted, so the receiver's check holds for any order.
        /// </summary>
        public static Packet createPacket_SetLoRaBSsub(string rfchannel, string gid2, string netid, string rfpower)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(Packet.PREFIX_LORA_GID1_CH, rfchannel);
            param.Add(Packet.PREFIX_LORA_GID2, gid2);
            param.Add(Packet.PREFIX_LNID, netid);

            param.Add(PREFIX_LNRP, rfpower);
            return new Packet(COMMAND.CMD_SET_LORA_BS_SUB, param);
        }
        public static Packet createPacket_SetTime(string datestr, string timestr)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(Packet.PREFIX_DATE, datestr);
            param.Add(Packet.PREFIX_TIME, timestr);
            return new Packet(COMMAND.CMD_SET_TIME, param);        }
        public static Packet createPacket_SetLoRaBS(string rfchannel, string gid2, string netid, string rfpower)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(Packet.PREFIX_LORA_GID1_CH, rfchannel);
            param.Add(Packet.PREFIX_LORA_GID2, gid2);
            param.Add(Packet.PREFIX_LNID, netid);

            param.Add(PREFIX_LNRP, rfpower);
            return new Packet(COMMAND.CMD_SET_LORA_BS, param);
        }
        public static Packet createPacket_SetLoRaRS(string netid, string rfpower)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(Packet.PREFIX_LNID, netid);

            param.Add(PREFIX_LNRP, rfpower);
            return new Packet(COMMAND.CMD_SET_LORA_RS, param);
        }
        public static Packet createPacket_SetResisterRead(string regaddress)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(PREFIX_STR_REG_ADDRESS, regaddress);

            return new Packet(COMMAND.CMD_REG_READ_4BYTE, param);
        }

        public static Packet createPacket_SetResisterReadFloat(string regaddress)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(PREFIX_STR_REG_ADDRESS, regaddress);

            return new Packet(COMMAND.CMD_REG_READ_FLOAT, param);
        }

        

        public static Packet createPacket_SetResisterWrite(string regaddress, string valueint)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(PREFIX_STR_REG_ADDRESS, regaddress);
            param.Add(Packet.MSG_PARAM_INT, valueint);

            return new Packet(COMMAND.CMD_REG_WRITE_4BYTE, param);
        }
        public static Packet createPacket_SetResisterWriteFloat(string regaddress, string valuefloat)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(PREFIX_STR_REG_ADDRESS, regaddress);
            param.Add(Packet.MSG_PARAM_FLOAT, valuefloat);

            return new Packet(COMMAND.CMD_REG_WRITE_FLOAT, param);
        }
        public static Packet createPacket_SetDeviceAddressforRS485(string straddressint)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(Packet.PREFIX_485_DEVICE_ADDRESS, straddressint);

            return new Packet(COMMAND.CMD_SET_RS485_DEVICE_ADDRESS, param);
        }
        public static Packet PACKET_GET_RS485_DEVICE_ADDRESS = new Packet(COMMAND.CMD_GET_RS485_DEVICE_ADDRESS);

        public static Packet PACKET_SENSOR_READ_ADC = new Packet(COMMAND.CMD_SENSOR_READ_ADC);

        public static Packet PACKET_GET_SENSORNODE_DIPSWITCH = new Packet(COMMAND.CMD_GET_SENSORNODE_DIPSWITCH);
        public static Packet PACKET_GET_BUILDDATE = new Packet(COMMAND.CMD_GET_DEVICE_BUILDDATE);

        /// <summary>
        /// 명령
        /// </summary>
        public readonly COMMAND Cmd;

        /// <summary>
        /// 파라메터
        /// </summary>
        private Dictionary<string, string> mParam;

        /// <summary>
        /// 패킷 문자열
        /// </summary>
        private string mMsg;

        /// <summary>
        /// 전송용 버퍼
        /// </summary>
        private byte[] mRawBuffer;


        /// <summary>
        /// 파이어웨어 데이타 다운로드 패킷 배열을 생성한다
        /// </summary>
        /// <param name="buffer">fw.bin을 읽어 들인 배열 있어</param>
        /// <returns>전송 가능한 패킷 배열</returns>
        public static Packet[] createPacket_SetFirmwareDown(int startAddr, byte[] buffer)
        {
            Debug.Assert(0 <= startAddr);
            Debug.Assert(buffer != null && 0 < buffer.Length);

            List<Packet> list = new List<Packet>();

            list.Add(new Packet(COMMAND.CMD_SET_FIRMWARE_DOWN_START, MSG_PARAM_INT, "" + buffer.Length));

            int offset = 0;
            int remaining = buffer.Length;

            // One block array is reused for every chunk. Each packet stores its own hex string, so
            // reusing the array does not change packets already built.
            byte[] block = new byte[FIRMWARE_BLOCK_SIZE];

            while (0 < remaining)
            {
                if (FIRMWARE_BLOCK_SIZE <= remaining)
                {
                    Array.Copy(buffer, offset, block, 0, FIRMWARE_BLOCK_SIZE);
                    remaining -= FIRMWARE_BLOCK_SIZE;
                }
                else
                {
                    // The last block is padded with 0xFF before copying. Without the fill, bytes
                    // left over from the previous block would be sent. With 600 bytes, the last
                    // block holds 88 data bytes and 168 bytes of 0xFF.
                    ArrayUtil.fill(block, (byte)0xFF);
                    Array.Copy(buffer, offset, block, 0, remaining);
                    remaining = 0;
                }

                Dictionary<string, string> param = new Dictionary<string, string>();
                // The address is written in decimal. The block data goes under HBA as hex text.
                param.Add(MSG_PARAM_INT, (startAddr + offset).ToString());
                param.Add(MSG_PARAM_STR_BYTE_ARRAY, ByteUtil.toHexString(block, 0, block.Length));

                list.Add(new Packet(COMMAND.CMD_SET_FIRMWARE_DOWN_BIN, param));

                // The offset always steps by a full block, so each block address is startAddr plus
                // a multiple of 256.
                offset += FIRMWARE_BLOCK_SIZE;
            }

            // The sum covers only the original buffer, so the 0xFF padding is not included.
            int sum = checkSum(buffer, 0, buffer.Length);

            list.Add(new Packet(COMMAND.CMD_SET_FIRMWARE_DOWN_END, MSG_PARAM_INT, sum.ToString()));

            return list.ToArray();
        }

        /// <summary>
        /// Returns the position of cmd in the array from Enum.GetValues, which is sorted by value.
        /// It returns -1 for a value not declared in COMMAND. The result ranges from 0 to
        /// COMMAND_LENGTH-1.
        /// </summary>
        public static int Command2Index(COMMAND cmd)
        {
            return Array.IndexOf(Enum.GetValues(typeof(COMMAND)), cmd);
        }

        public Packet() : this(COMMAND.CMD_NONE) { }

        public Packet(COMMAND cmd)
        {
            Cmd = cmd;
            mParam = null;
            mRawBuffer = null;
        }

        public Packet(COMMAND cmd, string key, string value)
        {
            Cmd = cmd;
            mParam = new Dictionary<string, string>();
            mParam.Add(key, value);
            mRawBuffer = null;
        }

        public Packet(COMMAND cmd, Dictionary<string, string> param)
        {
            Cmd = cmd;
            mParam = param;
            mRawBuffer = null;
        }

        public byte[] getBuffer()
        {
            // Cached together with mMsg. The static PACKET_* instances are shared, so every caller
            // gets the same byte array.
            if (null == mRawBuffer)
            {
                String str = ToString();
                mRawBuffer = Encoding.ASCII.GetBytes(str);
            }

            return mRawBuffer;
        }

        public int getInt()
        {
            String str = getParamAsString(MSG_PARAM_INT);
            // Throws FormatException when INT is missing, because the lookup then returns "NaN".
            return int.Parse(str);
        }

        public string getString()
        {
            return getParamAsString(MSG_PARAM_STRING);
        }

        public int getInt(String key)
        {
            // int.MinValue is the result when the key is missing or the value is not an integer.
            // The exception from parsing "NaN" is swallowed here.
            int result = int.MinValue;

            try
            {
                String str = getParamAsString(key);
                if (null != str)
                {
                    result = int.Parse(str);
                }
            }
            catch (Exception e)
            {
            }

            return result;
        }

        public float getfloat(String key)
        {
            // float.MinValue is returned only when parsing throws. A missing key passes "NaN" to
            // float.Parse.
            float result = float.MinValue;

            try
            {
                String str = getParamAsString(key);
                if (null != str)
                {
                    result = float.Parse(str);
                }
            }
            catch (Exception e)
            {
            }

            return result;
        }

        public string getString(String key)
        {
            return getParamAsString(key);
        }

        /// <summary>
        /// A missing key, or a packet with no parameters, yields the string "NaN", never null.
        /// </summary>
        private string getParamAsString(String key)
        {
            if (null == mParam || !mParam.ContainsKey(key))
            {
                return "NaN";
            }

            return mParam[key];
        }

        internal bool getTime(ref DateTime time)
        {
            // This reads mParam directly, so it is meant for packets parsed with parameters.
            if (null == mParam || !mParam.ContainsKey(PREFIX_DATE) || !mParam.ContainsKey(PREFIX_TIME))
            {
                return false;
            }

            String date = mParam[PREFIX_DATE];
            String t = mParam[PREFIX_TIME];

            // DATE and TIME are joined into yyMMddHHmmss, so "240105" plus "134500" parses to
            // 2024-01-05 13:45:00 local time. Values in any other format throw FormatException.
            time = DateTime.ParseExact(date + t, "yyMMddHHmmss", DATETIME_CULTURE, DateTimeStyles.AssumeLocal);
            return true;
        }

        public override string ToString()
        {
            // The text is built once and cached. Any later change to the dictionary passed to the
            // constructor is not reflected in ToString or getBuffer.
            if (null == mMsg)
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(START);

                sb.Append(PREFIX_CMD).Append(DELIMITOR_KEY_VALUE).Append(((int)Cmd).ToString());

                if (null != mParam)
                {
                    foreach (KeyValuePair<String, String> keyValuePair in mParam)
                    {
                        sb.Append(DELIMITOR_PROPERTY).Append(keyValuePair.Key).Append(DELIMITOR_KEY_VALUE).Append(keyValuePair.Value);
                    }
                }

                byte[] buffer = Encoding.ASCII.GetBytes(sb.ToString());

                // 체크섬을 더한다
                int sum = checkSum(buffer, 0, buffer.Length);
                // The sum covers everything from '{' through the last parameter value, but not
                // ",CHS=". For "{CMD=20" it is 123+67+77+68+61+50+48 = 494, which gives
                // "{CMD=20,CHS=494}".
                sb.Append(DELIMITOR_PROPERTY).Append(PREFIX_CRC).Append(DELIMITOR_KEY_VALUE).Append(sum.ToString());

                sb.Append(END);

                mMsg = sb.ToString();
            }

            return mMsg;
        }
      
        /// <summary>
        /// 버퍼 안의 데이타 요소를 더한다
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        private static int checkSum(byte[] buffer, int startIdx, int endIdx)
        {
            int result = 0;

            for (int i = startIdx; i < endIdx; ++i)
            {
                result += buffer[i];
            }

            return result;
        }

        /// <summary>
        /// Feeds a receive buffer through one step at a time: it drops leading text before '{',
        /// cuts at most one packet off the front of msg and leaves the rest there. SUCCESS means
        /// packet is set. NEED_MORE_DATA means append more input before calling again. TRY_AGAIN
        /// means msg was shortened and the caller can call again at once without new input.
        /// </summary>
        public static int parsePacket(ref String msg, out Packet packet)
        {
            // PACKET_MIN_SIZE is 15. Shorter input is kept untouched so it can be completed later;
            // "{CMD=20,CHS=494}" is 16 characters.
            if (msg.Length < PACKET_MIN_SIZE)
            {
                // 패킷 최소 크기보다 작다
                packet = null;

                return NEED_MORE_DATA;
            }

            int start = msg.IndexOf(START);
            if (0 > start)
            {
                // 패킷 시작이 없는 문자열이다 
                packet = null;
                // With no '{' anywhere, nothing in msg can start a packet, so all of it is
                // discarded.
                msg = string.Empty;

                return NEED_MORE_DATA;
            }

            if (0 < start)
            {
                // 패킷 시작 이전의 문자열은 패킷에 포함될 수 없으니 제거한다
                msg = msg.Substring(start);
                start = 0;
            }

            // The check is repeated because cutting off the leading text may have made msg shorter
            // than the minimum.
            if (msg.Length < PACKET_MIN_SIZE)
            {
                // 패킷 최소 크기보다 작다
                packet = null;

                return NEED_MORE_DATA;
            }

            int next = msg.IndexOf(START, 1);
            int end = msg.IndexOf(END, 1);

            // A second '{' was found. Which comes first, that '{' or the first '}', decides
            // whether the current packet is complete or was cut off by a new one.
            if (0 <= next)
            {
                // The earlier packet has no '}' before the new '{', so everything from the new '{'
                // onward is kept and the rest waits for more data.
                if (0 > end)
                {
                    // 이전 패킷이 종료되지 않았다
                    msg = msg.Substring(next);
                    packet = null;

                    return NEED_MORE_DATA;
                }
                else if (next < end)
                {
                    // 이전 패킷이 종료되지 않았다 다음 패킷 버퍼의 시작 위치에서 다시 시도하자
                    msg = msg.Substring(next);
                    packet = null;
                    
                    // 패킷을 처리 할 수 없으면(파리티 에러)발생, 사용자폰에서 문제가 발생한다.(NEED_MODE_DATA 를 리턴하면
                    //데이타가 손실됨)
                    return TRY_AGAIN; 
                }

                // 패킷이 있다 해석가능 문자형으로 바꾼다.
                String str = msg.Substring(0, end + 1);

                // 패킷의 요소를 제거하고.
                msg = msg.Substring(end + 1);

                packet = parsePacket(str);

                // A packet that fails to parse has already been removed from msg. TRY_AGAIN tells
                // the caller that the next packet may already be waiting in the buffer.
                return (null == packet) ? TRY_AGAIN : SUCCESS;
            }
            else if (0 < end)
            {
                // 패킷이 있다 해석가능 문자형으로 바꾼다.
                String str = msg.Substring(0, end + 1);

                // 패킷의 요소를 제거하고.
                msg = msg.Substring(end + 1);

                packet = parsePacket(str);

                // Here a failed parse leaves msg holding only what came after the '}', so the
                // caller must wait for more input.
                return (null == packet) ? NEED_MORE_DATA : SUCCESS;
            }

            // 최대 패킷 크기보다 작은 경우에는 계속 수집
            if (PACKET_MAX_SIZE > msg.Length)
            {
                packet = null;

                return NEED_MORE_DATA;
            }

            // 종료(}) 문자를 기다렸지만 버퍼 최대 용량을 넘었다
            Debug.WriteLine("패킷의 최대 크기를 초과했다. 모두 쓰레기 데이터이다.");
            msg = string.Empty;

            packet = null;

            return NEED_MORE_DATA;
        }

        /// <summary>
        /// Returns null for any malformed packet. That covers no CHS key at index 1 or later, a
        /// property that is not exactly key=value, a checksum mismatch, a non-numeric CMD or CHS,
        /// and a duplicate key, because Dictionary.Add throws and the exception is caught.
        /// </summary>
        private static Packet parsePacket(String msg)
        {
            try
            {
                int prefixCRC = msg.IndexOf(PREFIX_CRC);
                if (1 > prefixCRC)
                {
                    Debug.WriteLine("CRC가 없다니!!"); 
                    return null;
                }

                byte[] buffer = Encoding.ASCII.GetBytes(msg);
                // The range end is exclusive, so the sum covers '{' up to but not including the
                // ',' before CHS. This matches how ToString built the sum, which ended before
                // ",CHS=".
                int sum = checkSum(buffer, 0, prefixCRC - 1);

                Dictionary<String, String> param = new Dictionary<string, string>();
                // If no CMD key is present, the packet is reported as CMD_ACK.
                COMMAND cmd = COMMAND.CMD_ACK;

                // 패킷의 시작과 끝 문자{}를 제거한다
                msg = msg.Substring(1, msg.Length - 2);

                String[] prorerties = msg.Split(SPLIT_PARAM_PROPERTY);
                foreach (String entry in prorerties)
                {
                    // 속성 값을 추출한다 
                    String[] keyValue = entry.Split(SPLIT_PARAM_KEY_VALUE);
                    // A value containing ',' or '=' breaks this rule, so values built by the
                    // factory methods must contain neither character.
                    if (2 != keyValue.Length)
                    {
                        Debug.WriteLine("무조건 2개여야 하는데?");
                        return null;
                    }

                    switch (keyValue[0])
                    {
                        case PREFIX_CMD:
                            // The number is cast without a range check, so a code not declared in
                            // COMMAND is still accepted.
                            cmd = (COMMAND)(int.Parse(keyValue[1]));
                            break;

                        case PREFIX_CRC:
                            int crc = int.Parse(keyValue[1]);
                            if (sum != crc)
                            {
                                Debug.WriteLine("체크썸이 안 맞다니???");
                                return null;
                            }

                            break;

                        default:
                            param.Add(keyValue[0], keyValue[1]);
                            break;
                    }
                }

                // A packet with no parameters other than CMD and CHS gets a null mParam, the same
                // as one built with Packet(cmd).
                if (0 == param.Count)
                {
                    return new Packet(cmd);
                }

                return new Packet(cmd, param);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// 명령 코드
        /// </summary>
        public enum COMMAND
        {
            /// <summary>
            /// 없음
            /// </summary>
            CMD_NONE = 0,

            /// <summary>
            /// 응답
            /// </summary>
            CMD_ACK = 10,

            /// <summary>
            /// 체크섬 오류
            /// </summary>
            CMD_CHECKSUM_ERROR = 12,

            /// <summary>
            /// 파라메터 오류
            /// </summary>
            CMD_PARAM_ERROR = 13,

            /// <summary>
            /// 오류
            /// </summary>
            CMD_ERROR = 14,
                        
            /// <summary>
            /// 전원 On 후 부팅 완료 메시지
            /// </summary>
            CMD_BOOTUP = 19,

            /// <summary>
            /// 센서 측정 명령 요구
            /// </summary>
            CMD_SENSOR_READ = 20,

            /// <summary>
            /// 측정값 전송
            /// </summary>
            CMD_SENSOR_READ_ACK = 21,

            /// <summary>
            /// 지속적인 센서 측정 명령 요구
            /// </summary>
            CMD_SENSOR_MEASURE_START = 23,

            /// <summary>
            /// 지속되는 센서 측정 중지 요구
            /// </summary>
            CMD_SENSOR_MEASURE_STOP = 24,


            /// <summary>
            /// 제어 상태 읽기 요구
            /// </summary>
            CMD_LORA_CONTROL_READ = 30,

            /// <summary>
            /// 제어 상태 읽기 응답
            /// </summary>
            CMD_LORA_CONTROL_READ_ACK = 31,

            /// <summary>
            /// 시계 설정
            /// </summary>
            CMD_LORA_CONTROL_RTC_SET = 32,

            /// <summary>
            /// 시계 설정 응답
            /// </summary>
            CMD_LORA_CONTROL_RTC_SET_ACK = 33,

            /// <summary>
            /// 보관실/저온저장고/온실 내부 현재 작동 상태 및 현재 제어 정보 보내줘
            /// </summary>
            CMD_LORA_CONTROL_READ_STATE = 34,

            /// <summary>
            /// 보관실/저온저장고/온실 내부 현재 작동 상태 및 현재 제어 정보를 돌려줌
            /// </summary>
            CMD_LORA_CONTROL_READ_STATE_ACK = 35,


            /// <summary>
            /// 수동 제어 요청
            /// </summary>
            CMD_LORA_CONTROL_BYPASS = 40,

            /// <summary>
            /// 수동 제어 요청에 대한 응답
            /// </summary>
            CMD_LORA_CONTROL_BYPASS_ACK = 41,


            /// <summary>
            /// LoRa Sensor Node Senser and Node Senser data Read Command to be send Node master
            /// </summary>
            CMD_LORA_SENSOR_READ = 80,

            /// <summary>
            /// LoRa Sensor Node Senser and Node Senser data Read Answer
            /// </summary>
            CMD_LORA_SENSOR_READ_ACK = 81,


            /// <summary>
            /// 마지막 측정값 전송
            /// </summary>
            CMD_CURRENT = 100,

            /// <summary>
            /// 설정 시작
            /// </summary>
            CMD_MESAURE_START = 102,

            /// <summary>
            /// 설정 종료
            /// </summary>
            CMD_MESAURE_STOP = 103,

            /// <summary>
            /// 현재 시간 설정
            /// </summary>
            CMD_SET_TIME = 200,

            /// <summary>
            /// UTC 시간에 더할 값(+/-시:분, 단위: 분)
            /// </summary>
            CMD_SET_UTC_ADD_TIME_MINUTE = 201,

            /// <summary>
            /// 스테이션 ID 설정
            /// </summary>
            CMD_SET_STATION_ID = 202,

            /// <summary>
            /// 측정 주기
            /// </summary>
            CMD_SET_MESAURE_INTERVAL_TIME_SEC = 203,

            /// <summary>
            /// 펌웨어 버전 요청
            /// </summary>
            CMD_GET_FIRMWARE_VER = 300,

            /// <summary>
            /// 펌웨어 버전 응답
            /// </summary>
            CMD_ACK_FIRMWARE_VER = 301,

            /// <summary>
            /// 시리얼번호 읽기
            /// </summary>
            CMD_GET_SERIALNUMBER = 302,

            /// <summary>
            /// 시리얼번호 응답
            /// </summary>
            CMD_ACK_SERIALNUMBER = 303,

            /// <summary>
            /// LoRa RS 설정값 읽기
            /// </summary>
            CMD_GET_LORA_RS = 304,

            /// <summary>
            /// LoRa RS 설정값 보내줘
            /// </summary>
            CMD_ACK_LORA_RS = 305,

            /// <summary>
            /// LoRa BS 설정값 읽기
            /// </summary>
            CMD_GET_LORA_BS = 306,

            /// <summary>
            /// LoRa BS 설정값 보내줘
            /// </summary>
            CMD_ACK_LORA_BS = 307,

            /// <summary>
            /// LoRa BS sub 설정값 읽기
            /// </summary>
            CMD_GET_LORA_BS_SUB = 308,

            /// <summary>
            /// LoRa BS sub 설정값 보내줘
            /// </summary>
            CMD_ACK_LORA_BS_SUB = 309,

            /// <summary>
            /// LoRa Device Index 값 읽기
            /// </summary>
            CMD_GET_LORA_DEVICE_INDEX = 310,

            /// <summary>
            /// ACK LoRa Device Index 값 보내줘
            /// </summary>
            CMD_GET_LORA_DEVICE_INDEX_ACK = 311,

            /// <summary>
            /// Device Type Name 읽기
            /// </summary>
            CMD_GET_DEVICE_NAME = 312,

            /// <summary>
            /// ACK Device Type Name 읽기
            /// </summary>
            CMD_ACK_DEVICE_NAME = 313,

            /// <summary>
            /// 센서노드 RS-485 Device Address 읽기
            /// </summary>
            CMD_GET_RS485_DEVICE_ADDRESS = 314,

            /// <summary>
            /// ACK 센서노드 RS-485 Device Address 읽기
            /// </summary>
            CMD_GET_RS485_DEVICE_ADDRESS_ACK = 315,

            /// <summary>
            /// 센서노드 RS-485 Device Address 쓰기
            /// </summary>
            CMD_SET_RS485_DEVICE_ADDRESS = 316,

            /// <summary>
            /// RAW ADC 읽기
            /// </summary>
            CMD_SENSOR_READ_ADC = 318,

            /// <summary>
            /// Ack for RAW ADC 읽기
            /// </summary>
            CMD_SENSOR_READ_ADC_ACK = 319,

            /// <summary>
            /// 시리얼번호 설정
            /// </summary>
            CMD_SET_SERIALNUMBER = 320,

            /// <summary>
            /// LoRa RS 설정
            /// </summary>
            CMD_SET_LORA_RS = 321,

            /// <summary>
            /// LoRa BS 설정
            /// </summary>
            CMD_SET_LORA_BS = 322,

            /// <summary>
            /// LoRa BS sub 설정
            /// </summary>
            CMD_SET_LORA_BS_SUB = 323,

            /// <summary>
            /// LoRa Set Device index 설정
            /// </summary>
            CMD_SET_LORA_DEVICE_INDEX = 324,

            /// <summary>
            /// 생산일자 설정
            /// </summary>
            CMD_SET_DEVICE_BUILDDATE = 325,

            /// <summary>
            /// 센서노드 DIP OFF/ON switch 값 읽기
            /// </summary>
            CMD_GET_SENSORNODE_DIPSWITCH = 330,


            /// <summary>
            /// 센서노드 DIP OFF/ON switch 값 Ack
            /// </summary>
            CMD_GET_SENSORNODE_DIPSWITCH_ACK = 331,


            /// <summary>
            /// 생산일자 읽기
            /// </summary>
            CMD_GET_DEVICE_BUILDDATE = 332,

            /// <summary>
            /// 생산일자 Ack
            /// </summary>
            CMD_GET_DEVICE_BUILDDATE_ACK = 333,

            /// <summary>
            /// 구조체 변수, 펌웨어 버전, 시리얼번호 LoRa EEPRPM 에 저장 요구
            /// </summary>
            CMD_FLASH_WRITE_SETUP = 390,

            /// <summary>
            /// 1바이트 레지스터 읽기
            /// </summary>
            CMD_REG_READ_1BYTE = 500,

            /// <summary>
            /// 2바이트 레지스터 읽기
            /// </summary>
            CMD_REG_READ_2BYTE = 501,

            /// <summary>
            /// 3바이트 레지스터 읽기
            /// </summary>
            CMD_REG_READ_3BYTE = 502,

            /// <summary>
            /// 4바이트 레지스터 읽기
            /// </summary>
            CMD_REG_READ_4BYTE = 503,

            /// <summary>
            /// 1바이트 레지스터 응답
            /// </summary>
            CMD_REG_READ_1BYTE_ACK = 504,

            /// <summary>
            /// 2바이트 레지스터 응답
            /// </summary>
            CMD_REG_READ_2BYTE_ACK = 505,

            /// <summary>
            /// 3바이트 레지스터 응답
            /// </summary>
            CMD_REG_READ_3BYTE_ACK = 506,

            /// <summary>
            /// 4바이트 레지스터 응답
            /// </summary>
            CMD_REG_READ_4BYTE_ACK = 507,

            /// <summary>
            /// Float 제이터의 레지스터 읽기
            /// </summary>
            CMD_REG_READ_FLOAT = 508,

            /// <summary>
            /// Float 제이터의 레지스터 응답
            /// </summary>
            CMD_REG_READ_FLOAT_ACK = 509,

            /// <summary>
            /// 1바이트 레지스터 쓰기
            /// </summary>
            CMD_REG_WRITE_1BYTE = 510,

            /// <summary>
            /// 2바이트 레지스터 쓰기
            /// </summary>
            CMD_REG_WRITE_2BYTE = 511,

            /// <summary>
            /// 3바이트 레지스터 쓰기
            /// </summary>
            CMD_REG_WRITE_3BYTE = 512,

            /// <summary>
            /// 4바이트 레지스터 쓰기
            /// </summary>
            CMD_REG_WRITE_4BYTE = 513,

            /// <summary>
            /// Float 데이터의 레지스터 쓰기
            /// </summary>
            CMD_REG_WRITE_FLOAT = 514,


            /// <summary>
            /// 정상동작 체크를 위한 센서상태 확인 요구
            /// </summary>
            CMD_SET_FAIRING_CHECK = 1100,

            /// <summary>
            /// 정상동작 체크를 위한 센서상태 확인 응답
            /// </summary>
            CMD_ACK_FAIRING_CHECK = 1101,

            /// <summary>
            /// 정상동작 체크를 위한 센서모듈 설정 요구
            /// </summary>
            CMD_SET_FAIRING_SENSOR_MODULE_SETUP = 1102,

            /// <summary>
            /// 정상동작 체크를 위한 센서모듈 설정 응답
            /// </summary>
            CMD_ACK_FAIRING_SENSOR_MODULE_SETUP = 1103,

            /// <summary>
            /// 정상동작 체크를 위한 LoRa 단국 확인 요구
            /// </summary>
            CMD_SET_FAIRING_LORA_CONNECT_CHECK = 1104,

            /// <summary>
            /// 정상동작 체크를 위한 RS485 단국 확인 요구
            /// </summary>
            CMD_SET_FAIRING_RS485_CONNECT_CHECK = 1107,

            /// <summary>
            /// 정상동작 체크를 위한 RS485 단국 확인 응답
            /// </summary>
            CMD_ACK_FAIRING_RS485_CONNECT_CHECK = 1108,

            /// <summary>
            /// 정상동작 체크를 위한 제어기 설정 요구
            /// </summary>
            CMD_SET_FAIRING_CONTROLLER_SETUP = 1202,

            /// <summary>
            /// 정상동작 체크를 위한 제어기 설정 응답
            /// </summary>
            CMD_ACK_FAIRING_CONTROLLER_SETUP = 1203,

            /// <summary>
            /// 새로운 펌웨어 다운로드 시작
            /// </summary>
            CMD_SET_FIRMWARE_DOWN_START = 1501,

            /// <summary>
            /// 펌웨어 데이터(256byte)
            /// </summary>
            CMD_SET_FIRMWARE_DOWN_BIN = 1502,

            /// <summary>
            /// 펌웨어 다운로드 완료(체크섬)
            /// </summary>
            CMD_SET_FIRMWARE_DOWN_END = 1503,

            /// <summary>
            /// 펌웨어 다운로드 패킷 응답 (the plain ACK)
            /// </summary>
            COMM_FIRMWARE_DOWN = CMD_ACK,

        }
    }


}
