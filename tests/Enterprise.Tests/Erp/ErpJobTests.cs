using System;
using System.Linq;
using CDNBase;
using Module202101594;
using Novi.CommonLib;
using Novi.Model;
using Xunit;

namespace Enterprise.Tests.Erp
{
    public class ErpJobTests : ErpTestBase
    {
        [Fact]
        public void LogsIn_RefusesWrongPassword_LogsOut()
        {
            var l = new Logowanie();
            Assert.Equal("Nieprawidłowy identyfikator operatora lub hasło.", Zaloguj(l, "zle")[false]);
            Assert.Equal("", Zaloguj(l, "haslo")[true]);
            ILogin login = l.Login;
            CDNBase.Application app = l.Application;
            Assert.Equal(FirmStateEnum.Otwarta, login.Application.Configuration.State);

            l.Wyloguj();

            Assert.Null(l.Login);
            Assert.Null(l.Application);
            Assert.False(app.Zablokowana);
            Assert.Throws<InvalidOperationException>(() => login.CreateSession());
        }

        [Fact]
        public void AddsProduct_BothModules_DuplicateCodeReportsErpError()
        {
            ILogin login = Login();
            var p = new Product { Symbol = "NOWY", Name = "Nowy", Barcode = "5909", Jm = "kg", PriceZak = 2.5M };

            Assert.Equal("OK", new ModuleD.DocumentAction(login).DodajNowyTowar(p));
            Assert.Equal("OK", new Module202101594.DocumentAction(login).DodajNowyTowar(new Product { Symbol = "NOWY3", PriceZak = 1M }));
            Assert.Equal("Towar o kodzie NOWY już istnieje.", new Module202101594.DocumentAction(login).DodajNowyTowar(p));

            var t = Baza.ZnajdzTowar("NOWY");
            Assert.Equal(("Nowy", "5909", "kg", 23.00M, 2), (t.Nazwa, t.EAN, t.JM, t.Stawka, t.Flaga));
            Assert.Equal(new[] { 2.5M, 0M, 0M }, t.ListaCen.Select(c => c.WartoscNetto));
            Assert.Equal(1M, Baza.ZnajdzTowar("NOWY3").ListaCen[0].WartoscNetto);
            Assert.Equal(5, Baza.Towary.Count);
        }

        [Fact]
        public void AddsInventorySheet_Method3SkipsUnknownLine_OtherMethodStops()
        {
            ILogin login = Login();
            var doc = new NoviDocument { NoviProducts = { P("MLEKO", 4), P("BRAK", 1), P("CHLEB", 2) } };

            Assert.Equal("AIP nr.1", new ModuleD.DocumentAction(login).DodajAIP(doc, 77, 3)[true]);
            Assert.Equal("pozycja nr:2 :nazwa BRAK", new Module202101594.DocumentAction(login).DodajAIP(doc, 77, 1)[false]);
            Assert.Equal("pozycja nr:2 :nazwa BRAK", new ModuleD.DocumentAction(login).DodajAIP(doc, 77, 2)[false]);
            Assert.Equal("AIP nr.2", new Module202101594.DocumentAction(login).DodajAIP(doc, 77, 3)[true]);

            Assert.Equal(2, Baza.Arkusze.Count);
            var a = Baza.Arkusze[0];
            Assert.Equal(77, a.TrNId);
            Assert.Equal(new[] { "MLEKO:4", "CHLEB:2" }, a.Linie.Where(x => x.Towar != null).Select(x => x.TwrKod + ":" + x.Ilosc));
        }

        [Fact]
        public void AddsStockDocument_OfEachMappedType_BothModules_RefusesUnmappedType()
        {
            ILogin login = Login();
            var m2 = new ModuleD.DocumentAction(login);
            var m3 = new Module202101594.DocumentAction(login);
            var typy = new (int typ, DocumentTypes d002, DocumentTypes d003, bool nieokreslony)[]
            {
                (307, DocumentTypes.FZ, DocumentTypes.FA, false), (303, DocumentTypes.FZK, DocumentTypes.PZ, true),
                (317, DocumentTypes.INT, DocumentTypes.PZK, true), (302, DocumentTypes.WZ, DocumentTypes.WZ, false),
                (305, DocumentTypes.WZW, DocumentTypes.RWPier, false), (308, DocumentTypes.RWP, DocumentTypes.MMPier, false),
                (301, DocumentTypes.RO, DocumentTypes.FZ, false), (309, DocumentTypes.NZ, DocumentTypes.PARAGON, false),
                (306, DocumentTypes.PK, DocumentTypes.ZW, false), (304, DocumentTypes.PK5, DocumentTypes.ZAMOWIENIE, true),
                (311, DocumentTypes.WKA, DocumentTypes.AIP, true),
            };
            foreach (var t in typy)
                foreach (bool v3 in new[] { false, true })
                {
                    NoviDocument doc = Doc(v3 ? t.d003 : t.d002, P("MLEKO", 2), P("CHLEB", 1));
                    string nr = (v3 ? m3.DodajDokument(doc) : m2.DodajDokument(doc))[true];

                    var d = Baza.Dokumenty.Single(x => x.NumerPelny == nr);
                    Assert.Equal((t.typ, t.typ * 1000, t.typ == 311 ? 0 : 1, "NOVI/" + doc.DocType, 3, "uwagi"),
                        (d.TypDokumentu, d.Rodzaj, d.Bufor, d.NumerObcy, d.MagazynZrodlowyID, d.Uwagi));
                    Assert.Equal(t.nieokreslony ? "!NIEOKREŚLONY!" : "O'NEIL", ((CDNHeal.Kontrahent)d.Podmiot).Kod);
                    Assert.Same(Baza.FormyPlatnosci[0], d.FormaPlatnosci);
                    Assert.Equal("MLEKO:2 CHLEB:1", Linie(d));
                    // 003 sends the net price for 303, 317, 307 and 301 only.
                    Assert.Equal(v3 && new[] { 303, 317, 307, 301 }.Contains(t.typ) ? 3.5M : 0M, d.Linie[0].Cena0WD);
                }

            Assert.StartsWith("Nie określono rodzaju dokumentu.", new ModuleD.DocumentAction(login).DodajDokument(Doc(DocumentTypes.NONE, P("MLEKO", 1)))[false]);
            Assert.Equal("Nie określono rodzaju dokumentu.", new Module202101594.DocumentAction(login).DodajDokument(Doc(DocumentTypes.PAR, P("MLEKO", 1)))[false]);
            Assert.Equal(22, Baza.Dokumenty.Count);
        }

        [Fact]
        public void CompletesFully_WithFollowUpNumberAndHistory()
        {
            ILogin login = Login();
            var m2 = new ModuleD.DocumentAction(login);
            NoviDocument wz = Doc(DocumentTypes.WZ, P("MLEKO", 2), P("CHLEB", 1));
            wz.Number = m2.DodajDokument(wz)[true];
            var m3 = new Module202101594.DocumentAction(login);
            NoviDocument fa = Doc(DocumentTypes.FA, P("MLEKO", 2));
            fa.Number = m3.DodajDokument(fa)[true];

            string wynik2 = m2.Kompletuj(wz)[true];
            Assert.Equal($"Zrealizowano  {fa.Number} do FZ.", m3.Kompletuj(fa)[true]);

            var src = Baza.Dokumenty.Single(d => d.NumerPelny == wz.Number);
            var dst = Baza.Dokumenty.Single(d => d.TypDokumentu == 306);
            Assert.Equal($"Zrealizowano  {wz.Number} do WZ: {dst.NumerPelny}", wynik2);
            Assert.Equal((dst.Id, 3, "MLEKO:2 CHLEB:1"), (src.FaId.Value, dst.MagazynZrodlowyID, Linie(dst)));
            var h = POCOScenario.GetDocumentsCompletionHistory(wz.Number).Last();
            Assert.Equal(($"WZ:{dst.NumerPelny}", "jednostopniowa"), (h.Status, h.Mode));
            Assert.Equal("MLEKO:2", Linie(Baza.Dokumenty.Single(d => d.TypDokumentu == 301)));
        }

        [Fact]
        public void CompletesPartially_002_LowersLinesByEan_WithFollowUpNumberAndHistory()
        {
            var m2 = new ModuleD.DocumentAction(Login());
            NoviDocument rwp = Doc(DocumentTypes.RWP, P("MLEKO", 5), P("CHLEB", 2), P("MASLO", 1));
            rwp.Number = m2.DodajDokument(rwp)[true];
            rwp.ContentDocType = ContentDocumentType.AIP;
            rwp.NoviProducts = new[] { P("MLEKO", 3), P("CHLEB", 4) }.ToList();

            string wynik = m2.Kompletuj(rwp)[true];

            var src = Baza.Dokumenty.Single(d => d.NumerPelny == rwp.Number);
            var dst = Baza.Dokumenty.Single(d => d.TypDokumentu == 306);
            Assert.Equal($"Zrealizowano częściowo {rwp.Number} do WZ: {dst.NumerPelny}", wynik);
            Assert.Equal((src.Id, "MLEKO:3 CHLEB:2 MASLO:1"), (dst.FaId.Value, Linie(dst)));
            var h = POCOScenario.GetDocumentsCompletionHistory(rwp.Number).Last();
            Assert.Equal(($"WZ:{dst.NumerPelny}", "wielostopniowa"), (h.Status, h.Mode));
        }

        [Fact]
        public void CompletesPartially_003_SourcePointsForward()
        {
            var m3 = new Module202101594.DocumentAction(Login());
            NoviDocument par = Doc(DocumentTypes.PARAGON, P("MLEKO", 5), P("CHLEB", 2));
            par.Number = m3.DodajDokument(par)[true];
            par.ContentDocType = ContentDocumentType.Mieszane;
            par.NoviProducts = new[] { P("CHLEB", 1) }.ToList();

            Assert.Equal($"Zrealizowano częściowo {par.Number} do PZ.", m3.Kompletuj(par)[true]);

            var dst = Baza.Dokumenty.Single(d => d.TypDokumentu == 307);
            Assert.Equal((dst.Id, "MLEKO:5 CHLEB:1"), (Baza.Dokumenty.Single(d => d.NumerPelny == par.Number).FaId.Value, Linie(dst)));
        }
    }
}
