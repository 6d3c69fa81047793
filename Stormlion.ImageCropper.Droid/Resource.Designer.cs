#pragma warning disable 1591

namespace Stormlion.ImageCropper.Droid
{
	public partial class Resource
	{
		
		public partial class String
		{
			
			static String()
			{
				abc_action_bar_home_description = 2131558400;
				abc_action_bar_up_description = 2131558401;
				abc_action_menu_overflow_description = 2131558402;
				abc_action_mode_done = 2131558403;
				abc_activitychooserview_choose_application = 2131558405;
				abc_activity_chooser_view_see_all = 2131558404;
				abc_capital_off = 2131558406;
				abc_capital_on = 2131558407;
				abc_menu_alt_shortcut_label = 2131558408;
				abc_menu_ctrl_shortcut_label = 2131558409;
				abc_menu_delete_shortcut_label = 2131558410;
				abc_menu_enter_shortcut_label = 2131558411;
				abc_menu_function_shortcut_label = 2131558412;
				abc_menu_meta_shortcut_label = 2131558413;
				abc_menu_shift_shortcut_label = 2131558414;
				abc_menu_space_shortcut_label = 2131558415;
				abc_menu_sym_shortcut_label = 2131558416;
				abc_prepend_shortcut_label = 2131558417;
				abc_searchview_description_clear = 2131558419;
				abc_searchview_description_query = 2131558420;
				abc_searchview_description_search = 2131558421;
				abc_searchview_description_submit = 2131558422;
				abc_searchview_description_voice = 2131558423;
				abc_search_hint = 2131558418;
				abc_shareactionprovider_share_with = 2131558424;
				abc_shareactionprovider_share_with_application = 2131558425;
				abc_toolbar_collapse_description = 2131558426;
				appbar_scrolling_view_behavior = 2131558427;
				bottom_sheet_behavior = 2131558428;
				character_counter_content_description = 2131558429;
				character_counter_pattern = 2131558430;
				copy_toast_msg = 2131558431;
				crop_image_activity_no_permissions = 2131558432;
				crop_image_activity_title = 2131558433;
				crop_image_menu_crop = 2131558434;
				crop_image_menu_flip = 2131558435;
				crop_image_menu_flip_horizontally = 2131558436;
				crop_image_menu_flip_vertically = 2131558437;
				crop_image_menu_rotate_left = 2131558438;
				crop_image_menu_rotate_right = 2131558439;
				fab_transformation_scrim_behavior = 2131558440;
				fab_transformation_sheet_behavior = 2131558441;
				fallback_menu_item_copy_link = 2131558442;
				fallback_menu_item_open_in_browser = 2131558443;
				fallback_menu_item_share_link = 2131558444;
				hide_bottom_view_on_scroll_behavior = 2131558445;
				mr_button_content_description = 2131558446;
				mr_cast_button_connected = 2131558447;
				mr_cast_button_connecting = 2131558448;
				mr_cast_button_disconnected = 2131558449;
				mr_cast_dialog_title_view_placeholder = 2131558450;
				mr_chooser_searching = 2131558451;
				mr_chooser_title = 2131558452;
				mr_controller_album_art = 2131558453;
				mr_controller_casting_screen = 2131558454;
				mr_controller_close_description = 2131558455;
				mr_controller_collapse_group = 2131558456;
				mr_controller_disconnect = 2131558457;
				mr_controller_expand_group = 2131558458;
				mr_controller_no_info_available = 2131558459;
				mr_controller_no_media_selected = 2131558460;
				mr_controller_pause = 2131558461;
				mr_controller_play = 2131558462;
				mr_controller_stop = 2131558463;
				mr_controller_stop_casting = 2131558464;
				mr_controller_volume_slider = 2131558465;
				mr_dialog_groupable_header = 2131558466;
				mr_dialog_transferable_header = 2131558467;
				mr_system_route_name = 2131558468;
				mr_user_route_category_name = 2131558469;
				mtrl_chip_close_icon_content_description = 2131558470;
				password_toggle_content_description = 2131558471;
				path_password_eye = 2131558472;
				path_password_eye_mask_strike_through = 2131558473;
				path_password_eye_mask_visible = 2131558474;
				path_password_strike_through = 2131558475;
				pick_image_intent_chooser_title = 2131558476;
				search_menu_title = 2131558477;
				status_bar_notification_info_overflow = 2131558478;
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591
