/*
 * Wraps each post in a bindable post, passing the parameter when it is a string (null otherwise)
 * and a placeholder image name; a null sequence throws from Select.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;

using MvvmCross.Platform.Converters;
using MelnoVia.Core.Services;
using MelnoVia.Core.ViewModels;

using MelnoVia.Core.Models;
using MelnoVia.Core.Models.FacebookEntities;
using Xamarin;

namespace MelnoVia.Core.Converters
{
    public class ToBindableFbPostValueConverter : MvxValueConverter<IEnumerable<FacebookPost>, List<BindableFbPost>>
    {
        #region Constant Fields

        /// <summary>
        /// Same resource name given to every wrapper.
        /// </summary>
        const string ContentLoading = "icon_profile_placeholder";

        #endregion
        protected override List<BindableFbPost> Convert (IEnumerable<FacebookPost> value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.Select (post => new BindableFbPost (post, parameter as string, ContentLoading)).ToList();
        }


    }
}
