/*
 * Six numbered slots, each an IsItemN flag with ItemNleft and ItemNright strings. The class holds
 * no logic and no table attribute. Nothing here ties a flag to its pair or checks that the strings
 * are set when the flag is true.
 */
namespace PelbeRen.Repository.Models
{
    public class WarehouseInfo
    {
        public bool IsItem1 { get; set; }

        public string Item1left { get; set; }

        public string Item1right { get; set; }

        public bool IsItem2 { get; set; }

        public string Item2left { get; set; }

        public string Item2right { get; set; }

        public bool IsItem3 { get; set; }

        public string Item3left { get; set; }

        public string Item3right { get; set; }

        public bool IsItem4 { get; set; }

        public string Item4left { get; set; }

        public string Item4right { get; set; }

        public bool IsItem5 { get; set; }

        public string Item5left { get; set; }

        public string Item5right { get; set; }

        public bool IsItem6 { get; set; }

        public string Item6left { get; set; }

        public string Item6right { get; set; }
    }
}
