using System;
using System.Collections.Generic;
using System.Linq;
using CDNBase;
using Module202101594;
using Novi.Model;

namespace Enterprise.Tests.Erp
{
    /// <summary>
    /// A fresh stand-in ERP company per test (operator ADMIN/haslo, items MLEKO, CHLEB, MASLO,
    /// contractor O'NEIL, two payment forms) and login through 003's Logowanie.
    /// </summary>
    public abstract class ErpTestBase
    {
        protected readonly string Firma = "F" + Guid.NewGuid().ToString("N");
        protected readonly Baza Baza;

        protected ErpTestBase()
        {
            Baza = new Baza(Firma);
            Baza.Operatorzy["ADMIN"] = "haslo";
            Baza.Kontrahenci.Add(new CDNHeal.Kontrahent { Kod = "O'NEIL" });
            Baza.FormyPlatnosci.Add(new OP_KASBOLib.FormaPlatnosci { Nazwa = "gotówka" });
            Baza.FormyPlatnosci.Add(new OP_KASBOLib.FormaPlatnosci { Nazwa = "przelew" });
            foreach (string kod in new[] { "MLEKO", "CHLEB", "MASLO" })
                Baza.Towary.Add(new CDNTwrb1.Towar { Kod = kod, Nazwa = "nazwa " + kod, EAN = "590" + kod });
        }

        /// <summary>Zaloguj changes the working directory: give it the current one and restore it.</summary>
        protected Dictionary<bool, string> Zaloguj(Logowanie l, string haslo, string firma = null, string comPath = null)
        {
            string dir = Environment.CurrentDirectory;
            try { return l.Zaloguj("ADMIN", haslo, firma ?? Firma, comPath ?? dir); }
            finally { Environment.CurrentDirectory = dir; }
        }

        protected ILogin Login()
        {
            var l = new Logowanie();
            Zaloguj(l, "haslo");
            return l.Login;
        }

        protected static Product P(string kod, decimal ilosc) =>
            new Product { Symbol = kod, Name = "nazwa " + kod, Barcode = "590" + kod, Quantity = ilosc, Price = 3.5M };

        protected static NoviDocument Doc(DocumentTypes typ, params Product[] linie) =>
            new NoviDocument { DocType = typ, ContractorId = "O'NEIL", Number = "NOVI/" + typ, WarehouseId = 3, Uwagi = "uwagi", NoviProducts = linie.ToList() };

        protected static string Linie(CDNHlmn.DokumentHaMag d) => string.Join(" ", d.Linie.Select(l => l.TowarKod + ":" + l.Ilosc));
    }
}
