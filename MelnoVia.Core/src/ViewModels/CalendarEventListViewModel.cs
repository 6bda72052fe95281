/*
 * Holds a sequence of calendar events for binding. Assigning CalendarEvents stores the sequence
 * and raises a change notification for that property, and the constructor does nothing.
 */
using System.Collections.Generic;
using MelnoVia.Core.Models;

namespace MelnoVia.Core.ViewModels
{
    public class CalendarEventListViewModel : ZenritixViewModelBase
    {
        private IEnumerable<CalendarEvent> _calendarEvents;
        public IEnumerable<CalendarEvent> CalendarEvents
        {
            get { return _calendarEvents; }
            set { _calendarEvents = value; RaisePropertyChanged(() => CalendarEvents); }
        }
        
        public CalendarEventListViewModel()
        {

        }
    }
}
