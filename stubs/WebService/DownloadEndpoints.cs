// Stand-in for the app's own web service, part one: mini-app download (config "downloadapi"), update
// check ("updateapi"), the blob store of images ("blobstore") and the like / rate / report posts
// ("likeapi", "rateapi", "reportapi"). Answers come from data/apps/<guid>/ and the posts kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace StandInWebService
{
    public static class DownloadEndpoints
    {
        static readonly object Gate = new object();
        static readonly Dictionary<string, int> LikeDeltas = new Dictionary<string, int>();
        static readonly Dictionary<string, Dictionary<string, int>> Ratings = new Dictionary<string, Dictionary<string, int>>();
        static readonly List<JsonObject> Reports = new List<JsonObject>();

        public static void Map(WebApplication app, string dataDir)
        {
            app.MapGet("/api/download/{guid}", (string guid) =>
            {
                var info = Summary(dataDir, guid);
                if (info == null) return Results.NotFound();
                var dir = Path.Combine(dataDir, "apps", guid);
                var editable = new JsonObject
                {
                    ["Manifest"] = File.ReadAllText(Path.Combine(dir, "manifest.json")),
                    ["Style"] = File.ReadAllText(Path.Combine(dir, "style.json")),
                    ["Content"] = Content(dir),
                    ["Status"] = info["ZenritixState"]?.DeepClone(),
                    ["ProfileId"] = info["ProfileID"]?.DeepClone(),
                    ["NumberOfLikes"] = info["NumberOfLikes"]?.DeepClone(),
                    ["NumberOfDownloads"] = info["NumberOfDownloads"]?.DeepClone(),
                    ["AverageRating"] = info["AverageRating"]?.DeepClone(),
                    ["Description"] = info["ZenritixDescription"]?.DeepClone(),
                };
                return Json(new JsonObject { ["ZenritixAppVersion"] = info["ZenritixVersionGuid"]?.DeepClone(), ["EditableZenritix"] = editable });
            });

            // The app sends the version it holds; a different current version means an update.
            app.MapGet("/api/update/{guid}", (string guid, string version) =>
            {
                var info = Summary(dataDir, guid);
                if (info == null) return Results.NotFound();
                var current = (string)info["ZenritixVersionGuid"];
                return Json(new JsonObject
                {
                    ["ZenritixGuid"] = guid,
                    ["ZenritixAppVersion"] = current,
                    ["Status"] = info["ZenritixState"]?.DeepClone(),
                    ["UpdateAvailable"] = current != version,
                });
            });

            // Any prefix before the image guid is accepted, with or without an extension.
            app.MapGet("/blobs/{**path}", (string path) =>
            {
                var name = Path.GetFileNameWithoutExtension(path ?? "") + ".png";
                var file = Directory.GetDirectories(Path.Combine(dataDir, "apps"))
                    .Select(d => Path.Combine(d, "images", name)).FirstOrDefault(File.Exists);
                return file == null ? Results.NotFound() : Results.File(file, "image/png");
            });

            app.MapPost("/api/like", async (HttpRequest request) =>
            {
                var body = await Body(request);
                var guid = (string)Field(body, "id");
                if (Summary(dataDir, guid) == null) return Results.NotFound();
                lock (Gate)
                {
                    LikeDeltas.TryGetValue(guid, out var delta);
                    LikeDeltas[guid] = delta + ((bool)Field(body, "IsLike") ? 1 : -1);
                }
                return Json(new JsonObject { ["ZenritixGuid"] = guid, ["NumberOfLikes"] = Summary(dataDir, guid)["NumberOfLikes"]?.DeepClone() });
            });

            // One rating per profile; a profile that rates again replaces its earlier stars.
            app.MapPost("/api/rate", async (HttpRequest request) =>
            {
                var body = await Body(request);
                var guid = (string)Field(body, "Id");
                var stars = (int)Field(body, "stars");
                if (Summary(dataDir, guid) == null) return Results.NotFound();
                if (stars < 1 || stars > 5) return Results.BadRequest();
                int count;
                lock (Gate)
                {
                    if (!Ratings.TryGetValue(guid, out var byProfile)) Ratings[guid] = byProfile = new Dictionary<string, int>();
                    byProfile[(string)Field(body, "profileId") ?? ""] = stars;
                    count = byProfile.Count;
                }
                return Json(new JsonObject { ["ZenritixGuid"] = guid, ["AverageRating"] = Summary(dataDir, guid)["AverageRating"]?.DeepClone(), ["NumberOfRatings"] = count });
            });

            app.MapPost("/api/report", async (HttpRequest request) =>
            {
                var body = await Body(request);
                var guid = (string)Field(body, "ZenritixGuid");
                if (Summary(dataDir, guid) == null) return Results.NotFound();
                int count;
                lock (Gate)
                {
                    Reports.Add(body);
                    count = Reports.Count(r => (string)Field(r, "ZenritixGuid") == guid);
                }
                return Json(new JsonObject { ["ZenritixGuid"] = guid, ["NumberOfReports"] = count });
            });
        }

        /// <summary>
        /// The directory entry of data/apps/&lt;guid&gt;/info.json with the likes and ratings posted so
        /// far applied, or null for an unknown guid.
        /// </summary>
        public static JsonObject Summary(string dataDir, string guid)
        {
            if (string.IsNullOrEmpty(guid) || guid.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || guid.Contains(".."))
                return null;
            var file = Path.Combine(dataDir, "apps", guid, "info.json");
            if (!File.Exists(file)) return null;
            var info = JsonNode.Parse(File.ReadAllText(file)).AsObject();
            lock (Gate)
            {
                if (LikeDeltas.TryGetValue(guid, out var delta))
                    info["NumberOfLikes"] = Math.Max(0, ((int?)info["NumberOfLikes"] ?? 0) + delta);
                if (Ratings.TryGetValue(guid, out var byProfile))
                    info["AverageRating"] = Math.Round(byProfile.Values.Average(), 2);
            }
            return info;
        }

        // ZenritixPage.PageData and HeaderData are JSON strings inside the content; the data folder keeps
        // them as objects for reading, so they are turned into strings here.
        static string Content(string dir)
        {
            var content = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "content.json")));
            foreach (var page in content["ZenritixPages"].AsArray())
                foreach (var key in new[] { "PageData", "HeaderData" })
                    if (page[key] is JsonObject data)
                        page[key] = data.ToJsonString();
            return content.ToJsonString();
        }

        static JsonNode Field(JsonObject body, string name)
        {
            return body.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
        }

        static async System.Threading.Tasks.Task<JsonObject> Body(HttpRequest request)
        {
            using (var reader = new StreamReader(request.Body))
                return JsonNode.Parse(await reader.ReadToEndAsync()).AsObject();
        }

        static IResult Json(JsonNode node)
        {
            return Results.Text(node.ToJsonString(), "application/json");
        }
    }
}
