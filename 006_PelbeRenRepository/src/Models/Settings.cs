/*
 * A row of the sqlite-net table Settings: Property names the entry, and Value1, Value2 and Value3
 * give up to three string values for it. Each setter passes through SetProperty from
 * BaseDataObject, and no validation or default value is applied here.
 */
using SQLite;

namespace PelbeRen.Repository.Models
{
    [Table("Settings")]
    public class Settings : BaseDataObject
    {
        #region Pola klasy
        private string property;
        private string value1;
        private string value2;
        private string value3;
        #endregion

        public Settings()
        {
        }

        public string Property
        {
            get { return property; }
            set { SetProperty(ref property, value); }
        }

        public string Value1
        {
            get { return value1; }
            set { SetProperty(ref value1, value); }
        }

        public string Value2
        {
            get { return value2; }
            set { SetProperty(ref value2, value); }
        }

        public string Value3
        {
            get { return value3; }
            set { SetProperty(ref value3, value); }
        }
    }
}
