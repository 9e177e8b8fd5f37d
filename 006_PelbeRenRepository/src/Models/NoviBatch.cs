/*
 * NoviBatch carries a list of Batch rows, each holding four string values, plus isError and Error;
 * the list is null until assigned.
 */
using System.Collections.Generic;

namespace PelbeRen.Repository.Models
{
    public class NoviBatch
    {
        public List<Batch> BatchItems { get; set; }
        public bool isError { get; set; }
        public string Error { get; set; }
    }

    public class Batch
    {
        public string Val1 { get; set; }
        public string Val2 { get; set; }
        public string Val2b { get; set; }
        public string Val3 { get; set; }
    }

    

}
