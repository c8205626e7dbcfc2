// Stands in for the real web service at http://tourmaps.example/defaultapi/ and its pictures at
// http://tourmaps.example/mobile_images/, which cannot be reached here. Every answer is computed
// from data.json and images/ beside the program. The app reaches it through the http_proxy
// variable, so requests come in absolute form; they are routed by path, whatever the Host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace TourApi
{
    // Texts in the data are {"ka":..,"en":..,"ru":..} objects, answered in the query's lang (else
    // Georgian). Ratings sent are kept in memory.
    public class Program
    {
        private static readonly string _dir = AppContext.BaseDirectory;

        private static readonly JsonSerializerOptions _json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        // Each filter's query key and the tour field that holds its code or codes.
        private static readonly string[][] _filters =
        {
            new[] { "category", "Categories" }, new[] { "country", "CountryCode" }, new[] { "region", "RegionCode" },
            new[] { "duration", "DurationCode" }, new[] { "transport", "Transports" },
            new[] { "company", "CompanyCode" }, new[] { "price", "PriceCode" }
        };

        private readonly JsonNode _data = JsonNode.Parse(File.ReadAllText(Path.Combine(_dir, "data.json")));

        private string _lang;

        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// Starts the service in this process on a free 127.0.0.1 port; returns its address.
        /// </summary>
        public static string Start()
        {
            var app = Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default", "Warning" });
            app.StartAsync().GetAwaiter().GetResult();
            return app.Urls.First();
        }

        public static WebApplication Build(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            var api = new Program();
            app.MapGet("/defaultapi/tour", api.Handle(api.Tour));
            app.MapGet("/defaultapi/getfilterData", api.Handle(api.FilterData));
            app.MapGet("/defaultapi/tourRating", api.Handle(api.RateTour));
            app.MapGet("/defaultapi/ratings", api.Handle(api.Ratings));
            app.MapGet("/defaultapi/news", api.Handle(api.News));
            app.MapGet("/defaultapi/GetImage", (string name, string type) => Image(type == "_thumb" || type == "_mobile" ? type : "-", name));
            app.MapGet("/mobile_images/{name}", (string name) => Image("pictures", name));
            return app;
        }

        private static IResult Image(string folder, string name)
        {
            var path = Path.Combine(_dir, "images", folder, name ?? "");
            return Path.GetFileName(name) == name && File.Exists(path) ? Results.File(File.ReadAllBytes(path), "image/png") : Results.NotFound();
        }

        // One query at a time, as ratings change the data; null is answered with 404.
        private Func<HttpRequest, IResult> Handle(Func<HttpRequest, JsonNode> query)
        {
            return r =>
            {
                lock (_data)
                {
                    _lang = r.Query["lang"];
                    var result = query(r);
                    return result == null ? Results.NotFound() : Results.Content(result.ToJsonString(_json), "application/json");
                }
            };
        }

        // With id, that tour's details; else a page of the favourites in ids[], or of the tours
        // that match the filters, past the tour with Id last.
        private JsonNode Tour(HttpRequest r)
        {
            var id = Int(r, "id");
            if (id.HasValue)
            {
                return Details(id.Value);
            }
            var last = Int(r, "last") ?? 0;
            var favourites = r.Query["onlyFavs"] == "true";
            var tours = All("Tours").Where(t => (int)t["Id"] > last
                && (favourites ? r.Query["ids[]"].Contains(t["Id"].ToString()) : Matches(t, r)));
            return new JsonArray(tours.Take(Int(r, "take") ?? int.MaxValue).Select(t => new JsonObject
            {
                ["Id"] = (int)t["Id"],
                ["Desctiption"] = Loc(t["Description"]),
                ["Category"] = string.Join(", ", Items("Categories", t["Categories"]).Select(c => Loc(c["Name"]))),
                ["Position"] = $"{Name("Regions", t["RegionCode"])}, {Name("Countries", t["CountryCode"])}",
                ["ImageUrl"] = Loc(t["ImageUrl"]),
                ["Name"] = Loc(t["Name"]),
                ["Rating"] = Rating((int)t["Id"])
            }).ToArray());
        }

        private JsonNode Details(int id)
        {
            var details = (JsonObject)Loc(Tour(id));
            if (details == null)
            {
                return null;
            }
            var company = Items("Companies", details["CompanyCode"]).First();
            foreach (var key in new[] { "Name", "Address", "Phone", "Website" })
            {
                details["Company" + key] = Loc(company[key]);
            }
            details["CompanyCode"] = company["Code"].ToString();
            details["ComplexityName"] = Name("Complexities", details["ComplexityCode"]);
            details["CountryName"] = Name("Countries", details["CountryCode"]);
            details["RegionName"] = Name("Regions", details["RegionCode"]);
            details["Type"] = Name("Types", details["Type"]);
            details["Categories"] = Choices("Categories", details["Categories"]);
            details["Transports"] = Choices("Transports", details["Transports"]);
            details["Rating"] = Rating(id);
            details["Ratings"] = new JsonArray(TourRatings(id).Select(Loc).ToArray());
            details["Map"] ??= new JsonObject { ["Lines"] = new JsonArray(), ["Markers"] = new JsonArray() };
            foreach (var item in details["Map"]["Lines"].AsArray().Concat(details["Map"]["Markers"].AsArray()))
            {
                // An info box takes the title of its line or marker.
                item["ObjectInfo"]["Title"] = Loc(item["Title"]);
                if (item["MarkerType"] != null)
                {
                    item["ObjectInfoTitle"] = Loc(item["Title"]);
                    item["ObjectInfoDescription"] = Loc(item["ObjectInfo"]["Description"]);
                }
            }
            details.Remove("DurationCode");
            details.Remove("PriceCode");
            details.Remove("ImageUrl");
            return details;
        }

        private JsonNode FilterData(HttpRequest r)
        {
            var lists = new[] { "Categories", "Companies", "Countries", "Durations", "Prices", "Regions", "Transports" };
            return new JsonObject(lists.Select(list => KeyValuePair.Create(list, (JsonNode)Choices(list, null))));
        }

        private JsonNode RateTour(HttpRequest r)
        {
            var id = Int(r, "id");
            var ratings = _data["Ratings"].AsArray();
            var ratingId = ratings.Max(x => (int)x["RatingId"]) + 1;
            if (Tour(id) == null)
            {
                return null;
            }
            ratings.Add(new JsonObject
            {
                ["Comment"] = r.Query["comment"].ToString(),
                ["Name"] = r.Query["name"].ToString(),
                ["Rating"] = Int(r, "rate") ?? 0,
                ["RatingId"] = ratingId,
                ["TourId"] = id.Value
            });
            return ratingId;
        }

        private JsonNode Ratings(HttpRequest r)
        {
            var id = Int(r, "tourId");
            return Tour(id) == null ? null : new JsonArray(TourRatings(id).Take(Int(r, "take") ?? int.MaxValue).Select(Loc).ToArray());
        }

        // With id, that item; else a page of news, newest first, past the item with Id last.
        private JsonNode News(HttpRequest r)
        {
            var news = All("News").OrderByDescending(n => (string)n["Date"]);
            var id = Int(r, "id");
            var last = Int(r, "last");
            if (id.HasValue)
            {
                return Loc(news.FirstOrDefault(n => (int)n["Id"] == id));
            }
            var page = last.HasValue ? news.SkipWhile(n => (int)n["Id"] != last).Skip(1) : news;
            return new JsonArray(page.Take(Int(r, "take") ?? int.MaxValue).Select(Loc).ToArray());
        }

        private bool Matches(JsonNode tour, HttpRequest r)
        {
            var text = $"{Loc(tour["Name"])}\n{Loc(tour["Description"])}";
            return text.Contains(r.Query["q"].ToString(), StringComparison.OrdinalIgnoreCase)
                && _filters.All(f => string.IsNullOrEmpty(r.Query[f[0]]) || Codes(tour[f[1]]).Contains(r.Query[f[0]].ToString()));
        }

        private IEnumerable<JsonNode> TourRatings(int? id)
        {
            return All("Ratings").Where(x => (int)x["TourId"] == id).OrderByDescending(x => (int)x["RatingId"]);
        }

        private double Rating(int id)
        {
            return TourRatings(id).Select(x => (int)x["Rating"]).DefaultIfEmpty().Average();
        }

        private JsonNode Tour(int? id)
        {
            return All("Tours").FirstOrDefault(t => (int)t["Id"] == id);
        }

        // A filter list's items, or those with the codes given, as Code, Name and Country.
        private JsonArray Choices(string list, JsonNode codes)
        {
            var items = codes == null ? All(list) : Items(list, codes);
            return new JsonArray(items.Select(x => new JsonObject(new[] { "Code", "Name", "Country" }
                .Where(k => x[k] != null).Select(k => KeyValuePair.Create(k, Loc(x[k]))))).ToArray());
        }

        private JsonNode Name(string list, JsonNode code)
        {
            return Loc(Items(list, code).First()["Name"]);
        }

        private IEnumerable<JsonNode> Items(string list, JsonNode codes)
        {
            return All(list).Where(x => Codes(codes).Contains(x["Code"].ToString()));
        }

        private IEnumerable<JsonNode> All(string list)
        {
            return _data[list].AsArray();
        }

        private static IEnumerable<string> Codes(JsonNode node)
        {
            return node is JsonArray a ? a.Select(x => x.ToString()) : new[] { node.ToString() };
        }

        private static int? Int(HttpRequest r, string key)
        {
            return int.TryParse(r.Query[key], out var value) ? value : null;
        }

        // A copy of the node, each multilingual object replaced by its text in the query's lang.
        private JsonNode Loc(JsonNode node)
        {
            if (node is JsonObject o)
            {
                return o.ContainsKey("ka") ? (o[_lang ?? "ka"] ?? o["ka"]).DeepClone() : new JsonObject(o.Select(p => KeyValuePair.Create(p.Key, Loc(p.Value))));
            }
            return node is JsonArray a ? new JsonArray(a.Select(Loc).ToArray()) : node?.DeepClone();
        }
    }
}
