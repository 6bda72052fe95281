// The ids of the fragments' own layouts (SpecialFragments, HeaderFragment, FlyoutZenritixFragment, IconGridFragment,
// WebContentFragment) and of the views in them, from 0x7f090100 (Id) and 0x7f030080 (Layout) up.
namespace CalriRa.Droid
{
	public partial class Resource
	{
		public partial class Id
		{
			
			// aapt resource value: 0x7f090100
			public const int custom_content = 2131296512;
			
			// aapt resource value: 0x7f090101
			public const int details_button = 2131296513;
			
			// aapt resource value: 0x7f090102
			public const int details_description = 2131296514;
			
			// aapt resource value: 0x7f090103
			public const int details_downloads = 2131296515;
			
			// aapt resource value: 0x7f090104
			public const int details_error = 2131296516;
			
			// aapt resource value: 0x7f090105
			public const int details_likes = 2131296517;
			
			// aapt resource value: 0x7f090106
			public const int details_name = 2131296518;
			
			// aapt resource value: 0x7f090107
			public const int directory_apprs = 2131296519;
			
			// aapt resource value: 0x7f090108
			public const int directory_bar_name = 2131296520;
			
			// aapt resource value: 0x7f090109
			public const int directory_bars = 2131296521;
			
			// aapt resource value: 0x7f09010a
			public const int directory_offline = 2131296522;
			
			// aapt resource value: 0x7f09010b
			public const int directory_search = 2131296523;
			
			// aapt resource value: 0x7f09010c
			public const int flyout_headline = 2131296524;
			
			// aapt resource value: 0x7f09010d
			public const int flyout_item_caption = 2131296525;
			
			// aapt resource value: 0x7f09010e
			public const int flyout_item_icon = 2131296526;
			
			// aapt resource value: 0x7f09010f
			public const int flyout_like = 2131296527;
			
			// aapt resource value: 0x7f090110
			public const int flyout_list = 2131296528;
			
			// aapt resource value: 0x7f090111
			public const int flyout_title = 2131296529;
			
			// aapt resource value: 0x7f090112
			public const int header_fragment_content = 2131296530;
			
			// aapt resource value: 0x7f090113
			public const int header_fragment_image = 2131296531;
			
			// aapt resource value: 0x7f090114
			public const int header_fragment_logo = 2131296532;
			
			// aapt resource value: 0x7f090115
			public const int header_fragment_text = 2131296533;
			
			// aapt resource value: 0x7f090116
			public const int icon_grid = 2131296534;
			
			// aapt resource value: 0x7f090117
			public const int login_busy = 2131296535;
			
			// aapt resource value: 0x7f090118
			public const int login_button = 2131296536;
			
			// aapt resource value: 0x7f090119
			public const int login_password = 2131296537;
			
			// aapt resource value: 0x7f09011a
			public const int login_text = 2131296538;
			
			// aapt resource value: 0x7f09011b
			public const int login_username = 2131296539;
			
			// aapt resource value: 0x7f09011c
			public const int reason_text = 2131296540;
			
			// aapt resource value: 0x7f09011d
			public const int report_already_delete = 2131296541;
			
			// aapt resource value: 0x7f09011e
			public const int report_already_text = 2131296542;
			
			// aapt resource value: 0x7f09011f
			public const int report_button = 2131296543;
			
			// aapt resource value: 0x7f090120
			public const int report_category = 2131296544;
			
			// aapt resource value: 0x7f090121
			public const int report_comments = 2131296545;
			
			// aapt resource value: 0x7f090122
			public const int report_done_delete = 2131296546;
			
			// aapt resource value: 0x7f090123
			public const int report_done_text = 2131296547;
			
			// aapt resource value: 0x7f090124
			public const int report_email = 2131296548;
			
			// aapt resource value: 0x7f090125
			public const int report_form = 2131296549;
			
			// aapt resource value: 0x7f090126
			public const int report_name = 2131296550;
			
			// aapt resource value: 0x7f090127
			public const int report_reason = 2131296551;
			
			// aapt resource value: 0x7f090128
			public const int report_reasons = 2131296552;
			
			// aapt resource value: 0x7f090129
			public const int search_busy = 2131296553;
			
			// aapt resource value: 0x7f09012a
			public const int search_button = 2131296554;
			
			// aapt resource value: 0x7f09012b
			public const int search_results = 2131296555;
			
			// aapt resource value: 0x7f09012c
			public const int search_terms = 2131296556;
			
			// aapt resource value: 0x7f09012d
			public const int single_image = 2131296557;
			
			// aapt resource value: 0x7f09012e
			public const int summary_icon = 2131296558;
			
			// aapt resource value: 0x7f09012f
			public const int summary_name = 2131296559;
			
			// aapt resource value: 0x7f090130
			public const int tutorial_close = 2131296560;
			
			// aapt resource value: 0x7f090131
			public const int tutorial_image = 2131296561;
			
			// aapt resource value: 0x7f090132
			public const int tutorial_pager = 2131296562;
			
			// aapt resource value: 0x7f090133
			public const int web_content = 2131296563;
			
			// aapt resource value: 0x7f090134
			public const int search_by_tags = 2131296564;
			
			// aapt resource value: 0x7f090135
			public const int search_categories = 2131296565;
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7f030080
			public const int fragment_custom_page = 2130903168;
			
			// aapt resource value: 0x7f030081
			public const int fragment_directory = 2130903169;
			
			// aapt resource value: 0x7f030082
			public const int fragment_flyout = 2130903170;
			
			// aapt resource value: 0x7f030083
			public const int fragment_header = 2130903171;
			
			// aapt resource value: 0x7f030084
			public const int fragment_icon_grid = 2130903172;
			
			// aapt resource value: 0x7f030085
			public const int fragment_login = 2130903173;
			
			// aapt resource value: 0x7f030086
			public const int fragment_report = 2130903174;
			
			// aapt resource value: 0x7f030087
			public const int fragment_search = 2130903175;
			
			// aapt resource value: 0x7f030088
			public const int fragment_single_image = 2130903176;
			
			// aapt resource value: 0x7f030089
			public const int fragment_tutorial = 2130903177;
			
			// aapt resource value: 0x7f03008a
			public const int fragment_web_content = 2130903178;
			
			// aapt resource value: 0x7f03008b
			public const int fragment_zenritix_details = 2130903179;
			
			// aapt resource value: 0x7f03008c
			public const int item_directorybar = 2130903180;
			
			// aapt resource value: 0x7f03008d
			public const int item_flyout = 2130903181;
			
			// aapt resource value: 0x7f03008e
			public const int item_report_reason = 2130903182;
			
			// aapt resource value: 0x7f03008f
			public const int item_tutorial_page = 2130903183;
			
			// aapt resource value: 0x7f030090
			public const int item_zenritix_summary = 2130903184;
			
			// aapt resource value: 0x7f030091
			public const int item_search_category = 2130903185;
			
			// aapt resource value: 0x7f030092
			public const int getFacebookPosts = 2130903186;
		}
	}
}
