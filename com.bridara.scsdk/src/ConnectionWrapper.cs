namespace com.bridara.scsdk
{
    /// <summary>
    /// Particular connection methods(interface)
    /// </summary>
    public abstract class ConnectionWrapper
    {
        /// <summary>
        /// byteCounts is the number of valid bytes at the start of buffer. The array may be longer,
        /// so read byteCounts bytes and not buffer.Length.
        /// </summary>
        public delegate void DataReceivedEventHandler(byte[] buffer, int byteCounts);

        // 밖으로 발사되는 이벤트에 대한 handler
        public event DataReceivedEventHandler DataReceived;

        /// <summary>
        /// event를 발사한다. 이벤트가 없으면 fire하지 않는다.
        /// </summary>
        /// <param name="buffer">received data pointer </param>
        /// <param name="byteCounts">received byte count</param>
        protected void onDataReceived(byte[] buffer, int byteCounts)
        {
            // With no subscriber the received bytes are dropped; they are not kept for a later
            // read.
            if (DataReceived != null)
            {
                DataReceived(buffer, byteCounts);
            }
        }

        /// <summary>
        /// readBytes의 사용 유무
        /// set to false; onDataReceived(including measure data) is called
        /// set to true; receive buffer is cached and you have to read bytes directly.
        /// </summary>
        public abstract bool UseReadMethod { get; set; }

        /// <summary>
        /// Wait timeout
        /// </summary>
        /// <param name="timeout"></param>
        public abstract void setTimeout(int timeout);

        /// <summary>
        /// Open device
        /// </summary>
        /// <returns></returns>
        public abstract int open();

        /// <summary>
        /// Is device opened?
        /// </summary>
        public abstract bool isOpen();

        /// <summary>
        /// Get device connection type
        /// </summary>
        /// <returns></returns>
        public abstract DEVICE_CONN_TYPE getType();

        /// <summary>
        /// Get connection name. It used to retrive deviece name and SN
        /// </summary>
        public abstract string getConnectionName();

        public abstract int writeBytes(byte[] buffer);
        public abstract int writeBytes(byte[] buffer, int offset, int bytesCount);
        /// <summary>
        /// Returns the number of bytes copied into buffer from offset on. In USBConnection it never
        /// waits and returns 0 unless UseReadMethod is true.
        /// </summary>
        public abstract int readBytes(byte[] buffer, int offset, int bytesCount);


        public abstract void close();
    } /* end of class */
} /* end of namespace */
