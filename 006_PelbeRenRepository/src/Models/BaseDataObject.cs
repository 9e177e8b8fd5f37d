/*
 * Base for stored models, giving each SQLite row an auto-incremented integer primary key.
 */
using PelbeRen.Data;
using SQLite;

namespace PelbeRen.Repository.Models {
    public class BaseDataObject : ObservableObject { 

        public BaseDataObject()
        {
        }

        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }
    }
}
