// Stand-in for the web site's NorthwindService, the RIA Services domain service that
// NorthwindContext queries. It answers GetCustomers (with each customer's orders included) and
// GetOrders from a JSON store of customers and orders, read anew for each request. The store's
// path is the setting Store (default: northwind.json beside the program).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;

WebApplication app = WebApplication.CreateBuilder(args).Build();
string store = app.Configuration["Store"] ?? Path.Combine(AppContext.BaseDirectory, "northwind.json");
const string Service = "/PanelBar_RIAServices-Web-NorthwindService.svc";

JsonNode Read(string set) => JsonNode.Parse(File.ReadAllText(store))[set];

// The shape of a RIA QueryResult; included entities name their type first, as JSON data contracts read it.
JsonObject Answer(JsonNode roots, IEnumerable<JsonNode> included) => new JsonObject
{
    ["RootResults"] = roots.DeepClone(),
    ["IncludedResults"] = new JsonArray(included.Select(entity => (JsonNode)new JsonObject(
        entity.AsObject().Select(member => KeyValuePair.Create(member.Key, member.Value?.DeepClone()))
            .Prepend(KeyValuePair.Create("__type", (JsonNode)"Order:#PanelBar_RIAServices.Web")))).ToArray()),
    ["TotalCount"] = roots.AsArray().Count
};

app.MapGet(Service + "/GetCustomers", () =>
{
    JsonNode customers = Read("Customers");
    HashSet<string> keys = customers.AsArray().Select(c => (string)c["CustomerID"]).ToHashSet();
    return Answer(customers, Read("Orders").AsArray().Where(o => keys.Contains((string)o["CustomerID"])));
});
app.MapGet(Service + "/GetOrders", () => Answer(Read("Orders"), Enumerable.Empty<JsonNode>()));

app.Run();
