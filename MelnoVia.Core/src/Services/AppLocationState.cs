namespace MelnoVia.Core.Services
{
    /// <summary>
    ///     Because some platforms implement location requests as "never will nagging me", even a denial does not finalize things
	///     - whereas in others the denial is final :/
    /// </summary>
    public enum AppLocationState : int
    {
        /// <summary>
        /// Unknown is -1, so NotRequired is 0.
        /// </summary>
        Unknown = -1,
        NotRequired,
        AskUser,
        UserDeferred,
        Approved,
        Declined
    }
}
