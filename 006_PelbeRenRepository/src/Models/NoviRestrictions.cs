/*
 * NoviRestrictions pairs isError and Error with a list of NoviRestriction, each a Key, an Info
 * text and an IsActive flag.
 */
using System.Collections.Generic;

namespace PelbeRen.Repository.Models
{
    public class NoviRestrictions
    {
        public bool isError { get; set; }
        public string Error { get; set; }
        public List<NoviRestriction> RestrictionItems { get; set; }
    }

    public class NoviRestriction
    {
        public string Key { get; set; }
        public string Info { get; set; }
        public bool IsActive { get; set; }
    }
}
