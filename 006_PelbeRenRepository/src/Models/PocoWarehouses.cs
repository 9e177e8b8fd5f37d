/*
 * GetPocoWarehouses turns a number-to-name dictionary into a list of entries and drops each entry
 * whose name equals defaultWh; the output keeps the dictionary's enumeration order.
 */
using System.Collections.Generic;

namespace PelbeRen.Repository.Models
{
    public class PocoWarehouses
    {
        public int Number { get; set; }
        public string Name { get; set; }

        public List<PocoWarehouses> GetPocoWarehouses(Dictionary<int, string> w, string defaultWh)
        {
            List<PocoWarehouses> lp = new List<PocoWarehouses>();

            foreach (var item in w)
            {
                // The match is by exact, case-sensitive name, so if numbers 1 and 4 both carry
                // defaultWh's name, both are dropped.
                if (item.Value != defaultWh)
                {
                    lp.Add(new PocoWarehouses
                    {
                        Number = item.Key,
                        Name = item.Value
                    });
                }
            }

            return lp;
        }
    }
}
