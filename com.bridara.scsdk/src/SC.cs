/*
 * Declares native interop for two Windows DLLs and the SDK's shared constants. CP210xRuntime and
 * MBLUpgradeDLL each load their DLL from 3rd/x64 or 3rd/x86 in a static constructor, so the
 * DllImport lookups by bare file name can find a module already in the process. The MSP_ and STM_
 * functions work on an opaque native instance pointer: it comes from the matching CreateInstance
 * call, goes into every later call, and is released with the matching Destory call. SdkConsts
 * holds firmware versions, firmware file names and result codes grouped into numeric ranges. The
 * small static classes at the end re-export some of those codes, and some SMBLDevice constants,
 * under other names.
 */
using System;
using System.Runtime.InteropServices;
using com.bridara.common;

namespace com.bridara.scsdk
{

    /// <summary>
    /// wrapper for cp210xruntime DLL functions
    /// </summary>
    public class CP210xRuntime
    {
        /// <summary>
        /// Chip part-number values. No constant is declared for 0x06 or 0x07, so the set is not
        /// contiguous and should not be range-checked.
        /// </summary>
        public const int CP210x_CP2101_VERSION = 0x01;    //  Version of the CP2101
        public const int CP210x_CP2102_VERSION = 0x02;    //           CP2102
        public const int CP210x_CP2103_VERSION = 0x03;    //           CP2103
        public const int CP210x_CP2104_VERSION = 0x04;    //           CP2104
        public const int CP210x_CP2105_VERSION = 0x05;    //           CP2105
        public const int CP210x_CP2108_VERSION = 0x08;    //           CP2108
        public const int CP210x_CP2109_VERSION = 0x09;    //           CP2109

        /// <summary>
        /// Status codes for the int results of the CP210xRT_ calls. Only 0x00 means success, and
        /// not-found is 0xFF rather than the value after 0x09.
        /// </summary>
        public const int CP210x_SUCCESS = 0x00;                   //           Success.
        public const int CP210x_DEVICE_NOT_FOUND = 0xFF;          //           Device not found.
        public const int CP210x_INVALID_HANDLE = 0x01;            //           Invalid handle.
        public const int CP210x_INVALID_PARAMETER = 0x02;         //           Bad input parameter
        public const int CP210x_DEVICE_IO_FAILED = 0x03;          //           The requested I/O operation failed
        public const int CP210x_FUNCTION_NOT_SUPPORTED = 0x04;    //           The specified request is not supported by the current system
        public const int CP210x_GLOBAL_DATA_ERROR = 0x05;         //           Global data has not been properly setup
        public const int CP210x_FILE_ERROR = 0x06;                //           A file error has occurred
        public const int CP210x_COMMAND_FAILED = 0x08;            //           The requested command failed
        public const int CP210x_INVALID_ACCESS_TYPE = 0x09;       //           Access type denied for the requested operation

        /// <summary>
        /// Both limits fit in the ref byte length arguments of the string getters, whose type caps
        /// any length at 255.
        /// </summary>
        public const int CP210x_MAX_PRODUCT_STRLEN = 126;   //           Maximum length of a USB Device Product String
        public const int CP210x_MAX_SERIAL_STRLEN = 63;     //           Maximum length of a Serial String

        /// <summary>
        /// One bit per GPIO pin, sized for the ushort latch values of CP210xRT_ReadLatch and
        /// CP210xRT_WriteLatch. Pins combine with |; for example, CP210x_GPIO_0 | CP210x_GPIO_3 is
        /// 0x0009. CP210x_GPIO_15 is 0x8000, the top bit a ushort can hold.
        /// </summary>
        public const int CP210x_GPIO_0 = 1 << 0;
        public const int CP210x_GPIO_1 = 1 << 1;
        public const int CP210x_GPIO_2 = 1 << 2;
        public const int CP210x_GPIO_3 = 1 << 3;
        public const int CP210x_GPIO_4 = 1 << 4;
        public const int CP210x_GPIO_5 = 1 << 5;
        public const int CP210x_GPIO_6 = 1 << 6;
        public const int CP210x_GPIO_7 = 1 << 7;
        public const int CP210x_GPIO_8 = 1 << 8;
        public const int CP210x_GPIO_9 = 1 << 9;
        public const int CP210x_GPIO_10 = 1 << 10;
        public const int CP210x_GPIO_11 = 1 << 11;
        public const int CP210x_GPIO_12 = 1 << 12;
        public const int CP210x_GPIO_13 = 1 << 13;
        public const int CP210x_GPIO_14 = 1 << 14;
        public const int CP210x_GPIO_15 = 1 << 15;

        /// <summary>
        /// Used only by the static constructor. The module handle it returns is not stored, and no
        /// FreeLibrary call appears here, so a loaded module stays for the life of the process.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        private static extern IntPtr
            LoadLibrary(string dllToLoad);

        /// <summary>
        /// cyHandle must be a device handle opened elsewhere; this class never opens one. The latch
        /// value comes back through the ref ushort.
        /// </summary>
        [DllImport("CP210xRuntime.dll", EntryPoint = "CP210xRT_ReadLatch")]
        public static extern int
            CP210xRT_ReadLatch(IntPtr cyHandle, ref ushort lpLatch);
        [DllImport("CP210xRuntime.dll", EntryPoint = "CP210xRT_WriteLatch")]
        public static extern int
            CP210xRT_WriteLatch(IntPtr cyHandle, ushort mask, ushort latch);
        [DllImport("CP210xRuntime.dll", EntryPoint = "CP210xRT_GetPartNumber")]
        public static extern int
            CP210xRT_GetPartNumber(IntPtr cyHandle, ref byte lpbPartNum);
        /// <summary>
        /// The string getters write into an unmanaged IntPtr buffer that the caller allocates and
        /// frees itself, for example with Marshal.AllocHGlobal. lpbLength is passed by reference,
        /// so the native side can both read and update it. By default, bool parameters marshal as a
        /// 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("CP210xRuntime.dll", EntryPoint = "CP210xRT_GetDeviceProductString")]
        public static extern int
            CP210xRT_GetDeviceProductString(IntPtr cyHandle, IntPtr lpProduct, ref byte lpbLength, bool bConvertToASCII);
        [DllImport("CP210xRuntime.dll", EntryPoint = "CP210xRT_GetDeviceSerialNumber")]
        public static extern int
            CP210xRT_GetDeviceSerialNumber(IntPtr cyHandle, IntPtr lpSerialNumber, ref byte lpbLength, bool bConvertToASCII);
        [DllImport("CP210xRuntime.dll", EntryPoint = "CP210xRT_GetDeviceInterfaceString")]
        public static extern int
            CP210xRT_GetDeviceInterfaceString(IntPtr cyHandle, IntPtr lpInterfaceString, ref byte lpbLength, bool bConvertToASCII);


        /// <summary>
        /// Runs once, before the first call to any extern method of this class. The const fields
        /// are inlined at compile time, so reading them does not trigger it.
        /// </summary>
        static CP210xRuntime()
        {
            // IntPtr is 8 bytes only in a 64-bit process. A DLL of the other bitness cannot load
            // into the process, so the folder must match.
            bool is_64bit = IntPtr.Size == 8;

            // Preloading under the same file name is what lets the later CP210xRuntime.dll imports
            // bind to this copy from the 3rd folder.
            LoadLibrary(is_64bit ? "3rd/x64/CP210xRuntime.dll" : "3rd/x86/CP210xRuntime.dll");
        }
    }


    public class MBLUpgradeDLL
    {
        /// <summary>
        /// Sizes and command codes for firmware download. Nothing in this class reads them.
        /// </summary>
        public const int
            COM_DOWN_BUFFER = 160;
        public const int
            COM_DOWN_PACKET_DATA_SIZE = 128;
        /// <summary>
        /// Command codes run contiguously from 0x01 to 0x05.
        /// </summary>
        public const int
            MAX3_CMD_ERASE_FLASH = 0x01,
            MAX3_CMD_ERASE_MEMORY = 0x02,
            MAX3_CMD_DOWNLOAD = 0x03,
            MAX3_CMD_WRITE_FLASH = 0x04,
            MAX3_CMD_RUN = 0x05;

        public const int
            CORE_QUEUE_SIZE = 8192,
            CORE_MAXBLOCK = 256;

        /// <summary>
        /// STX, ETX, ENQ, ACK, CR, NAK and CAN carry the standard ASCII control values of the same
        /// names.
        /// </summary>
        public const int
            MY_COM_RECEIVE = 1024,
            STX = 0x02,             /**< start of text */
            ETX = 0x03,             /**< end of text */
            ENQ = 0x05,             /**< enquire < BSL > = Boot Serial Loader*/
            ACK = 0x06,             /**< acknowledge */
            CR = 0x0D,              /**< carriage return */
            NAK = 0x15,             /**< negative acknowledge */
            CAN = 0x18,             /**< cancel */
            DLE = 0x20;             /**< data link escape */

        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        private static extern IntPtr LoadLibrary(string dllToLoad);

        /// <summary>
        /// Returns the opaque pointer that every other MSP_ call takes as pMsp. Keep it until
        /// MSP_Destory and do not pass it anywhere after that.
        /// </summary>
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "MSP_CreateInstance")]
        public static extern IntPtr MSP_CreateInstance(bool use2013Gpio);

        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "MSP_Destory")]
        public static extern void MSP_Destory(IntPtr pMsp);

        /// <summary>
        /// portNum is a plain int port number, not a port name string. Like the other bool results
        /// here, the return value comes back as a marshaled BOOL.
        /// </summary>
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "MSP_initBSL")]
        public static extern bool MSP_initBSL(IntPtr pMsp, int portNum);

        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "MSP_closeBSL")]
        public static extern void MSP_closeBSL(IntPtr pMsp);

        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "MSP_setPatchLoaded")]
        public static extern void MSP_setPatchLoaded(IntPtr pMsp, bool bLoaded);

        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "MSP_massErase")]
        public static extern bool MSP_massErase(IntPtr pMsp);

        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "MSP_getBSLVersion")]
        public static extern int MSP_getBSLVersion(IntPtr pMsp);

        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "MSP_writeDefaultPassword")]
        public static extern bool MSP_writeDefaultPassword(IntPtr pMsp);

        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "MSP_loadPC")]
        public static extern bool MSP_loadPC(IntPtr pMsp, ushort addr);

        /// <summary>
        /// CharSet.Unicode with LPWStr passes the file name as a null-terminated UTF-16 string, so
        /// non-ASCII paths reach the DLL unchanged.
        /// </summary>
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "MSP_programTxtFile", CharSet = CharSet.Unicode)]
        public static extern bool MSP_programTxtFile(IntPtr pMsp, [MarshalAs(UnmanagedType.LPWStr)] string filename);

        /// <summary>
        /// Only Step_0 receives the file name, and Step_Next takes just the instance. Whatever the
        /// stepwise calls work on is therefore kept inside the native instance between calls, so
        /// Step_0 must come first.
        /// </summary>
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "MSP_programTxtFile_Step_0", CharSet = CharSet.Unicode)]
        public static extern void MSP_programTxtFile_Step_0(IntPtr pMsp, [MarshalAs(UnmanagedType.LPWStr)] string filename);

        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "MSP_programTxtFile_Step_Next")]
        public static extern int MSP_programTxtFile_Step_Next(IntPtr pMsp);

        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "MSP_getTextFileBlockCount", CharSet = CharSet.Unicode)]
        public static extern int MSP_getTextFileBlockCount(IntPtr pMsp, [MarshalAs(UnmanagedType.LPWStr)] string filename);

        /// <summary>
        /// The firmware file name is fixed when the instance is created. STM_LoadFirmwareFile later
        /// takes only the instance pointer.
        /// </summary>
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "STM_CreateInstance", CharSet = CharSet.Unicode)]
        public static extern IntPtr STM_CreateInstance([MarshalAs(UnmanagedType.LPWStr)] string binaryFileName);
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "STM_Destory")]
        public static extern void STM_Destory(IntPtr pSTM);
        /// <summary>
        /// Baud, byte size, parity and stop bits cross as plain numbers. No constant in this file
        /// names their values.
        /// </summary>
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "STM_OpenPort")]
        public static extern bool STM_OpenPort(IntPtr pSTM, int Port,
            uint Baud,
            int ByteSize,
            int Parity,
            int StopBits);
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "STM_ClosePort")]
        public static extern void STM_ClosePort(IntPtr pSTM);
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "STM_GetByte")]
        public static extern byte STM_GetByte(IntPtr pSTM);
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "STM_IsExist")]
        public static extern bool STM_IsExist(IntPtr pSTM);
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "STM_IsOpen")]
        public static extern bool STM_IsOpen(IntPtr pSTM);
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "STM_SendPacket_BootMode")]
        public static extern void STM_SendPacket_BootMode(IntPtr pSTM);
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "STM_SendPacket_EraseFlash")]
        public static extern void STM_SendPacket_EraseFlash(IntPtr pSTM);
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "STM_SendPacket_EraseMemory")]
        public static extern void STM_SendPacket_EraseMemory(IntPtr pSTM);
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "STM_SendPacket_FirmwareDownload")]
        public static extern void STM_SendPacket_FirmwareDownload(IntPtr pSTM, int packetIndex);
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "STM_SendPacket_DownloadEnd")]
        public static extern void STM_SendPacket_DownloadEnd(IntPtr pSTM);
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "STM_SendPacket_Run")]
        public static extern void STM_SendPacket_Run(IntPtr pSTM);
        [DllImport("MBLUpgradeDLL.dll", EntryPoint = "STM_LoadFirmwareFile")]
        public static extern int STM_LoadFirmwareFile(IntPtr pSTM);

        /// <summary>
        /// Runs independently of CP210xRuntime's static constructor, so either class can be used
        /// first.
        /// </summary>
        static MBLUpgradeDLL()
        {
            bool is_64bit = IntPtr.Size == 8;
            // Logged before loading, so the log shows which folder was chosen if a later call
            // fails to bind.
            Log.d("MBLUpgradeDLL",
                String.Format("is 64Bit? {0}", is_64bit));

            // CP210xRuntime.dll is loaded here too, ahead of the upgrade DLL, so it is in the
            // process even if CP210xRuntime was never touched. Loading a module that is already
            // loaded only adds a reference to it.
            LoadLibrary(is_64bit ? "3rd/x64/CP210xRuntime.dll" : "3rd/x86/CP210xRuntime.dll");
            // Loaded second, after CP210xRuntime.dll.
            LoadLibrary(is_64bit ? "3rd/x64/MBLUpgradeDLL.dll" : "3rd/x86/MBLUpgradeDLL.dll");
        }
    }

    public class SdkConsts
    {
        /// <summary>
        /// 1013.25 hPa is standard sea-level air pressure. MIN and MAX bound a range of 800 to 1200
        /// around it.
        /// </summary>
        public const double BAROMETER_DEFAULT_AP = 1013.25;
        public const double BAROMETER_MAX_AP = 1200.0;
        public const double BAROMETER_MIN_AP = 800.0;
        /** S1 Linker Device */
        public const int S1_FIRMWARE_VERSION_CODE = 20160203;
        /// <summary>
        /// The int code 20160203 and this string carry the same digits.
        /// </summary>
        public const string S1_FIRMWARE_VERSION_CODE_STR = "2016.02.03";
        /// <summary>
        /// Unlike the .MBL and .bin names further down, these file names have no extension.
        /// </summary>
        public const string S1_FIRMWARE_FILE_NAME_A = "smartlinker_frimware_a";
        public const string S1_FIRMWARE_FILE_NAME_B = "smartlinker_frimware_b";

        /** S2 Linker Device */
        public const int S2_FIRMWARE_VERSION_CODE = 220160203;
        public const string S2_FIRMWARE_VERSION_CODE_STR = "2016.02.03";
        public const string S2_FIRMWARE_FILE_NAME_A = "smartlinker2_frimware_a";
        public const string S2_FIRMWARE_FILE_NAME_B = "smartlinker2_frimware_b";

        /** FreeLinker 2 */
        public const int FREELINKER2_FIRMWARE_VERSION_CODE = 420220530;
        public const string FREELINKER2_FIRMWARE_VERSION_CODE_STR = "2022.05.30";
        public const string FREELINKER2_FIRMWARE_FILE_NAME = "freelinker2";

        /** Smart Cart */
        public const int SMARTCART_FIRMWARE_VERSION_CODE = 620230829;
        public const string SMARTCART_FIRMWARE_VERSION_CODE_STR = "2023.08.29";
        public const string SMARTCART_FIRMWARE_FILE_NAME = "smart_cart_firmware";

        /** KD Weather */
        public const int KDWEATHER_FIRMWARE_VERSION_CODE = -1;
        public const string KDWEATHER_FIRMWARE_VERSION_CODE_STR = "2022.04.22";
        public const string KDWEATHER_FIRMWARE_FILE_NAME = "kd_weather_firmware";


        /** Device Lite II */
        public const int LITE2_FIRMWARE_VERSION_CODE = 0x00A9;
        /// <summary>
        /// The code above, 0x00A9, is 169, written here as 01.69 and in the file name as V169.
        /// </summary>
        public const string LITE2_FIRMWARE_VERSION_CODE_STR = "01.69";
        public const string FIRMWARE_FILE_LITE = "LITE_II_SCL_V169.MBL";

        /// <summary>
        /// Shares 0x00A9 with LITE2, so the version code alone does not tell these two devices
        /// apart.
        /// </summary>
        public const int MAXV_FIRMWARE_VERSION_CODE = 0x00A9;
        public const string MAXV_FIRMWARE_VERSION_CODE_STR = "01.69";
        public const string FIRMWARE_FILE_MAX = "MAX_V_SCM_V169.MBL";

        /// <summary>
        /// 0x00A2 is 162, matching 01.62 and V162K in the file name. This is the only firmware file
        /// here with a .bin extension.
        /// </summary>
        public const int MAXVA_FIRMWARE_VERSION_CODE = 0x00A2;
        public const string MAXVA_FIRMWARE_VERSION_CODE_STR = "01.62";
        public const string FIRMWARE_FILE_MAX_3 = "MAX_VA_SCM5A_V162K.bin";


        /** Device PRO */
        public const int PRO_FIRMWARE_VERSION_CODE = 0x00F2;
        /// <summary>
        /// 0x00F2 is 242, written as 02.42. The file names below share version 0242 and differ only
        /// in their two-letter suffix.
        /// </summary>
        public const string PRO_FIRMWARE_VERSION_CODE_STR = "02.42";
        public const string FIRMWARE_FILE_PRO_AR = "PRO_SCP_0242_AR.MBL";
        public const string FIRMWARE_FILE_PRO_CN = "PRO_SCP_0242_CN.MBL";
        public const string FIRMWARE_FILE_PRO_ES = "PRO_SCP_0242_ES.MBL";
        public const string FIRMWARE_FILE_PRO_FR = "PRO_SCP_0242_FR.MBL";
        public const string FIRMWARE_FILE_PRO_IT = "PRO_SCP_0242_IT.MBL";
        public const string FIRMWARE_FILE_PRO_JP = "PRO_SCP_0242_JP.MBL";
        public const string FIRMWARE_FILE_PRO_KR = "PRO_SCP_0242_KR.MBL";
        public const string FIRMWARE_FILE_PRO_KZ = "PRO_SCP_0242_KZ.MBL";
        public const string FIRMWARE_FILE_PRO_PO = "PRO_SCP_0242_PO.MBL";
        public const string FIRMWARE_FILE_PRO_RU = "PRO_SCP_0242_RU.MBL";
        public const string FIRMWARE_FILE_PRO_SE = "PRO_SCP_0242_SE.MBL";

        /** Device FreeLinker */
        public const int FREE_FIRMWARE_VERSION_CODE = 0x00C1;
        /// <summary>
        /// 0x00C1 is 193, written as 01.93 and in the file name as V193.
        /// </summary>
        public const string FREE_FIRMWARE_VERSION_CODE_STR = "01.93";
        public const string FIRMWARE_FILE_FREE_LINKER = "SCF_V193.MBL";


        public const string FIRMWARE_FILE_MSP_PATCH = "PATCH.TXT";
        /** NOT error */
        public const int RESULT_OK = 0;

        /** SDK level error codes - Start from 1 */
        public const int ERROR_SDK_ALREADY_INITIALZED = 1;           // 이미 초기화 됨
        public const int ERROR_SDK_SENSOR_XML_READ_FAIL = 2;         // xml load 실패
        /// <summary>
        /// Codes 3 to 16 are not declared, and the connect-error block continues at 18.
        /// </summary>
        public const int ERROR_SDK_DID_NOT_INIT = 17;                 // 초기화가 되지 않음 : setting, getMeasurement



        /** SDK Device Connect Error - Start from 0x00xx : Reserved 0 ~ 511 */
        public const int ERROR_DEVICE_NOT_CLOSED = 18;
        public const int ERROR_COMM_WRAPPER_INVALID = 19;
        public const int ERROR_UNSUPPORTED_DEVICE = 20;
        public const int ERROR_DEVICE_LOST = 21;

        /// <summary>
        /// USB-specific codes start at 0x0100 (256), inside the 0–511 connect block and after the
        /// generic codes 18 to 21.
        /// </summary>
        public const int ERROR_USB_INTERFACE_IS_EMPTY = 0x0100;     // 256
        public const int ERROR_USB_ENDPOINT_IS_MISSING = 0x0101;    // 257
        public const int ERROR_USB_DEVICE_OPEN_FAIL = 258;          // 0x0102
        public const int ERROR_USB_INTERFACE_CLAIM_FAIL = 259;      // 0x0103
        public const int ERROR_BLUETOOTH_SOCKET_CONNECT_FAIL = 260; // 0x0104
        public const int ERROR_INTERNAL_DEVICE_INIT_FAIL = 261;     // 0x0105
        public const int ERROR_SERIAL_PORT_OPEN_FAIL = 262;      // 0x0106

        /** SDK Device Command Error - Start from 0x02xx : Reserved 512 ~ 767*/
        public const int ERROR_DEVICE_COMMAND_FAIL = 512;
        public const int ERROR_DEVICE_COMMAND_TIMEOUT = 513;
        public const int ERROR_DEVICE_COMMAND_CANCELED = 514;

        /** SDK DSP Error - Start from 0x03xx : Reserved 768 ~ 1023*/
        // Sensor reading errors are overlapped with ERROR_DEVICE_COMMAND_FAIL
        public const int REASON_MEASURE_COMPLETE = 0x0300;      // 768
        /// <summary>
        /// 0x0300, declared above, is named as a reason rather than an error, although it sits in
        /// the DSP error block.
        /// </summary>
        public const int ERROR_SENSOR_CHANGED_ON_MEASURE = 0x0301;      // 769

        /** SDK Firmware Upgrade - Start from 0x04xx : Reserved 1024 ~ 1279 */
        public const int ERROR_FIRMWARE_UPGRADE_PORT_OPEN = 0x0400;        // 1024
        public const int ERROR_FIRMWARE_UPGRADE_RESET = 0x0401;            // 1025,
        public const int ERROR_FIRMWARE_UPGRADE_SEND_PASS = 0x0402;        // 1026
        public const int ERROR_FIRMWARE_UPGRADE_LOAD_PC = 0x0403;          // 1027
        public const int ERROR_FIRMWARE_UPGRADE_SEND_FILE = 0x0404;        // 1028
        public const int ERROR_FIRMWARE_UPGRADE_SEND_PATCH = 0x0405;       // 1029
        public const int ERROR_FIRMWARE_UPGRADE_MASS_ERASE = 0x0406;       // 1030
        public const int ERROR_FIRMWARE_UPGRADE_MEMORY_ERASE = 0x0407;      // 1031
        public const int ERROR_FIRMWARE_UPGRADE_WRITE_PROGRAM = 0x0408;     // 1032
        public const int ERROR_FIRMWARE_UPGRADE_VERIFY_PROGRAM = 0x0409;   // 1033;
        /// <summary>
        /// 0x0410 is 1040, so after 0x0409 (1033) the decimal values 1034 to 1039 are skipped.
        /// </summary>
        public const int ERROR_FIRMWARE_UPGRADE_GET_BSL_VERSION = 0x0410;  // 1040

        public const int ERROR_FIRMWARE_UPGRADE_DOWNLOAD_SWITCH_UNSET = 0x0420; // 1056 Lite-class switch needs to be On to enter Download mode;
        public const int FIRMWARE_UPGRADE_LOGER_CLOSE = 0x0430; // 1072 firmware upgrade logger close;
    }

    // the same codes under the names FreeLinker (MBL firmware update) and WirelessDevice use
    public static class ScsdkErrorCode
    {
        /// <summary>
        /// Each alias is a const copy of a SdkConsts value and compares equal to it. For example,
        /// E_FWUPDATE_INIT is the port-open code 0x0400 (1024).
        /// </summary>
        public const int SCSDK_SUCCESS = SdkConsts.RESULT_OK;
        public const int E_FWUPDATE_INIT = SdkConsts.ERROR_FIRMWARE_UPGRADE_PORT_OPEN;
        public const int E_FWUPDATE_MESS_ERASE = SdkConsts.ERROR_FIRMWARE_UPGRADE_MASS_ERASE;
        public const int E_FWUPDATE_PASSWORD_GET = SdkConsts.ERROR_FIRMWARE_UPGRADE_SEND_PASS;
        public const int E_FWUPDATE_BSL_GET = SdkConsts.ERROR_FIRMWARE_UPGRADE_GET_BSL_VERSION;
        public const int E_FWUPDATE_LOAD_PC = SdkConsts.ERROR_FIRMWARE_UPGRADE_LOAD_PC;
        public const int E_FWUPDATE_PROGRAM_PATCH = SdkConsts.ERROR_FIRMWARE_UPGRADE_SEND_PATCH;
        public const int E_FWUPDATE_FILE_SEND = SdkConsts.ERROR_FIRMWARE_UPGRADE_SEND_FILE;
        /// <summary>
        /// Maps to the download-switch code 0x0420 (1056), not to either erase code.
        /// </summary>
        public const int E_FWUPDATE_FREELINKER_ERASE = SdkConsts.ERROR_FIRMWARE_UPGRADE_DOWNLOAD_SWITCH_UNSET;
        /// <summary>
        /// Maps to the memory-erase code 0x0407 (1031).
        /// </summary>
        public const int E_FWUPDATE_STM32_ERASE = SdkConsts.ERROR_FIRMWARE_UPGRADE_MEMORY_ERASE;
        public const int E_FWUPDATE_STM32_DOWNLOAD = SdkConsts.ERROR_FIRMWARE_UPGRADE_WRITE_PROGRAM;
    }

    public static class SMBLErrorCode
    {
        public const int OK = SdkConsts.RESULT_OK;
        /// <summary>
        /// Equals ERROR_DEVICE_COMMAND_FAIL, 512.
        /// </summary>
        public const int CODE_SMARTBUILDER_FIRMWARE_UPDATE_FAIL = SdkConsts.ERROR_DEVICE_COMMAND_FAIL;
    }

    // doSpecialCommand codes under the names FreeLinker and FreeLinker2 use
    public static class SCSDKLib
    {
        /// <summary>
        /// These const initializers compile only if the SMBLDevice members are themselves
        /// constants. The values come from there, not from this file.
        /// </summary>
        public const int COMMAND_GET_BANK_LIST = SMBLDevice.PRO_GET_BANK_LIST, COMMAND_GET_BANK_DATA = SMBLDevice.PRO_GET_BANK_DATA,
            COMMAND_DELETE_BANK_ALL = SMBLDevice.PRO_DELETE_ALL_BANK, COMMAND_DELETE_BANK = SMBLDevice.PRO_DELETE_BANK;
    }

    public static class SpecialCommand
    {
        /// <summary>
        /// Aliases SMBLDevice constants in the same way as the class above.
        /// </summary>
        public const int FreeLinker2_Inner_Sensor_Select = SMBLDevice.DEVICE_CONFIG_INNER_SENSOR,
            MotionPendulum_CONTROL_READY = SMBLDevice.SENSOR_CONTROL_SMBL_MOTION_PENDULUM_READY,
            MotionPendulum_CONTROL_START = SMBLDevice.SENSOR_CONTROL_SMBL_MOTION_PENDULUM_START;
    }

} /* end of namespace */
