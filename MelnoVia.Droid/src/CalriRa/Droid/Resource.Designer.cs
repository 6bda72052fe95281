#pragma warning disable 1591

namespace CalriRa.Droid
{
	/// <summary>
	///  Auto-generated class containing references to the resources included in the project.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public static void UpdateIdValues()
		{
			global::Gcm.Client.Resource.String.library_name = global::CalriRa.Droid.Resource.String.library_name;
			global::MvvmCross.Binding.Droid.Resource.Attribute.MvxBind = global::CalriRa.Droid.Resource.Attribute.MvxBind;
			global::MvvmCross.Binding.Droid.Resource.Attribute.MvxDropDownItemTemplate = global::CalriRa.Droid.Resource.Attribute.MvxDropDownItemTemplate;
			global::MvvmCross.Binding.Droid.Resource.Attribute.MvxGroupItemTemplate = global::CalriRa.Droid.Resource.Attribute.MvxGroupItemTemplate;
			global::MvvmCross.Binding.Droid.Resource.Attribute.MvxItemTemplate = global::CalriRa.Droid.Resource.Attribute.MvxItemTemplate;
			global::MvvmCross.Binding.Droid.Resource.Attribute.MvxLang = global::CalriRa.Droid.Resource.Attribute.MvxLang;
			global::MvvmCross.Binding.Droid.Resource.Attribute.MvxSource = global::CalriRa.Droid.Resource.Attribute.MvxSource;
			global::MvvmCross.Binding.Droid.Resource.Attribute.MvxTemplate = global::CalriRa.Droid.Resource.Attribute.MvxTemplate;
			global::MvvmCross.Binding.Droid.Resource.Id.MvvmCrossTagId = global::CalriRa.Droid.Resource.Id.MvvmCrossTagId;
			global::MvvmCross.Binding.Droid.Resource.Id.MvxBindingTagUnique = global::CalriRa.Droid.Resource.Id.MvxBindingTagUnique;
			global::MvvmCross.Binding.Droid.Resource.Styleable.MvxBinding = global::CalriRa.Droid.Resource.Styleable.MvxBinding;
			global::MvvmCross.Binding.Droid.Resource.Styleable.MvxBinding_MvxBind = global::CalriRa.Droid.Resource.Styleable.MvxBinding_MvxBind;
			global::MvvmCross.Binding.Droid.Resource.Styleable.MvxBinding_MvxLang = global::CalriRa.Droid.Resource.Styleable.MvxBinding_MvxLang;
			global::MvvmCross.Binding.Droid.Resource.Styleable.MvxControl = global::CalriRa.Droid.Resource.Styleable.MvxControl;
			global::MvvmCross.Binding.Droid.Resource.Styleable.MvxControl_MvxTemplate = global::CalriRa.Droid.Resource.Styleable.MvxControl_MvxTemplate;
			global::MvvmCross.Binding.Droid.Resource.Styleable.MvxExpandableListView = global::CalriRa.Droid.Resource.Styleable.MvxExpandableListView;
			global::MvvmCross.Binding.Droid.Resource.Styleable.MvxExpandableListView_MvxGroupItemTemplate = global::CalriRa.Droid.Resource.Styleable.MvxExpandableListView_MvxGroupItemTemplate;
			global::MvvmCross.Binding.Droid.Resource.Styleable.MvxImageView = global::CalriRa.Droid.Resource.Styleable.MvxImageView;
			global::MvvmCross.Binding.Droid.Resource.Styleable.MvxImageView_MvxSource = global::CalriRa.Droid.Resource.Styleable.MvxImageView_MvxSource;
			global::MvvmCross.Binding.Droid.Resource.Styleable.MvxListView = global::CalriRa.Droid.Resource.Styleable.MvxListView;
			global::MvvmCross.Binding.Droid.Resource.Styleable.MvxListView_MvxDropDownItemTemplate = global::CalriRa.Droid.Resource.Styleable.MvxListView_MvxDropDownItemTemplate;
			global::MvvmCross.Binding.Droid.Resource.Styleable.MvxListView_MvxItemTemplate = global::CalriRa.Droid.Resource.Styleable.MvxListView_MvxItemTemplate;
			global::MvvmCross.Droid.FullFragging.Resource.Attribute.MvxBind = global::CalriRa.Droid.Resource.Attribute.MvxBind;
			global::MvvmCross.Droid.FullFragging.Resource.Attribute.MvxDropDownItemTemplate = global::CalriRa.Droid.Resource.Attribute.MvxDropDownItemTemplate;
			global::MvvmCross.Droid.FullFragging.Resource.Attribute.MvxGroupItemTemplate = global::CalriRa.Droid.Resource.Attribute.MvxGroupItemTemplate;
			global::MvvmCross.Droid.FullFragging.Resource.Attribute.MvxItemTemplate = global::CalriRa.Droid.Resource.Attribute.MvxItemTemplate;
			global::MvvmCross.Droid.FullFragging.Resource.Attribute.MvxLang = global::CalriRa.Droid.Resource.Attribute.MvxLang;
			global::MvvmCross.Droid.FullFragging.Resource.Attribute.MvxSource = global::CalriRa.Droid.Resource.Attribute.MvxSource;
			global::MvvmCross.Droid.FullFragging.Resource.Attribute.MvxTemplate = global::CalriRa.Droid.Resource.Attribute.MvxTemplate;
			global::MvvmCross.Droid.FullFragging.Resource.Id.MvvmCrossTagId = global::CalriRa.Droid.Resource.Id.MvvmCrossTagId;
			global::MvvmCross.Droid.FullFragging.Resource.Id.MvxBindingTagUnique = global::CalriRa.Droid.Resource.Id.MvxBindingTagUnique;
			global::MvvmCross.Droid.FullFragging.Resource.Styleable.MvxBinding = global::CalriRa.Droid.Resource.Styleable.MvxBinding;
			global::MvvmCross.Droid.FullFragging.Resource.Styleable.MvxBinding_MvxBind = global::CalriRa.Droid.Resource.Styleable.MvxBinding_MvxBind;
			global::MvvmCross.Droid.FullFragging.Resource.Styleable.MvxBinding_MvxLang = global::CalriRa.Droid.Resource.Styleable.MvxBinding_MvxLang;
			global::MvvmCross.Droid.FullFragging.Resource.Styleable.MvxControl = global::CalriRa.Droid.Resource.Styleable.MvxControl;
			global::MvvmCross.Droid.FullFragging.Resource.Styleable.MvxControl_MvxTemplate = global::CalriRa.Droid.Resource.Styleable.MvxControl_MvxTemplate;
			global::MvvmCross.Droid.FullFragging.Resource.Styleable.MvxExpandableListView = global::CalriRa.Droid.Resource.Styleable.MvxExpandableListView;
			global::MvvmCross.Droid.FullFragging.Resource.Styleable.MvxExpandableListView_MvxGroupItemTemplate = global::CalriRa.Droid.Resource.Styleable.MvxExpandableListView_MvxGroupItemTemplate;
			global::MvvmCross.Droid.FullFragging.Resource.Styleable.MvxImageView = global::CalriRa.Droid.Resource.Styleable.MvxImageView;
			global::MvvmCross.Droid.FullFragging.Resource.Styleable.MvxImageView_MvxSource = global::CalriRa.Droid.Resource.Styleable.MvxImageView_MvxSource;
			global::MvvmCross.Droid.FullFragging.Resource.Styleable.MvxListView = global::CalriRa.Droid.Resource.Styleable.MvxListView;
			global::MvvmCross.Droid.FullFragging.Resource.Styleable.MvxListView_MvxDropDownItemTemplate = global::CalriRa.Droid.Resource.Styleable.MvxListView_MvxDropDownItemTemplate;
			global::MvvmCross.Droid.FullFragging.Resource.Styleable.MvxListView_MvxItemTemplate = global::CalriRa.Droid.Resource.Styleable.MvxListView_MvxItemTemplate;
			global::Splat.Resource.String.library_name = global::CalriRa.Droid.Resource.String.library_name;
			global::SQLite.Net.Platform.XamarinAndroid.Resource.String.ApplicationName = global::CalriRa.Droid.Resource.String.ApplicationName;
			global::SQLite.Net.Platform.XamarinAndroid.Resource.String.Hello = global::CalriRa.Droid.Resource.String.Hello;
		}

		public partial class Attribute
		{
			
			// aapt resource value: 0x7f01001e
			public const int GroupItemTemplate = 2130771998;
			
			// aapt resource value: 0x7f010017
			public const int MvxBind = 2130771991;
			
			// aapt resource value: 0x7f01001b
			public const int MvxDropDownItemTemplate = 2130771995;
			
			// aapt resource value: 0x7f01001c
			public const int MvxGroupItemTemplate = 2130771996;
			
			// aapt resource value: 0x7f01001a
			public const int MvxItemTemplate = 2130771994;
			
			// aapt resource value: 0x7f010018
			public const int MvxLang = 2130771992;
			
			// aapt resource value: 0x7f01001d
			public const int MvxSource = 2130771997;
			
			// aapt resource value: 0x7f010019
			public const int MvxTemplate = 2130771993;
			
			// aapt resource value: 0x7f010010
			public const int ambientEnabled = 2130771984;
			
			// aapt resource value: 0x7f010014
			public const int buttonSize = 2130771988;
			
			// aapt resource value: 0x7f010001
			public const int cameraBearing = 2130771969;
			
			// aapt resource value: 0x7f010002
			public const int cameraTargetLat = 2130771970;
			
			// aapt resource value: 0x7f010003
			public const int cameraTargetLng = 2130771971;
			
			// aapt resource value: 0x7f010004
			public const int cameraTilt = 2130771972;
			
			// aapt resource value: 0x7f010005
			public const int cameraZoom = 2130771973;
			
			// aapt resource value: 0x7f010013
			public const int circleCrop = 2130771987;
			
			// aapt resource value: 0x7f010020
			public const int collapseIfEmpty = 2130772000;
			
			// aapt resource value: 0x7f010015
			public const int colorScheme = 2130771989;
			
			// aapt resource value: 0x7f010012
			public const int imageAspectRatio = 2130771986;
			
			// aapt resource value: 0x7f010011
			public const int imageAspectRatioAdjust = 2130771985;
			
			// aapt resource value: 0x7f010006
			public const int liteMode = 2130771974;
			
			// aapt resource value: 0x7f010000
			public const int mapType = 2130771968;
			
			// aapt resource value: 0x7f010016
			public const int scopeUris = 2130771990;
			
			// aapt resource value: 0x7f010007
			public const int uiCompass = 2130771975;
			
			// aapt resource value: 0x7f01000f
			public const int uiMapToolbar = 2130771983;
			
			// aapt resource value: 0x7f010008
			public const int uiRotateGestures = 2130771976;
			
			// aapt resource value: 0x7f010009
			public const int uiScrollGestures = 2130771977;
			
			// aapt resource value: 0x7f01000a
			public const int uiTiltGestures = 2130771978;
			
			// aapt resource value: 0x7f01000b
			public const int uiZoomControls = 2130771979;
			
			// aapt resource value: 0x7f01000c
			public const int uiZoomGestures = 2130771980;
			
			// aapt resource value: 0x7f01000d
			public const int useViewLifecycle = 2130771981;
			
			// aapt resource value: 0x7f01001f
			public const int viewType = 2130771999;
			
			// aapt resource value: 0x7f01000e
			public const int zOrderOnTop = 2130771982;
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public partial class Color
		{
			
			// aapt resource value: 0x7f050017
			public const int background = 2131034135;
			
			// aapt resource value: 0x7f05001b
			public const int blue = 2131034139;
			
			// aapt resource value: 0x7f050018
			public const int blue_dark = 2131034136;
			
			// aapt resource value: 0x7f050019
			public const int blur = 2131034137;
			
			// aapt resource value: 0x7f05000e
			public const int common_action_bar_splitter = 2131034126;
			
			// aapt resource value: 0x7f05001c
			public const int common_google_signin_btn_text_dark = 2131034140;
			
			// aapt resource value: 0x7f05000f
			public const int common_google_signin_btn_text_dark_default = 2131034127;
			
			// aapt resource value: 0x7f050011
			public const int common_google_signin_btn_text_dark_disabled = 2131034129;
			
			// aapt resource value: 0x7f050012
			public const int common_google_signin_btn_text_dark_focused = 2131034130;
			
			// aapt resource value: 0x7f050010
			public const int common_google_signin_btn_text_dark_pressed = 2131034128;
			
			// aapt resource value: 0x7f05001d
			public const int common_google_signin_btn_text_light = 2131034141;
			
			// aapt resource value: 0x7f050013
			public const int common_google_signin_btn_text_light_default = 2131034131;
			
			// aapt resource value: 0x7f050015
			public const int common_google_signin_btn_text_light_disabled = 2131034133;
			
			// aapt resource value: 0x7f050016
			public const int common_google_signin_btn_text_light_focused = 2131034134;
			
			// aapt resource value: 0x7f050014
			public const int common_google_signin_btn_text_light_pressed = 2131034132;
			
			// aapt resource value: 0x7f05001e
			public const int common_plus_signin_btn_text_dark = 2131034142;
			
			// aapt resource value: 0x7f050006
			public const int common_plus_signin_btn_text_dark_default = 2131034118;
			
			// aapt resource value: 0x7f050008
			public const int common_plus_signin_btn_text_dark_disabled = 2131034120;
			
			// aapt resource value: 0x7f050009
			public const int common_plus_signin_btn_text_dark_focused = 2131034121;
			
			// aapt resource value: 0x7f050007
			public const int common_plus_signin_btn_text_dark_pressed = 2131034119;
			
			// aapt resource value: 0x7f05001f
			public const int common_plus_signin_btn_text_light = 2131034143;
			
			// aapt resource value: 0x7f05000a
			public const int common_plus_signin_btn_text_light_default = 2131034122;
			
			// aapt resource value: 0x7f05000c
			public const int common_plus_signin_btn_text_light_disabled = 2131034124;
			
			// aapt resource value: 0x7f05000d
			public const int common_plus_signin_btn_text_light_focused = 2131034125;
			
			// aapt resource value: 0x7f05000b
			public const int common_plus_signin_btn_text_light_pressed = 2131034123;
			
			// aapt resource value: 0x7f05001a
			public const int gray = 2131034138;
			
			// aapt resource value: 0x7f050002
			public const int place_autocomplete_prediction_primary_text = 2131034114;
			
			// aapt resource value: 0x7f050003
			public const int place_autocomplete_prediction_primary_text_highlight = 2131034115;
			
			// aapt resource value: 0x7f050004
			public const int place_autocomplete_prediction_secondary_text = 2131034116;
			
			// aapt resource value: 0x7f050001
			public const int place_autocomplete_search_hint = 2131034113;
			
			// aapt resource value: 0x7f050000
			public const int place_autocomplete_search_text = 2131034112;
			
			// aapt resource value: 0x7f050005
			public const int place_autocomplete_separator = 2131034117;
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
		}
		
		public partial class Dimension
		{
			
			// aapt resource value: 0x7f060022
			public const int ZenritixIconLargeSize = 2131099682;
			
			// aapt resource value: 0x7f060021
			public const int ZenritixIconSize = 2131099681;
			
			// aapt resource value: 0x7f060023
			public const int ZenritixIconXLargeSize = 2131099683;
			
			// aapt resource value: 0x7f060024
			public const int DetailH = 2131099684;
			
			// aapt resource value: 0x7f060027
			public const int GridSpacingH = 2131099687;
			
			// aapt resource value: 0x7f060026
			public const int GridSpacingV = 2131099686;
			
			// aapt resource value: 0x7f060029
			public const int HeaderMargin = 2131099689;
			
			// aapt resource value: 0x7f060028
			public const int HeaderMarginSmall = 2131099688;
			
			// aapt resource value: 0x7f060025
			public const int NavDrawerW = 2131099685;
			
			// aapt resource value: 0x7f06001e
			public const int TextLarge = 2131099678;
			
			// aapt resource value: 0x7f06001d
			public const int TextMid = 2131099677;
			
			// aapt resource value: 0x7f06001c
			public const int TextSMid = 2131099676;
			
			// aapt resource value: 0x7f06001b
			public const int TextSmall = 2131099675;
			
			// aapt resource value: 0x7f06001f
			public const int TextXLarge = 2131099679;
			
			// aapt resource value: 0x7f06001a
			public const int TextXSmall = 2131099674;
			
			// aapt resource value: 0x7f060020
			public const int TextXXLarge = 2131099680;
			
			// aapt resource value: 0x7f060030
			public const int dec1 = 2131099696;
			
			// aapt resource value: 0x7f060037
			public const int dec15 = 2131099703;
			
			// aapt resource value: 0x7f060031
			public const int dec2 = 2131099697;
			
			// aapt resource value: 0x7f060032
			public const int dec3 = 2131099698;
			
			// aapt resource value: 0x7f060033
			public const int dec4 = 2131099699;
			
			// aapt resource value: 0x7f060034
			public const int dec5 = 2131099700;
			
			// aapt resource value: 0x7f060035
			public const int dec6 = 2131099701;
			
			// aapt resource value: 0x7f060036
			public const int dec7 = 2131099702;
			
			// aapt resource value: 0x7f060014
			public const int marginHorizontalLarge = 2131099668;
			
			// aapt resource value: 0x7f060017
			public const int marginMid = 2131099671;
			
			// aapt resource value: 0x7f060018
			public const int marginSmall = 2131099672;
			
			// aapt resource value: 0x7f060016
			public const int marginVerticalMid = 2131099670;
			
			// aapt resource value: 0x7f060015
			public const int marginVerticalSmall = 2131099669;
			
			// aapt resource value: 0x7f060019
			public const int marginXSmall = 2131099673;
			
			// aapt resource value: 0x7f06000b
			public const int paddingHorizontalLarge = 2131099659;
			
			// aapt resource value: 0x7f06000a
			public const int paddingHorizontalMid = 2131099658;
			
			// aapt resource value: 0x7f06000c
			public const int paddingHorizontalXLarge = 2131099660;
			
			// aapt resource value: 0x7f060011
			public const int paddingMid = 2131099665;
			
			// aapt resource value: 0x7f060012
			public const int paddingSmall = 2131099666;
			
			// aapt resource value: 0x7f06000e
			public const int paddingVerticalLarge = 2131099662;
			
			// aapt resource value: 0x7f06000d
			public const int paddingVerticalMid = 2131099661;
			
			// aapt resource value: 0x7f06000f
			public const int paddingVerticalXXLarge = 2131099663;
			
			// aapt resource value: 0x7f060010
			public const int paddingVerticalXXXLarge = 2131099664;
			
			// aapt resource value: 0x7f060013
			public const int paddingXSmall = 2131099667;
			
			// aapt resource value: 0x7f060000
			public const int place_autocomplete_button_padding = 2131099648;
			
			// aapt resource value: 0x7f060008
			public const int place_autocomplete_powered_by_google_height = 2131099656;
			
			// aapt resource value: 0x7f060009
			public const int place_autocomplete_powered_by_google_start = 2131099657;
			
			// aapt resource value: 0x7f060003
			public const int place_autocomplete_prediction_height = 2131099651;
			
			// aapt resource value: 0x7f060004
			public const int place_autocomplete_prediction_horizontal_margin = 2131099652;
			
			// aapt resource value: 0x7f060005
			public const int place_autocomplete_prediction_primary_text = 2131099653;
			
			// aapt resource value: 0x7f060006
			public const int place_autocomplete_prediction_secondary_text = 2131099654;
			
			// aapt resource value: 0x7f060002
			public const int place_autocomplete_progress_horizontal_margin = 2131099650;
			
			// aapt resource value: 0x7f060001
			public const int place_autocomplete_progress_size = 2131099649;
			
			// aapt resource value: 0x7f060007
			public const int place_autocomplete_separator_start = 2131099655;
			
			// aapt resource value: 0x7f06002a
			public const int v1 = 2131099690;
			
			// aapt resource value: 0x7f06002f
			public const int v13 = 2131099695;
			
			// aapt resource value: 0x7f06002b
			public const int v3 = 2131099691;
			
			// aapt resource value: 0x7f06002c
			public const int v6 = 2131099692;
			
			// aapt resource value: 0x7f06002d
			public const int v8 = 2131099693;
			
			// aapt resource value: 0x7f06002e
			public const int v9 = 2131099694;
			
			static Dimension()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public const int blank = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int blue = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int btnred = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int common_full_open_on_phone = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int common_google_signin_btn_icon_dark = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int common_google_signin_btn_icon_dark_disabled = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int common_google_signin_btn_icon_dark_focused = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int common_google_signin_btn_icon_dark_normal = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int common_google_signin_btn_icon_dark_pressed = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int common_google_signin_btn_icon_light = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int common_google_signin_btn_icon_light_disabled = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int common_google_signin_btn_icon_light_focused = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int common_google_signin_btn_icon_light_normal = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int common_google_signin_btn_icon_light_pressed = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int common_google_signin_btn_text_dark = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int common_google_signin_btn_text_dark_disabled = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int common_google_signin_btn_text_dark_focused = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int common_google_signin_btn_text_dark_normal = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int common_google_signin_btn_text_dark_pressed = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int common_google_signin_btn_text_light = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int common_google_signin_btn_text_light_disabled = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int common_google_signin_btn_text_light_focused = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int common_google_signin_btn_text_light_normal = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int common_google_signin_btn_text_light_pressed = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int common_ic_googleplayservices = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int common_plus_signin_btn_icon_dark = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int common_plus_signin_btn_icon_dark_disabled = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int common_plus_signin_btn_icon_dark_focused = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int common_plus_signin_btn_icon_dark_normal = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int common_plus_signin_btn_icon_dark_pressed = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int common_plus_signin_btn_icon_light = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int common_plus_signin_btn_icon_light_disabled = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int common_plus_signin_btn_icon_light_focused = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int common_plus_signin_btn_icon_light_normal = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int common_plus_signin_btn_icon_light_pressed = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int common_plus_signin_btn_text_dark = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int common_plus_signin_btn_text_dark_disabled = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int common_plus_signin_btn_text_dark_focused = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int common_plus_signin_btn_text_dark_normal = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int common_plus_signin_btn_text_dark_pressed = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int common_plus_signin_btn_text_light = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int common_plus_signin_btn_text_light_disabled = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int common_plus_signin_btn_text_light_focused = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int common_plus_signin_btn_text_light_normal = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int common_plus_signin_btn_text_light_pressed = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int drawer_bg = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int drawer_shadow = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int ic_drawer = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int ic_launcher = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int icon = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int icon_simple = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int logotype = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int page_calendar_add = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int page_facebook_large = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int page_facebook_small = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int page_header_social = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int page_map_invalid_notext = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int page_twitter_large = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int page_twitter_small = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int places_ic_clear = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int places_ic_search = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int powered_by_google_dark = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int powered_by_google_light = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int retweet_gray = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int tiled_noise_bg = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int top_icon_back = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int top_icon_directions = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int top_icon_email = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int top_icon_phone = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int top_icon_refresh = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int top_icon_share = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int top_icon_website = 2130837575;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7f09000f
			public const int Body = 2131296271;
			
			// aapt resource value: 0x7f090010
			public const int Header = 2131296272;
			
			// aapt resource value: 0x7f090000
			public const int MvvmCrossTagId = 2131296256;
			
			// aapt resource value: 0x7f090001
			public const int MvxBindingTagUnique = 2131296257;
			
			// aapt resource value: 0x7f090011
			public const int Navigation = 2131296273;
			
			// aapt resource value: 0x7f090007
			public const int adjust_height = 2131296263;
			
			// aapt resource value: 0x7f090008
			public const int adjust_width = 2131296264;
			
			// aapt resource value: 0x7f09000c
			public const int auto = 2131296268;
			
			// aapt resource value: 0x7f09004b
			public const int busy_text = 2131296331;
			
			// aapt resource value: 0x7f090015
			public const int calendar = 2131296277;
			
			// aapt resource value: 0x7f090040
			public const int container_fixed = 2131296320;
			
			// aapt resource value: 0x7f09003b
			public const int container_master = 2131296315;
			
			// aapt resource value: 0x7f09003d
			public const int container_scroll = 2131296317;
			
			// aapt resource value: 0x7f09000d
			public const int dark = 2131296269;
			
			// aapt resource value: 0x7f090019
			public const int detailHighlight = 2131296281;
			
			// aapt resource value: 0x7f090017
			public const int detailImage = 2131296279;
			
			// aapt resource value: 0x7f090016
			public const int detailText = 2131296278;
			
			// aapt resource value: 0x7f090018
			public const int detail_image = 2131296280;
			
			// aapt resource value: 0x7f090014
			public const int event_button = 2131296276;
			
			// aapt resource value: 0x7f090013
			public const int event_time = 2131296275;
			
			// aapt resource value: 0x7f090012
			public const int event_title = 2131296274;
			
			// aapt resource value: 0x7f09001c
			public const int facebook_header_bar = 2131296284;
			
			// aapt resource value: 0x7f09001e
			public const int facebook_header_icon = 2131296286;
			
			// aapt resource value: 0x7f09001d
			public const int facebook_header_label = 2131296285;
			
			// aapt resource value: 0x7f09001f
			public const int facebook_list = 2131296287;
			
			// aapt resource value: 0x7f09001b
			public const int fb_progress = 2131296283;
			
			// aapt resource value: 0x7f09001a
			public const int fb_status_text = 2131296282;
			
			// aapt resource value: 0x7f090039
			public const int frame_body = 2131296313;
			
			// aapt resource value: 0x7f090042
			public const int frame_body_fixed = 2131296322;
			
			// aapt resource value: 0x7f09003f
			public const int frame_body_scroll = 2131296319;
			
			// aapt resource value: 0x7f090038
			public const int frame_header = 2131296312;
			
			// aapt resource value: 0x7f090041
			public const int frame_header_fixed = 2131296321;
			
			// aapt resource value: 0x7f09003e
			public const int frame_header_scroll = 2131296318;
			
			// aapt resource value: 0x7f090023
			public const int gallery_grid = 2131296291;
			
			// aapt resource value: 0x7f090021
			public const int gallery_image = 2131296289;
			
			// aapt resource value: 0x7f090022
			public const int gallery_pager = 2131296290;
			
			// aapt resource value: 0x7f090025
			public const int grid = 2131296293;
			
			// aapt resource value: 0x7f090026
			public const int grid1 = 2131296294;
			
			// aapt resource value: 0x7f090020
			public const int grid_item_image = 2131296288;
			
			// aapt resource value: 0x7f090024
			public const int grid_item_label = 2131296292;
			
			// aapt resource value: 0x7f09002d
			public const int headerImage = 2131296301;
			
			// aapt resource value: 0x7f09002c
			public const int headerLabel = 2131296300;
			
			// aapt resource value: 0x7f09002b
			public const int headerText = 2131296299;
			
			// aapt resource value: 0x7f09002e
			public const int header_image_pager = 2131296302;
			
			// aapt resource value: 0x7f090035
			public const int headline_tag = 2131296309;
			
			// aapt resource value: 0x7f090002
			public const int hybrid = 2131296258;
			
			// aapt resource value: 0x7f090009
			public const int icon_only = 2131296265;
			
			// aapt resource value: 0x7f090032
			public const int item_inverse_image = 2131296306;
			
			// aapt resource value: 0x7f09003a
			public const int layout = 2131296314;
			
			// aapt resource value: 0x7f09000e
			public const int light = 2131296270;
			
			// aapt resource value: 0x7f090031
			public const int list_item_subtext = 2131296305;
			
			// aapt resource value: 0x7f090034
			public const int map_failed_container = 2131296308;
			
			// aapt resource value: 0x7f090037
			public const int nav_drawer = 2131296311;
			
			// aapt resource value: 0x7f090003
			public const int none = 2131296259;
			
			// aapt resource value: 0x7f090004
			public const int normal = 2131296260;
			
			// aapt resource value: 0x7f09003c
			public const int page_background = 2131296316;
			
			// aapt resource value: 0x7f09002f
			public const int phone_image_pager = 2131296303;
			
			// aapt resource value: 0x7f090045
			public const int place_autocomplete_clear_button = 2131296325;
			
			// aapt resource value: 0x7f090047
			public const int place_autocomplete_powered_by_google = 2131296327;
			
			// aapt resource value: 0x7f090049
			public const int place_autocomplete_prediction_primary_text = 2131296329;
			
			// aapt resource value: 0x7f09004a
			public const int place_autocomplete_prediction_secondary_text = 2131296330;
			
			// aapt resource value: 0x7f090048
			public const int place_autocomplete_progress = 2131296328;
			
			// aapt resource value: 0x7f090043
			public const int place_autocomplete_search_button = 2131296323;
			
			// aapt resource value: 0x7f090044
			public const int place_autocomplete_search_input = 2131296324;
			
			// aapt resource value: 0x7f090046
			public const int place_autocomplete_separator = 2131296326;
			
			// aapt resource value: 0x7f09004c
			public const int progress = 2131296332;
			
			// aapt resource value: 0x7f09004d
			public const int progress_indeterminate = 2131296333;
			
			// aapt resource value: 0x7f09004f
			public const int push_fragment = 2131296335;
			
			// aapt resource value: 0x7f09004e
			public const int push_list = 2131296334;
			
			// aapt resource value: 0x7f090050
			public const int radialImage = 2131296336;
			
			// aapt resource value: 0x7f090027
			public const int row1 = 2131296295;
			
			// aapt resource value: 0x7f090029
			public const int row2 = 2131296297;
			
			// aapt resource value: 0x7f090028
			public const int row2holder = 2131296296;
			
			// aapt resource value: 0x7f09002a
			public const int row3 = 2131296298;
			
			// aapt resource value: 0x7f090005
			public const int satellite = 2131296261;
			
			// aapt resource value: 0x7f090030
			public const int socialBuffer = 2131296304;
			
			// aapt resource value: 0x7f09000a
			public const int standard = 2131296266;
			
			// aapt resource value: 0x7f090006
			public const int terrain = 2131296262;
			
			// aapt resource value: 0x7f090055
			public const int twitter_header_bar = 2131296341;
			
			// aapt resource value: 0x7f090057
			public const int twitter_header_icon = 2131296343;
			
			// aapt resource value: 0x7f090056
			public const int twitter_header_label = 2131296342;
			
			// aapt resource value: 0x7f090058
			public const int twitter_list = 2131296344;
			
			// aapt resource value: 0x7f090051
			public const int twitter_originator = 2131296337;
			
			// aapt resource value: 0x7f090054
			public const int twitter_progress = 2131296340;
			
			// aapt resource value: 0x7f090052
			public const int twitter_retweet = 2131296338;
			
			// aapt resource value: 0x7f090053
			public const int twitter_status_text = 2131296339;
			
			// aapt resource value: 0x7f090036
			public const int version_tag = 2131296310;
			
			// aapt resource value: 0x7f090033
			public const int view_map = 2131296307;
			
			// aapt resource value: 0x7f090059
			public const int web_content_layout = 2131296345;
			
			// aapt resource value: 0x7f09005b
			public const int web_content_view = 2131296347;
			
			// aapt resource value: 0x7f09005c
			public const int web_error_layout = 2131296348;
			
			// aapt resource value: 0x7f09005d
			public const int web_error_view = 2131296349;
			
			// aapt resource value: 0x7f09005a
			public const int web_loading_progress = 2131296346;
			
			// aapt resource value: 0x7f09000b
			public const int wide = 2131296267;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public partial class Integer
		{
			
			// aapt resource value: 0x7f080000
			public const int google_play_services_version = 2131230720;
			
			static Integer()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer()
			{
			}
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7f030000
			public const int calendar_detail_item = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int CalendarDetailView = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int CalendarView = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int CircleImageView = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int ContactPageView = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int DetailPageViewCenter = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int DetailPageViewLeft = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int DetailPageViewRight = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int facebook_item = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int FacebookView = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int gallery_item_grid = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int gallery_item_standard = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int GalleryViewStandard = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int GalleryViewTile = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int generic_grid = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int grid_item_overlay = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int grid_item_under = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int GridViewDomino = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int GridViewDomino1 = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int GridViewDomino8 = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int GridViewIcon = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int GridViewIcon1 = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int header_pager_item = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int HeaderCenteredView = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int HeaderImagePager = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int HeaderSocialView = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int HeaderSocialViewCentered = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int HeaderStandardView = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int horizontal_list_item = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int list_item = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int list_item_grid = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int list_item_inverse = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int list_item_large = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int list_item_large_inverse = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int ListView = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int MapScreen = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int MapScreenInverse = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int nav_like = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int nav_list_item = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int NavDrawerZenritix = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int PageCommon = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int PageCommonHeader = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int place_autocomplete_fragment = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int place_autocomplete_item_powered_by_google = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int place_autocomplete_item_prediction = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int place_autocomplete_progress = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int ProgressDialog = 2130903086;
			
			// aapt resource value: 0x7f03002f
			public const int push_list_item = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int PushMessageHeaderView = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int PushMessageListView = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int PushMessageView = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int radial_icon = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int RadialIcon = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int RadialImageView = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int SplashScreen = 2130903094;
			
			// aapt resource value: 0x7f030037
			public const int twitter_item = 2130903095;
			
			// aapt resource value: 0x7f030038
			public const int TwitterView = 2130903096;
			
			// aapt resource value: 0x7f030039
			public const int WebContentPageView = 2130903097;
			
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
			
			// aapt resource value: 0x7f070023
			public const int ApplicationName = 2131165219;
			
			// aapt resource value: 0x7f070029
			public const int ZenritixRowFavorite = 2131165225;
			
			// aapt resource value: 0x7f070027
			public const int ZenritixRowFeatured = 2131165223;
			
			// aapt resource value: 0x7f070028
			public const int ZenritixRowMy = 2131165224;
			
			// aapt resource value: 0x7f07002a
			public const int ZenritixRowSample = 2131165226;
			
			// aapt resource value: 0x7f070026
			public const int CalendarAddBtnLabel = 2131165222;
			
			// aapt resource value: 0x7f070034
			public const int DeleteButtonText = 2131165236;
			
			// aapt resource value: 0x7f07003d
			public const int DeviceNotSupported = 2131165245;
			
			// aapt resource value: 0x7f070025
			public const int DownloadBtnLabel = 2131165221;
			
			// aapt resource value: 0x7f070022
			public const int Hello = 2131165218;
			
			// aapt resource value: 0x7f07002b
			public const int Loading = 2131165227;
			
			// aapt resource value: 0x7f07002c
			public const int LoginBody = 2131165228;
			
			// aapt resource value: 0x7f07002e
			public const int LoginButtonFacebookText = 2131165230;
			
			// aapt resource value: 0x7f07002f
			public const int LoginButtonGoogleText = 2131165231;
			
			// aapt resource value: 0x7f07002d
			public const int LoginButtonText = 2131165229;
			
			// aapt resource value: 0x7f07003c
			public const int PlayServicesRequired = 2131165244;
			
			// aapt resource value: 0x7f070030
			public const int ReportBody = 2131165232;
			
			// aapt resource value: 0x7f070033
			public const int ReportButtonText = 2131165235;
			
			// aapt resource value: 0x7f070032
			public const int ReportEmailHint = 2131165234;
			
			// aapt resource value: 0x7f070031
			public const int ReportOptionsHint = 2131165233;
			
			// aapt resource value: 0x7f07003a
			public const int action_delete = 2131165242;
			
			// aapt resource value: 0x7f070038
			public const int action_edit = 2131165240;
			
			// aapt resource value: 0x7f070039
			public const int action_favorite = 2131165241;
			
			// aapt resource value: 0x7f070035
			public const int action_search = 2131165237;
			
			// aapt resource value: 0x7f070037
			public const int action_share = 2131165239;
			
			// aapt resource value: 0x7f070021
			public const int app_name = 2131165217;
			
			// aapt resource value: 0x7f070003
			public const int auth_google_play_services_client_facebook_display_name = 2131165187;
			
			// aapt resource value: 0x7f070002
			public const int auth_google_play_services_client_google_display_name = 2131165186;
			
			// aapt resource value: 0x7f07001a
			public const int common_google_play_services_api_unavailable_text = 2131165210;
			
			// aapt resource value: 0x7f07000c
			public const int common_google_play_services_enable_button = 2131165196;
			
			// aapt resource value: 0x7f07000b
			public const int common_google_play_services_enable_text = 2131165195;
			
			// aapt resource value: 0x7f07000a
			public const int common_google_play_services_enable_title = 2131165194;
			
			// aapt resource value: 0x7f070009
			public const int common_google_play_services_install_button = 2131165193;
			
			// aapt resource value: 0x7f070007
			public const int common_google_play_services_install_text_phone = 2131165191;
			
			// aapt resource value: 0x7f070008
			public const int common_google_play_services_install_text_tablet = 2131165192;
			
			// aapt resource value: 0x7f070006
			public const int common_google_play_services_install_title = 2131165190;
			
			// aapt resource value: 0x7f070015
			public const int common_google_play_services_invalid_account_text = 2131165205;
			
			// aapt resource value: 0x7f070014
			public const int common_google_play_services_invalid_account_title = 2131165204;
			
			// aapt resource value: 0x7f070013
			public const int common_google_play_services_network_error_text = 2131165203;
			
			// aapt resource value: 0x7f070012
			public const int common_google_play_services_network_error_title = 2131165202;
			
			// aapt resource value: 0x7f070005
			public const int common_google_play_services_notification_ticker = 2131165189;
			
			// aapt resource value: 0x7f07001e
			public const int common_google_play_services_restricted_profile_text = 2131165214;
			
			// aapt resource value: 0x7f07001d
			public const int common_google_play_services_restricted_profile_title = 2131165213;
			
			// aapt resource value: 0x7f07001c
			public const int common_google_play_services_sign_in_failed_text = 2131165212;
			
			// aapt resource value: 0x7f07001b
			public const int common_google_play_services_sign_in_failed_title = 2131165211;
			
			// aapt resource value: 0x7f070004
			public const int common_google_play_services_unknown_issue = 2131165188;
			
			// aapt resource value: 0x7f070017
			public const int common_google_play_services_unsupported_text = 2131165207;
			
			// aapt resource value: 0x7f070016
			public const int common_google_play_services_unsupported_title = 2131165206;
			
			// aapt resource value: 0x7f070018
			public const int common_google_play_services_update_button = 2131165208;
			
			// aapt resource value: 0x7f07000e
			public const int common_google_play_services_update_text = 2131165198;
			
			// aapt resource value: 0x7f07000d
			public const int common_google_play_services_update_title = 2131165197;
			
			// aapt resource value: 0x7f070011
			public const int common_google_play_services_updating_text = 2131165201;
			
			// aapt resource value: 0x7f070010
			public const int common_google_play_services_updating_title = 2131165200;
			
			// aapt resource value: 0x7f07000f
			public const int common_google_play_services_wear_update_text = 2131165199;
			
			// aapt resource value: 0x7f070019
			public const int common_open_on_phone = 2131165209;
			
			// aapt resource value: 0x7f07001f
			public const int common_signin_button_text = 2131165215;
			
			// aapt resource value: 0x7f070020
			public const int common_signin_button_text_long = 2131165216;
			
			// aapt resource value: 0x7f070024
			public const int library_name = 2131165220;
			
			// aapt resource value: 0x7f07003f
			public const int nav_drawer_close = 2131165247;
			
			// aapt resource value: 0x7f07003e
			public const int nav_drawer_open = 2131165246;
			
			// aapt resource value: 0x7f070001
			public const int place_autocomplete_clear_button = 2131165185;
			
			// aapt resource value: 0x7f070000
			public const int place_autocomplete_search_hint = 2131165184;
			
			// aapt resource value: 0x7f070036
			public const int search_hint = 2131165238;
			
			// aapt resource value: 0x7f07003b
			public const int twitter_loading = 2131165243;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
		
		public partial class Style
		{
			
			// aapt resource value: 0x7f0a0023
			public const int ZenritixActionBar = 2131361827;
			
			// aapt resource value: 0x7f0a0013
			public const int ZenritixIcon = 2131361811;
			
			// aapt resource value: 0x7f0a0014
			public const int ZenritixIconLarge = 2131361812;
			
			// aapt resource value: 0x7f0a0012
			public const int ZenritixIconSmall = 2131361810;
			
			// aapt resource value: 0x7f0a0015
			public const int ZenritixIconXLarge = 2131361813;
			
			// aapt resource value: 0x7f0a0017
			public const int ZenritixItemRating = 2131361815;
			
			// aapt resource value: 0x7f0a0016
			public const int ZenritixRating = 2131361814;
			
			// aapt resource value: 0x7f0a0000
			public const int ZenritixTheme = 2131361792;
			
			// aapt resource value: 0x7f0a0019
			public const int ButtonLarge = 2131361817;
			
			// aapt resource value: 0x7f0a001a
			public const int ButtonXLarge = 2131361818;
			
			// aapt resource value: 0x7f0a0018
			public const int ButtonXSmall = 2131361816;
			
			// aapt resource value: 0x7f0a0021
			public const int CenteredHeaderIconDimens = 2131361825;
			
			// aapt resource value: 0x7f0a0010
			public const int DownloadButton = 2131361808;
			
			// aapt resource value: 0x7f0a0011
			public const int DownloadButtonIcon = 2131361809;
			
			// aapt resource value: 0x7f0a0022
			public const int FontTypeDefault = 2131361826;
			
			// aapt resource value: 0x7f0a001f
			public const int GridViewDimens = 2131361823;
			
			// aapt resource value: 0x7f0a0020
			public const int GridViewSpacing = 2131361824;
			
			// aapt resource value: 0x7f0a0003
			public const int HeaderLarge = 2131361795;
			
			// aapt resource value: 0x7f0a0004
			public const int HeaderSmall = 2131361796;
			
			// aapt resource value: 0x7f0a001b
			public const int ImageLarge = 2131361819;
			
			// aapt resource value: 0x7f0a0024
			public const int IntentLanding = 2131361828;
			
			// aapt resource value: 0x7f0a000e
			public const int LayoutMarginLargeH = 2131361806;
			
			// aapt resource value: 0x7f0a000f
			public const int LayoutMarginWide = 2131361807;
			
			// aapt resource value: 0x7f0a0006
			public const int LayoutPaddingPush = 2131361798;
			
			// aapt resource value: 0x7f0a0005
			public const int LayoutPaddingStd = 2131361797;
			
			// aapt resource value: 0x7f0a0007
			public const int LayoutPaddingStdH = 2131361799;
			
			// aapt resource value: 0x7f0a0009
			public const int LayoutPaddingStdV = 2131361801;
			
			// aapt resource value: 0x7f0a0008
			public const int LayoutPaddingXLargeH = 2131361800;
			
			// aapt resource value: 0x7f0a001d
			public const int ListDimens = 2131361821;
			
			// aapt resource value: 0x7f0a000c
			public const int Login = 2131361804;
			
			// aapt resource value: 0x7f0a001e
			public const int Padding9V = 2131361822;
			
			// aapt resource value: 0x7f0a000a
			public const int PaddingDetailHighlight = 2131361802;
			
			// aapt resource value: 0x7f0a001c
			public const int PaddingMenuArrow = 2131361820;
			
			// aapt resource value: 0x7f0a000b
			public const int PaddingReport = 2131361803;
			
			// aapt resource value: 0x7f0a000d
			public const int PaddingWide = 2131361805;
			
			// aapt resource value: 0x7f0a0001
			public const int TextViewDefaults = 2131361793;
			
			// aapt resource value: 0x7f0a0002
			public const int Theme_Splash = 2131361794;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
		
		public partial class Xml
		{
			
			// aapt resource value: 0x7f040000
			public const int searchable = 2130968576;
			
			static Xml()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml()
			{
			}
		}
		
		public partial class Styleable
		{
			
			public static int[] CollapsingImageView = new int[] {
					2130772000};

			// aapt resource value: 0
			public const int CollapsingImageView_collapseIfEmpty = 0;
			
			public static int[] FontTypeTextView = new int[] {
					2130771999};

			// aapt resource value: 0
			public const int FontTypeTextView_viewType = 0;
			
			public static int[] HeaderStyles = new int[] {
					16842996,
					16842997};

			// aapt resource value: 1
			public const int HeaderStyles_android_layout_height = 1;
			
			// aapt resource value: 0
			public const int HeaderStyles_android_layout_width = 0;
			
			public static int[] LoadingImageView = new int[] {
					2130771985,
					2130771986,
					2130771987};

			// aapt resource value: 2
			public const int LoadingImageView_circleCrop = 2;
			
			// aapt resource value: 1
			public const int LoadingImageView_imageAspectRatio = 1;
			
			// aapt resource value: 0
			public const int LoadingImageView_imageAspectRatioAdjust = 0;
			
			public static int[] MapAttrs = new int[] {
					2130771968,
					2130771969,
					2130771970,
					2130771971,
					2130771972,
					2130771973,
					2130771974,
					2130771975,
					2130771976,
					2130771977,
					2130771978,
					2130771979,
					2130771980,
					2130771981,
					2130771982,
					2130771983,
					2130771984};

			// aapt resource value: 16
			public const int MapAttrs_ambientEnabled = 16;
			
			// aapt resource value: 1
			public const int MapAttrs_cameraBearing = 1;
			
			// aapt resource value: 2
			public const int MapAttrs_cameraTargetLat = 2;
			
			// aapt resource value: 3
			public const int MapAttrs_cameraTargetLng = 3;
			
			// aapt resource value: 4
			public const int MapAttrs_cameraTilt = 4;
			
			// aapt resource value: 5
			public const int MapAttrs_cameraZoom = 5;
			
			// aapt resource value: 6
			public const int MapAttrs_liteMode = 6;
			
			// aapt resource value: 0
			public const int MapAttrs_mapType = 0;
			
			// aapt resource value: 7
			public const int MapAttrs_uiCompass = 7;
			
			// aapt resource value: 15
			public const int MapAttrs_uiMapToolbar = 15;
			
			// aapt resource value: 8
			public const int MapAttrs_uiRotateGestures = 8;
			
			// aapt resource value: 9
			public const int MapAttrs_uiScrollGestures = 9;
			
			// aapt resource value: 10
			public const int MapAttrs_uiTiltGestures = 10;
			
			// aapt resource value: 11
			public const int MapAttrs_uiZoomControls = 11;
			
			// aapt resource value: 12
			public const int MapAttrs_uiZoomGestures = 12;
			
			// aapt resource value: 13
			public const int MapAttrs_useViewLifecycle = 13;
			
			// aapt resource value: 14
			public const int MapAttrs_zOrderOnTop = 14;
			
			public static int[] MvxBinding = new int[] {
					2130771991,
					2130771992};

			// aapt resource value: 0
			public const int MvxBinding_MvxBind = 0;
			
			// aapt resource value: 1
			public const int MvxBinding_MvxLang = 1;
			
			public static int[] MvxControl = new int[] {
					2130771993};

			// aapt resource value: 0
			public const int MvxControl_MvxTemplate = 0;
			
			public static int[] MvxExpandableListView = new int[] {
					2130771996,
					2130771998};

			// aapt resource value: 1
			public const int MvxExpandableListView_GroupItemTemplate = 1;
			
			// aapt resource value: 0
			public const int MvxExpandableListView_MvxGroupItemTemplate = 0;
			
			public static int[] MvxImageView = new int[] {
					2130771997};

			// aapt resource value: 0
			public const int MvxImageView_MvxSource = 0;
			
			public static int[] MvxListView = new int[] {
					2130771994,
					2130771995};

			// aapt resource value: 1
			public const int MvxListView_MvxDropDownItemTemplate = 1;
			
			// aapt resource value: 0
			public const int MvxListView_MvxItemTemplate = 0;
			
			public static int[] SignInButton = new int[] {
					2130771988,
					2130771989,
					2130771990};

			// aapt resource value: 0
			public const int SignInButton_buttonSize = 0;
			
			// aapt resource value: 1
			public const int SignInButton_colorScheme = 1;
			
			// aapt resource value: 2
			public const int SignInButton_scopeUris = 2;
			
			static Styleable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable()
			{
			}
		}
	}
}
#pragma warning restore 1591
