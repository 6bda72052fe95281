/*
 * Maps summaries to bindable summaries in order, giving each the parameter when it is a string and
 * null otherwise; a null list returns null, not an empty list.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;

using MvvmCross.Platform.Converters;
using MelnoVia.Core.Services;
using MelnoVia.Core.ViewModels;

using MelnoVia.Core.Models;
using Xamarin;

namespace MelnoVia.Core.Converters
{
    public class ToBindableSummaryValueConverter : MvxValueConverter<List<ZenritixSummary>, List<BindableZenritixSummary>>
    {
        protected override List<BindableZenritixSummary> Convert (List<ZenritixSummary> value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            return value.Select (summary => new BindableZenritixSummary (summary, parameter as string)).ToList();
        }


    }
}
