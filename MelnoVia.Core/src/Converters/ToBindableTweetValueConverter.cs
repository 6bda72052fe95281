/*
 * Wraps each tweet in a bindable tweet in order, passing the parameter only when it is a string; a
 * null sequence throws from Select.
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
    public class ToBindableTweetValueConverter : MvxValueConverter<IEnumerable<Tweet>, List<BindableTweet>>
    {
        protected override List<BindableTweet> Convert (IEnumerable<Tweet> value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.Select (tweet => new BindableTweet (tweet, parameter as string)).ToList();
        }


    }
}
