// Stand-in for the app's own web service, part two: the directory (config "categoryapi", "searchapi",
// "featuredapi", "dynsearchapi"), the login beside the search API, the push messages
// ("pushconfig.messageapi"), the Twitter timeline the BoxKite.Twitter stand-in asks for, and the Facebook
// Graph page feed ("facebookapi").
// Answers come from data/apps/<guid>/info.json and data/{categories,searches,accounts,messages,tweets,facebook}.json.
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
    public static class DirectoryEndpoints
    {
        public static void Map(WebApplication app, string dataDir)
        {
            // Message times in messages.json are minutes before the service started.
            var started = DateTime.UtcNow;

            app.MapGet("/api/categories", () =>
            {
                var result = new JsonObject();
                foreach (var category in Data(dataDir, "categories.json").AsArray())
                    result[(string)category["CategoryGuid"]] = (string)category["CategoryName"];
                return Json(new JsonObject { ["GetZenritixCategoriesResult"] = result });
            });

            // mode "name" or "tags": every term must be found in the name or among the tags; mode
            // "profile": the term is an account's ZenritixId, whose apps (Owner = its Email) are all
            // included, published or not.
            app.MapGet("/api/search", (string terms, string mode, string category) =>
            {
                var words = (terms ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                IEnumerable<JsonObject> found;
                if (mode == "profile")
                {
                    var owners = Data(dataDir, "accounts.json").AsArray().Where(u => words.Contains((string)u["ZenritixId"], StringComparer.OrdinalIgnoreCase)).Select(u => (string)u["Email"]).ToList();
                    found = Apps(dataDir).Where(a => owners.Contains((string)a["Owner"], StringComparer.OrdinalIgnoreCase));
                }
                else
                    found = Published(dataDir).Where(a => InCategory(a, category) && words.All(w => mode == "tags"
                        ? Tags(a).Any(t => string.Equals(t, w, StringComparison.OrdinalIgnoreCase))
                        : ((string)a["ZenritixName"] ?? "").Contains(w, StringComparison.OrdinalIgnoreCase)));
                return Json(new JsonArray(found.OrderBy(a => (string)a["ZenritixName"]).Select(a => (JsonNode)a).ToArray()));
            });

            app.MapGet("/api/featured", () =>
                Json(new JsonArray(Published(dataDir).Where(a => (bool?)a["Featured"] == true).Select(a => (JsonNode)a).ToArray())));

            // A saved search of searches.json: its category (if any), ordered by a summary field
            // (if any, highest first), at most Take results (if any).
            app.MapGet("/api/dynsearch/{id:int}", (int id) =>
            {
                var search = Data(dataDir, "searches.json").AsArray().FirstOrDefault(s => (int)s["SearchId"] == id);
                if (search == null) return Results.NotFound();
                var found = Published(dataDir).Where(a => InCategory(a, (string)search["CategoryGuid"]));
                var orderBy = (string)search["OrderBy"];
                if (orderBy != null) found = found.OrderByDescending(a => double.TryParse(a[orderBy]?.ToJsonString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var n) ? n : 0);
                if (search["Take"] != null) found = found.Take((int)search["Take"]);
                return Json(new JsonObject { ["Results"] = new JsonArray(found.Select(a => (JsonNode)a).ToArray()) });
            });

            // EMAIL logins need the account's password; GOOGLE and FACEBOOK logins name the provider's
            // user id, which the account lists under GoogleId / FacebookId. The answer is the account's
            // ZenritixId as a JSON string, or JSON null.
            app.MapPost("/api/authenticate", async (HttpRequest request) =>
            {
                JsonObject body;
                using (var reader = new StreamReader(request.Body))
                    body = JsonNode.Parse(await reader.ReadToEndAsync()).AsObject();
                var user = (string)body["UserId"];
                var method = (string)body["LoginMethod"];
                var account = Data(dataDir, "accounts.json").AsArray().FirstOrDefault(a => method == "EMAIL"
                    ? string.Equals((string)a["Email"], user, StringComparison.OrdinalIgnoreCase) && (string)a["Password"] == (string)body["Password"]
                    : method == "GOOGLE" ? user != null && (string)a["GoogleId"] == user
                    : method == "FACEBOOK" && user != null && (string)a["FacebookId"] == user);
                return Results.Text(account == null ? "null" : ((JsonNode)(string)account["ZenritixId"]).ToJsonString(), "application/json");
            });

            // The messages of the listed apps sent after "since".
            app.MapGet("/api/messages", (string zenritix, DateTime since) =>
            {
                var guids = (zenritix ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
                var result = new JsonArray();
                foreach (var entry in Data(dataDir, "messages.json").AsObject().Where(e => guids.Contains(e.Key, StringComparer.OrdinalIgnoreCase)))
                    foreach (var message in entry.Value.AsArray())
                    {
                        var sent = started.AddMinutes(-(double)message["MinutesBeforeStart"]);
                        if (sent > since.ToUniversalTime())
                            result.Add(new JsonObject { ["ZenritixGuid"] = entry.Key, ["MessageContent"] = (string)message["MessageContent"], ["MessageReceived"] = sent });
                    }
                return Json(result);
            });

            // The Twitter v1.1 timeline of a screen name in tweets.json, newest first; the avatar is
            // an image of the blob store.
            app.MapGet("/twitter/1.1/statuses/user_timeline.json", (HttpRequest request, string screen_name, int? count) =>
            {
                var account = Data(dataDir, "tweets.json").AsObject().FirstOrDefault(e => string.Equals(e.Key, screen_name, StringComparison.OrdinalIgnoreCase));
                if (account.Value == null) return Results.NotFound();
                var user = new JsonObject
                {
                    ["screen_name"] = account.Key,
                    ["name"] = (string)account.Value["name"],
                    ["profile_image_url"] = request.Scheme + "://" + request.Host + "/blobs/" + (string)account.Value["avatar"] + ".png",
                };
                var tweets = account.Value["tweets"].AsArray().OrderByDescending(t => (long)t["id"]).Take(count ?? 20)
                    .Select(t => (JsonNode)new JsonObject { ["id"] = (long)t["id"], ["text"] = (string)t["text"], ["created_at"] = (string)t["created_at"], ["user"] = user.DeepClone() });
                return Json(new JsonArray(tweets.ToArray()));
            });

            // The Graph v1.0 feed of a page id in facebook.json, newest first; "id" is "<page>_<post>", a post
            // is from the page unless it names a visitor in "from", and its picture is an image of the blob store.
            app.MapGet("/facebook/v1.0/{id}/feed", (HttpRequest request, string id, int? limit) =>
            {
                var page = Data(dataDir, "facebook.json")[id];
                if (page == null) return Results.NotFound();
                var from = new JsonObject { ["id"] = id, ["name"] = (string)page["name"] };
                var posts = page["posts"].AsArray().OrderByDescending(p => (long)p["id"]).Take(limit ?? 25)
                    .Select(p => (JsonNode)new JsonObject
                    {
                        ["id"] = id + "_" + (long)p["id"],
                        ["created_time"] = (string)p["created_time"],
                        ["from"] = (p["from"] ?? from).DeepClone(),
                        ["message"] = (string)p["message"],
                        ["picture"] = p["picture"] == null ? null : request.Scheme + "://" + request.Host + "/blobs/" + (string)p["picture"] + ".png",
                    });
                return Json(new JsonObject { ["data"] = new JsonArray(posts.ToArray()) });
            });
        }

        static IEnumerable<JsonObject> Apps(string dataDir)
        {
            return Directory.GetDirectories(Path.Combine(dataDir, "apps"))
                .Select(d => DownloadEndpoints.Summary(dataDir, Path.GetFileName(d))).Where(a => a != null);
        }

        static IEnumerable<JsonObject> Published(string dataDir)
        {
            return Apps(dataDir).Where(a => a["ZenritixState"]?.ToString() is "3" or "Published");
        }

        // An empty or all-zero category guid stands for every category.
        static bool InCategory(JsonObject app, string category)
        {
            return string.IsNullOrEmpty(category) || category == Guid.Empty.ToString()
                || string.Equals((string)app["CategoryGuid"], category, StringComparison.OrdinalIgnoreCase);
        }

        static IEnumerable<string> Tags(JsonObject app)
        {
            return app["Tags"] is JsonArray tags ? tags.Select(t => (string)t) : Enumerable.Empty<string>();
        }

        static JsonNode Data(string dataDir, string name)
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, name)));
        }

        static IResult Json(JsonNode node)
        {
            return Results.Text(node.ToJsonString(), "application/json");
        }
    }
}
