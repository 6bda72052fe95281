using Android.App;
using Android.OS;

namespace MelnoVia.Droid.Views
{
    /// <summary>
    /// An alert: the message and one neutral button that closes it.
    /// </summary>
    public class GenericDialogFragment : DialogFragment
    {
        public string Message { get; set; }

        public string NeuButtonText { get; set; }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new AlertDialog.Builder(Activity)
                .SetMessage(Message)
                .SetNeutralButton(NeuButtonText, (sender, e) => { })
                .Create();
        }
    }
}
