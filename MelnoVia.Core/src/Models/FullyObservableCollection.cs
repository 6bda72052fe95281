using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace MelnoVia.Core.Models
{
    /// <summary>
    /// An ObservableCollection that also reports a change of an item's property, as a Replace of
    /// that item, so a bound list redraws the row. Only the items given to the constructor are
    /// watched.
    /// </summary>
    public class FullyObservableCollection<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {
        public FullyObservableCollection(List<T> items) : base(items)
        {
            foreach (var item in items)
                item.PropertyChanged += OnItemPropertyChanged;
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var item = (T)sender;
            var index = IndexOf(item);
            if (index >= 0)
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, item, index));
        }
    }
}
