// Stand-in for the sales server the app's services call, which cannot be had here: the geo, feasibility,
// account, contact and quote endpoints, on 127.0.0.1 with the port from the "Port" setting (default 5080).
// Every answer is computed from the files in Data/ and from what was posted; a request without the API
// key header is refused with 401.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace SalesBackend
{
    /// <summary>
    /// The server's state: its data files as loaded, and what was created since.
    /// </summary>
    public class SalesData
    {
        public JsonArray Addresses { get; }
        public JsonObject Coverage { get; }
        public JsonArray Accounts { get; }
        public Dictionary<string, JsonObject> Tasks { get; } = new Dictionary<string, JsonObject>();
        int _nextId = 5000;

        public SalesData(string folder)
        {
            JsonNode Load(string name) => JsonNode.Parse(File.ReadAllText(Path.Combine(folder, name)));
            Addresses = Load("addresses.json").AsArray();
            Coverage = Load("coverage.json").AsObject();
            Accounts = Load("accounts.json").AsArray();
        }

        public int NextId() => _nextId++;
    }

    public static class SalesBackendServer
    {
        public const string ApiKeyHeader = "apikey";
        const string Geo = "/diagrambuilderwsold/api/v1/geo/";
        const string Account = "/accountservice/api/v1/account/";
        const string Queue = "/queue/salestoolkitservice/api/v1/";

        public static async Task Main(string[] args)
        {
            var app = Create(args, out _);
            await app.RunAsync();
        }

        /// <summary>
        /// Builds the server on 127.0.0.1 at the configured port (0 picks a free one).
        /// </summary>
        public static WebApplication Create(string[] args, out SalesData data)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls($"http://127.0.0.1:{builder.Configuration.GetValue("Port", 5080)}");
            var app = builder.Build();
            var store = data = new SalesData(Path.Combine(AppContext.BaseDirectory, "Data"));
            var oneAtATime = new SemaphoreSlim(1);

            app.Use(async (context, next) =>
            {
                if (string.IsNullOrWhiteSpace(context.Request.Headers[ApiKeyHeader]))
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return;
                }
                await oneAtATime.WaitAsync();
                try
                {
                    await next(context);
                }
                finally
                {
                    oneAtATime.Release();
                }
            });

            app.MapGet(Geo + "autocomplete", (string query) =>
            {
                var predictions = new JsonArray(store.Addresses
                    .Where(address => !string.IsNullOrWhiteSpace(query) && Text(address, "formatted_address").Contains(query.Trim(), StringComparison.OrdinalIgnoreCase))
                    .Select(address => (JsonNode)new JsonObject
                    {
                        ["DocId"] = Text(address, "docid"),
                        ["SeoId"] = Text(address, "seoid"),
                        ["Description"] = Text(address, "formatted_address"),
                        ["Types"] = address["types"].DeepClone()
                    }).ToArray());
                return new JsonObject { ["status"] = predictions.Count > 0 ? "OK" : "ZERO_RESULTS", ["predictions"] = predictions };
            });

            app.MapGet(Geo + "geocodenad/{docId}", (string docId) =>
                GeoCode(store.Addresses.Where(address => Text(address, "docid") == docId)));

            app.MapGet(Geo + "geocode/{point}", (string point) =>
            {
                var (lat, lng) = ParsePoint(point);
                return GeoCode(store.Addresses.OrderBy(address => Distance(address, lat, lng)).Take(1));
            });

            app.MapGet("/salestoolkitservice/fibre/smart-configurator-mobile-munus/packages", (double? latitude, double? longitude) =>
            {
                var areas = store.Coverage["areas"].AsArray().Where(area => latitude == null || longitude == null || Contains(area, latitude.Value, longitude.Value)).ToList();
                var packages = areas.SelectMany(area => area["packages"].AsArray().Select(package =>
                {
                    var copy = package.DeepClone();
                    copy["FibreStatus"] = Text(area, "fibre-status");
                    return copy;
                })).ToArray();
                var covered = areas.Count > 0;
                return new JsonObject
                {
                    ["fibre-status"] = covered ? Text(areas[0], "fibre-status") : "No Coverage",
                    ["packages"] = new JsonArray(packages),
                    ["addons"] = covered ? store.Coverage["addons"].DeepClone() : new JsonArray(),
                    ["interimPackages"] = covered ? store.Coverage["interimPackages"].DeepClone() : new JsonArray()
                };
            });

            app.MapGet("/voogleservice/api/v1/voogle/", (string searchTerm) =>
                Envelope(new JsonArray(store.Accounts
                    .Where(account => string.Equals(Text(account, "Attribute05"), searchTerm?.Trim(), StringComparison.OrdinalIgnoreCase))
                    .Select(account =>
                    {
                        var found = account.DeepClone().AsObject();
                        found.Remove("detail");
                        found.Remove("contacts");
                        return (JsonNode)found;
                    }).ToArray())));

            app.MapPost(Account + "customer/", (JsonObject body) =>
            {
                JsonNode detail;
                if (body.ContainsKey("accountNumber"))
                {
                    var number = Text(body, "accountNumber");
                    detail = store.Accounts.FirstOrDefault(account => Text(account, "SystemObjectId") == number || Text(account, "AccountNumber") == number)?["detail"];
                }
                else
                {
                    detail = CreateOrUpdateAccount(store, body);
                }
                var loaded = detail == null ? new JsonArray() : new JsonArray(detail.DeepClone());
                return Envelope(new JsonArray(new JsonObject { ["AccountLoadCustomerResponse"] = loaded }));
            });

            app.MapGet(Account + "contact/", (string reportingAccountId) =>
                Envelope(FindAccount(store, reportingAccountId)?["contacts"].DeepClone() ?? new JsonArray()));

            app.MapPost(Account + "contactload/", (JsonObject body) =>
            {
                var account = FindAccount(store, Text(body, "accountId"));
                if (account == null)
                    return Results.BadRequest("Unknown account");
                var contact = CreateOrUpdateContact(store, account, body);
                var loaded = new JsonObject
                {
                    ["AccountId"] = Text(contact, "AccountId"),
                    ["ContactNumber"] = Text(contact, "ContactPartyUId"),
                    ["ContactId"] = Text(contact, "ContactId")
                };
                return Results.Json(Envelope(new JsonArray(new JsonObject { ["ContactLoadResponse"] = new JsonArray(loaded) })));
            });

            app.MapPost(Queue + "quote/", (JsonObject body) =>
            {
                var id = store.NextId();
                var taskId = $"T-{id}";
                store.Tasks[taskId] = new JsonObject { ["Quote"] = body.DeepClone(), ["QuoteNumber"] = $"Q-{id}", ["OrderNumber"] = $"SO-{id}" };
                return Envelope(new JsonObject { ["task_id"] = taskId });
            });

            app.MapGet(Queue + "task/{taskId}/", (string taskId) =>
            {
                if (!store.Tasks.TryGetValue(taskId, out var task))
                    return new JsonObject { ["Status"] = "500", ["Message"] = "Unknown task" };
                return new JsonObject
                {
                    ["Status"] = "200",
                    ["Submission"] = "Complete",
                    ["Message"] = "Quote created",
                    ["Data"] = new JsonObject
                    {
                        ["Message"] = "Quote created",
                        ["QuoteNumber"] = Text(task, "QuoteNumber"),
                        ["OrderNumber"] = Text(task, "OrderNumber"),
                        ["Success"] = true
                    }
                };
            });

            return app;
        }

        static string Text(JsonNode node, string name) => node?[name]?.GetValue<string>() ?? "";

        static JsonObject Envelope(JsonNode data) => new JsonObject { ["Status"] = "200", ["Data"] = data };

        static JsonObject GeoCode(IEnumerable<JsonNode> addresses)
        {
            var results = new JsonArray(addresses.Select(address => address.DeepClone()).ToArray());
            return new JsonObject { ["status"] = results.Count > 0 ? "OK" : "ZERO_RESULTS", ["results"] = results };
        }

        static (double Lat, double Lng) ParsePoint(string point)
        {
            var parts = point.Split(',');
            return (double.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture), double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture));
        }

        static double Distance(JsonNode address, double lat, double lng)
        {
            var location = address["geometry"]["Location"];
            var dLat = location["Lat"].GetValue<double>() - lat;
            var dLng = (location["Lng"].GetValue<double>() - lng) * Math.Cos(lat * Math.PI / 180);
            return dLat * dLat + dLng * dLng;
        }

        static bool Contains(JsonNode area, double lat, double lng)
        {
            var bounds = area["bounds"];
            return lat >= bounds["minLat"].GetValue<double>() && lat <= bounds["maxLat"].GetValue<double>()
                && lng >= bounds["minLng"].GetValue<double>() && lng <= bounds["maxLng"].GetValue<double>();
        }

        static JsonNode FindAccount(SalesData store, string accountId) =>
            store.Accounts.FirstOrDefault(account => !string.IsNullOrEmpty(accountId) && (Text(account["detail"], "AccountId") == accountId || Text(account, "SystemObjectId") == accountId));

        /// <summary>
        /// An account with the posted registration number is updated; otherwise one is created with
        /// new ids. Returns the account's detail.
        /// </summary>
        static JsonNode CreateOrUpdateAccount(SalesData store, JsonObject body)
        {
            var registration = Text(body, "registrationNumber");
            var account = store.Accounts.FirstOrDefault(item => registration != "" && Text(item, "Attribute05") == registration);
            if (account == null)
            {
                var id = store.NextId();
                account = new JsonObject
                {
                    ["Attribute05"] = registration,
                    ["AccountNumber"] = $"ACC{id}",
                    ["SystemObjectId"] = $"1-{id}",
                    ["SystemObjectSubStatus"] = "CURRENT",
                    ["Category04"] = "Active",
                    ["detail"] = new JsonObject
                    {
                        ["AccountNumber"] = $"ACC{id}", ["Address_spcId"] = $"ADR-{id}", ["AccountId"] = $"1-{id}",
                        ["BillingAccountNumber"] = $"BIL{id}", ["BillingAccountId"] = $"2-{id}", ["ContactNumber"] = $"CN{id}",
                        ["ContactId"] = $"3-{id}", ["ServiceAccountNumber"] = $"SRV{id}", ["ServiceAccountId"] = $"4-{id}"
                    },
                    ["contacts"] = new JsonArray()
                };
                store.Accounts.Add(account);
            }
            account["SystemObjectName"] = Text(body, "name");
            account["Address"] = body.DeepClone();
            return account["detail"];
        }

        /// <summary>
        /// A contact of the account with the posted contact number is updated; otherwise one is
        /// created with new ids.
        /// </summary>
        static JsonNode CreateOrUpdateContact(SalesData store, JsonNode account, JsonObject body)
        {
            var contacts = account["contacts"].AsArray();
            var number = Text(body, "contactNumber");
            var contact = contacts.FirstOrDefault(item => number != "" && Text(item, "ContactPartyUId") == number);
            if (contact == null)
            {
                var id = store.NextId();
                contact = new JsonObject { ["ContactId"] = $"3-{id}", ["ContactPartyUId"] = $"CN{id}", ["AccountId"] = Text(account["detail"], "AccountId") };
                contacts.Add(contact);
            }
            var fields = new Dictionary<string, string>
            {
                ["FirstName"] = "firstName", ["LastName"] = "lastName", ["MM"] = "title", ["JobTitle"] = "jobTitle",
                ["EmailAddress"] = "emailAddress", ["CellularPhone"] = "cellularPhone", ["Gender"] = "gender",
                ["IDType"] = "idType", ["IDInformation"] = "idNumber", ["IDState"] = "idCountry"
            };
            foreach (var field in fields)
                contact[field.Key] = Text(body, field.Value);
            return contact;
        }
    }
}
