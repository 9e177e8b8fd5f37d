#pragma warning disable 1591

namespace PelbeRen.Droid
{
	public partial class Resource
	{
		
		public partial class Integer
		{

			// aapt resource value: 0x7f0b0003
			public const int abc_config_activityDefaultDur = 2131427331;

			// aapt resource value: 0x7f0b0004
			public const int abc_config_activityShortDur = 2131427332;

			// aapt resource value: 0x7f0b0008
			public const int app_bar_elevation_anim_duration = 2131427336;

			// aapt resource value: 0x7f0b0009
			public const int bottom_sheet_slide_duration = 2131427337;

			// aapt resource value: 0x7f0b0005
			public const int cancel_button_image_alpha = 2131427333;

			// aapt resource value: 0x7f0b0006
			public const int config_tooltipAnimTime = 2131427334;

			// aapt resource value: 0x7f0b0007
			public const int design_snackbar_text_max_lines = 2131427335;

			// aapt resource value: 0x7f0b000a
			public const int hide_password_duration = 2131427338;

			// aapt resource value: 0x7f0b0000
			public const int mr_controller_volume_group_list_animation_duration_ms = 2131427328;

			// aapt resource value: 0x7f0b0001
			public const int mr_controller_volume_group_list_fade_in_duration_ms = 2131427329;

			// aapt resource value: 0x7f0b0002
			public const int mr_controller_volume_group_list_fade_out_duration_ms = 2131427330;

			// aapt resource value: 0x7f0b000b
			public const int show_password_duration = 2131427339;

			// aapt resource value: 0x7f0b000c
			public const int status_bar_notification_info_maxnum = 2131427340;

			static Integer()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer()
			{
			}
		}
		
		public partial class Interpolator
		{

			// aapt resource value: 0x7f060000
			public const int mr_fast_out_slow_in = 2131099648;

			// aapt resource value: 0x7f060001
			public const int mr_linear_out_slow_in = 2131099649;

			static Interpolator()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Interpolator()
			{
			}
		}
		
		public partial class Layout
		{

			// aapt resource value: 0x7f030000
			public const int abc_action_bar_title_item = 2130903040;

			// aapt resource value: 0x7f030001
			public const int abc_action_bar_up_container = 2130903041;

			// aapt resource value: 0x7f030002
			public const int abc_action_menu_item_layout = 2130903042;

			// aapt resource value: 0x7f030003
			public const int abc_action_menu_layout = 2130903043;

			// aapt resource value: 0x7f030004
			public const int abc_action_mode_bar = 2130903044;

			// aapt resource value: 0x7f030005
			public const int abc_action_mode_close_item_material = 2130903045;

			// aapt resource value: 0x7f030006
			public const int abc_activity_chooser_view = 2130903046;

			// aapt resource value: 0x7f030007
			public const int abc_activity_chooser_view_list_item = 2130903047;

			// aapt resource value: 0x7f030008
			public const int abc_alert_dialog_button_bar_material = 2130903048;

			// aapt resource value: 0x7f030009
			public const int abc_alert_dialog_material = 2130903049;

			// aapt resource value: 0x7f03000a
			public const int abc_alert_dialog_title_material = 2130903050;

			// aapt resource value: 0x7f03000b
			public const int abc_dialog_title_material = 2130903051;

			// aapt resource value: 0x7f03000c
			public const int abc_expanded_menu_layout = 2130903052;

			// aapt resource value: 0x7f03000d
			public const int abc_list_menu_item_checkbox = 2130903053;

			// aapt resource value: 0x7f03000e
			public const int abc_list_menu_item_icon = 2130903054;

			// aapt resource value: 0x7f03000f
			public const int abc_list_menu_item_layout = 2130903055;

			// aapt resource value: 0x7f030010
			public const int abc_list_menu_item_radio = 2130903056;

			// aapt resource value: 0x7f030011
			public const int abc_popup_menu_header_item_layout = 2130903057;

			// aapt resource value: 0x7f030012
			public const int abc_popup_menu_item_layout = 2130903058;

			// aapt resource value: 0x7f030013
			public const int abc_screen_content_include = 2130903059;

			// aapt resource value: 0x7f030014
			public const int abc_screen_simple = 2130903060;

			// aapt resource value: 0x7f030015
			public const int abc_screen_simple_overlay_action_mode = 2130903061;

			// aapt resource value: 0x7f030016
			public const int abc_screen_toolbar = 2130903062;

			// aapt resource value: 0x7f030017
			public const int abc_search_dropdown_item_icons_2line = 2130903063;

			// aapt resource value: 0x7f030018
			public const int abc_search_view = 2130903064;

			// aapt resource value: 0x7f030019
			public const int abc_select_dialog_material = 2130903065;

			// aapt resource value: 0x7f03001a
			public const int bb_bottom_bar_item_container = 2130903066;

			// aapt resource value: 0x7f03001b
			public const int bb_bottom_bar_item_container_tablet = 2130903067;

			// aapt resource value: 0x7f03001c
			public const int bb_bottom_bar_item_fixed = 2130903068;

			// aapt resource value: 0x7f03001d
			public const int bb_bottom_bar_item_fixed_tablet = 2130903069;

			// aapt resource value: 0x7f03001e
			public const int bb_bottom_bar_item_shifting = 2130903070;

			// aapt resource value: 0x7f03001f
			public const int design_bottom_navigation_item = 2130903071;

			// aapt resource value: 0x7f030020
			public const int design_bottom_sheet_dialog = 2130903072;

			// aapt resource value: 0x7f030021
			public const int design_layout_snackbar = 2130903073;

			// aapt resource value: 0x7f030022
			public const int design_layout_snackbar_include = 2130903074;

			// aapt resource value: 0x7f030023
			public const int design_layout_tab_icon = 2130903075;

			// aapt resource value: 0x7f030024
			public const int design_layout_tab_text = 2130903076;

			// aapt resource value: 0x7f030025
			public const int design_menu_item_action_area = 2130903077;

			// aapt resource value: 0x7f030026
			public const int design_navigation_item = 2130903078;

			// aapt resource value: 0x7f030027
			public const int design_navigation_item_header = 2130903079;

			// aapt resource value: 0x7f030028
			public const int design_navigation_item_separator = 2130903080;

			// aapt resource value: 0x7f030029
			public const int design_navigation_item_subheader = 2130903081;

			// aapt resource value: 0x7f03002a
			public const int design_navigation_menu = 2130903082;

			// aapt resource value: 0x7f03002b
			public const int design_navigation_menu_item = 2130903083;

			// aapt resource value: 0x7f03002c
			public const int design_text_input_password_icon = 2130903084;

			// aapt resource value: 0x7f03002d
			public const int loading = 2130903085;

			// aapt resource value: 0x7f03002e
			public const int loadingimage = 2130903086;

			// aapt resource value: 0x7f03002f
			public const int loadingprogress = 2130903087;

			// aapt resource value: 0x7f030030
			public const int mr_chooser_dialog = 2130903088;

			// aapt resource value: 0x7f030031
			public const int mr_chooser_list_item = 2130903089;

			// aapt resource value: 0x7f030032
			public const int mr_controller_material_dialog_b = 2130903090;

			// aapt resource value: 0x7f030033
			public const int mr_controller_volume_item = 2130903091;

			// aapt resource value: 0x7f030034
			public const int mr_playback_control = 2130903092;

			// aapt resource value: 0x7f030035
			public const int mr_volume_control = 2130903093;

			// aapt resource value: 0x7f030036
			public const int notification_action = 2130903094;

			// aapt resource value: 0x7f030037
			public const int notification_action_tombstone = 2130903095;

			// aapt resource value: 0x7f030038
			public const int notification_media_action = 2130903096;

			// aapt resource value: 0x7f030039
			public const int notification_media_cancel_action = 2130903097;

			// aapt resource value: 0x7f03003a
			public const int notification_template_big_media = 2130903098;

			// aapt resource value: 0x7f03003b
			public const int notification_template_big_media_custom = 2130903099;

			// aapt resource value: 0x7f03003c
			public const int notification_template_big_media_narrow = 2130903100;

			// aapt resource value: 0x7f03003d
			public const int notification_template_big_media_narrow_custom = 2130903101;

			// aapt resource value: 0x7f03003e
			public const int notification_template_custom_big = 2130903102;

			// aapt resource value: 0x7f03003f
			public const int notification_template_icon_group = 2130903103;

			// aapt resource value: 0x7f030040
			public const int notification_template_lines_media = 2130903104;

			// aapt resource value: 0x7f030041
			public const int notification_template_media = 2130903105;

			// aapt resource value: 0x7f030042
			public const int notification_template_media_custom = 2130903106;

			// aapt resource value: 0x7f030043
			public const int notification_template_part_chronometer = 2130903107;

			// aapt resource value: 0x7f030044
			public const int notification_template_part_time = 2130903108;

			// aapt resource value: 0x7f030045
			public const int select_dialog_item_material = 2130903109;

			// aapt resource value: 0x7f030046
			public const int select_dialog_multichoice_material = 2130903110;

			// aapt resource value: 0x7f030047
			public const int select_dialog_singlechoice_material = 2130903111;

			// aapt resource value: 0x7f030048
			public const int signature_pad_layout = 2130903112;

			// aapt resource value: 0x7f030049
			public const int support_simple_spinner_dropdown_item = 2130903113;

			// aapt resource value: 0x7f03004a
			public const int Tabbar = 2130903114;

			// aapt resource value: 0x7f03004b
			public const int Toolbar = 2130903115;

			// aapt resource value: 0x7f03004c
			public const int tooltip = 2130903116;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class String
		{

			// aapt resource value: 0x7f0a0015
			public const int abc_action_bar_home_description = 2131361813;

			// aapt resource value: 0x7f0a0016
			public const int abc_action_bar_up_description = 2131361814;

			// aapt resource value: 0x7f0a0017
			public const int abc_action_menu_overflow_description = 2131361815;

			// aapt resource value: 0x7f0a0018
			public const int abc_action_mode_done = 2131361816;

			// aapt resource value: 0x7f0a0019
			public const int abc_activity_chooser_view_see_all = 2131361817;

			// aapt resource value: 0x7f0a001a
			public const int abc_activitychooserview_choose_application = 2131361818;

			// aapt resource value: 0x7f0a001b
			public const int abc_capital_off = 2131361819;

			// aapt resource value: 0x7f0a001c
			public const int abc_capital_on = 2131361820;

			// aapt resource value: 0x7f0a0027
			public const int abc_font_family_body_1_material = 2131361831;

			// aapt resource value: 0x7f0a0028
			public const int abc_font_family_body_2_material = 2131361832;

			// aapt resource value: 0x7f0a0029
			public const int abc_font_family_button_material = 2131361833;

			// aapt resource value: 0x7f0a002a
			public const int abc_font_family_caption_material = 2131361834;

			// aapt resource value: 0x7f0a002b
			public const int abc_font_family_display_1_material = 2131361835;

			// aapt resource value: 0x7f0a002c
			public const int abc_font_family_display_2_material = 2131361836;

			// aapt resource value: 0x7f0a002d
			public const int abc_font_family_display_3_material = 2131361837;

			// aapt resource value: 0x7f0a002e
			public const int abc_font_family_display_4_material = 2131361838;

			// aapt resource value: 0x7f0a002f
			public const int abc_font_family_headline_material = 2131361839;

			// aapt resource value: 0x7f0a0030
			public const int abc_font_family_menu_material = 2131361840;

			// aapt resource value: 0x7f0a0031
			public const int abc_font_family_subhead_material = 2131361841;

			// aapt resource value: 0x7f0a0032
			public const int abc_font_family_title_material = 2131361842;

			// aapt resource value: 0x7f0a001d
			public const int abc_search_hint = 2131361821;

			// aapt resource value: 0x7f0a001e
			public const int abc_searchview_description_clear = 2131361822;

			// aapt resource value: 0x7f0a001f
			public const int abc_searchview_description_query = 2131361823;

			// aapt resource value: 0x7f0a0020
			public const int abc_searchview_description_search = 2131361824;

			// aapt resource value: 0x7f0a0021
			public const int abc_searchview_description_submit = 2131361825;

			// aapt resource value: 0x7f0a0022
			public const int abc_searchview_description_voice = 2131361826;

			// aapt resource value: 0x7f0a0023
			public const int abc_shareactionprovider_share_with = 2131361827;

			// aapt resource value: 0x7f0a0024
			public const int abc_shareactionprovider_share_with_application = 2131361828;

			// aapt resource value: 0x7f0a0025
			public const int abc_toolbar_collapse_description = 2131361829;

			// aapt resource value: 0x7f0a0033
			public const int appbar_scrolling_view_behavior = 2131361843;

			// aapt resource value: 0x7f0a0034
			public const int bottom_sheet_behavior = 2131361844;

			// aapt resource value: 0x7f0a0035
			public const int character_counter_pattern = 2131361845;

			// aapt resource value: 0x7f0a0000
			public const int mr_button_content_description = 2131361792;

			// aapt resource value: 0x7f0a0001
			public const int mr_cast_button_connected = 2131361793;

			// aapt resource value: 0x7f0a0002
			public const int mr_cast_button_connecting = 2131361794;

			// aapt resource value: 0x7f0a0003
			public const int mr_cast_button_disconnected = 2131361795;

			// aapt resource value: 0x7f0a0004
			public const int mr_chooser_searching = 2131361796;

			// aapt resource value: 0x7f0a0005
			public const int mr_chooser_title = 2131361797;

			// aapt resource value: 0x7f0a0006
			public const int mr_controller_album_art = 2131361798;

			// aapt resource value: 0x7f0a0007
			public const int mr_controller_casting_screen = 2131361799;

			// aapt resource value: 0x7f0a0008
			public const int mr_controller_close_description = 2131361800;

			// aapt resource value: 0x7f0a0009
			public const int mr_controller_collapse_group = 2131361801;

			// aapt resource value: 0x7f0a000a
			public const int mr_controller_disconnect = 2131361802;

			// aapt resource value: 0x7f0a000b
			public const int mr_controller_expand_group = 2131361803;

			// aapt resource value: 0x7f0a000c
			public const int mr_controller_no_info_available = 2131361804;

			// aapt resource value: 0x7f0a000d
			public const int mr_controller_no_media_selected = 2131361805;

			// aapt resource value: 0x7f0a000e
			public const int mr_controller_pause = 2131361806;

			// aapt resource value: 0x7f0a000f
			public const int mr_controller_play = 2131361807;

			// aapt resource value: 0x7f0a0010
			public const int mr_controller_stop = 2131361808;

			// aapt resource value: 0x7f0a0011
			public const int mr_controller_stop_casting = 2131361809;

			// aapt resource value: 0x7f0a0012
			public const int mr_controller_volume_slider = 2131361810;

			// aapt resource value: 0x7f0a0013
			public const int mr_system_route_name = 2131361811;

			// aapt resource value: 0x7f0a0014
			public const int mr_user_route_category_name = 2131361812;

			// aapt resource value: 0x7f0a0036
			public const int password_toggle_content_description = 2131361846;

			// aapt resource value: 0x7f0a0037
			public const int path_password_eye = 2131361847;

			// aapt resource value: 0x7f0a0038
			public const int path_password_eye_mask_strike_through = 2131361848;

			// aapt resource value: 0x7f0a0039
			public const int path_password_eye_mask_visible = 2131361849;

			// aapt resource value: 0x7f0a003a
			public const int path_password_strike_through = 2131361850;

			// aapt resource value: 0x7f0a0026
			public const int search_menu_title = 2131361830;

			// aapt resource value: 0x7f0a003d
			public const int signature_pad_clear_label_text = 2131361853;

			// aapt resource value: 0x7f0a003e
			public const int signature_pad_prompt_text = 2131361854;

			// aapt resource value: 0x7f0a003f
			public const int signature_pad_caption_text = 2131361855;

			// aapt resource value: 0x7f0a003b
			public const int status_bar_notification_info_overflow = 2131361851;

			// aapt resource value: 0x7f0a003c
			public const int library_name = 2131361852;

			// aapt resource value: 0x7f0a0041
			public const int ApplicationName = 2131361857;

			// aapt resource value: 0x7f0a0040
			public const int Hello = 2131361856;

			// aapt resource value: 0x7f0a0042
			public const int app_name = 2131361858;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591
