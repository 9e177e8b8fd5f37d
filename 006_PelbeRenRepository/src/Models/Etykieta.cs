/*
 * Etykieta nests five part classes, and each part has its own x and y strings alongside the
 * top-level x and y. Every value, numeric-looking ones included, is a string, so any caller must
 * parse and check them itself. None of these classes has behavior or is stored in SQLite.
 */
namespace PelbeRen.Repository.Models
{
    public class Etykieta
    {
        public string x { get; set; }
        public string y { get; set; }
        public produkt produkt { get; set; }
        public produktsymbol produktsymbol { get; set; }
        public cenabrutto cenabrutto { get; set; }
        public cenaprzeliczenia cenaprzeliczenia { get; set; }
        public kodkreskowy kodkreskowy { get; set; }
    }

    /// <summary>
    /// produkt and produktsymbol have the same shape: a text value, rozmiar, max_ilosc_znakow and a
    /// position; only the name of the text property differs.
    /// </summary>
    public class produkt
    {
        public string name { get; set; }
        public string rozmiar { get; set; }
        public string max_ilosc_znakow { get; set; }
        public string x { get; set; }
        public string y { get; set; }
    }

    public class produktsymbol
    {
        public string symbol { get; set; }
        public string rozmiar { get; set; }
        public string max_ilosc_znakow { get; set; }
        public string x { get; set; }
        public string y { get; set; }
    }

    public class cenabrutto
    {
        public string cenab { get; set; }
        public string jm { get; set; }
        public string rozmiar { get; set; }
        public string x { get; set; }
        public string y { get; set; }
    }

    public class cenaprzeliczenia
    {
        public string cenap { get; set; }
        public string rozmiar { get; set; }
        public string x { get; set; }
        public string y { get; set; }
    }

    /// <summary>
    /// kodkreskowy adds typ, wysokosc and pionowo, all strings, with no parsing or validation here.
    /// </summary>
    public class kodkreskowy
    {
        public string barcode { get; set; }
        public string typ { get; set; }
        public string wysokosc { get; set; }
        public string pionowo { get; set; }
        public string x { get; set; }
        public string y { get; set; }
    }
}
