/*
 * Declares R, whose nested String class holds public integer constants, one for each named text
 * shown by buttons, dialog forms, battery messages, sensor setup and calibration, stored-data
 * import, the spreadsheet view, Bluetooth search, HTML input and menus. No code here reads or
 * computes anything; a caller names a text with a constant such as R.String.button_text_ok and
 * gets its fixed number. Because every member is const, each value is set at compile time and
 * copied into every caller, so changing one means rebuilding every assembly that uses it.
 */
namespace SharpCommonFramework
{
/// <summary>
/// Holds only the nested String class and a constructor; it has no fields or methods of its own.
/// </summary>
public class R
{
    /// <summary>
    /// The constants are reached through the type name, so an instance is never needed to read
    /// them.
    /// </summary>
    public R() { }

    /// <summary>
    /// Within R and its members, the name String means this nested class, not System.String; code
    /// placed here that needs the system type must use the string keyword or System.String.
    /// </summary>
    public class String
    {
        /// <summary>
        /// The button labels come first; they are compile-time constants and can serve as case
        /// labels in a switch statement.
        /// </summary>
        public const int button_text_cancel = -1070153320;
        public const int button_text_apply = -793855136;
        public const int button_text_exit = -407938116;
        public const int button_text_ok = 1444416546;
        public const int button_text_connect = 1246519964;
        public const int button_text_disconnect = -990944398;
        public const int button_text_bt_pairing = 769682985;
        public const int button_text_ready = -789239795;
        public const int button_text_start = -788777132;

        /// <summary>
        /// Appears on its own between the button labels and the chart form texts.
        /// </summary>
        public const int text_second = 1189141349;

        /// <summary>
        /// The values are spread over the whole signed 32-bit range and many are negative, so they
        /// cannot be used directly as array indices.
        /// </summary>
        public const int chart_select_form_title = 1084245582;
        public const int chart_select_form_chart_to_capture = -457700635;
        public const int chart_select_form_screenshot_from_file = -2093528710;

        public const int chart_y_add_form_title = -235080333;
        public const int chart_y_add_form_label_title = -2039071104;

        public const int copy_to_xy_chart_form_label_x_axis_data = 1552255191;

        /// <summary>
        /// Covers only the form title; this section has no other constants.
        /// </summary>
        public const int firmware_update_form_title = -833185408;

        /// <summary>
        /// Gives the input box both a title and a label text.
        /// </summary>
        public const int inputbox_title = -2012853493;
        public const int label_input_text = -791644154;

        public const int interface_info_form_title = -296319905;
        public const int interface_info_form_devicelist = 1205203517;
        public const int interface_info_form_connectdevice = 933209639;

        /// <summary>
        /// The texts with the _msg suffix sit apart from the shorter state labels that follow them,
        /// such as battery_state_in_charge and battery_state_full_charged.
        /// </summary>
        public const int battery_state_low_alert_msg = -324709886;
        public const int battery_state_in_charge_msg = 1742810023;
        public const int battery_state_full_charged_msg = -1462040197;
        public const int battery_state_in_charge = -1036651275;
        public const int battery_state_full_charged = -1431026615;
        public const int battery_state_remains = 1446830182;

        public const int interface_group_by_names = -1062005113;

        /// <summary>
        /// Covers the measurement settings form: collection method, interval, chart type,
        /// experiment time and event, data count, x-axis format, channels and time units.
        /// </summary>
        public const int measure_setting_form_title = 63765526;
        public const int measure_setting_form_data_collection_method = 1935985479;
        public const int measure_setting_form_data_collection_method_auto = 120355463;
        public const int measure_setting_form_data_collection_method_manual = -684897706;
        public const int measure_setting_form_data_collecting_interval = -1360026327;
        public const int measure_setting_form_chart_type = 1577691285;
        public const int measure_setting_form_chart_type_line = 1173166134;
        public const int measure_setting_form_chart_type_bar = 1544903417;
        public const int measure_setting_form_chart_type_xy = 1561071907;
        public const int measure_setting_form_label_xy_chart_x_axis = -1598175070;
        public const int measure_setting_form_experiment_time = -265942075;
        public const int measure_setting_form_experiment_event = -1825743782;
        public const int measure_setting_form_label_datacount = -967737200;
        public const int measure_setting_form_x_axis_format = -1503459812;
        /// <summary>
        /// The four channel constants are consecutive: channel_a is 1161665259 and each later
        /// letter adds one, up to channel_d at 1161665262.
        /// </summary>
        public const int measure_setting_form_channel_a = 1161665259;
        public const int measure_setting_form_channel_b = 1161665260;
        public const int measure_setting_form_channel_c = 1161665261;
        public const int measure_setting_form_channel_d = 1161665262;
        public const int measure_setting_form_unit_hz = -450539085;
        public const int measure_setting_form_unit_second = -476922411;
        public const int measure_setting_form_unit_minute = -514283955;
        public const int measure_setting_form_unit_hour = -2111977699;
        public const int measure_setting_form_unit_day = -1772466933;

        /// <summary>
        /// Further measurement settings entries; they are grouped apart from the channel and unit
        /// constants above.
        /// </summary>
        public const int measure_setting_form_autoinc = 931787653;
        public const int measure_setting_form_userinput = 1425103349;
        public const int measure_setting_form_usertext = -1058335982;
        public const int measure_setting_form_xtitle = 1495301378;
        public const int measure_setting_form_number = 1431256787;
        public const int measure_setting_form_abs = 828251464;

        /// <summary>
        /// Covers the pendulum motion sensor setup, with one title and one time range text.
        /// </summary>
        public const int pendulum_motion_sensor_setup_title = -1558608938;
        public const int pendulum_motion_sensor_setup_time_range = 1394830677;

        /// <summary>
        /// Covers the calibration form: its titles, value labels, points, factory reset and
        /// barometer buttons.
        /// </summary>
        public const int sensor_calibration_formtitle = -133918885;
        public const int sensor_calibration_sensor_name = 988794151;
        public const int sensor_calibration_current_value = 965790602;
        public const int sensor_calibration_setting_value = 11990785;
        public const int sensor_calibration_subtitle = -1266978943;
        /// <summary>
        /// The three point constants are consecutive, from -1469609151 for point_1 to -1469609149
        /// for point_3.
        /// </summary>
        public const int sensor_calibration_point_1 = -1469609151;
        public const int sensor_calibration_point_2 = -1469609150;
        public const int sensor_calibration_point_3 = -1469609149;
        public const int sensor_calibration_factory_reset = 1543842777;
        public const int sensor_calibration_button_factory_reset = 1962720006;
        public const int sensor_calibration_barometer_title = -1924206571;
        public const int sensor_calibration_button_barometer_write = 619458865;
        public const int sensor_calibration_button_barometer_reset = 617906449;

        /// <summary>
        /// Texts with the toast suffix report success or failure of a factory reset or a
        /// calibration; for the barometer only a success text is declared.
        /// </summary>
        public const int sensor_calibration_toast_factory_reset_success = -423150035;
        public const int sensor_calibration_toast_factory_reset_fail = 651084084;
        public const int sensor_calibration_toast_calibration_success = -1363630283;
        public const int sensor_calibration_toast_calibration_fail = 668303852;
        public const int sensor_calibration_toast_calibration_barometer_success = -831645397;

        /// <summary>
        /// Covers the sensor setup form: unit selection, photogate settings, slit, pulley, length
        /// and distance entries.
        /// </summary>
        public const int sensor_setup_title = 734385082;
        public const int sensor_setup_sensor_unit_title = 1690573212;
        /// <summary>
        /// The four unit constants step by one, from -1816001747 for unit_1 to -1816001744 for
        /// unit_4.
        /// </summary>
        public const int sensor_setup_sensor_unit_1 = -1816001747;
        public const int sensor_setup_sensor_unit_2 = -1816001746;
        public const int sensor_setup_sensor_unit_3 = -1816001745;
        public const int sensor_setup_sensor_unit_4 = -1816001744;
        public const int sensor_setup_photogate_title = 745011656;
        /// <summary>
        /// photogate_set_1 is 744682796 and photogate_set_3 is 744682798, two apart; the pair
        /// set_4_1 and set_4_3 below are also two apart, at -1199788327 and -1199788325.
        /// </summary>
        public const int sensor_setup_photogate_set_1 = 744682796;
        public const int sensor_setup_slit_time_fence = -1244279132;
        public const int sensor_setup_mL = -459194579;
        public const int sensor_setup_cm = -459194776;
        public const int sensor_setup_1 = -19965045;
        public const int sensor_setup_photogate_set_3 = 744682798;
        public const int sensor_setup_velocity_pulley = 2021455709;
        public const int sensor_setup_photogate_set_4_3 = -1199788325;
        public const int sensor_setup_velocity_length = 1991254898;
        public const int sensor_setup_velocity_two_distance = -1432556812;
        public const int sensor_setup_photogate_set_4_1 = -1199788327;

        /// <summary>
        /// Covers the zero-set screen: a title plus set-zero and reset button texts.
        /// </summary>
        public const int sensor_zeroset_title = -973952673;
        public const int button_text_set_zero = 97105883;
        public const int button_text_reset = -789230255;

        /// <summary>
        /// Covers the built-in sensors of the sensor box form, one text for each sensor or combined
        /// group.
        /// </summary>
        public const int sensor_box_inner_sensor_form_title = 1703296297;
        public const int sensor_box_inner_sensor_airtemp = -224004222;
        public const int sensor_box_inner_sensor_humidity = -1051998825;
        public const int sensor_box_inner_sensor_barometor = 1263589463;
        public const int sensor_box_inner_sensor_triacc = -1005476094;
        public const int sensor_box_inner_sensor_geomag = -1092707178;
        public const int sensor_box_inner_sensor_color = 1818868855;
        public const int sensor_box_inner_sensor_light = 1821311618;
        public const int sensor_box_inner_sensor_uv = 55218117;
        public const int sensor_box_inner_sensor_heartrate = 1217271810;
        public const int sensor_box_inner_sensor_gps = 1270009262;
        /// <summary>
        /// The smartcart entries sit inside the sensor box list, and force_10 and force_100 have
        /// unrelated values despite their similar names.
        /// </summary>
        public const int smartcart_inner_sensor_distance_speed = 1900024522;
        public const int smartcart_inner_sensor_force_10 = -364097304;
        public const int smartcart_inner_sensor_triacc = -1907132133;
        public const int smartcart_inner_sensor_angular_velocity = -441370329;
        public const int smartcart_inner_sensor_force_100 = 215696648;
        public const int sensor_box_inner_sensor_airtemp_humidity_barometor = -1344981148;
        public const int sensor_box_inner_sensor_windvane_windspeed = 343170358;
        public const int sensor_box_inner_sensor_light_uv = -2132738090;

        /// <summary>
        /// Column headers, actions and field labels for importing stored data share the
        /// pro_stored_data prefix.
        /// </summary>
        public const int pro_stored_data_import_sensor_name_header = 1998477146;
        public const int pro_stored_data_import_interval_header = 498465177;
        public const int pro_stored_data_import_data_count_header = 1718467628;
        public const int pro_stored_data_import_measure_time_header = 1333441104;
        public const int pro_stored_data_import_form_title = 1369443235;
        public const int pro_stored_data_import_import = -738333693;
        public const int pro_stored_data_import_delete = -772808063;
        public const int pro_stored_data_import_delete_all = 1108307275;
        public const int pro_stored_data_interval = 136848809;
        public const int pro_stored_data_count = 493252979;
        public const int pro_stored_data_time = -1285514711;
        
        /// <summary>
        /// Texts for the spreadsheet view: measurement actions, interface connection states, sensor
        /// actions, chart loading, cell selection and context menu entries.
        /// </summary>
        public const int excel_event = 1695450073;
        public const int excel_measure_start = 1182487704;
        public const int excel_measure_stop = 1545314492;
        public const int excel_measure_setting = -1620436818;
        public const int excel_measure_chart = 1177864244;
        public const int excel_expriment = -131215655;
        public const int excel_sensor = 426109667;
        public const int excel_interface = 402498872;
        public const int excel_interface_connecting = 1937675999;
        public const int excel_interface_connect = -520870725;
        public const int excel_interface_notconnect = -674096610;        
        public const int excel_sensor_zero = -2021013252;
        public const int excel_sensor_calibration = -1167597666;
        public const int excel_sensor_setting = -2016040012;
        public const int excel_chart_load = -156842504;
        public const int excel_selectrect_msg = -1997193773;
        public const int excel_cell_index = -1088784314;
        public const int excel_contextmenu_sel = 2140843512;
        public const int excel_contextmenu_zoomin = -1285690238;
        public const int excel_contextmenu_zoomout = 493899049;
        public const int excel_contextmenu_analyze = 1077608226;
        
        /// <summary>
        /// Covers the two Bluetooth search states, searching and search complete.
        /// </summary>
        public const int bluetooth_searching = -1755812160;
        public const int bluetooth_search_complete = 743188838;
        
        /// <summary>
        /// Covers the labels for the HTML input texts: tag, line break, link and iframe.
        /// </summary>
        public const int htmlinput_tag = -1499828471;
        public const int htmlinput_br = -65210335;
        public const int htmlinput_link = -136409301;
        public const int htmlinput_iframe = 833821237;
        
        /// <summary>
        /// Covers the application name, menu entries and version text.
        /// </summary>
        public const int app_name = -448527430;
        public const int hello_world = 1391532484;
        public const int menu_settings = 1960654978;
        public const int menu_help = -1549173640;
        public const int menu_projectmanager = 469178963;
        public const int version = -1275713897;
        public const int action_settings = -105642309;

        /// <summary>
        /// Declared last, away from the other sensor_setup entries; its value -19964985 is 60 more
        /// than sensor_setup_1 at -19965045.
        /// </summary>
        public const int sensor_setup_m = -19964985;    
    }
}
}
