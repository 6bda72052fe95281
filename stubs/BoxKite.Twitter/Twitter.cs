// Stand-in for BoxKite.Twitter: reads a user's timeline (Twitter v1.1 JSON) over HttpClient from TwitterConnection.BaseUrl.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BoxKite.Twitter.Models;
using Newtonsoft.Json.Linq;

namespace BoxKite.Twitter.Models
{
	public class User
	{
		public string ScreenName { get; set; }
		public string Name { get; set; }
		public string Avatar { get; set; }
	}

	public class Tweet
	{
		public long Id { get; set; }
		public string Text { get; set; }
		public DateTimeOffset Time { get; set; }
		public User User { get; set; }
	}
}

namespace BoxKite.Twitter
{
	public static class TwitterConnection
	{
		/// <summary>Root of the API, without a trailing slash.</summary>
		public static string BaseUrl { get; set; } = "https://api.twitter.com/1.1";
	}

	public class ApplicationSession
	{
		static readonly HttpClient Http = new HttpClient();

		/// <summary>GET {BaseUrl}/statuses/user_timeline.json?screen_name=X&amp;count=N; a non-success status throws HttpRequestException.</summary>
		public async Task<IEnumerable<Tweet>> GetUserTimeline(string screenName, int count = 20)
		{
			var url = TwitterConnection.BaseUrl + "/statuses/user_timeline.json?screen_name=" + Uri.EscapeDataString(screenName) + "&count=" + count;
			// The request carries no OAuth credentials, while the Twitter v1.1 API itself refuses
			// unauthenticated timeline requests.
			using (var response = await Http.GetAsync(url).ConfigureAwait(false))
			{
				response.EnsureSuccessStatusCode();
				var json = JArray.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
				return json.Select(t => new Tweet
				{
					Id = (long)t["id"],
					Text = (string)(t["full_text"] ?? t["text"]),
					// Twitter's form: "Wed Aug 27 13:08:45 +0000 2008".
					Time = DateTimeOffset.ParseExact((string)t["created_at"], "ddd MMM dd HH:mm:ss zzz yyyy", CultureInfo.InvariantCulture),
					User = new User
					{
						ScreenName = (string)t["user"]["screen_name"],
						Name = (string)t["user"]["name"],
						Avatar = (string)t["user"]["profile_image_url"],
					},
				}).ToList();
			}
		}
	}
}
