using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;

namespace MelnoVia.Core.Models
{
    /// <summary>
    /// One titled row of apps on a directory screen. ReloadBar refills Apprs from the bar's source.
    /// </summary>
    public abstract class GenericDirectoryBar : MvxNotifyPropertyChanged
    {
        private string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; RaisePropertyChanged(() => DisplayName); }
        }

        private bool _isMaximized;
        public bool IsMaximized
        {
            get { return _isMaximized; }
            set { _isMaximized = value; RaisePropertyChanged(() => IsMaximized); }
        }

        private List<ZenritixSummary> _apprs;
        public List<ZenritixSummary> Apprs
        {
            get { return _apprs; }
            set { _apprs = value; RaisePropertyChanged(() => Apprs); }
        }

        public abstract void ReloadBar();

        /// <summary>
        /// For the bars fed by a web search. A failed search leaves the bar empty.
        /// </summary>
        protected async void ReloadFrom(Func<Task<List<ZenritixSummary>>> search)
        {
            try
            {
                Apprs = await search();
            }
            catch (Exception)
            {
                Apprs = new List<ZenritixSummary>();
            }
        }
    }
}
