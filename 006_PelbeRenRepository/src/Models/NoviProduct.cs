using System.Collections.Generic;

namespace PelbeRen.Repository.Models
{
    /// <summary>
    /// Klasa servisu przechowujaca zwracany obiekt.
    /// </summary>
    public class NoviProduct
    {
        /// <summary>
        /// Product list returned by the server, with isError and Error for a failed call.
        /// </summary>
        public List<Product> NoviProducts { get; set; }

        public bool isError { get; set; }

        public string Error { get; set; }
    }
}
