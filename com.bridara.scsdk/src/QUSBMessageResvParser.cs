using System.Collections.Generic;
using System.Linq;
using com.bridara.common;

namespace com.bridara.scsdk
{
    /** 센서에서 읽은 바이트배열을 버퍼링한 후, 정확한 패킷 단위로 읽는 형태를 위한 클래스.
     */
    class QUSBMessageResvParser : ByteCircularBuffer
    {
        private List<QUSBMessage> tmpParseBuffer;

        public QUSBMessageResvParser(int capacity)
            : base(capacity, true)
        {
            this.tmpParseBuffer = new List<QUSBMessage>();
        }

        /// <summary>
        /// Drains every complete packet now buffered and returns them in arrival order. An
        /// incomplete tail stays buffered for the next call, and an empty buffer yields an empty
        /// array.
        /// </summary>
        public QUSBMessage[] createFromRecvBuffer()
        {
            this.tmpParseBuffer.Clear();

            while (0 < base.size())
            {
                // [1] : STX(1byte) 가 있을 때까지 드로우
                int stxIndex = base.find(0, (byte)0x02);
                if (stxIndex < 0)
                {
                    // STX 를 찾지 못함 -> 모두 무시
                    base.clear();
                    break;
                }
                else if (0 < stxIndex)
                {
                    // [1-1] : STX 이전에 존재하는 잡음은 제거
                    Log.e("SK", "쓰레기 데이터가 (" + stxIndex + ") byte 만큼 존재합니다. 이 데이터는 버려야 합니다.");
                    base.drawBytes(stxIndex);
                }


                // [2] : 패킷이 최소 길이 (17byte) 이상일 때까지 대기
                if (base.size() < 17)
                {
                    // 패킷을 구성하는데 최소한의 조건을 충족하지 못했음을 의미함
                    // 시간을 가지고 대기해야 함
                    Log.e("SK", "데이터가 더 있어야, 패킷이 완성된다.");
                    break;
                }

                // [3] : 현재 있는 데이터가 ETX를 포함하는 지 확인
                int etxIndex = base.find(16, (byte)0x03);
                if (etxIndex < 0)
                {
                    // ETX를 찾지 못함
                    if (57 <= base.size())
                    {
                        // DATA 를 거르지 않은 일반 텍스트 타입의 최대 크기를 초과했을 때
                        // 1바이트씩 다시 드로우
                        base.drawBytes(1);
                        continue;
                    }
                    Log.e("SK", "데이터가 더 있어야, 패킷이 완성된다.");
                    break;
                }

                // [4] : 검출된 ETX를 파싱할 임시 버퍼에 복사
                ByteBuffer temp = ByteBuffer.allocate(etxIndex + 1);
                base.getBytes(0, temp.array(), 0, temp.capacity());

                // [5] : 검출된 세그먼트를 파싱하여 패킷 객체로 만들고 결과에 따른 처리
                QUSBMessage msg;
                int parseResult = QUSBMessage.parseMessage(temp, out msg);
                switch (parseResult)
                {
                    case -10:
                    case -9:
                    case -7:
                        // Packet 검증 실패
                        Log.e("SK", "Start Code 와 End Code 는 확인했는데, CheckSum 이 비정상이다. 패킷 중간에 변조가 발생했다!");
                        // 무효 처리
                        base.drawBytes(temp.capacity());
                        break;
                    // Any other result code keeps the message.
                    default:
                        this.tmpParseBuffer.Add(msg);
                        base.drawBytes(temp.capacity());
                        break;
                }
            }
            return this.tmpParseBuffer.ToArray();
        }
    }
}
