/*
 * Contact details of a contact page (phone, web address, email with its subject and body) and the
 * text shown with them.
 */
namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// PageData of a contact page.
    /// </summary>
    public class ContactPageTemplate
    {
        public string PhoneNumber { get; set; }
        public string WebAddress { get; set; }
        public string EmailAddress { get; set; }
        public string EmailSubject { get; set; }
        public string EmailBody { get; set; }
        public string PageText { get; set; }
    }
}
