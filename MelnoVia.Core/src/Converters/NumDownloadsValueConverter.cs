/*
 * Formats a download count with the current culture's group separators; for example, 12345 becomes
 * "(12,345 Downloads)" under an English culture.
 */
using System;
using System.Globalization;

using MvvmCross.Platform.Converters;

using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MelnoVia.Core.ViewModels;

using Splat;

namespace MelnoVia.Core.Converters
{
    public class NumDownloadsValueConverter : MvxValueConverter<int, string>
    {
        protected override String Convert (int value, Type targetType, object fallbackParameter, CultureInfo culture)
        {
            return string.Format ("({0:n0} Downloads)", value);
        }
    }
}
