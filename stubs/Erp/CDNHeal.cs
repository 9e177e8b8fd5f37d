// Stands in for the ERP's COM library CDNHeal (contractors), on the in-memory Baza.
using CDNBase;

namespace CDNHeal
{
    public interface IKontrahent
    {
    }

    public class Kontrahent : Obiekt, IKontrahent
    {
        public string Kod { get; set; }
        public string Nazwa { get; set; }
        internal override object Kolumna(string nazwa) => nazwa == "Knt_Kod" ? Kod : base.Kolumna(nazwa);
    }
}
