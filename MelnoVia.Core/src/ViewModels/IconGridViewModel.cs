/*
 * Builds an icon grid page from its configuration. Init deserializes the page JSON into an icon
 * list and a layout mode, and the header JSON into the header settings. Only AllIcons raises a
 * change notification; LayoutMode is simply assigned during Init.
 */
using System.Collections.Generic;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MelnoVia.Core.JSONClasses;

namespace MelnoVia.Core.ViewModels
{
    public class IconGridViewModel : ZenritixViewModelBase
    {
        private List<ClickableIcon> _allIcons;

        public int LayoutMode { get; set; }

        public List<ClickableIcon> AllIcons
        {
            get { return _allIcons; }
            set
            {
                _allIcons = value;
                RaisePropertyChanged(()=>AllIcons);
            }
        }

        public override void Init(ZenritixPage customPageConfig)
        {
            base.Init(customPageConfig);

            var serializer = Mvx.Resolve<IMvxJsonConverter>();

            var config = serializer.DeserializeObject<IconGridPageTemplate>(customPageConfig.PageData);


            AllIcons = config.IconList;
            LayoutMode = config.LayoutMode;

            HeaderConfig = serializer.DeserializeObject<PageHeader>(customPageConfig.HeaderData);
        }

    }
}
