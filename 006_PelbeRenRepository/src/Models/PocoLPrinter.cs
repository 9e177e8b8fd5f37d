/*
 * Plain record with a Guid Id, the strings Name, Adres, Opis and Name3, and an IsConnected flag,
 * with no table mapping.
 */
using System;

namespace PelbeRen.Repository.Models
{
    public class PocoLPrinter
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Adres { get; set; }

        public string Opis { get; set; }

        public string Name3 { get; set; }

        public bool IsConnected { get; set; }
    }
}
