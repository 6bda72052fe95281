/*
 * A tweet model whose ProfileImage bitmap is left out of JSON, and is disposed and cleared
 * whenever ProfileImageUrl is set to null or empty.
 */
using System;
using Splat;
using Newtonsoft.Json;

namespace MelnoVia.Core.Models
{
	public class Tweet
	{
		public long Id{ get; set; }
		public string ScreenName{ get; set; }
		public string User{ get; set; }

		public DateTime Timestamp { get; set; }
		public string Text { get; set; }
		private string _profileImageUrl;
		public string ProfileImageUrl{ 
			get {
				return _profileImageUrl;
			}
			set{
				_profileImageUrl = value;

				// A non-empty URL leaves any existing bitmap in place.
				if(string.IsNullOrEmpty(_profileImageUrl)){
					if (ProfileImage != null)
						ProfileImage.Dispose();
					ProfileImage = null;
				}
			}
		}
		public bool IsRetweet{ get; set; }
		public string RetweetName{ get; set;}

		[JsonIgnore]
		public IBitmap ProfileImage{ get; set; }


	}
}
