/*
 * Messenger message reporting progress for the activity named by ActivityId; a new message starts
 * in BeginActivity state with zero progress and an empty user message.
 */
using MvvmCross.Plugins.Messenger;
using System;
using System.Linq;

namespace MelnoVia.Core.Messages
{
    public class ZenritixProgressMessage : MvxMessage
    {
        public ZenritixProgressMessage(object sender, string activityId) : base(sender) 
        {
            ActivityId = activityId;
            ActivityState = ActivityStates.BeginActivity;
            ActivityProgress = 0;
            UserMessage = "";
        }

        public string ActivityId { get; set; }
        public string UserMessage { get; set; }
        public ActivityStates ActivityState { get; set; }

        private float _activityProgress;
        public float ActivityProgress
        {
            // Clamps to the range 0–1, so 1.5 stores 1 and -0.2 stores 0.
            set { _activityProgress = Math.Min(Math.Max(0, value), 1); }
            get { return _activityProgress; }
        }
    }
}
