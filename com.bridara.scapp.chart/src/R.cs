/*
 * Holds the integer IDs that code in this namespace passes to StringRes.get to fetch localized
 * text. The constants form plain groups by UI area: buttons, toolbar, the analyze dialog, the
 * chart setting dialog, formula names, formula formats and formula details. Nothing here computes
 * anything; each value only has to match the ID stored with the same string in the loaded string
 * data.
 */
using System;

namespace com.bridara.scapp.chart
{
	/// <summary>
	/// Outer container whose nested classes group resource IDs by kind; only String is defined
	/// here, so lookups read as R.String.name.
	/// </summary>
	public class R
	{
		/// <summary>
		/// Inside R this nested class hides System.String, so code within R that needs the text
		/// type must use the string keyword. Every member is a const int, so its value is copied
		/// into the calling code at build time, and changing one needs the callers rebuilt.
		/// </summary>
		public class String
		{
			/// <summary>
			/// IDs for the labels of common dialog buttons. Each value must stay equal to the ID of
			/// the matching entry in the string data, or StringRes.get finds no text for it.
			/// </summary>
			public const int button_text_cancel = 	-1070153320;                    
			public const int button_text_ok = 1444416546;                        
			public const int button_text_edit = -407948696;                   
			public const int button_text_change = -1068346746;                    
			public const int button_text_delete = -1062620551;                    
			public const int button_text_apply = -793855136;  
			

			/// <summary>
			/// IDs for the toolbar button labels, one per toolbar action name.
			/// </summary>
			public const int toolbar_button_point = -1108047464;
			public const int toolbar_button_hand = 2005834175;
			public const int toolbar_button_zoom = 2006060619;
			public const int toolbar_button_data_delete = -2019102960;
			public const int toolbar_button_analyze = 24178908;
			public const int toolbar_button_table_chart = 137695629;
			public const int toolbar_button_screenshot = -1381242954;
			public const int toolbar_button_same_scale = 1028901073;
			public const int toolbar_button_auto_scale = 1090088066;
			public const int toolbar_button_tag = -1406685150;
			public const int toolbar_button_chart_delete = -267095604;
			public const int toolbar_button_setting = -1658663896;
			
			/// <summary>
			/// IDs for the analyze dialog text: its title and messages, the names of the analysis
			/// groups and methods, the data-convert prompts and the battery content labels.
			/// </summary>
			public const int analyzedlg_message_no_data = 1006522789;
			public const int analyzedlg_title = 1772903549;
			public const int analyzedlg_data_source = -1419555483;
			public const int analyzedlg_result_data_title = 753908034;
			public const int analyzedlg_result_data_msg = -1037814277;
			public const int analyzedlg_result_short_title_msg = -169666336;
			public const int analyzedlg_basic = 1767768475;
			public const int analyzedlg_statistic = 1582984461;
			public const int analyzedlg_linear = 2070508536;
			public const int analyzedlg_quadratic = -1410987219;
			public const int analyzedlg_derivative = -1537734446;
			public const int analyzedlg_integral = -763313841;
			public const int analyzedlg_integral_cumulative = 851552491;
			public const int analyzedlg_lawofenergy = -1812968954;
			public const int analyzedlg_potential = 1451546675;
			public const int analyzedlg_kinetic = 229030126;
			public const int analyzedlg_mechanical = -182829182;
			public const int analyzedlg_advanced = 594325405;
			public const int analyzedlg_log = -597460967;
			public const int analyzedlg_power = 1771858626;
			public const int analyzedlg_exp = -597464454;
			public const int analyzedlg_osc = -597459292;
			public const int analyzedlg_polynomial = 516406687;
			public const int analyzedlg_polynomial_order = -557378386;
			/// <summary>
			/// The x and y data-convert IDs are adjacent integers; no code here relies on that, so
			/// either can be changed alone as long as the string data changes with it.
			/// </summary>
			public const int analyzedlg_dataconvert_y = -493689824;
			public const int analyzedlg_dataconvert_msg = 831084560;
			public const int analyzedlg_dataconvert_x = -493689825;
			public const int analyzedlg_result = 2108076784;
			public const int analyzedlg_content_battery = -1625588932;
			public const int analyzedlg_content_battery_charge = -576533089;
			public const int analyzedlg_content_battery_discharge = 1683327415;

				/// <summary>
				/// IDs for the chart setting dialog, covering the basic, axis and graph sections,
				/// the show-time options and graph deletion prompts. The deeper indentation is only
				/// layout and does not change scope.
				/// </summary>
				public  const int chart_setting_dialog_title               =-976014758;                    
				public  const int chart_setting_dialog_basic_title         =267896769;                     
				public  const int chart_setting_dialog_basic_chart_title   =2012620024;                    
				public  const int chart_setting_dialog_basic_hide_legend   =1404621475;                    
				public  const int chart_setting_dialog_edit_chart_title    =-419153376;                    
				public  const int chart_setting_dialog_basic_show_time		=-935439248;				
				public  const int chart_setting_dialog_basic_show_time_opt_hide	=844877733;				
				public  const int chart_setting_dialog_basic_show_time_opt_date_only =1581117514;			
				public  const int chart_setting_dialog_basic_show_time_opt_date_time =1581175707;			
				public  const int chart_setting_dialog_basic_chart_description	=-1314959628;				
				public  const int chart_setting_dialog_edit_chart_description		=2114995100;		
				public  const int chart_setting_dialog_x_axis_format	=1357481312;		
				public  const int chart_setting_dialog_axis_option_title	=-469132930;		
				public  const int chart_setting_dialog_axis_option_range_type	=1081315174;
				public  const int chart_setting_dialog_axis_option_max_value	=-2033308956;		
				public  const int chart_setting_dialog_axis_option_min_value	=-2044868046;		
				public  const int chart_setting_dialog_axis_option_auto	=-1701261287;		
				public  const int chart_setting_dialog_axis_option_custom=1988777163;	
				public  const int chart_setting_dialog_axis_option_color=-473821375;		
				public  const int chart_setting_dialog_graph_option_title	=-1926446587;		
				public  const int chart_setting_dialog_graph_option_name	=1223328006;		
				public  const int chart_setting_dialog_edit_graph_title	=-69917520;		
				public  const int chart_setting_dialog_graph_option_table_name	=-1621265809;	
				public  const int chart_setting_dialog_edit_table_title		=1971256472;	
				public  const int chart_setting_dialog_graph_option_color		=-1931135032;	
				public  const int chart_setting_dialog_graph_option_line_thickness=941493700;
				public  const int chart_setting_dialog_graph_option_line_type	=904546202;		
				public  const int chart_setting_dialog_graph_deletion_title	=1578074854;		
				public  const int chart_setting_dialog_graph_deletion_message	=515751429;		
				public  const int chart_setting_dialog_graph_deletion_message_delete_all	=-273523849;			
				/// <summary>
				/// ID for the error text shown when data cannot be deleted; it sits among the chart
				/// setting IDs but is not prefixed like them.
				/// </summary>
				public    const int chart_error_msg_data_cant_delete                                =-2008848048;  
				/// <summary>
				/// IDs for the error texts tied to the axis max and min value fields.
				/// </summary>
				public  const int chart_setting_dialog_axis_option_max_value_error	=84993645;
				public  const int chart_setting_dialog_axis_option_min_value_error	=2136179291;
 				/// <summary>
 				/// ID for the text of the add-tag action on a chart.
 				/// </summary>
 				public const int chart_add_tag   =1532871290;
 
			/// <summary>
			/// IDs for formula display names, one per analysis method or physical quantity listed
			/// in the analyze dialog group.
			/// </summary>
			public const int formular_linear =  -600678041;
			public const int formular_quadratic	=  -1720540746;
			public const int formular_potential	=  1141993148;
			public const int formular_kinetic	=  -1078719001;
			public const int formular_mechanical =  1287374289;
			public const int formular_gravity	=  -1616372108;
			public const int formular_osc	=  138328957;
			public const int formular_log	=  138327282;
			public const int formular_power	= 161818411;
			
			
			/// <summary>
			/// Three exponential variants named by how many coefficients they carry (ab, abc,
			/// abcd), each with matching format and detail IDs further down.
			/// </summary>
			public const int formular_exp_ab	= -641513683;
			public const int formular_exp_abc	= -1869912722;
			public const int formular_exp_abcd	= -58319546;
			public const int formular_polynomial	=  1986610158;
			
			/// <summary>
			/// IDs for the data-convert operation names such as inverse, constant, sum, minus,
			/// divide and multi.
			/// </summary>
			public const int formular_dataconvert_inverse =  -2126942128;
			public const int formular_dataconvert_c		=  -1066846029;
			public const int formular_dataconvert_anb		=  -1720831995;
			public const int formular_dataconvert_sum		=  -1720822301;
			public const int formular_dataconvert_minus	=  216247808;
			public const int formular_dataconvert_divide	=  620895945;
			public const int formular_dataconvert_multi	=  216392721;
			
			/// <summary>
			/// IDs for the battery charge and discharge formula names.
			/// </summary>
			public const int formular_battery_exp_charge =  821217522;
			public const int formular_battery_exp_discharge	=  44519292;
			
			// format
			public const int formular_linear_format = -949744417;
			/// <summary>
			/// Format IDs, one per formula kind. The names suggest text used to show fitted
			/// results, but the IDs are only looked up through StringRes.get.
			/// </summary>
			public const int formular_quadratic_format	=  -1383769688;
			public const int formular_statistics_format	=  -727397431;
			public const int formular_log_format	=  586468044;
			public const int formular_power_format	=  -1589056837;
			public const int formular_osc_format	= -47477319;
			public const int formular_exp_ab_format	= 2108346761;
			public const int formular_exp_abc_format = 886784176;
			public const int formular_exp_abcd_format	=  1965473944;
			public const int formular_polynomial_format	=  -1334098384;
			public const int formular_battery_exp_discharge_format	=  -905341358;
			public const int formular_battery_exp_charge_format	=  2107954892;
			
			// detail
			public const int formular_linear_detail_V1 = 746037225;
			/// <summary>
			/// Detail IDs. Linear and quadratic each have a V1 and V2 entry, and the other kinds
			/// have one each.
			/// </summary>
			public const int formular_quadratic_detail_V1	=  -1524628248;
			public const int formular_linear_detail_V2 = 746037226;
			public const int formular_quadratic_detail_V2	=  -1524628247;
			public const int formular_statistics_detail	=  -743050365;
			public const int formular_log_detail	=  570815110;
			public const int formular_power_detail	=  -1604709771;
			public const int formular_exp_ab_detail	=   2092693827;
			public const int formular_exp_abc_detail =   871131242;
			public const int formular_exp_abcd_detail	=  1949821010;
			public const int formular_osc_detail	=  -63130253;

			/// <summary>
			/// ID for the notice text about dragging in the analyze dialog.
			/// </summary>
			public const int analyzedlg_drag_noti                   = 1138026662;
		}
	}
}
