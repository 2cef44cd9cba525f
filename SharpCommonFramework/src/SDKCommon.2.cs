/*
 * Locates measurement devices attached to a Windows PC over USB virtual COM ports, raw USB and
 * Bluetooth serial ports, and wraps each one in a DeviceInfo. USB scans query WMI Win32_PNPEntity
 * for vendor and product ID strings and pull the COM number out of each device caption. They then
 * open a SerialPortConnection on each port and ask the SMBLSDK's checkDeviceType which device
 * answers. Bluetooth scans discover nearby devices, classify them by name substring, then search
 * WMI again for the COM ports bound to their addresses. The COM port scans log WMI and parsing
 * errors and return what they gathered so far, but rethrow thread interruption.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Management;
using System.Globalization;
using System.Reflection;

using System.Threading;

using com.bridara.scsdk;
using com.bridara.common;

using InTheHand.Net.Sockets;
using LibUsbDotNet;
using LibUsbDotNet.Main;


namespace SharpCommonFramework
{
    public class SDKCommon
    {
        private const string TAG = "SDKCommon";
        
        /// <summary>
        /// Device-name substrings matched case-sensitively with Contains;
        /// confirmInterfaceTypeByDeviceName and findBluetoothInterfaceAll test them in the same
        /// order, so the first match decides the type.
        /// </summary>
        private const string BLUETOOTH_NAME_SMART_LINKER = "SLinker";
        private const string BLUETOOTH_NAME_SMART_SENSOR_BOX = "SensorBox";
        private const string BLUETOOTH_NAME_SCIENCE_CUBE = "ScienceCube";
        private const string BLUETOOTH_NAME_FREE_LINKER_1 = "FLinker";
        private const string BLUETOOTH_NAME_FREE_LINKER_2 = "Freelinker2";
        private const string BLUETOOTH_NAME_WIRELESS = "SC:"; // + serial ASCII code string

        /// <summary>
        /// USB vendor and product IDs compared against each UsbRegistry in findUsbInterfaceAll to
        /// collect QUSB devices.
        /// </summary>
        private const int QUSB_VID = 0x0547;	// 1351
        private const int QUSB_PID = 0x1003;	// 4099

        /// <summary>
        /// Splits a WMI driver version string such as "6.7.6.2130" into its parts; only the first
        /// two are used.
        /// </summary>
        private static char[] DELIMITOR_DRIVER_VERSION = { '.' };

        /// <summary>
        /// One candidate COM port from a WMI scan, with the driver version read for it, or 0 when
        /// none was read.
        /// </summary>
        private class ScanResult
        {
            public readonly int Port;
            public readonly float DriverVersion;
            public ScanResult(int port, float driverVersion)
            {
                Port = port;
                DriverVersion = driverVersion;
            }
        }

        /// <summary>
        /// SDK used by findUsbInterface to probe each candidate port; the static scans take their
        /// SDK as a parameter instead.
        /// </summary>
        public com.bridara.scsdk.SMBLSDK msdk;

        public SDKCommon(com.bridara.scsdk.SMBLSDK sdk)
        {
            this.msdk = sdk;
        }

        /// <summary>
        /// Sets the shared default language before reloading string resources for it, so both
        /// agree; it always reports success.
        /// </summary>
        public bool ChangeLanguageReload(SupportLanguage setlang)
        {
            com.bridara.common.SupportLanguage.DefaultLanguage = setlang;
            StringRes.init(setlang);
            return true;
        }

        public bool FirmwareCheckAndUpdate()
        {
            return false;
        }

        #region Serial USB

        /// <summary>
        /// Returns the first device that answers, trying ports from findSMBLVirtualCOMPort before
        /// those from findMBLVirtualCOMPort, each list with its own pair of checkDeviceType flags.
        /// Any non-null type counts as found, including DEVICE_SMBL_NULL, and an empty
        /// interfaceInfo is replaced by the type's name. When no port answers, deviceInfo is null
        /// and the result is false.
        /// </summary>
        public bool findUsbInterface(out DeviceInfo deviceInfo, bool tryGetDriverVersion)
        {
            List<ScanResult> scanResultList = findSMBLVirtualCOMPort();
            for (int i = 0, n = scanResultList.Count; i < n; i++)
            {
                ScanResult result = scanResultList[i];
                Log.d(TAG, "Try COM" + result.Port);
                // A fresh connection is built per port and handed to checkDeviceType; it is not
                // kept by this method.
                SerialPortConnection connection = new SerialPortConnection(result.Port, default(DEVICE_CONN_TYPE));
                string interfaceInfo;
                DEVICE_TYPE? type = msdk.checkDeviceType(connection, false, true, out interfaceInfo);
                if (type != null)
                {
                    if (interfaceInfo.Length == 0)
                        interfaceInfo = ((DEVICE_TYPE)type).ToString();
                    deviceInfo = new DeviceInfo(interfaceInfo, result.Port, (DEVICE_TYPE)type, DEVICE_CONN_TYPE.USB_VIRTUAL_COM, "(USB)", result.DriverVersion, null);
                    return true;
                }
                continue;
            }

            // Second phase: ports from the other vendor ID list, probed with the two flags
            // swapped.
            scanResultList = findMBLVirtualCOMPort(tryGetDriverVersion);
            for (int i = 0, n = scanResultList.Count; i < n; i++)
            {
                ScanResult result = scanResultList[i];
                Log.d(TAG, "Try COM" + result.Port);
                SerialPortConnection connection = new SerialPortConnection(result.Port, default(DEVICE_CONN_TYPE));
                string interfaceInfo;
                DEVICE_TYPE? type = msdk.checkDeviceType(connection, true, false, out interfaceInfo);
                if (type != null)
                {
                    if (interfaceInfo.Length == 0)
                        interfaceInfo = ((DEVICE_TYPE)type).ToString();
                    deviceInfo = new DeviceInfo(interfaceInfo, result.Port, (DEVICE_TYPE)type, DEVICE_CONN_TYPE.USB_VIRTUAL_COM, "(USB)", result.DriverVersion, null);
                    return true;
                }
                continue;
            }
            deviceInfo = null;
            return false;
        }

        /// <summary>
        /// Collects every answering device rather than stopping at the first. Returns false with a
        /// null list only when all three sources are empty. Otherwise the list is created and the
        /// result is true only if something was added, so a false result can come with an empty,
        /// non-null list.
        /// </summary>
        public static bool findUsbInterfaceAll(com.bridara.scsdk.SMBLSDK sdk, out List<DeviceInfo> deviceList, bool tryGetDriverVersion)
        {
            List<ScanResult> scanResultList = findSMBLVirtualCOMPort();
            List<ScanResult> tmpList = findMBLVirtualCOMPort(tryGetDriverVersion);
            UsbRegDeviceList qusbDeviceList = UsbDevice.AllDevices;
            if (scanResultList.Count <= 0 && tmpList.Count <= 0 && qusbDeviceList.Count <= 0)
            {
                deviceList = null;
                return false;
            }

            deviceList = new List<DeviceInfo>();
            foreach (ScanResult result in scanResultList)
            {
                Log.d(TAG, "Try COM" + result.Port);
                SerialPortConnection connection = new SerialPortConnection(result.Port, DEVICE_CONN_TYPE.USB_VIRTUAL_COM);
                string interfaceInfo;
                DEVICE_TYPE? type = sdk.checkDeviceType(connection, false, true, out interfaceInfo);
                // Unlike findUsbInterface, a DEVICE_SMBL_NULL reply is dropped here.
                if (type != null && type != DEVICE_TYPE.DEVICE_SMBL_NULL)
                {
                    if (interfaceInfo.Length == 0)
                        interfaceInfo = ((DEVICE_TYPE)type).ToString();

                    deviceList.Add(new DeviceInfo(interfaceInfo, result.Port, (DEVICE_TYPE)type, DEVICE_CONN_TYPE.USB_VIRTUAL_COM, "(USB)", result.DriverVersion, null));
                    continue;
                }
            }
            foreach (ScanResult result in tmpList)
            {
                Log.d(TAG, "Try COM" + result.Port);
                SerialPortConnection connection = new SerialPortConnection(result.Port, DEVICE_CONN_TYPE.USB_VIRTUAL_COM);
                string interfaceInfo;
                DEVICE_TYPE? type = sdk.checkDeviceType(connection, true, false, out interfaceInfo);
                if (type != null && type != DEVICE_TYPE.DEVICE_SMBL_NULL)
                {
                    if (interfaceInfo.Length == 0)
                        interfaceInfo = ((DEVICE_TYPE)type).ToString();
                    deviceList.Add(new DeviceInfo(interfaceInfo, result.Port, (DEVICE_TYPE)type, DEVICE_CONN_TYPE.USB_VIRTUAL_COM, "(USB)", result.DriverVersion, null));
                    continue;
                }
            }
            
            // Look for QUSB devices
            List<UsbRegistry> usbRegistries = new List<UsbRegistry>();
            // All matching QUSB registries are gathered into a single DeviceInfo with port 0 and
            // driver version 0, rather than one entry per device.
            foreach (UsbRegistry usbRegistry in qusbDeviceList)
            {
                if (QUSB_VID == usbRegistry.Vid && QUSB_PID == usbRegistry.Pid)
                    usbRegistries.Add(usbRegistry);
            }
            if (usbRegistries.Count > 0)
                deviceList.Add(new DeviceInfo(DEVICE_TYPE.DEVICE_QUSB.ToString(), 0, DEVICE_TYPE.DEVICE_QUSB, DEVICE_CONN_TYPE.USB_X, "(QUSB)", 0f, usbRegistries));

            return 0 < deviceList.Count;
        }
        
        /// <summary>
        /// Lists COM ports of devices whose PNPDeviceID holds VID_10C4 with PID_EA60, or VID_0403
        /// with PID_6001. The WQL query filters by vendor only, so the product ID is checked again
        /// in code. The driver version is read only for the first pair and only when
        /// tryGetDriverVersion is set; the second pair always gets 0.
        /// </summary>
        private static List<ScanResult> findMBLVirtualCOMPort(bool tryGetDriverVersion)
        {
            List<ScanResult> scanResultList = new List<ScanResult>();
            try
            {
                string queryString = "SELECT Caption, PNPDeviceID, DeviceID FROM Win32_PNPEntity WHERE PNPDeviceID LIKE '%" + "VID_10C4" + "%' OR PNPDeviceID LIKE '%" + "VID_0403" + "%'";
                System.Management.ManagementObjectSearcher objectSearcher = new System.Management.ManagementObjectSearcher(queryString);
                System.Management.ManagementObjectCollection objCollection = objectSearcher.Get();

                foreach (System.Management.ManagementObject curObj in objCollection)
                {
                    object captionVal = curObj["Caption"];
                    object pnpDeviceIDVal = curObj["PNPDeviceID"];
                    // Entries lacking a caption or device ID cannot yield a port and are skipped.
                    if (captionVal == null || pnpDeviceIDVal == null)
                    continue;

                    string caption = captionVal.ToString();
                    string pnpDeviceID = pnpDeviceIDVal.ToString();

                    if (pnpDeviceID.ToUpper().Contains("VID_10C4") && pnpDeviceID.ToUpper().Contains("PID_EA60"))
                    {
                        if (caption.Contains("(COM"))
                        {
                            // Takes the last "(COM" in the caption so any text before it is
                            // ignored: "USB Serial Port (COM5)" becomes "(COM5)", then "COM5",
                            // then "5" on the next line, which parses as 5.
                            caption = caption.Substring(caption.LastIndexOf("(COM")).Replace("(", string.Empty).Replace(")", string.Empty);
                            caption = caption.Replace("COM", "");
                            // A caption whose text after "(COM" is not a number makes Int32.Parse
                            // throw; the outer catch logs it and ends the scan, returning the
                            // ports found so far.
                            int port = Int32.Parse(caption);
                            float driverVersion = 0f;
                            object deviceIDVal = curObj["DeviceID"];
                            if (deviceIDVal != null)
                            {
                                if (tryGetDriverVersion)
                                    driverVersion = getDriverVersion(deviceIDVal.ToString());
                            }
                            scanResultList.Add(new ScanResult(port, driverVersion));
                        }
                    }
                    else if (pnpDeviceID.ToUpper().Contains("VID_0403") && pnpDeviceID.ToUpper().Contains("PID_6001"))
                    {
                        if (caption.Contains("(COM"))
                        {
                            caption = caption.Substring(caption.LastIndexOf("(COM")).Replace("(", string.Empty).Replace(")", string.Empty);
                            caption = caption.Replace("COM", "");
                            scanResultList.Add(new ScanResult(Int32.Parse(caption), 0f));
                        }
                    }
                }
            }
            catch (ThreadInterruptedException e)
            {
                // Thread interruption is passed up so a cancelled scan stops its caller instead of
                // being logged like other errors.
                throw e;
            }
            catch (Exception e)
            {
                Log.e("FindInterface >> Win32_PnPEntity", e.ToString());
            }
            return scanResultList;
        }

        /// <summary>
        /// Looks up the signed driver for a device instance ID and turns its first two version
        /// parts into a float. For example, "6.7.6.2130" gives "6" and "7", which are joined with
        /// the current culture's decimal separator and parsed back as 6.7. Backslashes and single
        /// quotes are escaped so the ID fits inside the quoted WQL string. Returns 0 when no row
        /// has a version with at least two parts or parsing fails; WMI errors are not caught here
        /// and reach the caller's catch.
        /// </summary>
        private static float getDriverVersion(string deviceID)
        {
            string queryString = "SELECT DriverVersion FROM Win32_PnPSignedDriver WHERE DeviceID = '" + deviceID.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            System.Management.ManagementObjectSearcher objectSearcher = new System.Management.ManagementObjectSearcher(queryString);
            System.Management.ManagementObjectCollection objCollection = objectSearcher.Get();

            foreach (System.Management.ManagementObject curObj in objCollection)
            {
                object driverVersionVal = curObj["DriverVersion"];
                if (driverVersionVal != null)
                {
                    String driverVersionRaw = driverVersionVal.ToString();
                    string[] dVersionClutter = driverVersionRaw.Split(DELIMITOR_DRIVER_VERSION);
                    if (2 <= dVersionClutter.Length)
                    {
                        try
                        {
                            // Using the culture's own separator keeps float.Parse, which also
                            // reads with the current culture, from misreading the value where the
                            // separator is a comma.
                            return float.Parse(string.Format("{0}{1}{2}", dVersionClutter[0], NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, dVersionClutter[1]));
                        }
                        catch (Exception e)
                        {
                            Log.e(TAG, e.ToString());
                        }
                    }
                }
            }
            return 0f;
        }
        
        /// <summary>
        /// Lists COM ports of devices with VID_0483 and PID_5740 in their PNPDeviceID, using the
        /// same caption parsing as findMBLVirtualCOMPort. No driver version is read, so every
        /// result carries 0.
        /// </summary>
        private static List<ScanResult> findSMBLVirtualCOMPort()
        {
            List<ScanResult> scanResultList = new List<ScanResult>();
            try
            {
                string queryString = "SELECT Caption, PNPDeviceID FROM Win32_PNPEntity WHERE PNPDeviceID LIKE '%" + "VID_0483" + "%'";
                System.Management.ManagementObjectSearcher objectSearcher = new System.Management.ManagementObjectSearcher(queryString);
                System.Management.ManagementObjectCollection objCollection = objectSearcher.Get();

                foreach (System.Management.ManagementObject curObj in objCollection)
                {
                    if (curObj["Caption"] != null && curObj["PNPDeviceID"] != null)
                    {
                        string caption = curObj["Caption"].ToString();
                        string pnpDeviceID = curObj["PNPDeviceID"].ToString();

                        if (pnpDeviceID.ToUpper().Contains("VID_0483") && pnpDeviceID.ToUpper().Contains("PID_5740") && caption.Contains("(COM"))
                        {
                            caption = caption.Substring(caption.LastIndexOf("(COM")).Replace("(", string.Empty).Replace(")", string.Empty);
                            caption = caption.Replace("COM", "");
                            scanResultList.Add(new ScanResult(Int32.Parse(caption), 0f));
                        }
                    }
                }
            }
            catch (ThreadInterruptedException e)
            {
                // Interruption is rethrown; other errors are logged below and the ports found so
                // far are returned.
                throw e;
            }
            catch (Exception e)
            {
                Log.e("FindInterface >> Win32_PnPEntity", e.ToString());
            }
            return scanResultList;
        }

        #endregion
		
		#region Bluetooth
		
		/// <summary>
		/// Maps a Bluetooth device name to a device type by substring, checking in the same order
		/// as findBluetoothInterfaceAll, so the first match wins. Names matching none give
		/// DEVICE_SMBL_NULL, and a null name throws on the first Contains.
		/// </summary>
		public static DEVICE_TYPE confirmInterfaceTypeByDeviceName(string name)
        {
            if (name.Contains(BLUETOOTH_NAME_SMART_LINKER))
                return DEVICE_TYPE.DEVICE_SL_NEXT;
            else if (name.Contains(BLUETOOTH_NAME_SMART_SENSOR_BOX))
                return DEVICE_TYPE.DEVICE_SB_NEXT;
            else if (name.Contains(BLUETOOTH_NAME_SCIENCE_CUBE) || name.Contains(BLUETOOTH_NAME_FREE_LINKER_1))
                return DEVICE_TYPE.DEVICE_WS_NEXT;
            else if (name.Contains(BLUETOOTH_NAME_FREE_LINKER_2))
                return DEVICE_TYPE.DEVICE_WS_NEXTUI;
            else if (name.Contains(BLUETOOTH_NAME_WIRELESS))
                return DEVICE_TYPE.DEVICE_WS;
            // Failed
            return DEVICE_TYPE.DEVICE_SMBL_NULL;
        }
        
        /// <summary>
        /// Finds Bluetooth devices by name and the COM ports Windows has bound to them, in two
        /// steps. Discovery first classifies devices into three parallel lists sharing one index. A
        /// WMI search then finds the PnP entities whose PNPDeviceID contains each address. Returns
        /// false with a null list when discovery throws either caught exception or finds no named
        /// device. Otherwise the list exists and the result says whether any COM port was matched.
        /// </summary>
        public static bool findBluetoothInterfaceAll(out List<DeviceInfo> deviceList)
        {
            List<string> scAddressList = new List<string>();
            List<string> scNameList = new List<string>();
            List<DEVICE_TYPE> deviceTypeList = new List<DEVICE_TYPE>();
            try
            {
                BluetoothClient client = new BluetoothClient();
                // At most 255 devices are requested from discovery.
                BluetoothDeviceInfo[] otherDevices = client.DiscoverDevices(255, true, false, false);
                foreach (BluetoothDeviceInfo device in otherDevices)
                {
                    // Each branch appends to all three lists and moves on, keeping address, name
                    // and type at the same index.
                    if (device.DeviceName.Contains(BLUETOOTH_NAME_SMART_LINKER))
                    {
                        scAddressList.Add(device.DeviceAddress.ToString());
                        scNameList.Add(device.DeviceName);
                        deviceTypeList.Add(DEVICE_TYPE.DEVICE_SL_NEXT);
                        continue;
                    }
                    if (device.DeviceName.Contains(BLUETOOTH_NAME_SMART_SENSOR_BOX))
                    {
                        scAddressList.Add(device.DeviceAddress.ToString());
                        scNameList.Add(device.DeviceName);
                        deviceTypeList.Add(DEVICE_TYPE.DEVICE_SB_NEXT);
                        continue;
                    }
                    if (device.DeviceName.Contains(BLUETOOTH_NAME_SCIENCE_CUBE) || device.DeviceName.Contains(BLUETOOTH_NAME_FREE_LINKER_1))
                    {
                        scAddressList.Add(device.DeviceAddress.ToString());
                        scNameList.Add(device.DeviceName);
                        deviceTypeList.Add(DEVICE_TYPE.DEVICE_WS_NEXT);
                        continue;
                    }
                    if (device.DeviceName.Contains(BLUETOOTH_NAME_FREE_LINKER_2))
                    {
                        scAddressList.Add(device.DeviceAddress.ToString());
                        scNameList.Add(device.DeviceName);
                        deviceTypeList.Add(DEVICE_TYPE.DEVICE_WS_NEXTUI);
                        continue;
                    }
                    if (device.DeviceName.Contains(BLUETOOTH_NAME_WIRELESS))
                    {
                        scAddressList.Add(device.DeviceAddress.ToString());
                        scNameList.Add(device.DeviceName);
                        deviceTypeList.Add(DEVICE_TYPE.DEVICE_WS);
                        continue;
                    }
                }
                client.Dispose();
                client.Close();
            }
            catch (TargetInvocationException)
            {
                deviceList = null;
                return false;
            }
            catch (PlatformNotSupportedException)
            {
                deviceList = null;
                return false;
            }

            if (scAddressList.Count <= 0)
            {
                deviceList = null;
                return false;
            }
            
            deviceList = new List<DeviceInfo>();
            try
            {
                // The WHERE clause is built from one LIKE term per address joined by OR; with
                // addresses A and B it reads "WHERE PNPDeviceID LIKE '%A%' OR PNPDeviceID LIKE
                // '%B%'". The address list is non-empty here, so the clause always has at least
                // one term.
                string queryString = "SELECT * FROM Win32_PnPEntity WHERE";
                String searchingTarget = string.Empty;
                foreach (string scAddr in scAddressList)
                {
                    if (0 < searchingTarget.Length)
                        searchingTarget += " OR";
                    searchingTarget = searchingTarget + " " + "PNPDeviceID LIKE '%" + scAddr + "%'";
                }
                queryString += searchingTarget;
                System.Management.ManagementObjectSearcher objectSearcher = new System.Management.ManagementObjectSearcher(queryString);
                System.Management.ManagementObjectCollection objCollection = objectSearcher.Get();
                foreach (System.Management.ManagementObject curObj in objCollection)
                {
                    if (curObj["Caption"] != null && curObj["PNPDeviceID"] != null && curObj["DeviceID"] != null)
                    {
                        String deviceID = curObj["DeviceID"].ToString();
                        String pnpDeviceID = curObj["PNPDeviceID"].ToString();
                        String caption = curObj["Caption"].ToString();   // COMs

						for (int i = 0; i < scAddressList.Count; i++)
                        {
                            string scAddress = scAddressList[i];
                            string scName = scNameList[i];
                            DEVICE_TYPE deviceType = deviceTypeList[i];
                            // An entity is tied to an address by substring of its upper-cased
                            // PNPDeviceID, and only when its caption names a COM port.
                            if (pnpDeviceID.ToUpper().Contains(scAddress) && caption.Contains("(COM"))
                            {
                                caption = caption.Substring(caption.LastIndexOf("(COM")).Replace("(", string.Empty).Replace(")", string.Empty);
                                caption = caption.Replace("COM", "");
                                int comNumber = Int32.Parse(caption);
								string addr = scName;
                                // The Bluetooth name is stored where USB entries keep their
                                // interface text, and the address is stored where they keep
                                // "(USB)".
                                deviceList.Add(new DeviceInfo(addr, comNumber, deviceType, DEVICE_CONN_TYPE.BLUETOOTH, scAddress, 0f, null));
                                Log.d(TAG, addr);
                            }
                        }
                    }
                }
            }
            catch (ThreadInterruptedException e)
            {
                // Interruption is rethrown; other WMI or parsing errors are logged and the devices
                // matched so far are returned.
                throw e;
            }
            catch (Exception e)
            {
                Log.e("findBluetoothInterfaceAll >> Win32_PnPEntity", e.ToString());
            }
            return 0 < deviceList.Count;
        }

        #endregion
    }
}
