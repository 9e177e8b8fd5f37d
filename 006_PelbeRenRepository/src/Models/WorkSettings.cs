/*
 * Plain settings bundle: contractor kinds as string triples, FirstIdx, one flag, and isError with
 * Error as in NoviDocument.
 */
using System;
using System.Collections.Generic;

namespace PelbeRen.Repository.Models
{
    public class WorkSettings
    {
        public List<Tuple<string,string,string>> KindOfContractor { get; set; }

        public int FirstIdx { get; set; }

        public bool isShowContractorsGroupOffline { get; set; }

        public bool isError { get; set; }

        public string Error { get; set; }
    }
}
