// Stands in for the ERP's COM library CDNHlmn (stock documents and their lines, inventory
// sub-sheets, the document service that aggregates documents), on the in-memory Baza.
using System;
using System.Collections.Generic;
using System.Linq;
using CDNBase;
using CDNHeal;
using CDNTwrb1;
using OP_KASBOLib;

namespace CDNHlmn
{
    public interface IDokumentHaMag
    {
        int Rodzaj { get; set; }
        int TypDokumentu { get; set; }
        int Bufor { get; set; }
        int MagazynZrodlowyID { get; set; }
        string NumerObcy { get; set; }
        string Uwagi { get; set; }
        DateTime DataDok { get; set; }
        FormaPlatnosci FormaPlatnosci { get; set; }
        IKontrahent Podmiot { get; set; }
        CDNBase.ICollection Elementy { get; }
        string NumerPelny { get; }
    }

    public interface IElementHaMag
    {
        string TowarKod { get; set; }
        double IloscJM { get; set; }
        decimal Cena0WD { get; set; }
        double Ilosc { get; set; }
        string TowarNazwa { get; }
        string TowarEAN { get; }
    }

    public interface IPodArkuszInwNag
    {
        int TrNId { get; set; }
        CDNBase.ICollection PodArkElementy { get; }
        int NumerNr { get; }
    }

    public interface IPodArkuszInwElem
    {
        string TwrKod { get; set; }
        double Ilosc { get; set; }
    }

    public class DokumentyHaMag : Kolekcja
    {
        internal DokumentyHaMag(AdoSession s) : base(s.Baza.Dokumenty, () => s.Dodaj(new DokumentHaMag(s.Baza))) { }
    }

    public class PodArkuszInwNagColl : Kolekcja
    {
        internal PodArkuszInwNagColl(AdoSession s) : base(s.Baza.Arkusze, () => s.Dodaj(new PodArkuszInwNag(s.Baza))) { }
    }

    /// <summary>
    /// A stock document (a cdn.TraNag row). Save gives it an id and the full number
    /// "{TypDokumentu}/{n}/{year}"; a document without a type is refused.
    /// </summary>
    public class DokumentHaMag : Obiekt, IDokumentHaMag
    {
        readonly Baza baza;
        internal DokumentHaMag Zrodlo;

        internal DokumentHaMag(Baza b) { baza = b; }

        public int Rodzaj { get; set; }
        public int TypDokumentu { get; set; }
        public int Bufor { get; set; }
        public int MagazynZrodlowyID { get; set; }
        public string NumerObcy { get; set; }
        public string Uwagi { get; set; }
        public DateTime DataDok { get; set; }
        public FormaPlatnosci FormaPlatnosci { get; set; }
        public IKontrahent Podmiot { get; set; }
        public string NumerPelny { get; private set; }
        /// <summary>TrN_FaId: the linked document's id (set by aggregation).</summary>
        public int? FaId { get; internal set; }
        public readonly List<ElementHaMag> Linie = new List<ElementHaMag>();
        public CDNBase.ICollection Elementy => new Kolekcja(Linie, () => { var e = new ElementHaMag(baza); Linie.Add(e); return e; });

        internal override object Kolumna(string nazwa)
        {
            switch (nazwa.ToUpperInvariant())
            {
                case "TRN_TRNID": return Id;
                case "TRN_FAID": return FaId;
                case "TRN_NUMERPELNY": return NumerPelny;
                default: return base.Kolumna(nazwa);
            }
        }

        internal override void Sprawdz(Baza b)
        {
            if (TypDokumentu == 0) throw new Exception("Nie określono rodzaju dokumentu.");
        }

        /// <summary>An aggregated document is linked to its source: from 308 it points back, otherwise the source points forward.</summary>
        internal override void Zapisz(Baza b)
        {
            Id = ++b.ostatnieId;
            NumerPelny = $"{TypDokumentu}/{b.Dokumenty.Count(d => d.TypDokumentu == TypDokumentu) + 1}/{DataDok.Year}";
            b.Dokumenty.Add(this);
            if (Zrodlo?.TypDokumentu == 308) FaId = Zrodlo.Id;
            else if (Zrodlo != null) Zrodlo.FaId = Id;
        }
    }

    /// <summary>A document line; setting an unknown item code throws. Units convert 1:1.</summary>
    public class ElementHaMag : Obiekt, IElementHaMag
    {
        readonly Baza baza;
        internal ElementHaMag(Baza b) { baza = b; }

        public Towar Towar { get; internal set; }
        public string TowarKod { get => Towar?.Kod; set => Towar = baza.ZnajdzTowar(value); }
        public double Ilosc { get; set; }
        public double IloscJM { get => Ilosc; set => Ilosc = value; }
        public decimal Cena0WD { get; set; }
        public string TowarNazwa => Towar?.Nazwa;
        public string TowarEAN => Towar?.EAN;
    }

    /// <summary>An inventory sub-sheet of document TrNId; Save numbers it within that document.</summary>
    public class PodArkuszInwNag : Obiekt, IPodArkuszInwNag
    {
        readonly Baza baza;
        internal PodArkuszInwNag(Baza b) { baza = b; }

        public int TrNId { get; set; }
        public int NumerNr { get; private set; }
        public readonly List<PodArkuszInwElem> Linie = new List<PodArkuszInwElem>();
        public CDNBase.ICollection PodArkElementy => new Kolekcja(Linie, () => { var e = new PodArkuszInwElem(baza); Linie.Add(e); return e; });

        internal override void Zapisz(Baza b)
        {
            Id = ++b.ostatnieId;
            NumerNr = b.Arkusze.Count(a => a.TrNId == TrNId) + 1;
            b.Arkusze.Add(this);
        }
    }

    /// <summary>An inventory line; setting an unknown item code throws.</summary>
    public class PodArkuszInwElem : Obiekt, IPodArkuszInwElem
    {
        readonly Baza baza;
        internal PodArkuszInwElem(Baza b) { baza = b; }

        public Towar Towar { get; private set; }
        public string TwrKod { get => Towar?.Kod; set => Towar = baza.ZnajdzTowar(value); }
        public double Ilosc { get; set; }
    }

    public class SerwisHaMag
    {
        readonly AdoSession sesja;
        internal SerwisHaMag(AdoSession s) { sesja = s; }

        /// <summary>
        /// Makes a new document of type dstType with the lines of the saved document of type
        /// srcType whose id is in field 0 of src; on Save the two get linked (TrN_FaId).
        /// </summary>
        public void AgregujDokumenty(int srcType, ADODB.Recordset src, int warehouseId, int dstType, object opt = null)
        {
            int id = Convert.ToInt32(src.Fields[0].Value);
            DokumentHaMag z = sesja.Baza.Dokumenty.Find(d => d.Id == id && d.TypDokumentu == srcType)
                ?? throw new Exception($"Nie znaleziono dokumentu typu {srcType} o id {id}.");
            DokumentHaMag n = sesja.Dodaj(new DokumentHaMag(sesja.Baza)
            {
                Rodzaj = dstType * 1000, TypDokumentu = dstType, Bufor = 1, DataDok = DateTime.Now, MagazynZrodlowyID = warehouseId,
                Podmiot = z.Podmiot, FormaPlatnosci = z.FormaPlatnosci, Zrodlo = z
            });
            n.Linie.AddRange(z.Linie.Select(e => new ElementHaMag(sesja.Baza) { Towar = e.Towar, Ilosc = e.Ilosc, Cena0WD = e.Cena0WD }));
        }
    }
}
