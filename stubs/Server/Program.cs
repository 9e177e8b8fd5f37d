// Stand-in for the server the app talks to over HTTP (the maker's server is not in the code base).
// It serves and stores the app's data as JSON files in a data folder, one file per collection, in
// the shapes of the models in 006_PelbeRenRepository/src/Models; every reply is computed from there.
// Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:PORT --data FOLDER
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;

var builder = WebApplication.CreateBuilder(args);
var store = new Store(builder.Configuration["data"] ?? "data");
var app = builder.Build();
app.MapGet("/{**path}", (string path) => store.Get(path ?? ""));
app.MapPost("/{**path}", async (string path, HttpRequest request) =>
{
    using var reader = new StreamReader(request.Body);
    return store.Post(path ?? "", JsonNode.Parse(await reader.ReadToEndAsync()));
});
app.Run();

/// <summary>
/// The data folder: documents.json, products.json, contractors.json, warehouses.json,
/// documenttypes.json, worksettings.json, users.json, devices.json, commonparams.json,
/// restrictions.json, batches.json, completionhistory.json, printer.json, labels/, images/.
/// Names in the files are matched ignoring letter case, as the app's Newtonsoft.Json does.
/// </summary>
class Store
{
    static readonly JsonSerializerOptions Options = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    readonly string dir;
    readonly object gate = new object();

    public Store(string dir)
    {
        this.dir = Path.GetFullPath(dir);
        Directory.CreateDirectory(this.dir);
    }

    JsonNode Load(string name, string empty = "[]")
    {
        var file = Path.Combine(dir, name + ".json");
        return JsonNode.Parse(File.Exists(file) ? File.ReadAllText(file) : empty);
    }

    JsonArray Arr(string name) => (JsonArray)Load(name);

    void Save(string name, JsonNode node) => File.WriteAllText(Path.Combine(dir, name + ".json"), node.ToJsonString(Options));

    static JsonNode F(JsonNode o, string name) => (o as JsonObject)?.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value;

    static string S(JsonNode o, string name) => F(o, name)?.ToString() ?? "";

    static decimal D(JsonNode o, string name) => decimal.TryParse(S(o, name), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0m;

    static bool B(JsonNode o, string name) => S(o, name).ToLowerInvariant() == "true";

    static bool Has(string text, string part) => text.Contains(part, StringComparison.OrdinalIgnoreCase);

    static string Digits(string s) => new string(s.Where(char.IsDigit).ToArray());

    static JsonArray Lines(JsonNode document) => F(document, "NoviProducts") as JsonArray ?? new JsonArray();

    static IResult Json(JsonNode node) => Results.Text(node.ToJsonString(new JsonSerializerOptions { Encoder = Options.Encoder }), "application/json; charset=utf-8");

    static IResult Error(string message) => Results.Text(message, statusCode: 400);

    /// <summary>The list replies: { isError, Error, {field}: [...] }.</summary>
    static JsonObject Reply(string field, IEnumerable<JsonNode> items) =>
        new JsonObject { ["isError"] = false, ["Error"] = "", [field] = new JsonArray(items.Select(i => i.DeepClone()).ToArray()) };

    public IResult Get(string path)
    {
        lock (gate)
        {
            var p = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            string At(int i) => i < p.Length ? p[i] : "";
            string Rest(int i) => string.Join("/", p.Skip(i));
            switch (At(1).ToLowerInvariant())
            {
                case "products":
                    return Json(Reply("NoviProducts", Products(At(0), At(2).ToUpperInvariant(), p.Skip(3).ToArray())));
                case "contractors":
                    return Json(Reply("NoviContractorItems", Contractors(At(2).ToUpperInvariant(), At(3).ToUpperInvariant() == "NULL" ? "" : At(3), At(4))));
                case "documents":
                    return Documents(At(2).ToUpperInvariant(), At(3), Rest(4));
                case "warehouses":
                    return Json(Reply("NoviWarehouseItems", Arr("warehouses")));
                case "documenttypes":
                    return Json(new JsonArray(Arr("documenttypes").Select(t => (JsonNode)S(t, "Name")).ToArray()));
                case "image":
                    var images = Path.Combine(dir, "images");
                    var image = Directory.Exists(images) ? Directory.GetFiles(images, At(2) + ".*").FirstOrDefault() : null;
                    return image == null ? Results.NotFound() : Json(Convert.ToBase64String(File.ReadAllBytes(image)));
                case "productbatchattr":
                    // The batch attributes of a product, one row each.
                    return Json(Reply("BatchItems", Arr("batches").Where(b => S(b, "ProductId") == At(2)).Select(b => S(b, "Attr")).Distinct()
                        .Select(a => new JsonObject { ["Val1"] = a, ["Val2"] = "", ["Val2b"] = "", ["Val3"] = "" })));
                case "productbatch":
                    // The signature is "1;warehouse[;attribute]".
                    var sig = At(3).Split(';');
                    return Json(Reply("BatchItems", Arr("batches").Where(b => S(b, "ProductId") == At(2)
                        && (sig.Length < 2 || S(b, "WarehouseId") == sig[1]) && (sig.Length < 3 || S(b, "Attr") == sig[2]))));
                case "info":
                    return Json(Info(At(2).ToUpperInvariant(), At(3), At(4)));
                case "completionhistory":
                    return Json(new JsonObject { ["CompletionHistoryItems"] = new JsonArray(Arr("completionhistory")
                        .Where(h => S(h, "Document") == Rest(3) || S(h, "Number") == Rest(3)).Select(h => h.DeepClone()).ToArray()) });
                case "worksettings":
                    return Json(Load("worksettings", "{}"));
                case "commonparams":
                    return Json(Reply("BasicPermissionItems", Arr("commonparams")));
                case "device":
                    return Json(Reply("DeviceItems", Arr("devices")));
                case "user":
                    return Json(Reply("UserItems", Arr("users").Where(u => At(2).ToLowerInvariant() != "active" || B(u, "IsActive"))));
                case "restrictions":
                    // The keys active for one user or device are stored under "What==Id", as the app posts them.
                    var restrictions = Load("restrictions", "{}");
                    var active = F(F(restrictions, "Active"), $"{At(2)}=={At(3)}") as JsonArray ?? new JsonArray();
                    return Json(Reply("RestrictionItems", (F(restrictions, "Items") as JsonArray ?? new JsonArray()).Select(i => new JsonObject
                        { ["Key"] = S(i, "Key"), ["Info"] = S(i, "Info"), ["IsActive"] = active.Any(a => a.ToString() == S(i, "Key")) })));
                case "labels":
                    var labels = Path.Combine(dir, "labels");
                    if (At(2) == "")
                        return Json(new JsonArray((Directory.Exists(labels) ? Directory.GetFiles(labels) : new string[0]).OrderBy(f => f)
                            .Select(f => (JsonNode)Path.GetFileName(f)).ToArray()));
                    var label = Path.Combine(labels, Path.GetFileName(Rest(2)));
                    return File.Exists(label) ? Json(new JsonArray((JsonNode)File.ReadAllText(label))) : Results.NotFound();
                case "defaultprinter":
                    return Json(S(Load("printer", "{}"), "DefaultPrinter"));
            }
            return Results.NotFound();
        }
    }

    /// <summary>
    /// route is "", "WAREHOUSE", "EAN", "FROMEAN", "FROMNAME", "SYMBOL", "LOCATION" or
    /// "WAREHOUSE[+CONTRACTOR]+{EAN|FROMEAN|FROMNAME|SYMBOL}"; args are the warehouse, the contractor
    /// and the value, as the route names them. A prefix other than "novi" is the document type with an
    /// optional price level ("ZW.2"), which sets Price and WhatPrices.
    /// </summary>
    IEnumerable<JsonNode> Products(string prefix, string route, string[] args)
    {
        var parts = route.Split('+');
        int n = 0;
        string wh = parts.Contains("WAREHOUSE") && args.Length > n ? args[n++] : null;
        string contractor = parts.Contains("CONTRACTOR") && args.Length > n ? args[n++] : null;
        string value = string.Join("/", args.Skip(n)), kind = parts.Last();
        bool search = kind == "FROMNAME" || kind == "SYMBOL";
        var type = prefix.Split('.');
        string level = type.Length > 1 ? type[1]
            : contractor == null ? "" : S(Arr("contractors").FirstOrDefault(c => S(c, "ContractorIdInWarehouse") == contractor), "PriceLevel");
        bool purchase = Arr("documenttypes").Any(t => S(t, "Name") == type[0] && B(t, "Purchase"));
        var result = new List<JsonNode>();
        foreach (var stored in Arr("products"))
        {
            var product = stored.DeepClone();
            string text = S(product, kind == "FROMNAME" ? "Name" : kind == "SYMBOL" ? "Symbol" : kind == "LOCATION" ? "Location" : "Barcode");
            int idx = text.IndexOf(value, StringComparison.OrdinalIgnoreCase);
            if (kind == "EAN" ? text != value : kind == "FROMEAN" ? !text.StartsWith(value) : (search || kind == "LOCATION") && idx < 0)
                continue;
            if (search)
                product["Idx"] = idx + 1;
            // "Stocks" {warehouse: quantity} limits a product to the warehouses it is stocked in; with no warehouse
            // named, its stock is the sum over them all.
            if (F(product, "Stocks") is JsonObject stocks)
            {
                if (wh != null && F(stocks, wh) == null)
                    continue;
                product["WarehouseState"] = wh == null ? stocks.Sum(s => D(stocks, s.Key)) : D(stocks, wh);
            }
            if (!prefix.Equals("novi", StringComparison.OrdinalIgnoreCase))
            {
                var levels = F(product, "PriceLevels") as JsonArray;
                if (int.TryParse(level, out var l) && levels != null && l >= 1 && l <= levels.Count)
                {
                    product["Price"] = levels[l - 1].DeepClone();
                    product["WhatPrices"] = $"cenach poziomu {l}";
                }
                else
                {
                    product["Price"] = D(product, purchase ? "PriceZak" : "PriceSp");
                    product["WhatPrices"] = purchase ? "cenach zakupu" : "cenach sprzedaży";
                }
            }
            result.Add(product);
        }
        return search ? result.OrderBy(r => D(r, "Idx")) : result;
    }

    /// <summary>
    /// key NAME or SYMBOL: the value anywhere (Idx = 1-based place of the match); NIP: from the start.
    /// who "1".."4": only contractors of that group (IsFiltrIdx1..4).
    /// </summary>
    IEnumerable<JsonNode> Contractors(string key, string value, string who)
    {
        var result = new List<JsonNode>();
        foreach (var stored in Arr("contractors"))
        {
            var contractor = stored.DeepClone();
            string text = S(contractor, key == "SYMBOL" ? "Symbol" : key == "NIP" ? "NIP" : "Name");
            int idx = text.IndexOf(value, StringComparison.OrdinalIgnoreCase);
            if (value != "" && (key == "NIP" ? !text.StartsWith(value) : idx < 0) || who != "" && !B(contractor, "IsFiltrIdx" + who))
                continue;
            contractor["Idx"] = value != "" && (key == "NAME" || key == "SYMBOL") ? idx + 1 : 0;
            result.Add(contractor);
        }
        return result.OrderBy(c => D(c, "Idx")).ThenBy(c => S(c, "Name"));
    }

    /// <summary>
    /// novi/documents: all; novi/documents/{NUMBER|DATE|CONTRACTOR|ORIGINALNUMBER}/{wh}/{value}: a list;
    /// novi/documents/{SUPERNUMBER|SHOW|SHOWIC}/{wh}/{number}: one document. Warehouse 0 means any.
    /// </summary>
    IResult Documents(string key, string wh, string value)
    {
        var docs = Arr("documents").Where(d => wh == "" || wh == "0" || S(d, "WarehouseId") == wh).ToList();
        if (key == "SUPERNUMBER" || key == "SHOW" || key == "SHOWIC")
        {
            // By the number the document has on the server or had on the terminal.
            var doc = docs.LastOrDefault(d => S(d, "Number") == value || S(d, "TerminalNumber") == value);
            return Json(doc?.DeepClone() ?? new JsonObject { ["isError"] = true, ["Error"] = $"Nie znaleziono dokumentu {value}" });
        }
        Func<JsonNode, bool> match = key switch
        {
            "NUMBER" => d => Has(S(d, "Number"), value),
            "DATE" => d => Digits(S(d, "Date")).StartsWith(Digits(value)),
            "CONTRACTOR" => d => Has(S(d, "ContractorName"), value) || S(d, "ContractorId") == value,
            "ORIGINALNUMBER" => d => Has(S(d, "ShopNumber"), value) || Has(S(d, "TerminalNumber"), value),
            _ => d => true
        };
        return Json(Reply("NoviDocumentItems", docs.Where(match)));
    }

    /// <summary>
    /// Info/HIST/{barcode}/{contractor}: the deliveries (documents of purchase types) of a product,
    /// newest first, "date|number|price|contractor|quantity"; Info/{type}/{barcode}: the newest document
    /// of that type (e.g. ZD) holding the product, as DATA and ILOSC.
    /// </summary>
    JsonObject Info(string kind, string barcode, string contractor)
    {
        var info = new JsonObject();
        var purchase = Arr("documenttypes").Where(t => B(t, "Purchase")).Select(t => S(t, "Name")).ToList();
        var lines = (from d in Arr("documents") from l in Lines(d) where S(l, "Barcode") == barcode
                     orderby Digits(S(d, "Date")) descending select (d, l)).ToList();
        if (kind != "HIST")
        {
            var last = lines.FirstOrDefault(x => S(x.d, "DocType") == kind);
            if (last.d != null)
            {
                info["DATA"] = S(last.d, "Date");
                info["ILOSC"] = S(last.l, "Quantity");
            }
            return info;
        }
        foreach (var (d, l) in lines.Where(x => purchase.Contains(S(x.d, "DocType")) && (contractor == "" || S(x.d, "ContractorId") == contractor)))
            info[(info.Count + 1).ToString()] = string.Join("|", S(d, "Date"), S(d, "Number"), S(l, "Price"), S(d, "ContractorName"), S(l, "Quantity"));
        return info;
    }

    public IResult Post(string path, JsonNode body)
    {
        lock (gate)
        {
            var p = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            switch ((p.Length > 1 ? p[1] : "").ToLowerInvariant())
            {
                case "documents":
                    return PostDocument(body);
                case "products":
                    return PostProducts(body);
                case "commonparams":
                    return SetFlags("commonparams", "Key", "IsActive", body);
                case "device":
                    return body is JsonArray ? SetFlags("devices", "SN", "UserLoginRequired", body) : AddDevice(body);
                case "user":
                    return body is JsonArray ? SetFlags("users", "Symbol", "IsActive", body) : AddUser(body);
                case "restrictions":
                    // The active keys, then "What==Id" naming the user or device.
                    var keys = body.AsArray().Select(k => k.ToString()).ToList();
                    if (keys.Count == 0 || !keys.Last().Contains("=="))
                        return Error("Brak wskazania użytkownika lub urządzenia");
                    var restrictions = Load("restrictions", "{}");
                    if (F(restrictions, "Active") is not JsonObject active)
                        restrictions["Active"] = active = new JsonObject();
                    active.Remove(active.FirstOrDefault(a => string.Equals(a.Key, keys.Last(), StringComparison.OrdinalIgnoreCase)).Key ?? "");
                    active[keys.Last()] = new JsonArray(keys.Take(keys.Count - 1).Select(k => (JsonNode)k).ToArray());
                    Save("restrictions", restrictions);
                    return Results.Text($"Zapisano ograniczenia {keys.Last()}");
                case "defaultprinter":
                    return Print(p.Length > 2 ? p[2].ToUpperInvariant() : "", body);
            }
            return Results.NotFound();
        }
    }

    /// <summary>
    /// A document the server holds for completion (same number and warehouse) is completed by the
    /// quantities sent; any other document is stored under a new server number.
    /// </summary>
    IResult PostDocument(JsonNode doc)
    {
        var docs = Arr("documents");
        string number = S(doc, "Number"), wh = S(doc, "WarehouseId");
        var source = docs.FirstOrDefault(d => S(d, "Number") == number && S(d, "WarehouseId") == wh && B(d, "IsForCompletion"));
        if (source == null)
        {
            doc["TerminalNumber"] = number;
            doc["Number"] = NewNumber(docs);
            docs.Add(doc);
            Save("documents", docs);
            return Results.Text($"Przyjęto dokument {number} jako {S(doc, "Number")}");
        }
        // Sent lines are matched by barcode; lines without one are "roboczyN", numbered as the app does.
        var lines = Lines(source);
        int k = 1;
        var keys = lines.Select(l => S(l, "Barcode") != "" ? S(l, "Barcode") : "roboczy" + k++).ToList();
        foreach (var sent in Lines(doc))
        {
            int i = Enumerable.Range(0, keys.Count).Where(j => keys[j] == S(sent, "Barcode"))
                .OrderBy(j => D(lines[j], "Quantity") > 0 ? 0 : 1).FirstOrDefault(-1);
            if (i >= 0)
                lines[i]["Quantity"] = D(lines[i], "Quantity") - D(sent, "Quantity");
        }
        var left = lines.Where(l => D(l, "Quantity") > 0).ToList();
        string result = number, message;
        if (B(source, "FromGT"))
        {
            // Completed into the ERP: the document is closed and what is left becomes a difference document.
            source["IsForCompletion"] = false;
            message = $"fromGTZrealizowano dokument {number}.";
            if (left.Count > 0)
            {
                var diff = source.DeepClone();
                diff["Number"] = result = NewNumber(docs);
                diff["IsForCompletion"] = true;
                diff["NoviProducts"] = new JsonArray(left.Select(l => l.DeepClone()).ToArray());
                docs.Add(diff);
                message += $" Powstał dokument różnicowy {result}koniecRóżnicowy";
            }
        }
        else
        {
            // The server's document keeps what is left and stays open until nothing is.
            source["IsForCompletion"] = left.Count > 0;
            message = left.Count > 0 ? $"Zrealizowano częściowo dokument {number}, pozostało pozycji: {left.Count}" : $"Zrealizowano dokument {number}";
        }
        var history = Arr("completionhistory");
        history.Add(new JsonObject { ["Document"] = number, ["Date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ["Number"] = result,
            ["Status"] = left.Count > 0 ? "częściowo zrealizowany" : "zrealizowany" });
        Save("documents", docs);
        Save("completionhistory", history);
        return Results.Text(message);
    }

    static string NewNumber(JsonArray docs) => $"SRV/{docs.Count + 1}/{DateTime.Now:yyyy}";

    /// <summary>Products (NoviProduct) are added, or merged into the stored one with the same barcode.</summary>
    IResult PostProducts(JsonNode body)
    {
        var products = Arr("products");
        var sent = Lines(body);
        foreach (var product in sent)
        {
            var stored = products.FirstOrDefault(x => S(x, "Barcode") == S(product, "Barcode"));
            if (stored == null)
            {
                var copy = product.DeepClone();
                if (D(copy, "Id") == 0)
                    copy["Id"] = products.Select(x => (int)D(x, "Id")).DefaultIfEmpty().Max() + 1;
                products.Add(copy);
            }
            else
                foreach (var field in product.AsObject().Where(f => f.Key != "Id"))
                    stored[field.Key] = field.Value?.DeepClone();
        }
        Save("products", products);
        return Results.Text($"Zapisano towarów: {sent.Count}");
    }

    /// <summary>The body lists the keys whose flag is on; every other item's flag goes off.</summary>
    IResult SetFlags(string name, string keyField, string flag, JsonNode body)
    {
        var items = Arr(name);
        var on = body.AsArray().Select(k => k.ToString()).ToList();
        foreach (var item in items)
            item[flag] = on.Contains(S(item, keyField));
        Save(name, items);
        return Results.Text($"Zapisano, włączonych: {on.Count}");
    }

    IResult AddUser(JsonNode user)
    {
        var users = Arr("users");
        var symbol = S(user, "Symbol");
        if (symbol == "" || users.Any(u => S(u, "Symbol") == symbol))
            return Error(symbol == "" ? "Brak symbolu użytkownika" : $"Użytkownik {symbol} już istnieje");
        user["Id"] = users.Select(u => (int)D(u, "Id")).DefaultIfEmpty().Max() + 1;
        users.Add(user);
        Save("users", users);
        return Results.Text($"Dodano użytkownika {symbol}");
    }

    IResult AddDevice(JsonNode device)
    {
        var devices = Arr("devices");
        var sn = S(device, "SN");
        if (sn == "" || devices.Any(d => S(d, "SN") == sn))
            return Error(sn == "" ? "Brak numeru seryjnego urządzenia" : $"Urządzenie {sn} już istnieje");
        device["Id"] = devices.Select(d => (int)D(d, "Id")).DefaultIfEmpty().Max() + 1;
        devices.Add(device);
        Save("devices", devices);
        return Results.Text($"Zarejestrowano urządzenie {sn}");
    }

    /// <summary>PRODUCT keeps the product to print; AMOUNT queues a print job of it on the default printer.</summary>
    IResult Print(string what, JsonNode body)
    {
        var printer = Load("printer", "{}");
        if (what == "PRODUCT")
            printer["Product"] = body;
        else
        {
            var product = F(printer, "Product");
            if (product == null)
                return Error("Brak towaru do wydruku");
            if (F(printer, "Jobs") is not JsonArray jobs)
                printer["Jobs"] = jobs = new JsonArray();
            jobs.Add(new JsonObject { ["Printer"] = S(printer, "DefaultPrinter"), ["Barcode"] = S(product, "Barcode"),
                ["Name"] = S(product, "Name"), ["Amount"] = body.GetValue<int>() });
        }
        Save("printer", printer);
        return Results.Text(what == "PRODUCT" ? "Przyjęto towar do wydruku" : $"Wysłano do drukarki {S(printer, "DefaultPrinter")}");
    }
}
