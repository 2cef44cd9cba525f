/*
 * Adapts up to four wireless sensors, each built over one connection wrapper, into a single device
 * that the SDK drives through the SMBLDevice overrides. Two parallel four-slot arrays are shared
 * by every method: the sensor array, whose index is the channel, and the array of pending
 * connection-change flags. Disconnect callbacks and clearsortWLSensor empty closed slots, shift
 * the remaining sensors to the front and set flags so the next status poll reports the change.
 * Measurement runs as connect, recognizeSensor, setMeasureSetting, startMeasure, repeated
 * readMeasureData, then stopMeasure. A firmware update closes slot 0, opens a separate serial port
 * and streams packets from a background thread, reporting progress to the device-state listeners.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Text.RegularExpressions;
using System.Text;
using com.bridara.common;
using WirelessCommlib;

namespace com.bridara.scsdk
{
	public class WirelessDevice : SMBLDevice
	{
		private const string TAG = "WirelessDevice";

		/// <summary>
		/// Slot count for both arrays; also reported as the channel count by getMaxChannelCount.
		/// </summary>
		private const int MAX_SENSOR_COUNT = 4;

		private SMBLSDK mSDK;

		private DEVICE_TYPE mDeviceType;

		/// <summary>
		/// Slot i is channel i, but clearsortWLSensor can move sensors to lower slots, so a
		/// sensor's index is not fixed for its lifetime.
		/// </summary>
		private WirelessSensor[] mWirelessSensor;

		/// <summary>
		/// Gates readMeasureData; it is false from the start of startMeasure until every sensor has
		/// been started and synchronized.
		/// </summary>
		private bool measureIsReady;

		private Thread mUpdateThread;

		/// <summary>
		/// Written by firmwareUpdate before the update thread starts and read only by
		/// UpdateThreadProc.
		/// </summary>
		private byte[] binfilebuffer;

		/// <summary>
		/// True means a connection change for that slot has not yet been reported;
		/// checkCableConnectStatusChanged returns these flags and then clears them.
		/// </summary>
		private bool[] mConnectStateList = new bool[MAX_SENSOR_COUNT];

		/// <summary>
		/// Separate port used only for firmware download; it is opened with the name of the
		/// device's main connection.
		/// </summary>
		private WirelessSerialPort mUpdateConnecter = new WirelessSerialPort();

		private string binfilepath = "";

		public WirelessDevice(SMBLSDK sdk, ConnectionWrapper[] connWrapper, DEVICE_TYPE deviceType) : base(connWrapper)
		{
			mSDK = sdk;
			mDeviceType = deviceType;
			mWirelessSensor = new WirelessSensor[MAX_SENSOR_COUNT];
			// Only the first min(wrapper count, 4) wrappers are used; a null wrapper leaves its
			// slot empty.
			for (int i = 0; i < System.Math.Min(connWrapper.Length, MAX_SENSOR_COUNT); i++)
			{
				if (connWrapper[i] != null)
				{
					// The variable is declared before the lambda so the callback captures the
					// sensor itself; the callback ignores the index it receives and looks the
					// sensor up again, because compaction may have moved it to another slot.
					WirelessSensor created = null;
					created = new WirelessSensor(connWrapper[i], i, idx => onSensorDisconnected(created));
					mWirelessSensor[i] = created;
					mConnectStateList[i] = mWirelessSensor[i].getConnectStatusChanged();
				}
			}
		}

		/// <summary>
		/// Closes and empties the slot and flags it as changed; when the last sensor is gone, the
		/// whole device is disconnected. The index must be 0 to 3.
		/// </summary>
		public void onDisconnectedSensor(int index)
		{
			if (mWirelessSensor[index] != null)
			{
				Log.d(TAG, "onDisconnectedSensor() index:" + index);
				mWirelessSensor[index].closeSensor();
				mWirelessSensor[index] = null;
				mConnectStateList[index] = true;
				bool isAllNull = true;
				foreach (WirelessSensor sensor in mWirelessSensor)
				{
					if (sensor != null)
					{
						isAllNull = false;
					}
				}
				if (isAllNull)
				{
					disConnect();
				}
			}
			Log.d(TAG, "onDisconnected Sensor, " + index + "번째 센서가 끊겼습니다.");
		}

		private void onSensorDisconnected(WirelessSensor sensor)
		{
			// IndexOf returns -1 when the sensor has already been removed, so a repeated callback
			// does nothing.
			int current = Array.IndexOf(mWirelessSensor, sensor);
			if (current >= 0)
			{
				onDisconnectedSensor(current);
			}
		}

		/// <summary>
		/// First empties every slot whose sensor is closed, then packs the remaining sensors to the
		/// front. Example: slots [A, B(closed), C, empty] with no flags set become [A, C, empty,
		/// empty] with flags [false, true, false, false]. The emptied slot keeps its flag at its
		/// old position, and the |= merges that flag into whichever sensor later moves there.
		/// </summary>
		public void clearsortWLSensor()
		{
			int i;
			for (i = 0; i < mWirelessSensor.Length; i++)
			{
				if (mWirelessSensor[i] != null && !mWirelessSensor[i].isOpen())
				{
					mWirelessSensor[i] = null;
					mConnectStateList[i] = true;
				}
			}
			bool[] tmpConnectStateList = new bool[MAX_SENSOR_COUNT];
			WirelessSensor[] tmpSensors = new WirelessSensor[MAX_SENSOR_COUNT];
			int index = 0;
			for (int j = 0; j < mWirelessSensor.Length; j++)
			{
				if (mWirelessSensor[j] != null)
				{
					tmpSensors[index] = mWirelessSensor[j];
					tmpConnectStateList[index] |= mConnectStateList[j];
					index++;
				}
				else if (mConnectStateList[j])
				{
					tmpConnectStateList[j] = true;
				}
			}
			mWirelessSensor = tmpSensors;
			mConnectStateList = tmpConnectStateList;
		}

		public override int connect()
		{
			Log.d(TAG, "conect()");
			bool isConnected = false;
			foreach (WirelessSensor sensor in mWirelessSensor)
			{
				// A sensor that is already open is skipped and does not count as a new connection.
				if (sensor != null && !sensor.isOpen() && sensor.open() == 0)
				{
					isConnected = true;
				}
			}
			// Compaction runs even when nothing opened, so sensors that failed to open are
			// dropped.
			clearsortWLSensor();
			if (isConnected)
			{
				mDeviceState = DeviceState.CONNECTED;
				return 0;
			}
			else
			{
				// The device state is left unchanged on failure.
				return 260;
			}
		}

		/// <summary>
		/// Returns CANCELED as soon as any present sensor is closed, FAIL when every slot is empty,
		/// and OK otherwise.
		/// </summary>
		public override CommandStatus checkDeviceConnect()
		{
			bool isEntityConnected = false;
			foreach (WirelessSensor sensor in mWirelessSensor)
			{
				if (sensor != null)
				{
					if (!sensor.isOpen())
					{
						return CommandStatus.CANCELED;
					}
					isEntityConnected = true;
				}
			}
			if (!isEntityConnected)
			{
				return CommandStatus.FAIL;
			}
			return CommandStatus.OK;
		}

		public void firmwareUpdate(byte[] bin)
		{
			lock (mWirelessSensor)
			{
				if (mWirelessSensor[0] != null)
				{
					mWirelessSensor[0].closeSensor();
					mWirelessSensor[0] = null;
				}
			}

			// If the port cannot be opened, the method returns with no update started, but slot 0
			// has already been closed and emptied.
			if (!mUpdateConnecter.Open(mConnection.getConnectionName()))
			{
				return;
			}

			binfilebuffer = bin;

			if (mUpdateThread != null)
			{
				// Join waits for any earlier update to finish before a new one starts.
				mUpdateThread.Join();
				mUpdateThread.Interrupt();
				mUpdateThread = null;
			}
			mDeviceState = DeviceState.DEVICE_UPDATE;
			mUpdateThread = new Thread(UpdateThreadProc);
			mUpdateThread.Start();
		}

		/// <summary>
		/// Requires slot 0 to hold a sensor.
		/// </summary>
		public string getWirelessSensorOriginName()
		{
			return mWirelessSensor[0].getOriginName();
		}

		private void UpdateThreadProc()
		{
			Packet pRes = new Packet();
			uint caculate = 0;
			// Builds the packets from binfilebuffer. Each packet gets up to 5 write attempts with
			// a 5000 timeout, and progress is reported with the total count, the packet index and
			// the attempt index.
			Packet[] packets = Packet.createPacket_SetFirmwareDown(0, binfilebuffer);

			List<DeviceStateListener> copyListener = mSDK.getDeviceStateListenerClone();
			if (0 < copyListener.Count)
			{
				foreach (DeviceStateListener listener in copyListener)
				{
					listener.onDeviceUpdateStart();
				}
			}

			for (int i = 0; i < packets.Length; i++)
			{
				bool success = false;
				for (int j = 0; j < 5; j++)
				{
					if (mUpdateConnecter.Write(packets[i], Packet.COMMAND.COMM_FIRMWARE_DOWN, 5000, out pRes))
					{
						if (0 < copyListener.Count)
						{
							foreach (DeviceStateListener listener in copyListener)
							{
								listener.onDeviceUpdateProgress(packets.Length, i, j);
							}
						}
						success = true;
						break;
					}
				}

				// The first packet that fails all 5 attempts ends the transfer, so caculate equals
				// the packet count only when every packet was sent.
				if (!success)
				{
					break;
				}
				caculate += 1;
			}

			if (caculate >= packets.Length)
			{
				if (0 < copyListener.Count)
				{
					foreach (DeviceStateListener listener in copyListener)
					{
						listener.onDeviceUpdateResult(true, SMBLErrorCode.OK);
					}
					// The SDK update flags are cleared inside the listener-count check, so this
					// happens only when at least one listener exists.
					mSDK.setIsFirmwareUpdating(false);
					mSDK.onFirmwareUpdateEnd();
				}

				mUpdateConnecter.Close();

				mUpdateThread = null;
			}
			else
			{
				Log.e("kbm", "firmware update end error...");
				mUpdateConnecter.Close();
				if (0 < copyListener.Count)
				{
					foreach (DeviceStateListener listener in copyListener)
					{
						listener.onDeviceUpdateResult(false, SMBLErrorCode.CODE_SMARTBUILDER_FIRMWARE_UPDATE_FAIL);
					}
				}
			}

		}
		
		/// <summary>
		/// Brute-force search for the ASCII bytes of mstr anywhere in srcbuff. An empty mstr
		/// matches at position 0 and returns true; a source shorter than the pattern skips the loop
		/// and returns false.
		/// </summary>
		bool iscontainstring(byte[] srcbuff, string mstr)
		{
			bool bresult = false;

			int totallen = (int)srcbuff.Length;
			byte[] mbyte = System.Text.Encoding.ASCII.GetBytes(mstr);
			int strlen = (int)mbyte.Length;

			for (int i = 0; i <= totallen - strlen; i++)
			{
				int check = 0;
				for (int j = 0; j < strlen; j++)
				{
					if (srcbuff[i + j] == mbyte[j])
					{
						check++;
					}
				}

				if (check == strlen)
				{
					bresult = true;
					break;
				}
			}

			return bresult;
		}

		/// <summary>
		/// A reading of "V123" yields 123, and a null reading yields 0. Any other format, or an
		/// empty slot 0, falls through to -1.
		/// </summary>
		public override int getFirmwareVersion()
		{
			if (mWirelessSensor[0] != null)
			{
				string firmwareversion = mWirelessSensor[0].readFirmwareVersion();
				if (firmwareversion != null)
				{
					Log.d(TAG, string.Format("firmwareversion : {0}", firmwareversion));
					bool isMatched = System.Text.RegularExpressions.Regex.IsMatch(firmwareversion, @"^V\d{3}$");
					if (isMatched == true)
					{
						firmwareversion = firmwareversion.Replace("V", "");
						return Convert.ToInt32(firmwareversion);
					}
				}
				else
				{
					string version = "000";
					return Convert.ToInt32(version);
				}
			}
			Log.d(TAG, "getFirmwareVersion()");

			return -1;
		}

		public override CommandStatus checkDeviceType()
		{
			return CommandStatus.OK;
		}

		public override int getMaxChannelCount()
		{
			Log.d(TAG, "getMaxChannelCount()");

			return MAX_SENSOR_COUNT;
		}

		/// <summary>
		/// A reading of "V123" yields "123" without the V, but a null reading yields "V000" with
		/// it. A mismatched format or an empty slot 0 yields "".
		/// </summary>
		public override string getFirmwareVersionText()
		{
			if (mWirelessSensor[0] != null)
			{
				string firmwareversion = mWirelessSensor[0].readFirmwareVersion();
				if (firmwareversion != null)
				{
					Log.d(TAG, string.Format("firmwareversion : {0}", firmwareversion));
					bool isMatched = System.Text.RegularExpressions.Regex.IsMatch(firmwareversion, @"^V\d{3}$");
					if (isMatched == true)
					{
						firmwareversion = firmwareversion.Replace("V", "");
						return firmwareversion;
					}
				}
				else
				{
					string version = "V000";
					return version;
				}

			}
			Log.d(TAG, "getFirmwareVersionText()");

			return "";
		}

		public override bool[] checkCableConnectStatusChanged()
		{
			bool[] ret = new bool[MAX_SENSOR_COUNT];
			int batteryLevel = -1;
			for (int i = 0; i < mWirelessSensor.Length; i++)
			{
				if (mWirelessSensor[i] != null)
				{
					//200720 가끔 배터리레벨이 화면에 표시되지 않는 오류가 있어서 연결체크를 별도로 하며 배터리레벨은 갱신해주도록 수정함
					mConnectStateList[i] = (mConnectStateList[i] == true) ? true : mWirelessSensor[i].getConnectStatusChanged();
					// The battery level comes from the first present sensor that reports a value
					// other than -1.
					if (batteryLevel == -1)
					{
						batteryLevel = mWirelessSensor[i].getBattery();
					}
				}
				ret[i] = mConnectStateList[i];
				// Each flag is cleared after it is copied, including flags for empty slots, so
				// each change is reported once.
				mConnectStateList[i] = false;
			}
			List<DeviceStateListener> listeners = mSDK.getDeviceStateListenerClone();
			// Listeners hear about the battery only when some sensor gave a level of 0 or more,
			// and the state is always Discharge.
			if (0 < listeners.Count && 0 <= batteryLevel)
			{
				BatteryState state = BatteryState.Discharge;
				int batteryPercent = batteryLevel;
				foreach (DeviceStateListener listener in listeners)
				{
					listener.onBatteryStateChanged(state, batteryPercent);
				}
			}
			return ret;
		}

		public override void preprocessDisconnect()
		{
			Log.d(TAG, "preprocessDisconnect()");

			// This only marks the state; the sensors are closed in disConnect.
			mDeviceState = DeviceState.CLOSING;
		}

		public override void disConnect()
		{
			Log.d(TAG, "disConnect()");

			// Change flags are left untouched, so a later poll still reports them.
			for (int i = 0; i < mWirelessSensor.Length; i++)
			{
				if (mWirelessSensor[i] != null)
				{
					mWirelessSensor[i].closeSensor();
					mWirelessSensor[i] = null;
				}
			}

			mDeviceState = DeviceState.NOT_CONNECT;
		}

		/// <summary>
		/// Queries the sensors directly without reading or clearing the stored flags; empty slots
		/// report false.
		/// </summary>
		public override bool[] checkCableConnectStatusChanged_Async()
		{
			bool[] retValues = new bool[MAX_SENSOR_COUNT];

			for (int i = 0; i < mWirelessSensor.Length; i++)
			{
				if (mWirelessSensor[i] != null)
				{
					retValues[i] = mWirelessSensor[i].getConnectStatusChanged();
					
				}
			}
			return retValues;
		}

		/**
		 * Recognize Sensor
		 */
		override internal bool recognizeSensor(bool[] channelSelect, SensorDInfoImpl[] recognizedSensors)
		{
			// Discards all pending change flags, then compacts the slots. A sensor with a defined
			// id, stored info and no pending change reuses its cached info; every other sensor is
			// recognized again. recognizedSensors must hold at least four entries.
			Log.d(TAG, "recognizeSensor()");
			ScSensorInformations infos = mSDK.mSensorInfos;
			mConnectStateList = new bool[MAX_SENSOR_COUNT];
			try
			{
				clearsortWLSensor();
				for (int i = 0; i < mWirelessSensor.Length; i++)
				{
					recognizedSensors[i] = null;
					if (mWirelessSensor[i] != null)
					{
						if (mWirelessSensor[i].getSensorId() != SENSOR_ID_CODE.UNDEFINED && mWirelessSensor[i].mSensorInfo != null && mWirelessSensor[i].getcheckChangeSensor() == false)
						{
							recognizedSensors[i] = mWirelessSensor[i].mSensorInfo;
						}
						else
						{
							int errorCount = 0;
							while (mWirelessSensor[i].recognizeSensor(false) == false)
							{
								// errorCount reaches 3 on the third failed attempt, so a sensor
								// gets three tries. The slot is then dropped and false is
								// returned, and entries for later slots are not rewritten.
								if (3 <= ++errorCount)
								{
									Log.e(TAG, "recognizeSensor fail");
									mWirelessSensor[i] = null;
									return false;
								}
							}
							ScSensorInfo sensorInfo = infos.findWirelessSensorInfoBySensorID(mWirelessSensor[i].getSensorId());
							Log.d(TAG, "sensorInfo is Null ? " + (null == sensorInfo) + ", sensor id : " + mWirelessSensor[i].getSensorId());

							SensorDInfoImpl sensorDInfoImpl = new SensorDInfoImpl(sensorInfo, 5000, false);
							mWirelessSensor[i].mSensorInfo = sensorDInfoImpl;
							mWirelessSensor[i].setcheckChangeSensor(false);
							recognizedSensors[i] = mWirelessSensor[i].mSensorInfo;
						}
					}
				}
			}
			catch (Exception e)
			{
				// Exceptions are logged only, and the method still returns true.
				Log.e(TAG, e.StackTrace);
			}

			return true;
		}

		public override bool checkSensorConnectStatus()
		{
			return true;
		}

		public override DEVICE_TYPE getType()
		{
			Log.d(TAG, "getType()");
			return DEVICE_TYPE.Wireless;
		}

		public int getNameAsync(ref string name, ref SENSOR_ID_CODE did)
		{
			// Works on slot 0 only. On success it fills name and did and returns 0; if recognition
			// fails or no info is found, it returns 513 and leaves both untouched.
			Log.d(TAG, "getNameAsync !  getSensorId : " + mWirelessSensor[0].getSensorId());
			ScSensorInformations infos = mSDK.mSensorInfos;
			bool result = mWirelessSensor[0].recognizeSensor(true);
			if (result)
			{
				ScSensorInfo info = infos.findWirelessSensorInfoBySensorID(mWirelessSensor[0].getSensorId());
				if (info != null)
				{
					name = info.BasicInfo.fullname;
					did = mWirelessSensor[0].getSensorId();
					return 0;
				}
			}
			return 513;
		}

		public override void setMeasureSetting(double measureIntervalSec, int measureTimeSec)
		{
			Log.d(TAG, "setMeasureSetting()");
			// Seconds are rounded to whole milliseconds, so 0.05 becomes 50.
			int measureIntervalMilliSec = (int)System.Math.Round(measureIntervalSec * 1000);
			foreach (WirelessSensor tmp in mWirelessSensor)
			{
				if (tmp != null)
				{
					tmp.setMeasureSetting(measureIntervalMilliSec);
				}
			}
		}

		public override bool stopMeasure()
		{
			Log.d(TAG, "stopMeasure()");
			// Cleared first so that a concurrent readMeasureData returns early instead of reading
			// from sensors being stopped.
			measureIsReady = false;
			foreach (WirelessSensor tmp in mWirelessSensor)
			{
				if (tmp != null)
				{
					tmp.stopMeasure();
				}
			}
			mDeviceState = DeviceState.CONNECTED;
			return true;
		}

		public override bool startMeasure()
		{
			measureIsReady = false;
			Log.d(TAG, "startMeasure()");

			bool ismotion106isopen = false;

			foreach (WirelessSensor tmp in mWirelessSensor)
			{
				if (tmp != null && tmp.isOpen())
				{
					tmp.startMeasure();
					if (tmp.getSensorId() == SENSOR_ID_CODE.WIRELESS_MOTION_106)
					{
						ismotion106isopen = true;
					}
				}
			}

			// A second pass is needed because each open sensor must be told whether any
			// WIRELESS_MOTION_106 sensor is present, which is known only after the first pass.
			foreach (WirelessSensor tmp in mWirelessSensor)
			{
				if (tmp != null && tmp.isOpen())
				{
					tmp.startMeasureforSync(ismotion106isopen);
				}
			}

			measureIsReady = true;
			mDeviceState = DeviceState.RUNNING;
			return true;
		}

		override internal bool readMeasureData(SensorDInfoImpl[] mSinfos)
		{
			// Returns true before startMeasure has finished, so a poll during setup does not count
			// as a failure.
			if (!measureIsReady)
			{
				return true;
			}
			bool result = false;
			int minDataCount = int.MaxValue;
			for (int i = 0; i < MAX_SENSOR_COUNT; i++)
			{
				WirelessSensor sensorSlot = mWirelessSensor[i];
				if (sensorSlot != null)
				{
					// Reads the smallest available count from every sensor so all channels advance
					// together. With counts 7 and 5, five samples are read from each.
					minDataCount = System.Math.Min(minDataCount, sensorSlot.getMeasureTimeCount());
				}
			}

			// If no slot holds a sensor, minDataCount stays at int.MaxValue, nothing is read and
			// the method returns false.
			if (minDataCount <= 0)
			{
				return false;
			}

			for (int i = 0; i < MAX_SENSOR_COUNT; i++)
			{
				WirelessSensor sensorSlot = mWirelessSensor[i];
				if (sensorSlot != null)
				{
					result = sensorSlot.readMeasuredData(sensorSlot.mSensorInfo, minDataCount);
					sensorSlot.mSensorInfo.makeSnapshotCache();
				}
			}
			// Only the last present sensor's result is returned.
			return result;
		}

		public override void setSnapshotSetting(float snapshotInterval)
		{
			Log.d(TAG, "setSnapshotSetting()");
			// Not supported
		}

		override internal bool readSnapshotData(SensorDInfoImpl[] retValues)
		{
			bool result = false;
			bool haveSensor = false;
			// Returns false at the first present sensor that is closed or fails to read, possibly
			// after filling earlier entries. Returns true only when at least one sensor exists and
			// every one succeeds.
			for (int i = 0; i < MAX_SENSOR_COUNT; i++)
			{
				WirelessSensor sensorSlot = mWirelessSensor[i];
				if (sensorSlot != null)
				{
					result = false;
					//200813 연결된 센서만 스냅샷이 동작하도록 함.
					if (sensorSlot.isOpen())
					{
						result = sensorSlot.readSnapshotData(sensorSlot.mSensorInfo);
					}
					if (result)
					{
						sensorSlot.mSensorInfo.makeSnapshotCache();
						retValues[i] = sensorSlot.mSensorInfo;
						haveSensor = true;
					}
					else
					{
						return false;
					}
				}
			}
			return haveSensor;
		}

		public override bool setCalibration(int channel, int pointIndex, float pointValue)
		{
			Log.d(TAG, "setCalibration()");

			// channel must be 0 to 3; an empty or closed slot returns false.
			WirelessSensor sensorSlot = mWirelessSensor[channel];
			return (sensorSlot != null && sensorSlot.isOpen()) && sensorSlot.setCalibration(pointIndex, pointValue);
		}

		public override bool resetCalibration(int channel)
		{
			Log.d(TAG, "resetCalibration()");
			WirelessSensor sensorSlot = mWirelessSensor[channel];
			return (sensorSlot != null && sensorSlot.isOpen()) && sensorSlot.resetCalibration();
		}

		public override bool setCurrentValueAsZero(int channel, bool setAsZero)
		{
			// An empty channel or a sensor without info returns false.
			SensorDInfoImpl sensorInfo = mWirelessSensor[channel] == null ? null : mWirelessSensor[channel].mSensorInfo;
			if (sensorInfo == null || !sensorInfo.canZeroSet())
			{
				return false;
			}
			return sensorInfo.setCurrentValueAsZero(setAsZero);
		}

		public override bool setCurrentValueAsCustomSet(int channel, bool isSetCustomValue, double value)
		{
			// Custom values are guarded by the same canZeroSet check as zeroing.
			SensorDInfoImpl sensorInfo = mWirelessSensor[channel] == null ? null : mWirelessSensor[channel].mSensorInfo;
			if (sensorInfo == null || !sensorInfo.canZeroSet())
			{
				return false;
			}
			return sensorInfo.setCurrentValueAsCustomSet(isSetCustomValue, value);
		}

		public override bool setRange(int channel, int unitIndex, int rangeIndex)
		{
			SensorDInfoImpl sensorInfo = mWirelessSensor[channel] == null ? null : mWirelessSensor[channel].mSensorInfo;
			if (sensorInfo == null || sensorInfo.canRangeChange() == false)
			{
				return false;
			}
			// Only rangeIndex is bounds-checked here; unitIndex is passed to getUnit unchecked.
			if (rangeIndex < 0 || sensorInfo.getUnit(unitIndex).Ranges.Count <= rangeIndex)
			{
				return false;
			}
			sensorInfo.setUnitRange(unitIndex, rangeIndex);

			if (SENSOR_ID_CODE.WIRELESS_PHOTOGATE_120 == sensorInfo.getSensorId())
			{
				try
				{
				WirelessSensor sensor = mWirelessSensor[channel];
				if (sensor != null && sensor.isOpen())
				{
						sensorControl_Photogate(sensor, sensorInfo);
					}
				}
				catch(ThreadInterruptedException)
				{
					// The new range has already been stored when the photogate setup is
					// interrupted.
					return false;
				}				
			}
			return true;
		}

		/// <summary>
		/// Maps unit 0's selected range to setSensorSetup arguments: 0 sends (0, 0); 1 sends (1,
		/// time mode), where mode 3 is replaced by slit count plus 100, so 4 slits send 104; 2
		/// sends (2, 0); 3 sends (1, velocity mode), with 2 mapped to 1, 1 and 0 to 0, and other
		/// values passed through. Any other range index sends nothing.
		/// </summary>
		private void sensorControl_Photogate(WirelessSensor sensor, SensorDInfoImpl sensorInfo)
		{
			int selectedRangeIndex = sensorInfo.getUnit(0).SelectedRangeIndex;

			if (0 == selectedRangeIndex)
			{
				sensor.setSensorSetup(0, 0);
			}
			else if (1 == selectedRangeIndex)
			{
				int pt_mode = sensorInfo.mPhotogateOpt_Time_Mode;

				if (3 == pt_mode)
				{
					pt_mode = sensorInfo.mPhotogateOpt_Time_SlitCount + 100;
				}
				sensor.setSensorSetup(1, pt_mode); // Time mode

			}
			else if (2 == selectedRangeIndex)
			{
				sensor.setSensorSetup(2, 0); // Count mode

			}
			else if (3 == selectedRangeIndex)
			{
				int pv_mode = sensorInfo.mPhotogateOpt_Velocity_Mode;
				switch (pv_mode)
				{
					case 2:
						pv_mode = 1;
						break;
					case 1:
						pv_mode = 0;
						break;
					case 0:
						pv_mode = 0;
						break;
				}
				sensor.setSensorSetup(1, pv_mode); // Time mode
			}
		}

		public override bool doSpecialCommand(int cmd, object[] cmdParam)
		{
			// Every special command is reported as unhandled.
			return false;
		}

		public override void setChangeSensor(int channel, bool isChanged)
		{
		}

	}
}
