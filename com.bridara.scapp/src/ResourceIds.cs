/*
 * Declares integer identifiers for user-facing strings as constants on the nested
 * ResourceIds.String class, so callers can name a resource without writing its number. Each value
 * is a public const int, so the compiler copies the number into every caller when that caller is
 * built. Changing a value here has no effect on an already built assembly that uses it until that
 * assembly is rebuilt. The values follow no order or range: negatives and positives are mixed, and
 * entries that sit next to each other in the listing are not next to each other in value. Code
 * must therefore refer to entries by name and must not do arithmetic on the numbers.
 */
namespace com.bridara.scapp {
    /// <summary>
    /// 설치된 프로그램에서 참조하는 리소스 정보 작성
    /// </summary>
    public class ResourceIds {
        /// <summary>
        /// 문자열 정의
        /// </summary>
        public class String {
            /// <summary>
            /// Inside ResourceIds, including this nested class, the simple name String binds to
            /// this class rather than System.String. Any code added in this scope that needs the
            /// text type must use the string keyword or write System.String.
            /// </summary>
            public const int toast_sensor_no_connection = 928539888;

            /// <summary>
            /// Because these are compile-time constants, they can be used as case labels in a
            /// switch or as attribute arguments, which static readonly fields could not.
            /// </summary>
            public const int app_name = -448527430;
            public const int file_name_empty = 1157467739;
            public const int file_name_temporary_saved = 895104671;

            /// <summary>
            /// The two msg_connect_ entries are separate numbers, 1322964981 and 984995013, so code
            /// that shows both must reference each one by name.
            /// </summary>
            public const int msg_connect_interface = 1322964981;
            public const int msg_connect_sensors = 984995013;

            // preferences
            public const int preferences_title = 808961568;
            /// <summary>
            /// The preferences_btn_ok and preferences_btn_cancel values share no pattern, so a
            /// dialog cannot derive one from the other and must name both.
            /// </summary>
            public const int preferences_btn_ok = 1313391415;
            public const int preferences_btn_cancel = -1138031539;
            public const int preferences_application_version = 1146514761;
            public const int preferences_update_date = 688094564;

            /// <summary>
            /// The nine preferences_description_language_ entries are plain constants with no list
            /// or array around them. Code that fills preferences_combobox_language must name each
            /// one itself, and must be edited by hand when an entry is added here.
            /// </summary>
            public const int preferences_category_language = -2105405463;
            public const int preferences_combobox_language = 1521661554;
            public const int preferences_description_language_korean = -1543099824;
            public const int preferences_description_language_english = -2029197892;
            public const int preferences_description_language_japanese = -1452217147;
            public const int preferences_description_language_portuguese_br = 1831543662;
            public const int preferences_description_language_hebrew = -1565394957;
            public const int preferences_description_language_vietnamese = 1273587059;
            public const int preferences_description_language_hungarian = -1928310469;
            public const int preferences_description_language_spenish = 55641892;
            public const int preferences_description_language_chinese = 1931661465;
            public const int preferences_link_readme = -345562493;
            public const int preferences_message_restart = 1045529151;

            // preferences_link
            public const int preferences_homepage = 1503512686;
            public const int preferences_mail_to = 1648086555;
            public const int preferences_copyright = 81642671;

            /// <summary>
            /// action_menu_start and action_menu_stop are unrelated values, 302648194 and
            /// -733791902, so a control that switches between them must pick the constant by its
            /// state.
            /// </summary>
            public const int action_menu_connect = -1210067542;
            public const int action_menu_start = 302648194;
            public const int action_menu_stop = -733791902;
            public const int action_menu_event = 298756778;
            public const int action_menu_setting = 1095897656;
            public const int action_menu_menu = -733872857;

            public const int action_menu_pro_stored_data = -1550011748;
            public const int action_menu_inner_sensor = 483447723;

            /// <summary>
            /// The eight setting_menu_ entries are independent constants. Reordering them here
            /// changes nothing, because nothing in this file ties a menu position to a value.
            /// </summary>
            public const int setting_menu_new_project = -1426670758;
            public const int setting_menu_open_project = 243781772;
            public const int setting_menu_add_project = 760364179;
            public const int setting_menu_save_project = -189574681;
            public const int setting_menu_save_as_project = 1230785806;
            public const int setting_menu_export_csv = 83282475;
            public const int setting_menu_help = -1003800743;
            public const int setting_menu_program_preferences = -529457019;

            /// <summary>
            /// The three chart_menu_ values are close to each other but not evenly spaced
            /// (-999843534, -977165475, -976173473), so no chart kind can be found by stepping from
            /// another.
            /// </summary>
            public const int chart_menu_line = -999843534;
            public const int chart_menu_bar = -977165475;
            public const int chart_menu_xy = -976173473;

            // tab button
            public const int tab_button_content = 1884633823;
            public const int tab_button_project = -466399969;
            public const int tab_button_report = 549184742;

            // UI string
            public const int btn_content_list = -1506395056;
            public const int btn_content_back = -1506521335;
            public const int btn_content_forward = 1761986395;
            public const int btn_exit = -759495822;
            /// <summary>
            /// The print and print_pdf entries are distinct values, so a context menu needs a
            /// separate reference for each item.
            /// </summary>
            public const int browser_context_menu_print = -116468475;
            public const int browser_context_menu_print_pdf = 1853514384;
            public const int browser_print_header_page = 1993403311;
            public const int browser_print_footer_page = 1398624113;
            public const int browser_print_input_title = -1882262151;
            public const int btn_report_default_template = -1738972193;
            public const int btn_report_tour_template = 346236818;
            public const int button_share_report = -602614808;
            public const int button_text_recovery = 882258699;
            public const int button_text_delete = -1062620551;

            // alert string
            public const int alert_project_save_changes = 1451250211;
            public const int alert_title_project_open_error = -608413092;
            public const int alert_content_file_not_exist = -250450126;
            public const int alert_project_temp_file_exists_title = 333474695;
            public const int alert_project_temp_file_exists_msg = -705728784;
            public const int alert_chartdata_delete_title = 1874001599;
            public const int alert_chartdata_delete_msg = -1863838040;

            // toast string
            public const int toast_content_download_fail = -112956194;
            /// <summary>
            /// Each toast outcome has its own identifier, so a success and its failure, such as
            /// toast_project_save and toast_project_save_fail, must be chosen explicitly at the
            /// call site.
            /// </summary>
            public const int toast_operation_canceled = -1828445062;
            public const int toast_interface_conn = -1506279277;
            public const int toast_interface_conn_terminate = -737801171;
            public const int toast_interface_conn_disconnect = -1621988856;
            public const int toast_experiment_measuresetting_auto = -464095997;
            public const int toast_experiment_start = 877883273;
            public const int toast_experiment_start_blocked = 1759804686;
            public const int toast_experiment_stop_by_user = 1679753863;
            public const int toast_experiment_complete = 315940986;
            public const int toast_experiment_stop_by_device = -581567894;
            public const int toast_project_create_new = 1877508596;
            public const int toast_project_load = -1770841627;
            public const int toast_project_load_fail = -390214072;
            public const int toast_project_save = -1770763380;
            public const int toast_project_save_fail = 723143017;
            public const int toast_project_recovery = 1021038596;
            public const int toast_screenshot_save = 1293200181;
            /// <summary>
            /// toast_update_firmware_start, toast_update_firmware_progress and
            /// toast_update_firmware_end are three unrelated values, so each stage of the update
            /// must reference its own constant.
            /// </summary>
            public const int toast_update_firmware_start = -1692041845;
            public const int toast_update_firmware_progress = 1166537788;
            public const int toast_update_firmware_end = 289078996;

            // screenshot string
            public const int screenshot_open_folder = -858622469;

            // validation data string
            public const int toast_measure_setting_invalid = -706795178;

            // stored data loading string
            public const int toast_stored_data_loading_success = -1325225618;
            public const int toast_stored_data_loading_fail = -1759989205;

            // event string
            public const int event_input_title = -280121979;
            public const int event_input_number = 2111778764;
            public const int event_input_text = -1132607488;

            /// <summary>
            /// alert_chart_delete_title and alert_chart_delete are separate from the
            /// alert_chartdata_delete_ pair and have different values, so swapping one set for the
            /// other would show a different resource.
            /// </summary>
            public const int alert_chart_delete_title = 236349513;
            public const int alert_chart_delete = 481582720;

            // data analyze error string
            public const int data_analyze_error_title = -162563598;
            /// <summary>
            /// data_analyze_error_title is shared, and each of the eight error entries that follow
            /// is its own value. data_analyze_error_negative_x and data_analyze_error_negative_y
            /// happen to differ by one (78159628 and 78159629), but no other pair in this group
            /// does, so the right entry must not be chosen by adding an offset to a base value.
            /// </summary>
            public const int data_analyze_error_not_enough_data = -1798036089;
            public const int data_analyze_error_device_by_zero = -409146483;
            public const int data_analyze_error_negative_x = 78159628;
            public const int data_analyze_error_negative_y = 78159629;
            public const int data_analyze_error_negative_x_and_float_pow = -1682953214;
            public const int data_analyze_error_data_merge_not_x_axis_autoincr = -1591792872;
            public const int data_analyze_error_data_merge_not_mergeable_x_datas = -268347261;
            public const int data_analyze_error_data_merge_x_data_null = -2032177537;

            // report string
            public const int report_text_input_dialog_title = -1526809482;
            /// <summary>
            /// The report dialog titles and the report_share_ entries are independent constants.
            /// Each sharing error has its own identifier, so the code that reports an error must
            /// map each failure case to its entry by name.
            /// </summary>
            public const int report_number_input_dialog_title = 1719948186;
            public const int report_share_input_dialog_title = -291210248;
            public const int report_share_server_id = 1507334237;
            public const int report_share_client_id = -713203403;
            public const int report_share_error_incorrect_ip = -114837158;
            public const int report_share_error_incorrect_code = -619385568;
            public const int report_share_error_connect_server = 380000465;

            /// <summary>
            /// The content_ subject, grade and sensor descriptions are separate constants with no
            /// grouping structure, so any code that fills a combobox from them must list every
            /// entry it wants.
            /// </summary>
            public const int content_button_delete = 1874946561;
            public const int content_title_search = 1549929606;
            public const int content_list_view_title = -246452928;
            public const int content_combobox_subject = -1133180759;
            public const int content_description_subject_physics = -1623933630;
            public const int content_description_subject_chemistry = 1092838831;
            public const int content_description_subject_biology = 602087256;
            public const int content_description_subject_earth_science = -1370211534;
            public const int content_combobox_grade = -679416940;
            public const int content_description_grade_elementary = 1117452254;
            public const int content_description_grade_middle = -1030144233;
            public const int content_description_grade_high = -2023646780;
            public const int content_button_open = 636968224;
            public const int content_button_update = 1987343191;
            public const int content_button_download = 1262872910;
            public const int content_button_downloading = -2018230940;
            public const int content_combobox_sensor = 1627044197;
            public const int content_checkbox_downloaded = -288747052;
            public const int content_combobox_interface = 694184390;
            public const int content_download_all = 909303561;
            public const int content_downloading_all = 1223200069;
            /// <summary>
            /// Sensor description values are not sorted or contiguous. Some are close, such as
            /// content_description_sensor_o2 (877405910), content_description_sensor_ph (877405987)
            /// and content_description_sensor_do (877405718), but their order by value differs from
            /// their order in the listing.
            /// </summary>
            public const int content_description_sensor_temperature = 1978878793;
            public const int content_description_sensor_humidity = 155442758;
            public const int content_description_sensor_light = -1891104229;
            public const int content_description_sensor_gas_pressure = 323106118;
            public const int content_description_sensor_barometer = -1030025430;
            public const int content_description_sensor_weather = 1934355281;
            public const int content_description_sensor_acceleration = -324819725;
            public const int content_description_sensor_force = -1892704584;
            public const int content_description_sensor_motion = -537450223;
            public const int content_description_sensor_radiation = -4045754;
            public const int content_description_sensor_ultraviolet = 1946713048;
            public const int content_description_sensor_voltage = 1853757403;
            public const int content_description_sensor_current = -918649426;
            public const int content_description_sensor_galvanoscope = -515898095;
            public const int content_description_sensor_oscilloscope = 877854762;
            public const int content_description_sensor_magnetic_field = 36166730;
            public const int content_description_sensor_gps = -1294503241;
            public const int content_description_sensor_photogate = 2054698018;
            public const int content_description_sensor_drop_count = -813358206;
            public const int content_description_sensor_o2 = 877405910;
            public const int content_description_sensor_co2 = -1294505445;
            public const int content_description_sensor_salinity = 281751854;
            public const int content_description_sensor_ph = 877405987;
            public const int content_description_sensor_do = 877405718;
            public const int content_description_sensor_orp = -1294498966;
            public const int content_description_sensor_dco2 = 291153109;
            public const int content_description_sensor_conductivity = -1232508920;
            public const int content_description_sensor_sound = -1889064812;
            public const int content_description_sensor_rgb = -1294497646;
            public const int content_description_sensor_chromaticity = -891313831;
            public const int content_description_sensor_turbidity = -889340713;
            public const int content_description_sensor_lung_capacity = -1816667068;
            public const int content_description_sensor_respiration = 1182204905;
            public const int content_description_sensor_ekg = -1294504426;
            public const int content_description_sensor_stethoscope = -180733542;
            public const int content_description_sensor_blood_pressure = -1849660675;
            public const int content_description_sensor_heartbeat = -1076535831;
            public const int content_description_sensor_charge = -603999145;
            public const int content_description_sensor_rotary_motion = 766741609;
            public const int content_description_sensor_geo_magnetic = 449341117;
            public const int content_description_sensor_earth_temperature = 1905008740;
            public const int content_description_sensor_volume = -479614179;

            /// <summary>
            /// The firmware dialog has separate end texts for bluetooth and usb, so the caller must
            /// choose between them based on the connection in use.
            /// </summary>
            public const int update_firmware_dialog_title = -825926336;
            public const int update_firmware_dialog_text = 711038973;
            public const int update_firmware_dialog_text_bluetooth_end = 391400776;
            public const int update_firmware_dialog_text_usb_end = -842045818;

            public const int update_dialog_title = 590215774;
            public const int update_dialog_text = 25659535;
            public const int update_link_url = -1629240385;
            /// <summary>
            /// The update_tag_ entries come as _start and _end pairs for lastversion, filename and
            /// releasedate. Each of the six is its own value, so code that uses them must name both
            /// members of a pair.
            /// </summary>
            public const int update_tag_lastversion_start = 419293827;
            public const int update_tag_lastversion_end = 991306828;
            public const int update_tag_filename_start = -2024040620;
            public const int update_tag_filename_end = 791831309;
            public const int update_tag_releasedate_start = 314995150;
            public const int update_tag_releasedate_end = -1217266713;
            public const int update_version_check_error = 278621421;

            /// <summary>
            /// common_homepage_addr and common_mail_addr hold only identifiers. The address text
            /// lives wherever these numbers are resolved, not in this class.
            /// </summary>
            public const int common_homepage_addr = -1891615625;
            public const int common_mail_addr = 1907370934;
        }
    }
}
