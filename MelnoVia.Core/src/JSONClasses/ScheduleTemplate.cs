using System.Collections.Generic;
using MelnoVia.Core.Models;

namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// PageData of a schedule (calendar) page.
    /// </summary>
    public class ScheduleTemplate
    {
        public List<CalendarEvent> Events { get; set; }
    }
}
