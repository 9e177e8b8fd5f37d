/*
 * SQLite table "Colors" pairing a Property string with a ColorHex string, both set through the
 * SetProperty inherited from BaseDataObject.
 */
using SQLite;
using PelbeRen.Data.Enums;

namespace PelbeRen.Repository.Models {
    [Table("Colors")]
    public class Colors : BaseDataObject
    {

        private string property;
        private string colorHex;

        public Colors()
        {
        }

        public string Property { get => property; set => SetProperty(ref property, value); }
        public string ColorHex { get => colorHex; set => SetProperty(ref colorHex, value); }
    }
}
