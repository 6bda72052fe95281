/*
 * BeginActivity is 0, and each later member counts up by one.
 */
using MvvmCross.Plugins.Messenger;

namespace MelnoVia.Core.Messages
{
    public enum ActivityStates : int
    {
        BeginActivity,
        UpdateActivityMessage,
        UpdateActivityProgress,
        EndActivity,
        CancelActivity
    }
}
