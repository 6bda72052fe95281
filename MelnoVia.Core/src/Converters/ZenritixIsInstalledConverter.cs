using MvvmCross.Platform.Converters;
using System;
using System.Globalization;
using MelnoVia.Core.Services;

namespace MelnoVia.Core.Converters
{
	public class ZenritixIsInstalledConverter : MvxValueConverter<string, bool>
	{
		protected override bool Convert (string value, Type targetType, object fallbackParameter, CultureInfo culture)
		{
			//Return true if ZenritixRepository contains on ID (then it is installed)
			return MvvmCross.Platform.Mvx.Resolve<IZenritixRepositoryService>().IsInstalled (value);
		}
	}
}
