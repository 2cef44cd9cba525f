/*
 * Implements the connection over LibUsbDotNet. The constructor only records the registry entry and
 * its location string; open() opens the device, selects configuration 1, claims interface 0 and
 * attaches a reader on endpoint 3 and a writer on endpoint 4. Incoming data reaches
 * BulkIn_DataReceived on the reader's event path, which either raises DataReceived or fills a
 * circular buffer that readBytes drains. The choice between the two depends on UseReadMethod,
 * whose setter must run after open(). It shares one lock with the handler.
 */
using System;
using System.Linq;
using System.Text;

using System.Diagnostics;
using LibUsbDotNet;
using LibUsbDotNet.Main;
using com.bridara.common;

namespace com.bridara.scsdk
{
    /// <summary>
    /// Support USB connection interface
    /// </summary>
    public class USBConnection : ConnectionWrapper
    {
        /** Debug log tag */
        private const string TAG = @"USBConnection";

        /** Holds all usb informations */
        private UsbRegistry mUsbRegistry;
        /// <summary>
        /// Set by open() through its out argument. It is null before open() and after close().
        /// </summary>
        private UsbDevice mUsbDevice;

        /** Endpoints */
        private UsbEndpointReader mBulkIn;      // 3 - in
        /// <summary>
        /// Opened by open(). writeBytes called before open() or after close() dereferences null.
        /// </summary>
        private UsbEndpointWriter mBulkOut;     // 4 - out

        /** receive buffer */
        private ByteCircularBuffer mRecvBuffer;

        /// <summary>
        /// Read once in the constructor and returned by getConnectionName.
        /// </summary>
        private string mLocationInfo;

        /// <summary>
        /// Holds the value given to setTimeout; defaults to 1000.
        /// </summary>
        private int mTimeOut = 1000;

        private bool mUseReadMethod;

        public override bool UseReadMethod
        {
            get
            {
                // Read without the lock. A bool read is atomic.
                return mUseReadMethod;
            }
            set
            {
                // The same lock as BulkIn_DataReceived, so the handler never sees the flag and the
                // buffer out of step.
                lock (this)
                {
                    mUseReadMethod = value;
                    if (mUseReadMethod)
                    {
                        // Capacity is four times the reader's buffer size; for example, a
                        // 4096-byte ReadBufferSize gives 16384 bytes. mBulkIn must already be
                        // open.
                        mRecvBuffer = new ByteCircularBuffer(mBulkIn.ReadBufferSize * 4, true);
                    }
                    else
                    {
                        // Switching back drops any bytes not yet read.
                        mRecvBuffer = null;
                    }
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public USBConnection(UsbRegistry usbInfo)
        {
            // Construction does not open the device.
            mUsbRegistry = usbInfo;

            // initialize connection
            mLocationInfo = mUsbRegistry.DeviceProperties["LocationInformation"].ToString();
        }

        /// <summary>
        /// Set timeout
        /// </summary>
        /// <param name="timeout"></param>
        public override void setTimeout(int timeout)
        {
            mTimeOut = timeout;
        }

        /// <summary>
        /// Open device
        /// </summary>
        /// <returns></returns>
        public override int open()
        {
            // open usbhandle
            bool result = mUsbRegistry.Open(out mUsbDevice);
            if (result == true)
            {
                try
                {
                    // If the device is not an IUsbDevice, the cast yields null and the next line
                    // throws. The catch turns that into ERROR_USB_DEVICE_OPEN_FAIL.
                    IUsbDevice wholeUsbDevice = mUsbDevice as IUsbDevice;
                    wholeUsbDevice.SetConfiguration(1);
                    wholeUsbDevice.ClaimInterface(0);


                    // Flushing before the handler is attached discards stale data. Enabling
                    // DataReceived then starts event-driven reading.
                    mBulkIn = mUsbDevice.OpenEndpointReader(ReadEndpointID.Ep03);
                    mBulkIn.Flush();
                    mBulkIn.DataReceived += new EventHandler<EndpointDataEventArgs>(BulkIn_DataReceived);
                    mBulkIn.DataReceivedEnabled = true;


                    mBulkOut = mUsbDevice.OpenEndpointWriter(WriteEndpointID.Ep04);
                    mBulkOut.Flush();

                    return SdkConsts.RESULT_OK;
                }
                catch (Exception e)
                {
                    Log.e(TAG, e.ToString());
                    return SdkConsts.ERROR_USB_DEVICE_OPEN_FAIL;
                }
            }
            else
            {
                // Both failure paths return the same code.
                return SdkConsts.ERROR_USB_DEVICE_OPEN_FAIL;
            }
        }

        /// <summary>
        /// Is USB opened
        /// </summary>
        /// <returns></returns>
        public override bool isOpen()
        {
            if (mUsbDevice == null)
            {
                return false;
            }
            else
            {
                return mUsbDevice.IsOpen;
            }
        }

        /// <summary>
        /// get device connection type
        /// </summary>
        /// <returns></returns>
        public override DEVICE_CONN_TYPE getType()
        {
            return DEVICE_CONN_TYPE.QUSB;
        }

        /// <summary>
        /// Get connection information
        /// </summary>
        /// <returns></returns>
        public override string getConnectionName()
        {
            return mLocationInfo;
        }

        /// <summary>
        /// Writes bytes
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="bytesCount"></param>
        /// <returns></returns>
        public override int writeBytes(byte[] buffer)
        {
            // Sends the whole array, starting at offset 0.
            return writeBytes(buffer, 0, buffer.Length);
        }
        public override int writeBytes(byte[] buffer, int offset, int bytesCount)
        {
            // Logs the whole array minus its first and last bytes; for a 5-byte buffer that is
            // bytes 1 to 3. Arrays shorter than 2 bytes make GetString throw.
            Log.d(TAG, "Writes : " + Encoding.UTF8.GetString(buffer, 1, buffer.Length - 2));

            int length = 0;

            ErrorCode ec = mBulkOut.Write(buffer, offset, bytesCount, -1, out length);
            if (ec == ErrorCode.None)
            {
                // On success, returns the count the library reports as transferred. Any library
                // error maps to -1.
                return length;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Read bytes
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="bytesCount"></param>
        /// <returns></returns>
        public override int readBytes(byte[] buffer, int offset, int bytesCount)
        {
            // Returns 0 outside read mode, the same value as an empty buffer.
            if (!mUseReadMethod)
            {
                return 0;
            }

            // Never blocks. For example, asking for 64 bytes with 10 buffered copies 10 and
            // returns 10.
            int readBytes = Math.Min(bytesCount, mRecvBuffer.size());
            if (0 < readBytes)
            {
                mRecvBuffer.popBytes(buffer, offset, readBytes);
            }

            return readBytes;
        }

        /// <summary>
        /// Closes USB
        /// </summary>
        public override void close()
        {
            // Events are disabled first so no handler runs during teardown. The null checks let
            // close() run after a failed open or a second time.
            if (mBulkIn != null)
            {
                mBulkIn.DataReceivedEnabled = false;
                mBulkIn.Flush();
                mBulkIn.Abort();
                mBulkIn.Dispose();
                mBulkIn = null;
            }

            if (mBulkOut != null)
            {
                mBulkOut.Flush();
                mBulkOut.Abort();
                mBulkOut.Dispose();
                mBulkOut = null;
            }

            if (mUsbDevice != null)
            {
                IUsbDevice wholeUsbDevice = mUsbDevice as IUsbDevice;
                // The interface is released before the device is closed.
                wholeUsbDevice.ReleaseInterface(0);

                mUsbDevice.Close();
                mUsbDevice = null;
            }
            // A static call, not tied to this instance's device.
            UsbDevice.Exit();
        }


        public string getLocationInfo()
        {
            // Reads the property again instead of returning the cached mLocationInfo.
            return mUsbRegistry.DeviceProperties["LocationInformation"].ToString();
        }




        #region -- Event Handlers



        /// <summary>
        /// Runs on the reader's event path, not the caller's thread.
        /// </summary>
        private void BulkIn_DataReceived(object sender, EndpointDataEventArgs e)
        {
            lock (this)
            {
                try
                {
                    // Null or empty events are ignored.
                    if (e.Buffer != null && 0 < e.Count)
                    {
                        if (mUseReadMethod)
                        {
                            // Guards against a null buffer while the flag is set.
                            if (mRecvBuffer != null)
                            {
                                mRecvBuffer.pushBytes(e.Buffer, 0, e.Count);
                            }
                        }
                        else
                        {
                            // Subscribers run while the lock is held, so a UseReadMethod change
                            // from another thread waits until they return.
                            onDataReceived(e.Buffer, e.Count);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Exceptions, including those from subscribers, are logged and swallowed, so
                    // the reader's event path keeps running.
                    Log.e(TAG, exc.ToString());
                }
            }
        } /* BulkIn_DataReceived() */

        #endregion


    } /* end of USBConnection */
} /* end of namespace */
