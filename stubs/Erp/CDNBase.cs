// Stands in for the ERP's COM library CDNBase (application, login, ADO session, collections).
// Behind it is a plain in-memory company database (Baza) that a host fills and reads.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CDNBase
{
    public enum FirmStateEnum { Zamknieta, Otwarta }

    /// <summary>One company's database; Firmy holds them by company name.</summary>
    public class Baza
    {
        public static readonly ConcurrentDictionary<string, Baza> Firmy = new ConcurrentDictionary<string, Baza>();

        /// <summary>Operator code → password.</summary>
        public readonly Dictionary<string, string> Operatorzy = new Dictionary<string, string>();
        public readonly List<CDNTwrb1.Towar> Towary = new List<CDNTwrb1.Towar>();
        public readonly List<CDNHeal.Kontrahent> Kontrahenci = new List<CDNHeal.Kontrahent> { new CDNHeal.Kontrahent { Kod = "!NIEOKREŚLONY!" } };
        public readonly List<OP_KASBOLib.FormaPlatnosci> FormyPlatnosci = new List<OP_KASBOLib.FormaPlatnosci>();
        public readonly List<CDNHlmn.DokumentHaMag> Dokumenty = new List<CDNHlmn.DokumentHaMag>();
        public readonly List<CDNHlmn.PodArkuszInwNag> Arkusze = new List<CDNHlmn.PodArkuszInwNag>();
        internal int ostatnieId;

        public Baza(string firma) { Firmy[firma] = this; }

        public CDNTwrb1.Towar ZnajdzTowar(string kod) =>
            Towary.Find(t => string.Equals(t.Kod, kod, StringComparison.OrdinalIgnoreCase)) ?? throw new Exception($"Nie znaleziono towaru o kodzie: {kod}");
    }

    /// <summary>A database object: written on its session's Save, found by column filters.</summary>
    public class Obiekt
    {
        public int Id { get; internal set; }
        internal virtual object Kolumna(string nazwa) => throw new Exception($"Nieznana kolumna: {nazwa}");
        internal virtual void Sprawdz(Baza b) { }
        internal virtual void Zapisz(Baza b) { }
    }

    public class Configuration
    {
        public FirmStateEnum State { get; internal set; }
    }

    public class Application
    {
        Logon logon;

        public Configuration Configuration { get; } = new Configuration();
        public bool Zablokowana { get; private set; }

        public ILogin LockApp(int a, int b, object c, object d, object e, object f)
        {
            Zablokowana = true;
            return null;
        }

        public void UnlockApp() => Zablokowana = false;

        public ILogin Login(string user, string pass, string firm, params object[] flags)
        {
            if (!Baza.Firmy.TryGetValue(firm ?? "", out Baza baza))
                throw new Exception($"Nie znaleziono firmy: {firm}");
            if (!baza.Operatorzy.TryGetValue(user ?? "", out string haslo) || haslo != pass)
                throw new Exception("Nieprawidłowy identyfikator operatora lub hasło.");
            Configuration.State = FirmStateEnum.Otwarta;
            return logon = new Logon(this, baza);
        }

        public void LoginOut()
        {
            if (logon != null) logon.Baza = null;
            logon = null;
            Configuration.State = FirmStateEnum.Zamknieta;
        }
    }

    public interface ILogin
    {
        Application Application { get; }
        IAdoSession CreateSession();
    }

    class Logon : ILogin
    {
        internal Baza Baza;
        public Application Application { get; }
        internal Logon(Application a, Baza b) { Application = a; Baza = b; }
        public IAdoSession CreateSession() => new AdoSession(Baza ?? throw new InvalidOperationException("Operator nie jest zalogowany."));
    }

    public interface IAdoSession
    {
        dynamic CreateObject(string progId);
        void Save();
        ADODB.Connection Connection { get; }
    }

    /// <summary>Objects made through a session are written to the database on its next Save.</summary>
    public class AdoSession : IAdoSession
    {
        internal readonly Baza Baza;
        readonly List<Obiekt> nowe = new List<Obiekt>();

        internal AdoSession(Baza b) { Baza = b; Connection = new ADODB.Connection(b); }

        public ADODB.Connection Connection { get; }

        internal T Dodaj<T>(T o) where T : Obiekt { nowe.Add(o); return o; }

        public dynamic CreateObject(string progId)
        {
            switch (progId.ToUpperInvariant())
            {
                case "CDN.TOWARY": return new CDNTwrb1.Towary(this);
                case "CDN.KONTRAHENCI": return new Kolekcja(Baza.Kontrahenci);
                case "CDN.FORMYPLATNOSCI": return new Kolekcja(Baza.FormyPlatnosci);
                case "CDN.DOKUMENTYHAMAG": return new CDNHlmn.DokumentyHaMag(this);
                case "CDN.PODARKUSZINWNAGCOLL": return new CDNHlmn.PodArkuszInwNagColl(this);
                case "CDN.SERWISHAMAG": return new CDNHlmn.SerwisHaMag(this);
                default: throw new Exception($"Nieznany obiekt: {progId}");
            }
        }

        /// <summary>Checks every new object, then writes them all (ids, numbers); on a failed check nothing is written.</summary>
        public void Save()
        {
            lock (Baza)
            {
                nowe.ForEach(o => o.Sprawdz(Baza));
                nowe.ForEach(o => o.Zapisz(Baza));
                nowe.Clear();
            }
        }
    }

    public interface ICollection : IEnumerable
    {
        dynamic AddNew();
        dynamic this[object index] { get; }
    }

    /// <summary>
    /// A collection over a list: index 1..n, or a filter "Kolumna=wartość" / "Kolumna='wartość'"
    /// (a miss throws). AddNew makes an object through the given maker.
    /// </summary>
    public class Kolekcja : ICollection
    {
        static readonly Regex filtr = new Regex(@"^(\w+)\s*=\s*(?:'((?:[^']|'')*)'|(\S*))$");
        readonly IList lista;
        readonly Func<object> nowy;

        internal Kolekcja(IList lista, Func<object> nowy = null) { this.lista = lista; this.nowy = nowy; }

        public dynamic AddNew() => (nowy ?? throw new NotSupportedException("Kolekcja tylko do odczytu."))();

        public dynamic this[object index]
        {
            get
            {
                if (index is int n)
                    return n >= 1 && n <= lista.Count ? lista[n - 1] : throw new IndexOutOfRangeException($"Brak elementu nr {n}.");
                Match m = filtr.Match(index + "");
                string wartosc = m.Groups[2].Success ? m.Groups[2].Value.Replace("''", "'") : m.Groups[3].Value;
                foreach (Obiekt o in lista)
                    if (m.Success && string.Equals(o.Kolumna(m.Groups[1].Value)?.ToString(), wartosc, StringComparison.OrdinalIgnoreCase))
                        return o;
                throw new Exception($"Nie znaleziono: {index}");
            }
        }

        public IEnumerator GetEnumerator() => lista.GetEnumerator();
    }
}
