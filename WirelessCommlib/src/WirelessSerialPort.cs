using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using com.bridara.common;

namespace WirelessCommlib
{
	/// <summary>
	/// Binary packet link: a DataReceived handler queues raw bytes, a dedicated thread parses
	/// packets and wakes any Write waiting for that command.
	/// </summary>
	public class WirelessSerialPort
	{
		private const string TAG = "SmartFarmSerialPort";
		private const int BUF_SIZE = 16384;
		private const UInt16 POLYNORMIAL = 0xA001;

		private System.IO.Ports.SerialPort mSerialPort;
		
		private byte[] mSerialPortReadBuffer;
		private ByteCircularBuffer mRecvBytesQueue;

		/* read thread */
		private Thread mReadThread;
		private bool mReadThreadRun;
		private Object mReadNotifyObject;
		
		/* sync object */
		private class SyncObject
		{
			public Packet mPacketReceived;
			public SyncObject()
			{
                
			}
		}
		/// <summary>
		/// One wait slot per Packet.COMMAND, indexed via Packet.Command2Index; a later packet of
		/// the same command overwrites mPacketReceived.
		/// </summary>
		private SyncObject[] mSyncObjs;
		
		private string mParseMsg;
		private LinkedList<Packet> mPacketBuffer;

		public WirelessSerialPort()
		{
			mSerialPort = new System.IO.Ports.SerialPort();
			mSerialPort.BaudRate = 115200;
			mSerialPort.Parity = System.IO.Ports.Parity.None;
			mSerialPort.DataBits = 8;
			mSerialPort.StopBits = System.IO.Ports.StopBits.One;
			mSerialPort.Handshake = System.IO.Ports.Handshake.None;
			mSerialPort.Encoding = System.Text.Encoding.ASCII;
			mSerialPort.WriteTimeout = 100;
			
			mSerialPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(SerialPort_DataReceived);
            
			// Staging buffer for one DataReceived read; BytesToRead must not exceed its size or
			// Read throws.
			mSerialPortReadBuffer = new byte[mSerialPort.ReadBufferSize * 16];
			// Shared queue between the event handler and read thread; access only under
			// mReadNotifyObject.
			mRecvBytesQueue = new ByteCircularBuffer(mSerialPort.ReadBufferSize * 100, true);

			mSyncObjs = new SyncObject[Enum.GetNames(typeof(Packet.COMMAND)).Length];
			for (int i = 0; i < mSyncObjs.Length; i++)
			{
				mSyncObjs[i] = new SyncObject();
			}
			mReadNotifyObject = new object();
			mParseMsg = String.Empty;
			mPacketBuffer = new LinkedList<Packet>();
		}
		
		~WirelessSerialPort()
		{
			Close();
		}

		/*
		 * \brief Seiral port를 open
		 * \param portName Serial port 이름(windows COMx, linux /dev/ttyUSB0, /dev/ttyAMA0)
		 * \return True or False
		 */
		public bool Open(string portName)
		{
			if (mSerialPort.IsOpen)
			{
				System.Diagnostics.Debug.WriteLine("Serial::Open // 이미 open 되었습니다.");
				return true;
			}
			
			try
			{
				mSerialPort.PortName = portName;
				mSerialPort.Open();
			}
			catch (System.IO.IOException e)
			{
				System.Diagnostics.Debug.WriteLine("Serial::Open // Fail!! // Device is not reponse. " + portName);
				System.Diagnostics.Debug.WriteLine(e.ToString());
				return false;
			}
			catch (System.Exception e)
			{
				System.Diagnostics.Debug.WriteLine("Serial::Open // Fail!! " + portName);
				System.Diagnostics.Debug.WriteLine(e.ToString());
				return false;
			}

			System.Diagnostics.Debug.WriteLine("Serial::Open // Success!! " + portName);

			/* create read thread */
			mReadThread = new Thread(new ThreadStart(ReadThreadProc));
			mReadThreadRun = true;
			mReadThread.Start();
			return true;
		}

		/*
		 * \brief Serial port가 열려 있는지 여부 반환
		 * \return open 여부 
		 */
		public bool IsOpen()
		{
			return mSerialPort.IsOpen;
		}
		
		/*
		 * \brief Serial port close
		 */
		public void Close()
		{
			// The port is closed before the thread is stopped so no new data events feed the queue
			// during shutdown.
			mSerialPort.Close();
			releasePacket();
			
			mReadThreadRun = false;
			if (null != mReadThread)
			{
				// Interrupt breaks the thread out of Monitor.Wait; the ThreadInterruptedException
				// ends ReadThreadProc so Join returns.
				mReadThread.Interrupt();
				mReadThread.Join();
			}

			mReadThread = null;
		}

		/*
		 * \brief packet 전송
		 * \param packet Packet
		 * \param ackcmd Wait 할 COMMAND
		 * \param waitMillisecond 0이면 no wait, 양수일때 응답을 waitMillisecond동안 wait 
		 * \param received waitMillisecond만큼 대기 Pakcet 수신시 수신된 Packet을 전달
		 * \return waitMillisecond>0 && packet receive is true or waitMillisecond<=0
		 */
		public bool Write(Packet packet, Packet.COMMAND ackcmd, int waitMillisecond, out Packet received)
		{
			byte[] pkt_buf = packet.getBuffer();
			// The wait slot is locked before the bytes are sent, so a reply cannot be pulsed
			// before the Wait begins.
			SyncObject syncObj = (waitMillisecond > 0) ? getSyncObj(ackcmd) : null;
			if (null != syncObj)
				Monitor.Enter(syncObj);
			try
			{
				try
				{
					mSerialPort.Write(pkt_buf, 0, pkt_buf.Length);
				}
				catch (TimeoutException exception)
				{
					received = null;
					return false;
				}
				System.Diagnostics.Debug.WriteLine(String.Format("Msg Send : {0}/{1}", System.DateTime.Now.ToString(), packet.ToString()));
				
				/* wait for receiving ack command */
				if (waitMillisecond <= 0)
				{
					received = null;
					return true;
				}

				// Monitor.Wait returns false on timeout; only a Pulse from the read thread makes
				// this true.
				bool retval = Monitor.Wait(syncObj, waitMillisecond);
				received = retval ? syncObj.mPacketReceived : null;
				return retval;
			}
			finally
			{
				if (null != syncObj)
					Monitor.Exit(syncObj);
			}
		}

		/// <summary>
		/// Modbus CRC-16: initial value 0xFFFF, reflected polynomial 0xA001, processed LSB first
		/// over the first usDataLen bytes.
		/// </summary>
		private UInt16 CRC16(byte[] puchMsg, int usDataLen)
		{
			int i, j;
			UInt16 crc = 0xFFFF;
			for (i = 0; usDataLen-- > 0; i++)
			{
				crc ^= puchMsg[i];

				for (j = 0; j < 8; j++)
				{
					UInt16 odd = (UInt16) (crc & 0x0001);
				    crc >>= 1;
					if (odd != 0)
						crc ^= POLYNORMIAL;
				}
			}

			return crc;
		}


		/*
		 * \brief Modbus packet 응답 미지원. 전송
		 * \param ID Slave ID
		 * \param FUNCTION Function code
		 * \param RESISTOR Register 주소
		 * \param DATA Register 값
		 * \param waitMillisecond 0이면 no wait
		 * \param received 항상 null
		 * \return 전송 성공 여부
		 */
		public bool ModbusWrite(int ID, int FUNCTION, UInt16 RESISTOR, UInt16 DATA, int waitMillisecond, out byte[] received)
		{
			byte[] retbuf;

			UInt16 retval;

			// Frame layout: ID, function, register big-endian, data big-endian, CRC low byte then
			// high byte.
			byte[] arr_send = { 0, 0, 0, 0, 0, 0, 0, 0 };

			arr_send[0] = (byte)(ID);
			arr_send[1] = (byte)(FUNCTION);
			arr_send[2] = (byte)((RESISTOR >> 8)& 0xFF);
			arr_send[3] = (byte)((RESISTOR)& 0xFF);
			arr_send[4] = (byte)((DATA >> 8)& 0xFF);
			arr_send[5] = (byte)((DATA) & 0xFF);
			

			retbuf = arr_send;
			retval = CRC16(retbuf, 6);

			// Modbus sends the CRC low byte first, unlike the big-endian register and data fields.
			retbuf[6] = (byte) (retval);
			retbuf[7] = (byte)((retval) >> 8);

			try
			{
				mSerialPort.Write(retbuf, 0, retbuf.Length);
			}
			catch (TimeoutException exception)
			{
				received = null;
				return false;
			}
			System.Diagnostics.Debug.WriteLine(String.Format("Msg Send : {0}/{1}", System.DateTime.Now.ToString(), retbuf.ToString()));

			/* wait for receiving ack command */
			if (waitMillisecond <= 0)
			{
				received = null;
				return true;
			}

			/* Modbus는 응답 지원 안되서 wait 처리하지 않는다. */
			received = null;
			return true;
		}

		/*
		 * \brief Receive hold
		 */
		public void releasePacket()
		{
			lock (mPacketBuffer)
			{
				mPacketBuffer.Clear();
			}
		}
		
		/*
		 * \brief 수신된 Packet retrieve
		 * \remark Retrieved packet will removed from queue
		 * \param list list to retrieved
		 */
		public void getAllPacket(List<Packet> list)
		{
			lock (mPacketBuffer)
			{
				list.AddRange(mPacketBuffer);
				mPacketBuffer.Clear();
			}
		}

		/*
		 * \brief Data receiving event handler
		 */
		private void SerialPort_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
		{
			try
			{
				// Reads only what is already buffered, so the event handler never blocks.
				int nRead = mSerialPort.Read(mSerialPortReadBuffer, 0, mSerialPort.BytesToRead);
				System.Diagnostics.Debug.WriteLine(System.Text.Encoding.ASCII.GetString(mSerialPortReadBuffer, 0, nRead));
				
				lock (mReadNotifyObject)
				{
					mRecvBytesQueue.pushBytes(mSerialPortReadBuffer, 0, nRead);
					// Pulse under the same lock the read thread waits on, so the byte push and
					// wake-up are seen together.
					Monitor.Pulse(mReadNotifyObject);		/* read thread 깨우기 */
				}
			}
			catch (System.Exception ex)
			{
				System.Diagnostics.Debug.WriteLine(ex.ToString());
			}
		}
		
		/*
		 * \brief Incoming data가 있을 때까지 blocking 후 읽어서  수신된 packet queue에 enqueueing
		 */
		private void ReadThreadProc()
		{
			byte[] buffer = new byte[4096];
			int recvBytes = 0;
			
			try 
			{
				while (mReadThreadRun)
				{
					lock (mReadNotifyObject)
					{
						// Waits only when the queue is empty; data pushed before this check is
						// handled without a pulse.
						if (0 == mRecvBytesQueue.size())
						{
							Monitor.Wait(mReadNotifyObject);		/* wait until the data incomming */
						}
						
						// At most 4096 bytes per pass; any remainder is taken on the next loop
						// turn without waiting.
						recvBytes = Math.Min(buffer.Length, mRecvBytesQueue.size());
						mRecvBytesQueue.popBytes(buffer, 0, recvBytes);
					}
					
					if (0 < recvBytes)
					{
						string strR = System.Text.Encoding.ASCII.GetString(buffer, 0, recvBytes);
						mParseMsg += strR;

						// Parsing is attempted while at least PACKET_MIN_SIZE (15) characters are
						// buffered, the shortest packet; a shorter rest waits for more data.
						while (Packet.PACKET_MIN_SIZE <= mParseMsg.Length)
						{
							/* parse 
							 * \param out Parse 후 남은 string
							 */
							Packet packet;
							int parseResult = Packet.parsePacket(ref mParseMsg, out packet);
							if (1 == parseResult)
							{
								// Result 1 stops parsing until more bytes arrive, leaving
								// mParseMsg as parsePacket left it.
								break;		/* checksum is not match ==> Recapture */
							}
							if (packet != null)
							{
								SyncObject syncObj = null;
								bool bExist = false;
								switch (packet.Cmd)
								{
									default:
										// Commands that Command2Index does not map give a null
										// slot, and such packets are dropped.
										syncObj = getSyncObj(packet.Cmd);
										if (null != syncObj)
										{
											lock (syncObj)
											{
												// The packet is stored before Pulse so the waiting
												// Write reads it once it reacquires the lock.
												syncObj.mPacketReceived = packet;
												Monitor.Pulse(syncObj);
											}
											bExist = true;
										}
										break;
								}
							}
						}
					}
				}
				
			}
			catch (ThreadInterruptedException e)
			{
				
			}
		}

		private SyncObject getSyncObj(Packet.COMMAND cmd)
		{
			int i_index = Packet.Command2Index(cmd);
			// A negative index means no wait slot for this command.
			if (i_index < 0)
				return null;

			return mSyncObjs[i_index];
		}
	}
}
