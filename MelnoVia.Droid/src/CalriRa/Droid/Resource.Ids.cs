// The resource ids the code uses that Resource.Designer.cs lacks; the values continue the designer's numbering
// per type. Ids for the fragments' own layouts are in Resource.Ids.Fragments.cs, from 0x7f090100 and 0x7f030080 up.
namespace CalriRa.Droid
{
	public partial class Resource
	{
		public partial class Color
		{
			
			// aapt resource value: 0x7f050020
			public const int primary = 2131034144;
			
			// aapt resource value: 0x7f050021
			public const int zenritix_main_color = 2131034145;
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f020048
			public const int calendar_view_week_selected_date_vertical_bar = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int envelope3_gold_w = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int ic_drawer_light = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int icn_menu_directions = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int icn_menu_send = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int madoi_website_blue_w = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int phone70_white = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int zenritix_placeholder = 2130837583;
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7f09005e
			public const int ClickableImage = 2131296350;
			
			// aapt resource value: 0x7f09005f
			public const int ItemSubTitle = 2131296351;
			
			// aapt resource value: 0x7f090060
			public const int body_fixed = 2131296352;
			
			// aapt resource value: 0x7f090061
			public const int body_scroll = 2131296353;
			
			// aapt resource value: 0x7f090062
			public const int detail_highlight = 2131296354;
			
			// aapt resource value: 0x7f090063
			public const int detail_image_container = 2131296355;
			
			// aapt resource value: 0x7f090064
			public const int drawer_container = 2131296356;
			
			// aapt resource value: 0x7f090065
			public const int drawer_layout = 2131296357;
			
			// aapt resource value: 0x7f090066
			public const int event_row_starter = 2131296358;
			
			// aapt resource value: 0x7f090067
			public const int eventsCalendar = 2131296359;
			
			// aapt resource value: 0x7f090068
			public const int fragment_list = 2131296360;
			
			// aapt resource value: 0x7f090069
			public const int header_fixed = 2131296361;
			
			// aapt resource value: 0x7f09006a
			public const int header_pager = 2131296362;
			
			// aapt resource value: 0x7f09006b
			public const int header_scroll = 2131296363;
			
			// aapt resource value: 0x7f09006c
			public const int image = 2131296364;
			
			// aapt resource value: 0x7f09006d
			public const int image_background = 2131296365;
			
			// aapt resource value: 0x7f09006e
			public const int list = 2131296366;
			
			// aapt resource value: 0x7f09006f
			public const int map_overlay = 2131296367;
			
			// aapt resource value: 0x7f090070
			public const int map_view = 2131296368;
			
			// aapt resource value: 0x7f090071
			public const int pager = 2131296369;
			
			// aapt resource value: 0x7f090072
			public const int phone_pager = 2131296370;
			
			// aapt resource value: 0x7f090073
			public const int progressBar = 2131296371;
			
			// aapt resource value: 0x7f090074
			public const int progress_loaded = 2131296372;
			
			// aapt resource value: 0x7f090075
			public const int progress_text = 2131296373;
			
			// aapt resource value: 0x7f090076
			public const int statusText = 2131296374;
			
			// aapt resource value: 0x7f090077
			public const int thumbnailView = 2131296375;
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7f03003a
			public const int FragmentCalendar = 2130903098;
			
			// aapt resource value: 0x7f03003b
			public const int FragmentContactPage = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int FragmentDetailPageImageLeft = 2130903100;
			
			// aapt resource value: 0x7f03003d
			public const int FragmentDetailPageImageRight = 2130903101;
			
			// aapt resource value: 0x7f03003e
			public const int FragmentDetailPageImageTop = 2130903102;
			
			// aapt resource value: 0x7f03003f
			public const int FragmentMvxEventsList = 2130903103;
			
			// aapt resource value: 0x7f030040
			public const int View_Base = 2130903104;
			
			// aapt resource value: 0x7f030041
			public const int design_centeredview = 2130903105;
			
			// aapt resource value: 0x7f030042
			public const int getTweets = 2130903106;
			
			// aapt resource value: 0x7f030043
			public const int image_gallery = 2130903107;
			
			// aapt resource value: 0x7f030044
			public const int image_gallery_thumbnails = 2130903108;
			
			// aapt resource value: 0x7f030045
			public const int image_pager = 2130903109;
			
			// aapt resource value: 0x7f030046
			public const int item_clickableicon = 2130903110;
			
			// aapt resource value: 0x7f030047
			public const int item_list_blank = 2130903111;
			
			// aapt resource value: 0x7f030048
			public const int item_list_header = 2130903112;
			
			// aapt resource value: 0x7f030049
			public const int item_list_imageLeft = 2130903113;
			
			// aapt resource value: 0x7f03004a
			public const int item_list_imageRight = 2130903114;
			
			// aapt resource value: 0x7f03004b
			public const int item_pushmessage = 2130903115;
			
			// aapt resource value: 0x7f03004c
			public const int list = 2130903116;
			
			// aapt resource value: 0x7f03004d
			public const int list_inner_headersonly = 2130903117;
			
			// aapt resource value: 0x7f03004e
			public const int progress = 2130903118;
			
			// aapt resource value: 0x7f03004f
			public const int view_map = 2130903119;
			
			// aapt resource value: 0x7f030050
			public const int view_map_static = 2130903120;
			
			// aapt resource value: 0x7f030051
			public const int view_pushmessage_top = 2130903121;
			
			// aapt resource value: 0x7f030052
			public const int view_pushmessages = 2130903122;
		}
		
		public partial class String
		{
			
			// aapt resource value: 0x7f070040
			public const int navigation_drawer_close = 2131165248;
			
			// aapt resource value: 0x7f070041
			public const int navigation_drawer_open = 2131165249;
		}
		
		public partial class Style
		{
			
			// aapt resource value: 0x7f0a0025
			public const int LargeHeader = 2131361829;
			
			// aapt resource value: 0x7f0a0026
			public const int SmallHeader = 2131361830;
			
			// aapt resource value: 0x7f0a0027
			public const int Zenritix__Theme_01_Base = 2131361831;
		}
	}
}
