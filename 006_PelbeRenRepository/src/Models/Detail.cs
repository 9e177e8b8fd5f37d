/*
 * Holds a list of note strings; Product.Info is a list of these.
 */
using System.Collections.Generic;

namespace PelbeRen.Repository.Models
{
    public class Detail
    {
        public List<string> Note { get; set; }
    }
}
