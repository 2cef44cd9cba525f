/*
 * Finds measurement devices attached to the PC and turns each into a DeviceInfo. It looks in three
 * places: USB virtual COM ports, the LibUsb device registry and paired Bluetooth serial ports. WMI
 * queries on Win32_PNPEntity pick out COM ports by USB vendor/product ID or by Bluetooth MAC, and
 * the port number is read from the "(COMn)" suffix of the device caption. Each USB port is then
 * probed with SMBLSDK.checkDeviceType, and only ports that answer with a known DEVICE_TYPE are
 * kept. The list-filling methods skip ports already in the caller's list, so running them one
 * after another on the same list does not add a port twice.
 */
using System;
using System.Collections.Generic;
using com.bridara.common;
using com.bridara.scsdk;
using System.Management;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using LibUsbDotNet;
using LibUsbDotNet.Info;
using LibUsbDotNet.LibUsb;
using LibUsbDotNet.Main;

namespace SharpCommonFramework
{
	/// <summary>
	/// Instance members work through the SDK given to the constructor, while the static scanners
	/// take the SDK and the target list as parameters.
	/// </summary>
	public class SDKCommon
	{
		private const string TAG = "SDKCommon";

		/// <summary>
		/// 블루투스 Name - 스마트링커
		/// </summary>
		private const string BLUETOOTH_NAME_SMART_LINKER = "SLinker";

		/// <summary>
		/// 블루투스 Name - 스마트 센서박스
		/// </summary>
		private const string BLUETOOTH_NAME_SMART_SENSOR_BOX = "SensorBox";

		/// <summary>
		/// 블루투스 Name - 사이언스 큐브
		/// </summary>
		private const string BLUETOOTH_NAME_SCIENCE_CUBE = "ScienceCube";

		/// <summary>
		/// 블루투스 Name - 프리링커1
		/// </summary>
		private const string BLUETOOTH_NAME_FREE_LINKER_1 = "FLinker";

		/// <summary>
		/// 블루투스 Name - 프리링카을 2
		/// </summary>
		private const string BLUETOOTH_NAME_FREE_LINKER_2 = "Freelinker2";

		/// <summary>
		/// 블루투스 Name - 무선 센서
		/// </summary>
		public const string BLUETOOTH_NAME_WIRELESS = "SC:";

		/// <summary>
		/// 블루투스 Name - 스마트카트
		/// </summary>
		private const string BLUETOOTH_NAME_SMARTCART = "SmartCart";

		/// <summary>
		/// 블루투스 Name - 계절영살이
		/// </summary>
		private const string BLUETOOTH_NAME_KDWEATHER = "KDWeather";

		/// <summary>
		/// 큐브 USB VID
		/// </summary>
		private const int QUSB_VID = 0x0547;

		/// <summary>
		/// 큐브 USB PID
		/// </summary>
		private const int QUSB_PID = 0x1003;

		/// <summary>
		/// Probes each candidate port in findUsbInterface; it is set only by the constructor.
		/// </summary>
		public SMBLSDK msdk;

		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="sdk"></param>
		public SDKCommon(SMBLSDK sdk)
		{
			this.msdk = sdk;
		}

		/// <summary>
		/// 다국어 리로딩
		/// </summary>
		/// <param name="setlang"></param>
		/// <returns></returns>
		public bool ChangeLanguageReload(SupportLanguage setlang)
		{
			// Sets the global default first and then rebuilds the string resources for the same
			// language; the result is always true.
			SupportLanguage.DefaultLanguage = setlang;
			StringRes.init(setlang);
			return true;
		}

		/// <summary>
		/// 펌웨어 확인 및 업데이트
		/// </summary>
		/// <returns></returns>
		public bool FirmwareCheckAndUpdate()
		{
			return false;
		}

		/// <summary>
		/// 스캔
		/// </summary>
		private class ScanResult
		{
			/// <summary>
			/// Holds a COM port number and the driver version read for it; DriverVersion stays 0
			/// when no version was read.
			/// </summary>
			public readonly int Port;
			public readonly float DriverVersion;

			public ScanResult(int port, float driverVersion)
			{
				this.Port = port;
				this.DriverVersion = driverVersion;
			}
		}

		/// <summary>
		/// MBL 가상 컴포트 찾기
		/// </summary>
		/// <param name="tryGetDriverVersion"></param>
		/// <returns></returns>
		private static List<ScanResult> findMBLVirtualCOMPort(bool tryGetDriverVersion)
		{
			// The WQL query only narrows the search by vendor ID, and the loop below then also
			// checks the product ID. Any exception ends the whole scan, and the ports collected
			// before it are still returned.
			List<ScanResult> foundPortList = new List<ScanResult>();
			try
			{
				// 20190323 수정 
				string query = "SELECT Caption, PNPDeviceID, DeviceID FROM Win32_PNPEntity WHERE PNPDeviceID LIKE '%VID_10C4%' OR PNPDeviceID LIKE '%VID_0403%'";
				ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);

				ManagementObjectCollection managementObjects = searcher.Get();
				foreach (ManagementObject mo in managementObjects)
				{					
					object objDesc = mo["Caption"];
					object objDevID = mo["PNPDeviceID"];
					if (objDesc != null && objDevID != null)
					{
						string desc = objDesc.ToString();
						string devID = objDevID.ToString();

						// Upper-casing makes the vendor/product match case-insensitive, since WMI
						// may report the hex digits in either case.
						if (devID.ToUpper().Contains("VID_10C4") && devID.ToUpper().Contains("PID_EA60"))
						{
							
							if (desc.Contains("(COM"))
							{
								
								// For a caption such as "USB Serial Port (COM5)", this gives
								// "(COM5)" → "COM5" → "5" → 5. Any text after the closing
								// parenthesis would make Int32.Parse throw, and that would end the
								// scan through the outer catch.
								desc = desc.Substring(desc.LastIndexOf("(COM")).Replace("(", string.Empty).Replace(")", string.Empty);
								desc = desc.Replace("COM", "");
								int port = Int32.Parse(desc);

								// The driver version stays 0 when DeviceID is missing or the
								// caller did not ask for it.
								float driverVersion = 0;
								object deviceID = mo["DeviceID"];
								if (deviceID != null)
								{
									if (tryGetDriverVersion)
									{
										driverVersion = getDriverVersion(deviceID.ToString());
									}
								}
								foundPortList.Add(new ScanResult(port, driverVersion));
							}
						}
						// 20190322 
						else if (devID.ToUpper().Contains("VID_0403") && devID.ToUpper().Contains("PID_6001") && desc.Contains("(COM"))
						{
							
							desc = desc.Substring(desc.LastIndexOf("(COM")).Replace("(", string.Empty).Replace(")", string.Empty);
							desc = desc.Replace("COM", "");
							foundPortList.Add(new ScanResult(Int32.Parse(desc), 0));
						}
					}
				}

			}
			catch (System.Threading.ThreadInterruptedException ex)
			{
				// A thread interrupt is passed on to the caller so that a cancelled scan really
				// stops. Every other exception is only logged.
				throw (ex);
			}
			catch (Exception ex)
			{
				Log.e("FindInterface >> Win32_PnPEntity", ex.ToString());
			}

			return foundPortList;
		}

		/// <summary>
		/// 드라이버 버전 획득
		/// </summary>
		/// <param name="deviceID"></param>
		/// <returns></returns>
		private static float getDriverVersion(string deviceID)
		{
			// A WQL string literal needs backslashes doubled and quotes escaped, and PnP device
			// IDs contain backslashes, for example "USB\\VID_...\\...".
			string st_query = "SELECT DriverVersion FROM Win32_PnPSignedDriver WHERE DeviceID = '" + deviceID.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
			ManagementObjectSearcher searcher = new ManagementObjectSearcher(st_query);

			ManagementObjectCollection managementObjects = searcher.Get();
			foreach (ManagementObject managementObject in managementObjects)
			{
				object driverVersion = managementObject["DriverVersion"];
				if (driverVersion != null)
				{
					string strDriverVersion = driverVersion.ToString();
					string[] vers = strDriverVersion.Split(DELIMITOR_DRIVER_VERSION);
					if (2 <= vers.Length)
					{
						try
						{
							return float.Parse(string.Format("{0}{1}{2}", vers[0], System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, vers[1]));
						}
						catch (Exception ex)
						{
							// A result that fails to parse is logged, and the loop moves on to the
							// next driver record.
							Log.e(TAG, ex.ToString());
						}
					}
				}
			}
			// Returned when no record gives a version with at least two parts that can be parsed.
			return 0f;
		}
		/// <summary>
		/// DELIMITOR_DRIVER_VERSION
		/// </summary>
		private static char[] DELIMITOR_DRIVER_VERSION = new char[] { '.' };

		/// <summary>
		/// SMBL 가상 컴포트 찾기
		/// </summary>
		/// <returns></returns>
		private static List<ScanResult> findSMBLVirtualCOMPort()
		{
			// Works like findMBLVirtualCOMPort for one vendor/product pair and never reads a
			// driver version, so every result has DriverVersion 0.
			List<ScanResult> foundPortList = new List<ScanResult>();

			try
			{
				// 20190323 수정
				string query = "SELECT Caption, PNPDeviceID FROM Win32_PNPEntity WHERE PNPDeviceID LIKE '%VID_0483%'";
				ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);

				ManagementObjectCollection managementObjects = searcher.Get();
				foreach (ManagementObject mo in managementObjects)
				{
					if (mo["Caption"] != null && mo["PNPDeviceID"] != null)
					{
						string desc = mo["Caption"].ToString();
						string devID = mo["PNPDeviceID"].ToString();

						// The "(COM" check is made in the same condition, so entities without a
						// COM port in their caption are skipped and never parsed.
						if (devID.ToUpper().Contains("VID_0483") && devID.ToUpper().Contains("PID_5740") && desc.Contains("(COM"))
						{
							desc = desc.Substring(desc.LastIndexOf("(COM")).Replace("(", string.Empty).Replace(")", string.Empty);
							desc = desc.Replace("COM", "");
							foundPortList.Add(new ScanResult(Int32.Parse(desc), 0));
						}
					}
				}
			}
			catch (System.Threading.ThreadInterruptedException ex)
			{
				throw (ex);
			}
			catch (Exception ex)
			{
				Log.e("FindInterface >> Win32_PnPEntity", ex.ToString());
			}

			return foundPortList;
		}

		/// <summary>
		/// 유에스비 인터페이스 찾기
		/// </summary>
		/// <param name="deviceInfo"></param>
		/// <returns></returns>
		public bool findUsbInterface(out DeviceInfo deviceInfo, bool tryGetDriverVersion)
		{
			// Returns the first device found. Ports from findSMBLVirtualCOMPort are tried before
			// ports from findMBLVirtualCOMPort, and the search stops at the first port whose probe
			// gives a known type.
			List<ScanResult> portList;
			portList = findSMBLVirtualCOMPort();

			foreach (ScanResult res in portList)
			{
				Log.d(TAG, "Try COM" + res.Port);

				SENSOR_ID_CODE subVersion;
				string strDeviceName = string.Empty;
				SerialPortConnection connection = new SerialPortConnection(res.Port, DEVICE_CONN_TYPE.USB_VIRTUAL_COM);

				// The two boolean arguments are false,true here and true,false for the second
				// list, so each list is probed differently.
				DEVICE_TYPE? type = msdk.checkDeviceType(connection, false, true, out strDeviceName, out subVersion);
				if (type != null && type != DEVICE_TYPE.Unknown)
				{
					// An empty device name falls back to the enum name; for example, an unnamed
					// DEVICE_TYPE.FreeLinker is listed as "FreeLinker".
					if (strDeviceName.Length == 0)
						strDeviceName = type.ToString();
					deviceInfo = new DeviceInfo(strDeviceName, res.Port, (DEVICE_TYPE)type, DEVICE_CONN_TYPE.USB_VIRTUAL_COM, "(USB)", res.DriverVersion, null, subVersion);
					return true;
				}
			}

			// Reached only when no port in the first list gave a known device type.
			portList = findMBLVirtualCOMPort(tryGetDriverVersion);

			foreach (ScanResult res in portList)
			{
				Log.d(TAG, "Try COM" + res.Port);

				SENSOR_ID_CODE subVersion;
				string strDeviceName = string.Empty;
				SerialPortConnection connection = new SerialPortConnection(res.Port, DEVICE_CONN_TYPE.USB_VIRTUAL_COM);
				DEVICE_TYPE? type = msdk.checkDeviceType(connection, true, false, out strDeviceName, out subVersion);
				if (type != null && type != DEVICE_TYPE.Unknown)
				{
					if (strDeviceName.Length == 0)
						strDeviceName = type.ToString();
					deviceInfo = new DeviceInfo(strDeviceName, res.Port, (DEVICE_TYPE)type, DEVICE_CONN_TYPE.USB_VIRTUAL_COM, "(USB)", res.DriverVersion, null, subVersion);
					return true;
				}
			}
			// The out parameter must be assigned on every path, so it is set to null when no port
			// answered.
			deviceInfo = null;
			return false;
		}

		/// <summary>
		/// Matches on port number only, so any entry already using that port blocks a new one,
		/// whatever its type.
		/// </summary>
		public static bool isdevicesearched(List<DeviceInfo> deviceList, int portnum)
		{
			foreach (DeviceInfo device in deviceList)
			{
				if (device.Port == portnum)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Also compares the type, which lets the Bluetooth scan list one COM port under two types.
		/// </summary>
		public static bool isdevicesearched(List<DeviceInfo> deviceList, int portnum, DEVICE_TYPE mtype)
		{
			foreach (DeviceInfo device in deviceList)
			{
				if (device.Port == portnum && device.DeviceType == mtype)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Every LibUsb registry entry with the fixed VID/PID is collected into a single DeviceInfo
		/// with port 0 that carries all the matches. It returns true only when that entry is newly
		/// added.
		/// </summary>
		public static bool findQucikUsbInterfaceAll(List<DeviceInfo> deviceList)
		{
			bool found = false;

			// The full LibUsb device registry is enumerated, not WMI, so these devices are found
			// without any COM port.
			UsbRegDeviceList allDevices = UsbDevice.AllDevices;
			List<UsbRegistry> foundDevices = new List<UsbRegistry>();
			foreach (UsbRegistry registry in allDevices)
			{
				if (QUSB_VID == registry.Vid && QUSB_PID == registry.Pid)
				{
					foundDevices.Add(registry);
				}
			}

			if (foundDevices.Count > 0)
			{
				// Port 0 is this entry's marker, so an existing port-0 entry of any type stops it
				// from being added again.
				if (!isdevicesearched(deviceList, 0))
				{
					deviceList.Add(new DeviceInfo(DEVICE_TYPE.QuickUSB.ToString(), 0, DEVICE_TYPE.QuickUSB, DEVICE_CONN_TYPE.QUSB, "(QUSB)", 0, foundDevices));
					found = true;
				}
			}

			return found;
		}

		/// <summary>
		/// Like the first stage of findUsbInterface, but it collects every device instead of
		/// returning the first. Ports already in the list are not probed again.
		/// </summary>
		public static bool findUsbInterfaceWLSMBL(SMBLSDK sdk, List<DeviceInfo> deviceList)
		{
			bool found = false;

			List<ScanResult> portList = findSMBLVirtualCOMPort();
			foreach (ScanResult res in portList)
			{
				Log.d(TAG, "Try COM : " + res.Port);

				// The duplicate check comes before the probe, so a port that is already known is
				// never opened again.
				if (!isdevicesearched(deviceList, res.Port))
				{
					SENSOR_ID_CODE subVersion = default(SENSOR_ID_CODE);
					string strDeviceName = string.Empty;
					SerialPortConnection connection = new SerialPortConnection(res.Port, DEVICE_CONN_TYPE.USB_VIRTUAL_COM);
					DEVICE_TYPE? type = sdk.checkDeviceType(connection, false, true, out strDeviceName, out subVersion);
					if (type != null && type != DEVICE_TYPE.Unknown)
					{
						if (strDeviceName.Length == 0)
							strDeviceName = type.ToString();
						deviceList.Add(new DeviceInfo(strDeviceName, res.Port, (DEVICE_TYPE)type, DEVICE_CONN_TYPE.USB_VIRTUAL_COM, "(USB)", res.DriverVersion, null, subVersion));
						found = true;
					}
				}
			}

			return found;
		}

		/// <summary>
		/// Same pattern as findUsbInterfaceWLSMBL, using the second port list and the swapped probe
		/// flags.
		/// </summary>
		public static bool findUsbInterfaceMBL(SMBLSDK sdk, List<DeviceInfo> deviceList, bool tryGetDriverVersion)
		{
			bool found = false;

			List<ScanResult> portList = findMBLVirtualCOMPort(tryGetDriverVersion);

			foreach (ScanResult res in portList)
			{
				Log.d(TAG, "MBL Try COM: " + res.Port);

				if (!isdevicesearched(deviceList, res.Port))
				{
					SENSOR_ID_CODE subVersion;
					string strDeviceName = string.Empty;
					SerialPortConnection connection = new SerialPortConnection(res.Port, DEVICE_CONN_TYPE.USB_VIRTUAL_COM);
					DEVICE_TYPE? type = sdk.checkDeviceType(connection, true, false, out strDeviceName, out subVersion);
					if (type != null && type != DEVICE_TYPE.Unknown)
					{
						if (strDeviceName.Length == 0)
							strDeviceName = type.ToString();
						deviceList.Add(new DeviceInfo(strDeviceName, res.Port, (DEVICE_TYPE)type, DEVICE_CONN_TYPE.USB_VIRTUAL_COM, "(USB)", res.DriverVersion, null, subVersion));
						found = true;
					}
				}
			}

			return found;
		}

		/// <summary>
		/// Both WMI lookups run before any port is probed. The two lists come from different vendor
		/// IDs, so they should not share ports. It returns true if any of the three stages added an
		/// entry.
		/// </summary>
		public static bool findUsbInterfaceAll(SMBLSDK sdk, List<DeviceInfo> deviceList, bool tryGetDriverVersion)
		{
			bool found = false;

			List<ScanResult> portWLSList = findSMBLVirtualCOMPort();
			List<ScanResult> portMBLSList = findMBLVirtualCOMPort(tryGetDriverVersion);

			foreach (ScanResult res in portWLSList)
			{
				Log.d(TAG, "Try COM : " + res.Port);

				//wireless device
				if (!isdevicesearched(deviceList, res.Port))
				{
					SENSOR_ID_CODE subVersion;
					string strDeviceName = string.Empty;
					SerialPortConnection connection = new SerialPortConnection(res.Port, DEVICE_CONN_TYPE.USB_VIRTUAL_COM);
					DEVICE_TYPE? type = sdk.checkDeviceType(connection, false, true, out strDeviceName, out subVersion);
					if (type != null && type != DEVICE_TYPE.Unknown)
					{
						if (strDeviceName.Length == 0)
							strDeviceName = type.ToString();
						deviceList.Add(new DeviceInfo(strDeviceName, res.Port, (DEVICE_TYPE)type, DEVICE_CONN_TYPE.USB_VIRTUAL_COM, "(USB)", res.DriverVersion, null, subVersion));
						found = true;
					}
				}
			}

			foreach (ScanResult res in portMBLSList)
			{
				Log.d(TAG, "MBL Try COM: " + res.Port);

				//wired device
				if (!isdevicesearched(deviceList, res.Port))
				{
					SENSOR_ID_CODE subVersion;
					string strDeviceName = string.Empty;
					SerialPortConnection connection = new SerialPortConnection(res.Port, DEVICE_CONN_TYPE.USB_VIRTUAL_COM);
					DEVICE_TYPE? type = sdk.checkDeviceType(connection, true, false, out strDeviceName, out subVersion);
					if (type != null && type != DEVICE_TYPE.Unknown)
					{
						if (strDeviceName.Length == 0)
							strDeviceName = type.ToString();
						deviceList.Add(new DeviceInfo(strDeviceName, res.Port, (DEVICE_TYPE)type, DEVICE_CONN_TYPE.USB_VIRTUAL_COM, "(USB)", res.DriverVersion, null, subVersion));
						found = true;
					}
				}
			}

			// The LibUsb stage runs last and sets found independently of the COM-port results.
			if (findQucikUsbInterfaceAll(deviceList))
			{
				found = true;
			}

			return found;
		}

		/// <summary>
		/// Uses case-sensitive substring tests in a fixed order, and the first match wins; for
		/// example, "ScienceCube-01" gives FreeLinker. A null name throws.
		/// </summary>
		public static DEVICE_TYPE confirmInterfaceTypeByDeviceName(string name)
		{
			// Smart Linker
			if (name.Contains(BLUETOOTH_NAME_SMART_LINKER))
			{
				return DEVICE_TYPE.SmartLinker;
			}
			// Smart Sensor Box
			else if (name.Contains(BLUETOOTH_NAME_SMART_SENSOR_BOX))
			{
				return DEVICE_TYPE.SensorBox;
			}
			// Science Cube (바뀐 버전)
			else if (name.Contains(BLUETOOTH_NAME_SCIENCE_CUBE) || name.Contains(BLUETOOTH_NAME_FREE_LINKER_1))
			{
				return DEVICE_TYPE.FreeLinker;
			}
			// Free Linker 2
			else if (name.Contains(BLUETOOTH_NAME_FREE_LINKER_2))
			{
				return DEVICE_TYPE.FreeLinker2;
			}
			// Wireless Sensor
			else if (name.Contains(BLUETOOTH_NAME_WIRELESS))
			{
				return DEVICE_TYPE.Wireless;
			}
			// Smart Cart
			else if (name.Contains(BLUETOOTH_NAME_SMARTCART))
			{
				return DEVICE_TYPE.SmartCart;
			} // 계전영살이 추가 (계절)
			else if (name.Contains(BLUETOOTH_NAME_KDWEATHER))
			{
				return DEVICE_TYPE.KDWeather;
			}

			// 기타
			return DEVICE_TYPE.Unknown;
		}

		/// <summary>
		/// 블루투스 인터페이스
		/// </summary>
		/// <returns></returns>
		public static bool findBluetoothInterfaceAll(List<DeviceInfo> deviceList)
		{
			// The three lists are parallel: index i of each describes the same candidate, so they
			// must always be appended together.
			bool found = false;

			List<string> deviceMACList = new List<string>();
			List<string> deviceNameList = new List<string>();
			List<DEVICE_TYPE> deviceTypeList = new List<DEVICE_TYPE>();

			try
			{
				BluetoothClient client = new BluetoothClient();
				// Asks for up to 255 devices, with only the authenticated flag set among the three
				// filters.
				BluetoothDeviceInfo[] devices = client.DiscoverDevices(255, true, false, false);
				foreach (BluetoothDeviceInfo device in devices)
				{
					// Smart Linker
					if (device.DeviceName.Contains(BLUETOOTH_NAME_SMART_LINKER))
					{
						deviceMACList.Add(device.DeviceAddress.ToString());
						deviceNameList.Add(device.DeviceName);
						deviceTypeList.Add(DEVICE_TYPE.SmartLinker);
					}
					// Smart Sensor Box
					else if (device.DeviceName.Contains(BLUETOOTH_NAME_SMART_SENSOR_BOX))
					{
						deviceMACList.Add(device.DeviceAddress.ToString());
						deviceNameList.Add(device.DeviceName);
						deviceTypeList.Add(DEVICE_TYPE.SensorBox);
					}
					// Smart Cart
					else if (device.DeviceName.Contains(BLUETOOTH_NAME_SMARTCART))
					{
						deviceMACList.Add(device.DeviceAddress.ToString());
						deviceNameList.Add(device.DeviceName);
						deviceTypeList.Add(DEVICE_TYPE.SmartCart);
						// A SmartCart is listed twice with the same MAC, once as SmartCart and
						// once as WIRELESS_SENSOR. Its COM port therefore appears under both
						// device types.
						deviceMACList.Add(device.DeviceAddress.ToString());
						deviceNameList.Add(device.DeviceName);
						deviceTypeList.Add(DEVICE_TYPE.Wireless);
					}
					// Science Cube (바뀐 버전)
					else if (device.DeviceName.Contains(BLUETOOTH_NAME_SCIENCE_CUBE) || device.DeviceName.Contains(BLUETOOTH_NAME_FREE_LINKER_1))
					{
						deviceMACList.Add(device.DeviceAddress.ToString());
						deviceNameList.Add(device.DeviceName);
						deviceTypeList.Add(DEVICE_TYPE.FreeLinker);
					}
					// Free Linker 2
					else if (device.DeviceName.Contains(BLUETOOTH_NAME_FREE_LINKER_2))
					{
						deviceMACList.Add(device.DeviceAddress.ToString());
						deviceNameList.Add(device.DeviceName);
						deviceTypeList.Add(DEVICE_TYPE.FreeLinker2);
					}
					// Wireless Sensor
					else if (device.DeviceName.Contains(BLUETOOTH_NAME_WIRELESS))
					{
						deviceMACList.Add(device.DeviceAddress.ToString());
						deviceNameList.Add(device.DeviceName);
						deviceTypeList.Add(DEVICE_TYPE.Wireless);
					}
					// 계절영살이 추가 (계절)
					else if (device.DeviceName.Contains(BLUETOOTH_NAME_KDWEATHER))
					{
						deviceMACList.Add(device.DeviceAddress.ToString());
						deviceNameList.Add(device.DeviceName);
						deviceTypeList.Add(DEVICE_TYPE.KDWeather);
					}

					Log.d(TAG, device.DeviceName + " / " + device.DeviceAddress.ToString());
				}
				// Reached only if discovery finished without an exception; the two catches below
				// return before any WMI lookup.
				client.Dispose();
				client.Close();
			}
			catch (PlatformNotSupportedException)
			{
				// found is still false here, so an unsupported Bluetooth stack simply reports that
				// nothing was found.
				return found;
			}
			catch (System.Reflection.TargetInvocationException) // ECT-637
			{
				return found;
			}

			// Without candidates the WHERE clause would be empty and the query invalid, so the
			// method returns early.
			if (0 >= deviceMACList.Count) return found;

			// 우선 Win32_PnPEntity 로 MAC에 해당되는 Port를 찾으려고 시도 -> 기타 다른 운영체제에서 지원하지 않음
			try
			{
				// 20190323 수정
				string query = "SELECT * FROM Win32_PnPEntity WHERE";
				// With two candidates this builds " PNPDeviceID LIKE '%A%' OR PNPDeviceID LIKE
				// '%B%'". A SmartCart's MAC appears twice, which only repeats one OR term.
				string strWhere = string.Empty;
				foreach (string item in deviceMACList)
				{
					if (0 < strWhere.Length)
					{
						strWhere += " OR";
					}
					strWhere += " PNPDeviceID LIKE '%" + item + "%'";
				}				

				query += strWhere;
				ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
				ManagementObjectCollection managementObjects = searcher.Get();

				foreach (ManagementObject mo in managementObjects)
				{
					if (mo["Caption"] != null && mo["PNPDeviceID"] != null && mo["DeviceID"] != null) // ECT-447 DeviceID 추가
					{
						string deviceID = mo["DeviceID"].ToString();
						string deviceMAC = mo["PNPDeviceID"].ToString();
						string desc = mo["Caption"].ToString();

						// Each PnP entity is checked against every candidate, so the SmartCart's
						// two entries both match its port and give two DeviceInfo objects of
						// different types.
						for (int i = 0; i < deviceMACList.Count; i++)
						{
							string mac = deviceMACList[i];
							string name = deviceNameList[i];
							DEVICE_TYPE type = deviceTypeList[i];
							// 블루투스 Port 인지 확인
							if (deviceMAC.ToUpper().Contains(mac) && desc.Contains("(COM"))//20180823 수정
							{
								string portText = desc.Substring(desc.LastIndexOf("(COM")).Replace("(", string.Empty).Replace(")", string.Empty);
								portText = portText.Replace("COM", "");

								int port = Int32.Parse(portText);
								// The check uses both port and type, so the same COM port can
								// appear once per type but never twice with one type.
								if (!isdevicesearched(deviceList, port, type))
								{
									found = true;
									string strDeviceName = name;
									// The MAC goes into the field where the USB scanners store
									// "(USB)" or "(QUSB)", and the driver version is always 0.
									deviceList.Add(new DeviceInfo(strDeviceName, port, type, DEVICE_CONN_TYPE.BLUETOOTH, mac, 0, null));
									Log.d(TAG, strDeviceName);
								}
							}
						}
					}
				}
			}
			catch (System.Threading.ThreadInterruptedException ex)
			{
				// A thread interrupt is passed on to the caller. Other WMI errors are logged, and
				// the entries added so far stay in the list.
				throw (ex);
			}
			catch (Exception ex)
			{
				Log.e("findBluetoothInterfaceAll >> Win32_PnPEntity", ex.ToString());
			}

			return found;
		}
	}
}
