#pragma warning disable 1591

namespace InterfaceFirmwareUpdate.Properties {
    /// <summary>
    ///   A strongly-typed resource class.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("InterfaceFirmwareUpdate.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _unchecked {
            get {
                object obj = ResourceManager.GetObject("_unchecked", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap bluetooth {
            get {
                object obj = ResourceManager.GetObject("bluetooth", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] freelinker2 {
            get {
                object obj = ResourceManager.GetObject("freelinker2", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap interface_free_linker {
            get {
                object obj = ResourceManager.GetObject("interface_free_linker", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap interface_free_linker2 {
            get {
                object obj = ResourceManager.GetObject("interface_free_linker2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap interface_kd_weather {
            get {
                object obj = ResourceManager.GetObject("interface_kd_weather", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap interface_lite {
            get {
                object obj = ResourceManager.GetObject("interface_lite", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap interface_max {
            get {
                object obj = ResourceManager.GetObject("interface_max", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap interface_pro {
            get {
                object obj = ResourceManager.GetObject("interface_pro", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap interface_sc_bt {
            get {
                object obj = ResourceManager.GetObject("interface_sc_bt", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap interface_sensor_box {
            get {
                object obj = ResourceManager.GetObject("interface_sensor_box", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap interface_smart_linker {
            get {
                object obj = ResourceManager.GetObject("interface_smart_linker", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap interface_wireless_sensor {
            get {
                object obj = ResourceManager.GetObject("interface_wireless_sensor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] kd_weather_firmware {
            get {
                object obj = ResourceManager.GetObject("kd_weather_firmware", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] smart_cart_firmware {
            get {
                object obj = ResourceManager.GetObject("smart_cart_firmware", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] smartlinker_frimware_a {
            get {
                object obj = ResourceManager.GetObject("smartlinker_frimware_a", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] smartlinker_frimware_b {
            get {
                object obj = ResourceManager.GetObject("smartlinker_frimware_b", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] smartlinker2_frimware_a {
            get {
                object obj = ResourceManager.GetObject("smartlinker2_frimware_a", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] smartlinker2_frimware_b {
            get {
                object obj = ResourceManager.GetObject("smartlinker2_frimware_b", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap state_label_bg_body_200 {
            get {
                object obj = ResourceManager.GetObject("state_label_bg_body_200", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap state_label_bg_head {
            get {
                object obj = ResourceManager.GetObject("state_label_bg_head", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap state_label_bg_tail {
            get {
                object obj = ResourceManager.GetObject("state_label_bg_tail", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] strings {
            get {
                object obj = ResourceManager.GetObject("strings", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] strings_es {
            get {
                object obj = ResourceManager.GetObject("strings_es", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] strings_ja {
            get {
                object obj = ResourceManager.GetObject("strings_ja", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] strings_ko {
            get {
                object obj = ResourceManager.GetObject("strings_ko", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] strings_pt {
            get {
                object obj = ResourceManager.GetObject("strings_pt", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] strings_zh {
            get {
                object obj = ResourceManager.GetObject("strings_zh", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap upgrade_switch_lite_1 {
            get {
                object obj = ResourceManager.GetObject("upgrade_switch_lite_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap upgrade_switch_lite_2 {
            get {
                object obj = ResourceManager.GetObject("upgrade_switch_lite_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap upgrade_switch_pro_1 {
            get {
                object obj = ResourceManager.GetObject("upgrade_switch_pro_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap upgrade_switch_pro_2 {
            get {
                object obj = ResourceManager.GetObject("upgrade_switch_pro_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap usb {
            get {
                object obj = ResourceManager.GetObject("usb", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL100T_V271 {
            get {
                object obj = ResourceManager.GetObject("WL100T_V271", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL101V_V270 {
            get {
                object obj = ResourceManager.GetObject("WL101V_V270", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL102C_V270 {
            get {
                object obj = ResourceManager.GetObject("WL102C_V270", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL103P_V271 {
            get {
                object obj = ResourceManager.GetObject("WL103P_V271", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL104PH_V270 {
            get {
                object obj = ResourceManager.GetObject("WL104PH_V270", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL105F_V270 {
            get {
                object obj = ResourceManager.GetObject("WL105F_V270", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL106M_V272 {
            get {
                object obj = ResourceManager.GetObject("WL106M_V272", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL107EC_V273 {
            get {
                object obj = ResourceManager.GetObject("WL107EC_V273", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL108MG_V271 {
            get {
                object obj = ResourceManager.GetObject("WL108MG_V271", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL109GV_V270 {
            get {
                object obj = ResourceManager.GetObject("WL109GV_V270", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL111CO2_V270 {
            get {
                object obj = ResourceManager.GetObject("WL111CO2_V270", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL112LC_V271 {
            get {
                object obj = ResourceManager.GetObject("WL112LC_V271", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL113O2_V270 {
            get {
                object obj = ResourceManager.GetObject("WL113O2_V270", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL114EA_V270 {
            get {
                object obj = ResourceManager.GetObject("WL114EA_V270", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL115PM_V271 {
            get {
                object obj = ResourceManager.GetObject("WL115PM_V271", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL116P_V271 {
            get {
                object obj = ResourceManager.GetObject("WL116P_V271", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL117H_V270 {
            get {
                object obj = ResourceManager.GetObject("WL117H_V270", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL118DO_V270 {
            get {
                object obj = ResourceManager.GetObject("WL118DO_V270", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL119S_V270 {
            get {
                object obj = ResourceManager.GetObject("WL119S_V270", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL120P_V271 {
            get {
                object obj = ResourceManager.GetObject("WL120P_V271", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL121E_V272 {
            get {
                object obj = ResourceManager.GetObject("WL121E_V272", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL122SP_V270 {
            get {
                object obj = ResourceManager.GetObject("WL122SP_V270", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL123TC_V270 {
            get {
                object obj = ResourceManager.GetObject("WL123TC_V270", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL124S_V270 {
            get {
                object obj = ResourceManager.GetObject("WL124S_V270", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL125W_V271 {
            get {
                object obj = ResourceManager.GetObject("WL125W_V271", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL126R_V270 {
            get {
                object obj = ResourceManager.GetObject("WL126R_V270", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL127Q_V270 {
            get {
                object obj = ResourceManager.GetObject("WL127Q_V270", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL128CT_V271 {
            get {
                object obj = ResourceManager.GetObject("WL128CT_V271", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL129HR_V270 {
            get {
                object obj = ResourceManager.GetObject("WL129HR_V270", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] WL130DC_V271 {
            get {
                object obj = ResourceManager.GetObject("WL130DC_V271", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
namespace InterfaceFirmwareUpdate {
    /// <summary>
    ///  이 클래스는, Android의 "R" 클래스와 동일한 기능을 수행한다.
    /// string 및 image resource에 대한 resource ID(hash 값)을 상수로 정의해 놓았다.
    /// </summary>
    public class R 
	{
		public class String 
		{
			public const int app_name = -448527430;
			public const int btn_cancel = 1934381230;
			public const int btn_finish = 1955932479;
			public const int btn_back = -759544637;
			public const int btn_next = -759396025;
			public const int btn_skip = -759332365;
			public const int dialog_message_terminate = -1060932789;
			public const int msg_recovery_error = 584557157;
			public const int msg_recovery_select_comport = 1859863650;
			public const int msg_recovery_select_interface = -403851663;
			public const int intro_message = -8096213;
			public const int select_interface = -1651624737;
			public const int connection_type = -556718870;
			public const int connect_interface = 415370499;
			public const int power_on_device = 1636796915;
			public const int btn_search = 2038331796;
			public const int device_connect_check = 1112910379;
			public const int device_connect_error_usb = 686380960;
			public const int device_connect_error_bluetooth = 1455081154;
			public const int update_driver_dialog_title = 397641539;
			public const int update_driver_dialog_text = -1476614926;
			public const int firmware_version_device = -1344910552;
			public const int firmware_version_upgrade = 1715149170;
			public const int latestversion_already = -1184109319;
			public const int info_firmware_version = -1078104628;
			public const int firmware_version = -1643486899;
			public const int firmware_upgrade_detail = -116920041;
			public const int firmware_version_locale_select = 2094773407;
			public const int message_selection_version_locale = 908942709;
			public const int change_download_mode = 541058676;
			public const int upgrade_processing = 431488559;
			public const int upgrade_start = -1384846882;
			public const int upgrade_finish = -1873304433;
			public const int upgrade_running = 1717393571;
			public const int upgrade_finish_error = -2033638616;
			public const int firmware_download_error_title = 244923381;
			public const int msg_check_download_switch = 323767653;
			public const int change_normal_mode = 1023628309;
			public const int reboot_interface = -1185819216;
			public const int check_connection = -231974554;
			public const int check_connection_ok = -640832131;
			public const int current_firmware_version = 488403411;
			public const int current_firmware_version_read_fail = -1555512701;
			public const int message_upgrad_finish = -927595600;
			public const int page_name_recovery = -226018446;
			public const int page_name_start = 1189351285;
			public const int page_name_select_interface = 1281336147;
			public const int page_name_connect_interface = -846005905;
			public const int page_name_upgrade_info = -26390818;
			public const int page_name_set_upgrade_switch = -631744327;
			public const int page_name_upgrade_start = -604119862;
			public const int page_name_unset_upgrade_switch = -1217781622;
			public const int page_name_restart_interface = 1066161308;
			public const int page_name_upgrade_result = -1020268371;
			public const int firmware_version_locale_ar = 843250540;
			public const int firmware_version_locale_cn = 843250582;
			public const int firmware_version_locale_es = 843250633;
			public const int firmware_version_locale_fr = 843250655;
			public const int firmware_version_locale_it = 843250726;
			public const int firmware_version_locale_jp = 843250745;
			public const int firmware_version_locale_kr = 843250770;
			public const int firmware_version_locale_kz = 843250778;
			public const int firmware_version_locale_po = 843250882;
			public const int firmware_version_locale_ru = 843250934;
			public const int firmware_version_locale_se = 843250941;
			// Names FirmwareUpdateForm reads; the texts are the ones above.
			public const int INTERFACE_FIRMWARE_VERSION_UP = app_name;
			public const int INTERFACE_FIRMWARE_EXIT_PROGRAM = dialog_message_terminate;
			public const int INTERFACE_FIRMWARE_COMMON_BACK = btn_back;
			public const int INTERFACE_FIRMWARE_COMMON_NEXT = btn_next;
			public const int INTERFACE_FIRMWARE_COMMON_CANCEL = btn_cancel;
			public const int INTERFACE_FIRMWARE_COMMON_EXIT = btn_finish;
			public const int INTERFACE_FIRMWARE_COMMON_LABEL_RecoveryMode = page_name_recovery;
			public const int INTERFACE_FIRMWARE_COMMON_LABEL_StartPage = page_name_start;
			public const int INTERFACE_FIRMWARE_COMMON_LABEL_SelectInterface = page_name_select_interface;
			public const int INTERFACE_FIRMWARE_COMMON_LABEL_ConnectInterface = page_name_connect_interface;
			public const int INTERFACE_FIRMWARE_COMMON_LABEL_UpgradeInfo = page_name_upgrade_info;
			public const int INTERFACE_FIRMWARE_COMMON_LABEL_SetUpgradeSwitch = page_name_set_upgrade_switch;
			public const int INTERFACE_FIRMWARE_COMMON_LABEL_UpgradeStart = page_name_upgrade_start;
			public const int INTERFACE_FIRMWARE_COMMON_LABEL_UnsetUpgradeSwitch = page_name_unset_upgrade_switch;
			public const int INTERFACE_FIRMWARE_COMMON_LABEL_RestartInterface = page_name_restart_interface;
			public const int INTERFACE_FIRMWARE_COMMON_LABEL_LabelUpgradeResult = page_name_upgrade_result;
        }

	}
}
namespace InterfaceFirmwareUpdate
{
	using System;
	using System.Drawing;
	using System.Collections.Generic;
	using KD = com.bridara.common;

	class StringRes
	{
		private const string TAG = "InterfaceFirmwareUpdate.StringRes";
		private static StringRes _instance = null;
		private KD.StringResource mStringRes;
	
		internal static void init(KD.SupportLanguage language)
		{
			_instance = new StringRes(language);
		}
		
		internal static string get(int id)
		{
			string s = _instance.mStringRes.getString(id);
			
			if ( null != s )
			{
				s = s.Replace("\\n", "\n");
				s = s.Replace("\\r", "\r");
			}
			
			return s;
		}
	
		internal static bool isInitialized()
		{
			return null != _instance;
		}
	
		private StringRes(KD.SupportLanguage language)
		{
			mStringRes = new KD.StringResource();
			List<byte[]> srcList = new List<byte[]>();

			switch(language.Code)
			{
				case  KD.SupportLanguage.LanguageCode.ENGLISH :
					srcList.Add(InterfaceFirmwareUpdate.Properties.Resources.strings);
					break;
					
				case KD.SupportLanguage.LanguageCode.KOREAN :
					srcList.Add(InterfaceFirmwareUpdate.Properties.Resources.strings);
					srcList.Add(InterfaceFirmwareUpdate.Properties.Resources.strings_ko);
					break;
					
				case KD.SupportLanguage.LanguageCode.TURKISH :
					throw new System.NotImplementedException("터키어가 추가되면, 여기에도 코드를 추가해야 합니다.!!");
					
				case KD.SupportLanguage.LanguageCode.PORTUGUESE :
					srcList.Add(InterfaceFirmwareUpdate.Properties.Resources.strings);
					srcList.Add(InterfaceFirmwareUpdate.Properties.Resources.strings_pt);
					break;
					
				case KD.SupportLanguage.LanguageCode.JAPANESE :
					srcList.Add(InterfaceFirmwareUpdate.Properties.Resources.strings);
					srcList.Add(InterfaceFirmwareUpdate.Properties.Resources.strings_ja);
					break;

				case KD.SupportLanguage.LanguageCode.SPANISH :
					srcList.Add(InterfaceFirmwareUpdate.Properties.Resources.strings);
					srcList.Add(InterfaceFirmwareUpdate.Properties.Resources.strings_es);
					break;

				case KD.SupportLanguage.LanguageCode.CHINESE :
					srcList.Add(InterfaceFirmwareUpdate.Properties.Resources.strings);
					srcList.Add(InterfaceFirmwareUpdate.Properties.Resources.strings_zh);
					break;

				default:
					throw new System.NotImplementedException("언어가 추가되면, 여기에도 코드를 추가해야 합니다.!!");
			}
			
			foreach( byte[] res in srcList )
			{
				byte[] data = KD.DotNetCompress.Decompress(res);
				mStringRes.loadString(new System.IO.MemoryStream(data));
			}
		}
	}
}
namespace InterfaceFirmwareUpdate {
    using System;
    using System.Collections.Generic;


    public class UpgradeProcessObj
    {
        public com.bridara.scsdk.DEVICE_TYPE mDeviceType;
        public SharpCommonFramework.DeviceInfo mDeviceInfo;
        public FirmwareLocaleInfo mFirmwareLocale;

        public UpgradeProcessObj()
        {
        }
    }
}
namespace InterfaceFirmwareUpdate {
    using System;
    using System.Collections.Generic;

    public enum FIRMWARE_LOCALE : int
    {
        AR = 1, CN, ES, FR, IT, JP, KR, KZ, PO, RU, SE
    }

    public class FirmwareLocaleInfo
    {
        private FIRMWARE_LOCALE mLocale;

        public FIRMWARE_LOCALE Locale
        {
            get
            {
                return mLocale;
            }
        }

        public FirmwareLocaleInfo(int index)
        {
            mLocale = (FIRMWARE_LOCALE)index;
        }
    }
}
namespace InterfaceFirmwareUpdate {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// UI 페이지 핸들러
    /// </summary>
    public interface PageHandler
    {
        void init(UpgradeProcessObj obj, PageNavigateNotifier notifier, bool iswirelesssensor = false);

        void leave();

        void onMoveNext_Click();

        void onMoveBack_Click();

        void onCancel_Click();
    }

    /// <summary>
    /// UI 사용자 이동 핸들러
    /// </summary>
    public interface PageNavigateNotifier
    {
        void setPageState(PageHandler handler, PageState state);

        void setPageNavigate(PageHandler handler, Pages page);

        void terminateAll(PageHandler handler);

        void setNextButtonText(PageHandler handler, string text);

        void upgradeFinish(PageHandler handler);
    }

    /// <summary>
    /// 각 페이지의 활성화 상태
    /// </summary>
    [FlagsAttribute]
    public enum PageState : int
    {
        None = 0x00, EnableMoveNext = 0x01, EnableMoveBack = 0x02, EnableCancel = 0x04, AllEnable = 0x07
    }

    /// <summary>
    /// 페이지를 이동하기위한 페이지 식별자.
    /// </summary>
    public enum Pages : int
    {
        RecoveryPage = 0,
        StartPage,
        SelectInterfacePage,
        ConnectInterfacePage,
        UpgradeInfoPage,
        SetUpgradeSwitchPage,
        UpgradeStartPage,
        UnsetUpgradeSwitchPage, 
        RestartInterfacePage, 
        UpgradeResultPage, 
        MAX
    }
}
