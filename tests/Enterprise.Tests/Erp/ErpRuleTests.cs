using System;
using System.Linq;
using Module202101594;
using Novi.Model;
using Xunit;

namespace Enterprise.Tests.Erp
{
    public class ErpRuleTests : ErpTestBase
    {
        [Fact]
        public void DodajDokument_ErrorsNameTheFailingLine_OnlyWhenALineFailed()
        {
            var login = Login();
            NoviDocument bezKontrahenta = Doc(DocumentTypes.WZ, P("MLEKO", 1));
            bezKontrahenta.ContractorId = "NIKT";
            Assert.Equal("Nie znaleziono: Knt_Kod='NIKT' ", new ModuleD.DocumentAction(login).DodajDokument(bezKontrahenta)[false]);
            Assert.Equal("Nie znaleziono: Knt_Kod='NIKT'", new Module202101594.DocumentAction(login).DodajDokument(bezKontrahenta)[false]);
            Assert.Equal("Nie znaleziono towaru o kodzie: BRAK dotyczy:poz.nr.2 BRAK",
                new ModuleD.DocumentAction(login).DodajDokument(Doc(DocumentTypes.WZ, P("MLEKO", 1), P("BRAK", 1), P("CHLEB", 1)))[false]);
            Assert.Empty(Baza.Dokumenty);
        }

        [Fact]
        public void Kompletuj_RefusesTypesThatAreNotCompleted_AndUnknownNumbers()
        {
            var login = Login();
            var m2 = new ModuleD.DocumentAction(login);
            var m3 = new Module202101594.DocumentAction(login);
            foreach (var t in new[] { DocumentTypes.WKA, DocumentTypes.NONE })
                Assert.Equal($"Dokument typu {t} nie podlega realizacji.", m2.Kompletuj(Doc(t))[false]);
            foreach (var t in new[] { DocumentTypes.PAR, DocumentTypes.AIP })
                Assert.Equal($"Dokument typu {t} nie podlega realizacji.", m3.Kompletuj(Doc(t))[false]);

            string numer = m2.DodajDokument(Doc(DocumentTypes.WZ, P("MLEKO", 1)))[true];
            NoviDocument brak = Doc(DocumentTypes.WZ);
            brak.Number = "302/9/2000";
            Assert.Equal("Brak dokumentu nr: 302/9/2000", m2.Kompletuj(brak)[false]);
            Assert.Equal("Brak dokumentu nr: 302/9/2000", m3.Kompletuj(brak)[false]);
            brak.Number = null;
            Assert.Equal("Brak dokumentu nr: ", m2.Kompletuj(brak)[false]);
            // A stored document of a type that neither module aggregates is refused, not reported done.
            NoviDocument pz = Doc(DocumentTypes.PZ);
            pz.Number = numer;
            Assert.Equal("Dokument typu PZ nie podlega realizacji.", m2.Kompletuj(pz)[false]);
            Assert.Equal("Dokument typu PZ nie podlega realizacji.", m3.Kompletuj(pz)[false]);
            Assert.Single(Baza.Dokumenty);
        }
    }
}
