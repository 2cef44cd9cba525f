/*
 * Holds integer identifiers for the application's localized strings. Callers pass them to
 * StringRes.get, which looks the text up in the string tables StringRes loads from the compressed
 * resources. The values carry no meaning by themselves; each must equal the id used for the same
 * text in those tables.
 */
using System;

namespace ScReportShare
{
	/// <summary>
	/// Carries no state; the class and its nested class serve only as a naming scope, so references
	/// read as ResourceIds.String.title.
	/// </summary>
	public class ResourceIds
	{
        public ResourceIds() {}
        /// <summary>
        /// Inside ResourceIds, the name String refers to this nested class rather than
        /// System.String, so code in this scope must write the lowercase string keyword for the
        /// text type.
        /// </summary>
        public class String {
            /// <summary>
            /// Being const, each value is copied into calling code at compile time, so changing one
            /// means rebuilding every caller as well as keeping the string tables in step.
            /// </summary>
            public const int title = 143220871;
            public const int checkbox_new_window = 1862100498;
            /// <summary>
            /// Ids may be negative; they use the full signed int range, so storage or parsing of
            /// them must keep the int type rather than an unsigned one.
            /// </summary>
            public const int message_connect_to_server = -1506327279;
            public const int message_download_content_title = 1288049828;
            public const int message_download_content = -1940104757;
            public const int connection_error_dialog_title = -902925280;
            public const int connection_error_dialog_msg = -1584921351;
            /// <summary>
            /// Menu command labels; open, save and delete sit together, with print kept separately
            /// further below.
            /// </summary>
            public const int menu_open = -1549082815;
            public const int menu_save = -1549041700;
            public const int menu_delete = 800149554;
            /// <summary>
            /// Texts for the connection choice dialog: its title, the internet and LAN options, and
            /// its start button.
            /// </summary>
            public const int select_dialog_title = 950537627;
            public const int select_dialog_internet = 784444686;
            public const int select_dialog_lan = 1487575068;
            public const int select_dialog_button_start = 1753676562;
            public const int print = 142205252;
            /// <summary>
            /// Header and footer texts applied when the browser view prints pages.
            /// </summary>
            public const int browser_print_header_page = 1993403311;
            public const int browser_print_footer_page = 1398624113;
            /// <summary>
            /// Labels for chart screenshot selection and for the text and number input dialogs used
            /// in reports.
            /// </summary>
            public const int chart_select_form_screenshot_from_file = -2093528710;
            public const int report_text_input_dialog_title = -1526809482;
            public const int report_number_input_dialog_title = 1719948186;
            /// <summary>
            /// Content list view texts follow, grouped as each combo box label followed by the
            /// choice values it offers.
            /// </summary>
            public const int content_list_view_title = -246452928;
            public const int content_combobox_subject = -1133180759;
            /// <summary>
            /// Subject choices offered under the subject combo box above.
            /// </summary>
            public const int content_description_subject_physics = -1623933630;
            public const int content_description_subject_chemistry = 1092838831;
            public const int content_description_subject_biology = 602087256;
            public const int content_description_subject_earth_science = -1370211534;
            public const int content_combobox_grade = -679416940;
            /// <summary>
            /// Grade choices offered under the grade combo box above.
            /// </summary>
            public const int content_description_grade_elementary = 1117452254;
            public const int content_description_grade_middle = -1030144233;
            public const int content_description_grade_high = -2023646780;
            /// <summary>
            /// Button labels for content actions, including a separate label for the downloading
            /// state.
            /// </summary>
            public const int content_button_open = 636968224;
            public const int content_button_update = 1987343191;
            public const int content_button_download = 1262872910;
            public const int content_button_downloading = -2018230940;
            public const int content_combobox_sensor = 1627044197;
            public const int content_checkbox_downloaded = -288747052;
            /// <summary>
            /// Sensor choices offered under the sensor combo box; each sensor has its own
            /// description id.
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
        }//..

	}//..
}
