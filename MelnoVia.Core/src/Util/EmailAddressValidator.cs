using System.Text.RegularExpressions;

namespace MelnoVia.Core.Util
{
    public static class EmailAddressValidator
    {
        /// <summary>
        /// True for "name@domain.tld"; null or empty text is not valid.
        /// </summary>
        public static bool IsValid(string email)
        {
            return !string.IsNullOrEmpty(email) && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
