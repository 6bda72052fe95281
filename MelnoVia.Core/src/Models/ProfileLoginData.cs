namespace MelnoVia.Core.Models
{
    /// <summary>
    /// The signed-in profile, cached by ProfileManager under "ProfileData".
    /// </summary>
    public class ProfileLoginData
    {
        public enum LoginMethodTypes { EMAIL, GOOGLE, FACEBOOK };

        public bool AlreadyLoggedIn { get; set; }
        public string UserID { get; set; }
        public string ZenritixID { get; set; }
        public LoginMethodTypes LoginMethod { get; set; }
    }
}
