namespace com.bridara.scsdk
{
    using com.bridara.common;

    using System;

    using System.Collections.Generic;

    /// <summary>
    /// Extracts complete, verified packets from received bytes. An incomplete tail stays buffered
    /// for the next call.
    /// </summary>
    internal class SMBLMessageResvParser:ByteCircularBuffer
    {
		private List<SMBLMessage> tmpParseBuffer; 

		public SMBLMessageResvParser(int capacity, bool isLittleEndian):base(capacity, isLittleEndian) {
			tmpParseBuffer = new List<SMBLMessage>();
		}

		/// <summary>
		/// 원형버퍼 내에서 StartWord가 존재하면 그 위치를 반환함.
		/// 그렇지 않고 못찾으면 -1을 반환 함.
		/// </summary>
		/// <returns></returns>
		private  int findStartCode() {
			// Returns the first offset whose 4 bytes equal PACKET_START_CODE.
			int s = base.size();
			int checkStopPos = s - 4;
			for(int i = 0; i < checkStopPos; i++) {
				if((UInt32)SMBLMessage.PACKET_START_CODE == (UInt32)base.getInt(i)) {
					return i;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Expects the start code at offset 0, since the caller drops earlier bytes. Reads the
		/// payload length at offset 8 and copies the whole packet without consuming it; a length of
		/// 8 gives 28 bytes.
		/// </summary>
		private Pair<int, ByteBuffer> detectPacket() {
			// 최소 패킷은 20 byte 이상이여야 한다.
			if(base.size() < SMBLMessage.MIN_PACKETSIZE) {
				return new Pair<int, ByteBuffer>(SMBLMessage.ERRNO_PARSE_PACKETSIZE_TOO_SMALL, null);
			}
			
			// packet 의 cmd 와 data, chk 의 총 길이.
			// packet 헤더 16byte
			// packet 데이터 필드 4byte(data length), 가변
			// packet checkSum 필드 4byte
			// packet EndCode 필드 4byte
			int commandDataSize = base.getInt(8);
			if((commandDataSize < 0) || (SMBLMessage.MAX_PACKET_DATA_SIZE < commandDataSize)) {
				return new Pair<int, ByteBuffer>(SMBLMessage.ERRNO_PARSE_INVALID_DATA_SIZE, null);
			}
			
			int used = 20 + commandDataSize;
			
			if(SMBLMessage.MAX_PACKETSIZE < used) {
				Log.e("Critical", "Packet Size Is Too Huge !! " + used); 
				return new Pair<int, ByteBuffer>(SMBLMessage.ERRNO_PARSE_PACKETSIZE_TOO_HUGE, null);
			}
			
			// 패킷의 전체 사이즈를 읽게되면...
			int size = base.size();
			if(size < used) {
				return new Pair<int, ByteBuffer>(SMBLMessage.ERRNO_PARSE_PARTIAL_PACKET, null);
			}

			ByteBuffer packetBuffer = ByteBuffer.allocate(used);
			base.getBytes(0, packetBuffer.array(), 0, used);
			
			return new Pair<int, ByteBuffer>(0, packetBuffer);// 최초에 findStartCode 로 찾았기 때문에 startcode 는 존재한다.
			
		}

		public SMBLMessage[] createFromRecvBuffer() {
			// The list is cleared and reused on every call. The returned array is new each time
			// and is empty when no complete packet is available.
			tmpParseBuffer.Clear();

			while(true) {
				int num = findStartCode();

				if(num < 0) {
					break;
				}
				if(0 < num) {
					Log.e("SK", "쓰레기 데이터가 (" + num  + ") byte 만큼 존재합니다. 이 데이터는 버려야 합니다.");
					base.drawBytes((int)num);
				}
				
				Pair<int, ByteBuffer> tup = detectPacket();

				// Not enough bytes yet, so they are kept until more data arrives.
				if(tup.first == SMBLMessage.ERRNO_PARSE_PACKETSIZE_TOO_SMALL || 
				   tup.first == SMBLMessage.ERRNO_PARSE_PARTIAL_PACKET) {
					break;
				}

				if(tup.first == SMBLMessage.ERRNO_PARSE_PACKETSIZE_TOO_HUGE ||
				   tup.first == SMBLMessage.ERRNO_PARSE_INVALID_DATA_SIZE) {
					Log.e("SK", "정상적인 패킷이 아닙니다. 다음 StartCode 를 검색합니다.");
					// Dropping only the 4-byte start code lets the next scan resync on a later
					// start code.
					base.drawBytes(4);
					continue;
				}
				
				SMBLMessage msg = new SMBLMessage(tup.second);
				int resCode = msg.verify();
				if(resCode < 0) {
						switch(resCode) {
							case SMBLMessage.ERRNO_PARSE_PACKETSIZE_TOO_SMALL:
							case SMBLMessage.ERRNO_PARSE_PACKETSIZE_INVALID:
								// 이미 상위에서 체크함.
								// 이런일일 발생하면 안된다.
								Log.e("SK", "위에서 확인했으니 이런일이 발생하면 안된다!. Packet 의 크기가 비정상입니다.!");
								base.drawBytes(4);
								continue;
							case SMBLMessage.ERRNO_PARSE_INVALID_STARTCODE:
								// 이미 상위(detectPacket) 에서 체크함.
								// 위에서 체크했었는데...... java 로 바꿨으니까 네이티브쪽 변수사이즈까지 바뀌면서
								// 실수 했나보다. StartCode 부터 읽어서 4byte 만큼 comparison.
								// ERRNO_PARSE_INVALID_STARTCODE
								Log.e("SK", "위에서 확인했으니 이런일이 발생하면 안된다!. Start Code 가 비정상입니다.!");
								base.drawBytes(4);
								continue;
							case SMBLMessage.ERRNO_PARSE_INVALID_ENDCODE:
								// 엔드코드 유효성 실패.
								Log.e("SK", "Start Code 는 찾았는데 End Code 가 없다! 패킷의 중간이 손실되었을 가능성이 높다!");
								// Only the start code is dropped, because the length field that
								// set the packet size may itself be damaged.
								base.drawBytes(4);
								continue;
							case SMBLMessage.ERRNO_PARSE_INVALID_CHECKSUM:
								// 체크섬 검증 실패
								Log.e("SK", "Start Code 와 End Code 는 확인했는데, CheckSum 이 비정상이다. 패킷 중간에 변조가 발생했다!");
								// Length and end code matched, so the whole packet is skipped.
								base.drawBytes((int)msg.length());
								continue;
							default:
								continue;
						}
				}
				
				tmpParseBuffer.Add(msg);
				base.drawBytes((int)msg.length());
			}
			
			return tmpParseBuffer.ToArray();
		}
		
    }
}
