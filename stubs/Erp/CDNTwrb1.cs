// Stands in for the ERP's COM library CDNTwrb1 (items and their prices), on the in-memory Baza.
using System;
using System.Collections.Generic;
using System.Linq;
using CDNBase;

namespace CDNTwrb1
{
    public interface ITowar
    {
        string Kod { get; set; }
        string Nazwa { get; set; }
        string EAN { get; set; }
        string JM { get; set; }
        decimal Stawka { get; set; }
        int Flaga { get; set; }
        CDNBase.ICollection Ceny { get; }
    }

    public interface ICena
    {
        int Numer { get; }
        decimal WartoscNetto { get; set; }
    }

    public class Towary : Kolekcja
    {
        internal Towary(AdoSession s) : base(s.Baza.Towary, () => s.Dodaj(new Towar())) { }
    }

    /// <summary>An item; a new one has three price levels. A code already in the database is refused on Save.</summary>
    public class Towar : Obiekt, ITowar
    {
        public string Kod { get; set; }
        public string Nazwa { get; set; }
        public string EAN { get; set; }
        public string JM { get; set; }
        public decimal Stawka { get; set; }
        public int Flaga { get; set; }
        public readonly List<Cena> ListaCen = Enumerable.Range(1, 3).Select(n => new Cena(n)).ToList();
        public CDNBase.ICollection Ceny => new Kolekcja(ListaCen);

        internal override void Sprawdz(Baza b)
        {
            if (b.Towary.Exists(t => string.Equals(t.Kod, Kod, StringComparison.OrdinalIgnoreCase)))
                throw new Exception($"Towar o kodzie {Kod} już istnieje.");
        }

        internal override void Zapisz(Baza b)
        {
            Id = ++b.ostatnieId;
            b.Towary.Add(this);
        }
    }

    public class Cena : Obiekt, ICena
    {
        public Cena(int numer) { Numer = numer; }
        public int Numer { get; }
        public decimal WartoscNetto { get; set; }
    }
}
