using System;

namespace MelnoVia.Core.Models.FacebookEntities
{
    /// <summary>
    /// One entry of a page's Facebook feed, as FacebookViewModel maps it from the Graph response.
    /// </summary>
    public class FacebookPost
    {
        public string postId { get; set; }
        public DateTime CreatedTime { get; set; }
        public string Name { get; set; }
        public string Message { get; set; }
        public string AuthorId { get; set; }
        public string AuthorProfilePic { get; set; }
        public string Picture { get; set; }
    }
}
