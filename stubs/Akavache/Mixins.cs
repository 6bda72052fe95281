// Stand-in for Akavache's extension classes: JsonSerializationMixin, RelativeTimeMixin, BulkOperationsMixin, HttpMixinExtensions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Akavache
{
	static class HotObservable
	{
		// Subscribes at once and replays the single result to every later subscriber.
		public static IObservable<T> Hot<T>(this IObservable<T> source)
		{
			var subject = new AsyncSubject<T>();
			source.Subscribe(subject);
			return subject;
		}
	}

	/// <summary>Objects are stored as Newtonsoft JSON text (UTF-8).</summary>
	public static class JsonSerializationMixin
	{
		public static IObservable<Unit> InsertObject<T>(this IBlobCache blobCache, string key, T value, DateTimeOffset? absoluteExpiration = null)
		{
			var data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
			return blobCache.Insert(key, data, absoluteExpiration, typeof(T).FullName);
		}

		public static IObservable<T> GetObject<T>(this IBlobCache blobCache, string key)
		{
			return blobCache.Get(key).Select(data => JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data))).Hot();
		}

		/// <summary>Returns the stored object, or on a missing key stores and returns fetchFunc's value.</summary>
		public static IObservable<T> GetOrCreateObject<T>(this IBlobCache blobCache, string key, Func<T> fetchFunc)
		{
			return blobCache.GetObject<T>(key)
				.Catch<T, KeyNotFoundException>(_ =>
				{
					var value = fetchFunc();
					return blobCache.InsertObject(key, value).Select(__ => value);
				}).Hot();
		}
	}

	public static class RelativeTimeMixin
	{
		public static IObservable<Unit> InsertObject<T>(this IBlobCache blobCache, string key, T value, TimeSpan expiration)
		{
			return blobCache.InsertObject(key, value, DateTimeOffset.Now + expiration);
		}
	}

	public static class BulkOperationsMixin
	{
		public static IObservable<Unit> Invalidate(this IBlobCache blobCache, IEnumerable<string> keys)
		{
			var each = keys.Select(k => blobCache.Invalidate(k)).ToList();
			return each.Merge().LastOrDefaultAsync().Select(_ => Unit.Default).Hot();
		}
	}

	public static class HttpMixinExtensions
	{
		static readonly HttpClient Http = new HttpClient();

		/// <summary>Downloads url, cached under the url itself.</summary>
		public static IObservable<byte[]> DownloadUrl(this IBlobCache blobCache, string url, IDictionary<string, string> headers = null, bool fetchAlways = false, DateTimeOffset? absoluteExpiration = null)
		{
			return blobCache.DownloadUrl(url, url, headers, fetchAlways, absoluteExpiration);
		}

		/// <summary>Returns the bytes cached under key unless fetchAlways; else GETs url, caches the body under key. A non-success status fails with HttpRequestException.</summary>
		public static IObservable<byte[]> DownloadUrl(this IBlobCache blobCache, string key, string url, IDictionary<string, string> headers = null, bool fetchAlways = false, DateTimeOffset? absoluteExpiration = null)
		{
			return Task.Run(async () =>
			{
				if (!fetchAlways)
				{
					try { return await blobCache.Get(key); }
					catch (KeyNotFoundException) { }
				}
				using (var request = new HttpRequestMessage(HttpMethod.Get, url))
				{
					if (headers != null)
						foreach (var header in headers)
							request.Headers.TryAddWithoutValidation(header.Key, header.Value);
					using (var response = await Http.SendAsync(request))
					{
						response.EnsureSuccessStatusCode();
						var data = await response.Content.ReadAsByteArrayAsync();
						await blobCache.Insert(key, data, absoluteExpiration);
						return data;
					}
				}
			}).ToObservable();
		}
	}
}
