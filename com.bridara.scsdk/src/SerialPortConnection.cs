/*
 * Wraps a System.IO.Ports.SerialPort as a ConnectionWrapper, fixed at 115200 baud, 8 data bits, no
 * parity, one stop bit and no handshake. Writes go straight to the port and block for up to the
 * write timeout. Incoming bytes arrive through the DataReceived event on a thread driven by the
 * port. Depending on UseReadMethod, they are either queued in a circular buffer for readBytes to
 * drain or handed at once to onDataReceived. open clears queued data before opening the port, and
 * close disposes it.
 */
using System;
using System.IO.Ports;
using System.Threading;
using com.bridara.common;

namespace com.bridara.scsdk
{
	public class  SerialPortConnection : ConnectionWrapper
	{
		/// <summary>
		/// One MiB, used as the size of both the scratch read buffer and the receive circular
		/// buffer.
		/// </summary>
		public const int IO_DEFAULT_BUFFERSIZE = 1024 * 1024;
		private const string TAG = "SerialPort";
		/// <summary>
		/// Default write timeout in milliseconds. The read timeout is set separately to 200.
		/// </summary>
		public const int IO_DEFAULT_TIMEOUT = 100;

		private readonly DEVICE_CONN_TYPE mConnType;
		private SerialPort mSerialPort;
		/// <summary>
		/// Scratch buffer that each DataReceived call reuses and overwrites.
		/// </summary>
		private byte[] mBuffer;
		/// <summary>
		/// Filled only while mUseReadMethod is true, and drained by readBytes.
		/// </summary>
		private ByteCircularBuffer mRecvBuffer;
		private bool mUseReadMethod;
		private bool mWriteRun;

		public SerialPortConnection(int portNum, DEVICE_CONN_TYPE connType) {
			mSerialPort = new SerialPort();
			// A portNum of 0 gives "COM0". open rejects that name with 262 without touching
			// hardware.
			mSerialPort.PortName = "COM" + portNum;
			mSerialPort.BaudRate = 115200;
			mSerialPort.Parity = Parity.None;
			mSerialPort.DataBits = 8;
			mSerialPort.StopBits = StopBits.One;
			mSerialPort.Handshake = Handshake.None;
			mSerialPort.WriteTimeout = IO_DEFAULT_TIMEOUT;
			mSerialPort.Encoding = System.Text.Encoding.ASCII;
			
			// The handlers are attached before the port opens. DataReceived fires on a thread
			// other than the caller's, so mUseReadMethod and the buffers are shared across
			// threads.
			mSerialPort.DataReceived += new SerialDataReceivedEventHandler(SerialPort_DataReceived);
			mSerialPort.ErrorReceived += new SerialErrorReceivedEventHandler(serialPort_ErrorReceived);
			
			mSerialPort.ReadTimeout = 200;
			mSerialPort.WriteTimeout = IO_DEFAULT_TIMEOUT;
			mBuffer = new byte[IO_DEFAULT_BUFFERSIZE];
			mConnType = connType;
			mUseReadMethod = false;
			
			mRecvBuffer = new ByteCircularBuffer(IO_DEFAULT_BUFFERSIZE, true);
		}

		private void serialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
		{
			SerialError eventType = e.EventType;
			switch(eventType) {
			case SerialError.Frame:
				Log.i(TAG, "HardWare Framing Error");
				return;
			case SerialError.Overrun:
				Log.i(TAG, "Charaters Buffer Over Run");
				return;
			case SerialError.RXOver:
				Log.i(TAG, "Input Buffer OverFlow");
				return;
			case SerialError.RXParity:
				Log.i(TAG, "Founded Parity Error");
				return;
			case SerialError.TXFull:
				Log.i(TAG, "Write Buffer was Fulled");
				return;
			}
		}

		/// <summary>
		/// The setter locks on this, but the getter and the receive handler read the field without
		/// the lock. Bytes already queued stay in mRecvBuffer after switching modes.
		/// </summary>
		public override bool UseReadMethod {
			set {
				lock(this) {
					mUseReadMethod = value;
				}
			}
			get{
				return mUseReadMethod;
			}
		}

		/// <summary>
		/// Changes only the write timeout; the read timeout stays at 200.
		/// </summary>
		public override void setTimeout(int timeout) {
			mSerialPort.WriteTimeout = timeout;
		}

		/// <summary>
		/// Returns 0 on success. It returns 262 for COM0 or for any exception except
		/// ThreadInterruptedException, which is logged and rethrown. Failure also runs close, which
		/// disposes the port.
		/// </summary>
		public override int open() {
			try {
				if(mSerialPort.PortName == "COM0") {
					return 262;
				}
				mRecvBuffer.clear();
				mSerialPort.Open();
				mWriteRun = true;
				Log.i(TAG, "Open Success!! port:" + mSerialPort.PortName);
				return 0;
			} catch(ThreadInterruptedException) {
				Log.e(TAG, "ThreadInterruptedException");
				throw;
			} catch(Exception e) {
				Log.i(TAG, "Open error! port:" + mSerialPort.PortName);
				Log.e(TAG, e.ToString());
				close();
				return 262;
			}
		}

		public override bool isOpen() {
			return mSerialPort.IsOpen;
		}

		public override DEVICE_CONN_TYPE getType() {
			return mConnType;
		}

		public override string getConnectionName() {
			return mSerialPort.PortName;
		}

		public override int writeBytes(byte[] buffer) {
			return writeBytes(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// Returns bytesCount after a complete write, and -1 when the port is closed or the write
		/// throws. Only an IOException also closes the connection; a timeout leaves it open.
		/// </summary>
		public override int writeBytes(byte[] buffer, int offset, int bytesCount) {
			if(mSerialPort.IsOpen) {
				try {
					mSerialPort.Write(buffer, offset, bytesCount);
					return bytesCount;
				}
				catch(TimeoutException te) {
					Log.i(TAG, "TimeoutException!!" + te.ToString());
				}
				catch(System.IO.IOException ee2) {
					Log.i(TAG, "Exception! ee2!" + ee2);
					close();
				}
				catch(Exception ee) {
					Log.i(TAG, "Exception! ee!" + ee);
				}
			}
			return -1;
		}

		/// <summary>
		/// Never blocks and returns 0 in event mode even if bytes are queued. Otherwise it copies
		/// what is available, up to bufferSize: with 10 bytes queued and a bufferSize of 4, it
		/// returns 4 and leaves 6.
		/// </summary>
		public override int readBytes(byte[] buffer, int offset, int bufferSize) {
			if(!mUseReadMethod)
				return 0;
			
			int size = Math.Min(bufferSize, mRecvBuffer.size());
			if(0 < size) {
				mRecvBuffer.popBytes(buffer, offset, size);
			}
			return size;
		}

		/// <summary>
		/// Disposes the port whether or not it was open. Exceptions are only logged, and the
		/// closing message is logged in every case.
		/// </summary>
		public override void close() {
			try {
				mWriteRun = false;

				if(mSerialPort != null) {
					if(mSerialPort.IsOpen) {
						Log.i(TAG , "SerialPort Closing~~~ port:" + mSerialPort.PortName);
						mSerialPort.Close();
					}
					mSerialPort.Dispose();
				}
			}
			catch(Exception ee) {
				Log.e(TAG, ee.ToString());
			}

			Log.i(TAG, "Close Success!!");
		}

		private void threadProcWrite() {
		}

		/// <summary>
		/// Writes the whole copied message and sets mSuccess only when the write completes. An
		/// IOException also closes the connection.
		/// </summary>
		private void ProcWrite(SendMessage sendData) {
			if(mSerialPort.IsOpen) {
				try {
					mSerialPort.Write(sendData.mWriteBuffer, 0, sendData.mWriteBuffer.Length);
					sendData.mSuccess = true;
				}
				catch(TimeoutException te) {
					Log.i(TAG, "TimeoutException!!" + te.ToString());
				}
				catch(System.IO.IOException ee2) {
					Log.i(TAG, "Exception! ee2!" + ee2);
					close();
				}
				catch(Exception ee) {
					Log.i(TAG, "Exception! ee!" + ee);
				}
			}
		}

		/// <summary>
		/// The loop drains everything currently available, because one event can cover several
		/// arrivals. mBuffer is reused on every pass, so onDataReceived sees data that the next
		/// read overwrites.
		/// </summary>
		private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e) {
			try {
				if(mSerialPort.IsOpen) {
					while(0 < mSerialPort.BytesToRead) {
						int len = mSerialPort.Read(mBuffer, 0, mSerialPort.BytesToRead);
						if(len == 0)
							break;
						
						if(0 < len) {
							if(mUseReadMethod) {
								mRecvBuffer.pushBytes(mBuffer, 0, len);
							} else {
								onDataReceived(mBuffer, len);
							}
						}
					}
				}
			} catch(System.IO.IOException ee) {
				Log.i(TAG, "Exception! read!" + ee);
			} catch(Exception ee) {
				Log.i(TAG, "Exception! ee6!" + ee);
			}
		}
		/// <summary>
		/// Holds a private copy of the caller's slice, so the caller may reuse its buffer. mSuccess
		/// starts false.
		/// </summary>
		private class SendMessage {
			public readonly byte[] mWriteBuffer;
			public bool mSuccess;
		
			public SendMessage(byte[] buffer, int offset, int bytesCount) {
				mWriteBuffer = new byte[bytesCount];
				Array.Copy(buffer, offset, mWriteBuffer, 0, bytesCount);
				mSuccess = false;
			}
		}
	}
}
