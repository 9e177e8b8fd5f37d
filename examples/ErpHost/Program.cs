using System;
using System.Collections.Generic;
using System.Linq;
using CDNBase;
using Novi.Model;

// The server's part: sets up stand-in ERP data, logs in through 003's Logowanie, calls each job of
// both modules (002 ModuleD, 003 Module202101594) and prints each result, then logs out.
var baza = new Baza("DEMO");
baza.Operatorzy["ADMIN"] = "demo";
baza.Kontrahenci.Add(new CDNHeal.Kontrahent { Kod = "K001", Nazwa = "Odbiorca" });
baza.FormyPlatnosci.Add(new OP_KASBOLib.FormaPlatnosci { Nazwa = "gotówka" });
baza.Towary.Add(new CDNTwrb1.Towar { Kod = "MLEKO", Nazwa = "Mleko", EAN = "5900000000011", JM = "szt" });
baza.Towary.Add(new CDNTwrb1.Towar { Kod = "CHLEB", Nazwa = "Chleb", EAN = "5900000000028", JM = "szt" });

var logowanie = new Module202101594.Logowanie();
Print("Zaloguj", logowanie.Zaloguj("ADMIN", "demo", "DEMO", AppContext.BaseDirectory));

List<Product> Lines(decimal a, decimal b) => new List<Product> {
    new Product { Symbol = "MLEKO", Name = "Mleko", Barcode = "5900000000011", Quantity = a, Price = 3.5M },
    new Product { Symbol = "CHLEB", Name = "Chleb", Barcode = "5900000000028", Quantity = b, Price = 4M } };
NoviDocument Doc(DocumentTypes t, ContentDocumentType c = ContentDocumentType.None) =>
    new NoviDocument { DocType = t, ContentDocType = c, ContractorId = "K001", WarehouseId = 1, Number = "N/" + t, NoviProducts = Lines(5, 2) };
void Complete(dynamic module, NoviDocument d)
{
    var added = (Dictionary<bool, string>)module.DodajDokument(d);
    Print($"DodajDokument {d.DocType}", added);
    d.Number = added.Values.First();
    d.NoviProducts = Lines(3, 2);
    Print($"Kompletuj {d.DocType}", module.Kompletuj(d));
}

foreach (dynamic module in new object[] { new ModuleD.DocumentAction(logowanie.Login), new Module202101594.DocumentAction(logowanie.Login) })
{
    Console.WriteLine($"== {module.GetType().FullName}");
    string kod = module is ModuleD.DocumentAction ? "NOWY1" : "NOWY2";
    Console.WriteLine("DodajNowyTowar: " + module.DodajNowyTowar(new Product { Symbol = kod, Name = "Nowy", Barcode = "590" + kod, Jm = "szt", PriceZak = 2.5M }));
    Print("DodajAIP", module.DodajAIP(new NoviDocument { NoviProducts = Lines(7, 1) }, 1, 3));
    bool d = module is ModuleD.DocumentAction;
    Complete(module, Doc(d ? DocumentTypes.WZ : DocumentTypes.FA));
    Complete(module, Doc(d ? DocumentTypes.RWP : DocumentTypes.PARAGON, d ? ContentDocumentType.AIP : ContentDocumentType.Mieszane));
}
foreach (var h in Novi.CommonLib.POCOScenario.GetDocumentsCompletionHistory("308/1/" + DateTime.Now.Year))
    Console.WriteLine($"Historia kompletacji: {h.Number} {h.Status} {h.Mode}");

logowanie.Wyloguj();
Console.WriteLine("Wyloguj: " + (logowanie.Login == null ? "wylogowano" : "błąd"));

static void Print(string job, Dictionary<bool, string> r) => Console.WriteLine($"{job}: {r.Keys.First()} {r.Values.First()}");
