/*
 * NoviUsers wraps NoviUser entries with isError and Error; each user holds an integer Id and
 * Status, the strings Name, Symbol and Pass, and an IsActive flag.
 */
using System.Collections.Generic;

namespace PelbeRen.Repository.Models
{
    public class NoviUsers
    {
        public bool isError { get; set; }
        public string Error { get; set; }
        public List<NoviUser> UserItems { get; set; }
    }

    public class NoviUser
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Symbol { get; set; }
        public string Pass { get; set; }
        public bool IsActive { get; set; }
        public int Status { get; set; }
    }

}
