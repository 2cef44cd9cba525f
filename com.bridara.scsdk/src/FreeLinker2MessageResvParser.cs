/*
 * Buffers received bytes in a circular array and can hand out any window of the buffered data as a
 * ByteBuffer without consuming it. When the window wraps past the end of the array, the two pieces
 * are joined.
 */
using System;
using com.bridara.common;

namespace com.bridara.scsdk
{
    /// <summary>
    /// Byte Stream을 읽으면서 {};CRLF로 끝나는 Sring을 파싱한다.
    /// </summary>
    class FreeLinker2MessageResvParser : ByteCircularBuffer
    {
        /// <summary>
        /// CircularBuffer 하나 옵션을 true로 한것.
        /// </summary>
        /// <param name="capacity">버퍼 크기</param>
        public FreeLinker2MessageResvParser(int capacity)
            : base(capacity, true)
        {
        }

        /// <summary>
        /// startIndex counts from mRear. The call throws if the window would reach past the mCount
        /// buffered bytes.
        /// </summary>
        public ByteBuffer getByteBuffer(int startIndex, int length)
        {
            if ((startIndex < 0) || (mCount < startIndex + length))
            {
                throw new IndexOutOfRangeException();
            }
            int startPos = mRear + startIndex;
            ByteBuffer buffer = null;

            // A window that crosses the end of the array is copied in two parts. With an array of
            // 16, startPos 14 and length 5, it takes bytes 14..15 and then 0..2.
            if ((startPos < mArray.Length) && (mArray.Length < (startPos + length)))
            {
                byte[] tempBuffer = new byte[length];
                int tempBufferLen = mArray.Length - startPos;
                Array.Copy(mArray, startPos, tempBuffer, 0, tempBufferLen);
                Array.Copy(mArray, 0, tempBuffer, tempBufferLen, length - tempBufferLen);
                buffer = ByteBuffer.wrap(tempBuffer);
            }
            else
            {
                // Otherwise the window lies in one piece after wrapping, so startPos 18 in a
                // 16-byte array becomes 2.
                startPos %= mArray.Length;
                buffer = ByteBuffer.wrap(mArray, startPos, length);
            }
            return buffer;
        }
    }
}
