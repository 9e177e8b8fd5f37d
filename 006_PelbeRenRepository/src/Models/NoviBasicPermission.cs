/*
 * Envelope holding NoviBasicPermission entries, each a Key with Info and an IsActive flag, plus
 * isError and Error for a failed result.
 */
using System.Collections.Generic;

namespace PelbeRen.Repository.Models
{
    public class NoviBasicPermissions
    {
        public bool isError { get; set; }
        public string Error { get; set; }
        public List<NoviBasicPermission> BasicPermissionItems { get; set; }
    }

    public class NoviBasicPermission
    {
        public string Key { get; set; }
        public string Info { get; set; }
        public bool IsActive { get; set; }
    }
}
