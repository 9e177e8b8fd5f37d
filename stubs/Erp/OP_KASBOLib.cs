// Stands in for the ERP's COM library OP_KASBOLib (payment forms), on the in-memory Baza.
using CDNBase;

namespace OP_KASBOLib
{
    public class FormaPlatnosci : Obiekt
    {
        public string Nazwa { get; set; }
    }
}
