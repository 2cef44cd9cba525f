/*
 * Builds and checks the framed packets exchanged with the device. Each frame holds a 32-bit start
 * code, a command, a payload length, the payload, a 32-bit additive checksum and an end code.
 * createMessage frames an outgoing payload through the private constructor, which writes these
 * fields in order into a buffer of payload + 20 bytes. parsePacket and the internal constructor
 * hold received bytes instead. verify and the accessors read fields at fixed offsets: command at
 * 4, length at 8, checksum and end code in the last 8 and 4 bytes. Every reader therefore assumes
 * the buffer capacity equals the exact packet size.
 */
namespace com.bridara.scsdk
{
    using com.bridara.common;

    using System;

    using System.Text;


    public class SMBLMessage
    {
	
		/// <summary>
		/// Command codes carried in the second 32-bit field. Members without an explicit value take
		/// the previous value plus one. The last two names share the FreeLinker2 setup value, so a
		/// decoded command compares equal to all three names.
		/// </summary>
		public  enum Cmd {
			MTSYNC_CMD_UNDEFINED = -1,// control character 가 안걸린 경우 이다.
			ACK_CMD = 0x434E5953,//'SYNC',

			/// <summary>
			/// Worked example of the implicit numbering: CONNECT_OK is 0x10000001 and
			/// SENSOR_CONNECT_STATUS_ACK ends at 0x10000012. The explicit 0x10000013 on
			/// ADC_SNAPSHOT_QUERY therefore continues the same run without a gap.
			/// </summary>
			MTSYNC_CMD_CONNECT_QUERY = 0x10000000,
			MTSYNC_CMD_CONNECT_OK,
			
			MTSYNC_CMD_GETDEVICEINFO_QUERY,
			MTSYNC_CMD_GETDEVICEINFO_ACK,//3
			
			MTSYNC_CMD_GETCHANNELINFO_QUERY,
			MTSYNC_CMD_GETCHANNELINFO_ACK,
			
			MTSYNC_CMD_SNAPSHOT_READ_QUERY,
			MTSYNC_CMD_SNAPSHOT_READ_ACK,
			
			MTSYNC_CMD_SNAPSHOT_WRITE_QUERY,
			MTSYNC_CMD_SNAPSHOT_WRITE_ACK,


			MTSYNC_CMD_RUN_QUERY,
			MTSYNC_CMD_RUN_ACK,
			
			MTSYNC_CMD_RUN_READ_ACK,
			MTSYNC_CMD_RUN_WRITE_ACK,
				
			MTSYNC_CMD_STOP_QUERY,
			MTSYNC_CMD_STOP_ACK,
				
			MTSYNC_CMD_SEND_SENSORDATA,
			
			MTSYNC_CMD_SENSOR_CONNECT_STATUS_QUERY,
			MTSYNC_CMD_SENSOR_CONNECT_STATUS_ACK,
			
			MTSYNC_CMD_SENSOR_CONNECT_BATTERY_STATUS_ACK = 0x14000001,//335544321 
			

			MTSYNC_CMD_ADC_SNAPSHOT_QUERY = 0x10000013,
			MTSYNC_CMD_ADC_SNAPSHOT_ACK,
			
			MTSYNC_CMD_ADC_RUN_QUERY,
			MTSYNC_CMD_ADC_RUN_ACK,
			
			MTSYNC_CMD_ADC_RUN_READ_ACK,
			MTSYNC_CMD_ADC_RUN_WRITE_ACK,
			
			MTSYNC_CMD_ADC_RUN_STOP_QUERY,
			MTSYNC_CMD_ADC_RUN_STOP_ACK,
			
			MTSYNC_CMD_OSUPDATE_INIT_QUERY,
			MTSYNC_CMD_OSUPDATE_INIT_ACK,
			
			MTSYNC_CMD_OSUPDATE_END_QUERY,
			MTSYNC_CMD_OSUPDATE_END_ACK,
			
			MTSYNC_CMD_OSUPDATE_WRITE_QUERY,
			MTSYNC_CMD_OSUPDATE_WRITE_ACK,
			
			MTSYNC_CMD_WAVEGEN_START_QUERY,
			MTSYNC_CMD_WAVEGEN_START_ACK,
			
			MTSYNC_CMD_WAVEGEN_STOP_QUERY,
			MTSYNC_CMD_WAVEGEN_STOP_ACK,
			
			MTSYNC_CMD_SET_BUZZER_QUERY,
			MTSYNC_CMD_SET_BUZZER_ACK,
			
			MTSYNC_CMD_GET_VERSION_QUERY,// sdk version query
			MTSYNC_CMD_GET_VERSION_ACK,
			
			MTSYNC_CMD_SET_SENSORCHECKDATA_QUERY,// provider 필요정보 설정
			MTSYNC_CMD_SET_SENSORCHECKDATA_ACK,

			MTSYNC_CMD_RUN_READ_N_ACK = 0x12000000,		/* MTSYNC_CMD_RUN_READ_ACK */
			MTSYNC_CMD_RUN_READ_N01_ACK = 0x12000001,	/* MTSYNC_CMD_RUN_READ_N01_ACK */
			MTSYNC_CMD_RUN_READ_N02_ACK = 0x12000002,	/* MTSYNC_CMD_RUN_READ_N02_ACK */
			MTSYNC_CMD_RUN_READ_N03_ACK = 0x12000003   ,/* MTSYNC_CMD_RUN_READ_N03_ACK */
			MTSYNC_CMD_RUN_READ_N04_ACK = 0x12000004 ,	/* MTSYNC_CMD_RUN_READ_N04_ACK */
			
			MTSYNC_CMD_SNAPSHOT_READ_SMALL_ACK = 0x12110000,
			MTSYNC_CMD_SNAPSHOT_READ_LARGE_ACK = 0x12110001,
			MTSYNC_CMD_SNAPSHOT_READ_VARIABLE_ACK = 0x12110002,
			
			
			MTSYNC_CMD_RUN_READ_SMALL_ACK = 0x12220000,
			MTSYNC_CMD_RUN_READ_LARGE_ACK = 0x12220001,
			MTSYNC_CMD_RUN_READ_VARIABLE_ACK = 0x12220002,
			
			MTSYNC_CMD_SNAPSHOT_READ_FAIL_ACK = 0x12003000,
			MTSYNC_CMD_SNAPSHOT_READ_BYTE_ACK = 0x12003001,
			
			MTSYNC_CMD_RUN_READ_BYTE_VARIABLE_ACK = 0x12003002,

			MTSYNC_CMD_SET_SENSORCHECKDATA_SIMPLE_QUERY = 0x12004000,
			MTSYNC_CMD_SET_SENSORCHECKDATA_SIMPLE_ACK,
			
			MTSYNC_CMD_SENSOR_CONNECT_BATTERY_ADRESS_STATUS_ACK = 0x14000041,

			MTSYNC_CMD_INNER_SENSOR_ENABLE = 0x14000120,
			MTSYNC_CMD_INNER_SENSOR_ENABLE_ACK,
			
			MTSYNC_CMD_ADC_RUN_READ_SET_INDEX = 0x13000000,
			MTSYNC_CMD_OSUPDATE_WRITE_FAIL_ACK = 0x21000000,
			
			MTSYNC_CMD_OSUPDATE_END_FAIL_ACK = 0x21000001,
			

			
			
			MTSYNC_CMD_CHECKSUM_ERROR_ACK = 0x44000013,// MT_STATUS_CMD_CHECKSUM_ERROR
			
			MTSYNC_CMD_SNAPSHOT_READ_SIMPLE_QUERY = 0x15000011,


			MTSYNC_CMD_I2C_ONECHANNEL_READ_32BYTE_QUERY = 0x15A00001 ,// 2022-01-14 : RWBuffer 16bytes -> 32bytes
			MTSYNC_CMD_I2C_ONECHANNEL_READ_32BYTE_ACK = 0x15A00010 ,// 2022-01-14 : RWBuffer 16bytes -> 32bytes
			
			MTSYNC_CMD_I2C_ONECHANNEL_WRITE_32BYTE_QUERY  = 0x15A00002,// 2022-01-14 : RWBuffer 16bytes -> 32bytes
			MTSYNC_CMD_I2C_ONECHANNEL_WRITE_32BYTE_ACK = 0x15A00020,// 2022-01-14 : RWBuffer 16bytes -> 32bytes
			MTSYNC_CMD_I2C_ONECHANNEL_WRITE_FAIL_ACK = 0x15B00001 ,// 2022-01-14 : RWBuffer 16bytes -> 32bytes
			MTSYNC_CMD_I2C_ONECHANNEL_READ_FAIL_ACK = 0x15B00020 ,// 2022-01-14 : RWBuffer 16bytes -> 32bytes
			
			MTSYNC_CMD_SNAPSHOT_WRITE_FAIL_ACK = 0x15C00021,
			MTSYNC_CMD_SET_FREELINKER2_SENSOR_SETUP = 0x16000001,
			MTSYNC_CMD_SET_FREELINKER2_SENSOR_SETUP_ACK,
			// FreeLinker2 range/calibration requests go out as its sensor-setup command
			MTSYNC_CMD_RANGECHANGE_QUERY = MTSYNC_CMD_SET_FREELINKER2_SENSOR_SETUP,
			MTSYNC_CMD_CALIBRATION_QUERY = MTSYNC_CMD_SET_FREELINKER2_SENSOR_SETUP
		}
		

		/// <summary>
		/// Both markers are compared as whole unsigned 32-bit values at offset 0 and at capacity -
		/// 4, by verify here and by the receive parser.
		/// </summary>
		public const uint PACKET_START_CODE = 0x55AAF1A5;

		public const uint  PACKET_END_CODE = 0xAA55F055;

        /// <summary>
        /// The byte constants list each marker's bytes from least to most significant. For example,
        /// 0x55AAF1A5 splits into A5, F1, AA, 55, which is the order the bytes appear in
        /// little-endian memory.
        /// </summary>
        public const byte PACKET_START_CODE_BYTE1 = 0xA5;
        public const byte PACKET_START_CODE_BYTE2 = 0xF1;
        public const byte PACKET_START_CODE_BYTE3 = 0xAA;
        public const byte PACKET_START_CODE_BYTE4 = 0x55;

        public const byte PACKET_END_CODE_BYTE1 = 0x55;
        public const byte PACKET_END_CODE_BYTE2 = 0xF0;
        public const byte PACKET_END_CODE_BYTE3 = 0x55;
        public const byte PACKET_END_CODE_BYTE4 = 0xAA;
        
		public const int A_OPEN = 0x4E45504F;
		public const int A_OKAY = 0x59414B4F;
		public const int A_CLSE = 0x45534C43;
		public const int A_WRTE = 0x45545257;
		public const int A_VERSION = 0x01000000;

		public const int MAX_PAYLOAD = 4096;
		public const int MAX_PACKETSIZE = 4096;
		/// <summary>
		/// Frame overhead is five 32-bit fields (start, command, length, checksum, end), so an
		/// empty payload gives a 20-byte packet.
		/// </summary>
		public const int MIN_PACKETSIZE = 20;
		public const int OFF_PAYLOAD = 12; // after start code, command and length
		/// <summary>
		/// 4096 - 20 = 4076 is the largest payload length the receive parser accepts before
		/// rejecting the length field.
		/// </summary>
		public const int MAX_PACKET_DATA_SIZE = MAX_PACKETSIZE - MIN_PACKETSIZE;
		// parse 완료시의 관련 상태코드

		
		public const int ERRNO_PARSE_PACKETSIZE_TOO_SMALL = -1;
		/// <summary>
		/// Parse results are negative; verify returns 0 on success and the first failing check
		/// otherwise.
		/// </summary>
		public const int ERRNO_PARSE_PACKETSIZE_INVALID = -2;
		public const int ERRNO_PARSE_PACKETSIZE_TOO_HUGE = -3;
		public const int ERRNO_PARSE_START_CODE_NOT_EXIST = -4;
		public const int ERRNO_PARSE_INVALID_STARTCODE = -5;
		public const int ERRNO_PARSE_INVALID_ENDCODE = -6;
		public const int ERRNO_PARSE_INVALID_CHECKSUM = -7;
		public const int ERRNO_PARSE_PARTIAL_PACKET = -8;
		public const int ERRNO_PARSE_INVALID_DATA_SIZE = -9;
		
		private ByteBuffer mBuffer = null;

        /// <summary>
        /// Maps a raw command integer to Cmd. Any value that no member defines becomes
        /// MTSYNC_CMD_UNDEFINED (-1) instead of an out-of-range enum value.
        /// </summary>
        public static Cmd Cmd_valueOf(int value)
        {
            if (Enum.IsDefined(typeof(Cmd), value))
            {
                return (Cmd)value;
            }
            return Cmd.MTSYNC_CMD_UNDEFINED;
        }

        /// <summary>
        /// Keeps the given buffer as the packet without checking it. Callers should run verify
        /// before trusting any field.
        /// </summary>
        internal SMBLMessage(ByteBuffer rawPacketBuffer) {
			this.mBuffer = rawPacketBuffer;
		}

		// create message
		private SMBLMessage(Cmd command, byte[] buffer, int bufOffset, int byteCount) {
			// Capacity is fixed at payload + 20 here. length, contentLength and getCheckSum all
			// derive positions from this capacity.
			mBuffer = ByteBuffer.allocate(byteCount + MIN_PACKETSIZE);
			mBuffer.putUInt(PACKET_START_CODE);
			mBuffer.putInt((int)command);
			mBuffer.putInt(byteCount);

			int checkSum = 0;
			if (0 < byteCount)
			{	
				int byteCount2 = byteCount + bufOffset;
				
				// The payload is copied only when the source array really holds byteCount bytes
				// after bufOffset. Otherwise the payload area is zero-filled so that the frame
				// keeps its declared size.
				if((buffer != null) &&(byteCount2 <= buffer.Length)) 
				{
					mBuffer.put(buffer, bufOffset, byteCount);
					// The checksum is computed after the payload is written but before the
					// checksum slot is filled. Its summing loop stops short of the last 8 bytes in
					// any case.
					checkSum = computeCheckSum();
				}
				else
				{
					
					Log.e("SMBLMessage", "buffer is null or buffer size is too small !!!");
					
					for(int i = 0; i < byteCount; i++)
					{
						mBuffer.put((byte)0);
					}
					checkSum = 0;
				}
			}
			else {
				// With no payload the sum covers only the start code, the command and the zero
				// length word.
				checkSum = computeCheckSum();
			}

			mBuffer.putInt(checkSum);
			mBuffer.putUInt(PACKET_END_CODE);
		}

        /// <summary>
        /// Decodes the raw binary frame as UTF-8, so the markers, lengths and checksum appear as
        /// arbitrary characters.
        /// </summary>
        public override string ToString()
        {
            return UTF8Encoding.UTF8.GetString(mBuffer.array());
        }
		
		
		public byte[] getByteArray()
		{
			return mBuffer.array();
		}
		
		public ByteBuffer getBuffer() {
			return mBuffer;
		}

		/// <summary>
		/// Total frame size in bytes, including the 20 bytes of overhead. The receive parser uses
		/// it to discard a whole frame.
		/// </summary>
		public int length() {
			return mBuffer.capacity();
		}
		
		/// <summary>
		/// Payload byte count derived from capacity rather than from the length field at offset 8.
		/// </summary>
		public int contentLength() {
			return mBuffer.capacity() - MIN_PACKETSIZE;
		}

		
		/// <summary>
		/// Raw command integer, kept even when no Cmd member matches it.
		/// </summary>
		public int getCommand() {
			return mBuffer.getIntAt(4);
		}
		
		public Cmd getCmd() {
			return Cmd_valueOf(mBuffer.getIntAt(4));
		}
		
		/// <summary>
		/// Reads the checksum as stored, from the slot 8 bytes before the end of the buffer.
		/// </summary>
		public int getCheckSum() {
			return mBuffer.getIntAt(mBuffer.capacity() - 8);
		}
		
		public int getDataLength() {
			return mBuffer.getIntAt(8);
		}

		public int computeCheckSum()
		{
			return computeCheckSum(mBuffer);
		}

		private static int computeCheckSum(ByteBuffer buffer)
		{
			int checkSum = 0;
			// Adds every 32-bit word from offset 0 up to capacity - 12, letting the int overflow
			// and wrap. For a 20-byte frame this is the words at 0, 4 and 8, i.e. start code +
			// command + length.
			for (int i = 0; i < (buffer.capacity()- 8); i+=4) {
				checkSum += buffer.getIntAt(i);
			}
			return checkSum;
		}


		public int verify()
		{
			return verify(mBuffer);
		}

		/// <summary>
		/// Checks run in a fixed order: size at least 20, size a multiple of 4, start code, end
		/// code, then checksum. Only the first failure is reported.
		/// </summary>
		private static int verify(ByteBuffer buffer)
		{
		
			int packetSize = buffer.capacity();

			if(packetSize < MIN_PACKETSIZE) {
				return ERRNO_PARSE_PACKETSIZE_TOO_SMALL;
			}
			if(packetSize % 4 != 0) {
				return ERRNO_PARSE_PACKETSIZE_INVALID;
			}

			if((PACKET_START_CODE) != buffer.getUIntAt(0)) {
				return ERRNO_PARSE_INVALID_STARTCODE;
			}

			if((PACKET_END_CODE) != buffer.getUIntAt(packetSize - 4)) {
				return ERRNO_PARSE_INVALID_ENDCODE;
			}
			int checkSum = computeCheckSum(buffer);
			if( buffer.getIntAt(packetSize - 8) != checkSum) {
				return ERRNO_PARSE_INVALID_CHECKSUM;
			}
			return 0;
		}

		/// <summary>
		/// Verifies the first bytesCount bytes of the array in place. Only on success are they put
		/// into a newly allocated buffer of exactly bytesCount bytes, so length() matches the
		/// frame. Any failure returns null and the specific error code is not passed on.
		/// </summary>
		public static SMBLMessage parsePacket(byte[] bytesArray, int bytesCount)
		{
            ByteBuffer bytes = ByteBuffer.wrap(bytesArray, 0, bytesCount);
			
			if(0 == verify(bytes)) {
                ByteBuffer buffer = ByteBuffer.allocate(bytesCount);
                buffer.put(bytesArray, 0, bytesCount);
				return new SMBLMessage(buffer);
			}
            return null;

		}
		
		/// <summary>
		/// Builds a payload-less 20-byte frame for the given command.
		/// </summary>
		public static SMBLMessage createMessage(Cmd command) {
			return createMessage(command, null, 0, 0);
		}

		public static SMBLMessage createMessage(Cmd command, byte[] dataBuffer, int startIndex, int length) {
			return new SMBLMessage(command, dataBuffer, startIndex, length);
		}

    }
}
