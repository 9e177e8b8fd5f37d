/*
 * Supplies a fixed palette of fourteen named colors. GetColors is an instance method that uses no
 * instance state, so any PocoColors object, even an empty one, returns the same palette. Each call
 * builds a new list, so callers may change the result without affecting later calls.
 */
using System.Collections.Generic;

namespace PelbeRen.Repository.Models
{
    public class PocoColors
    {
        public string ColorName { get; set; }
        public string ColorHex { get; set; }

        /// <summary>
        /// Entries come back in the same order on every call, so a list index stays stable between
        /// calls. Each ColorHex is '#' followed by eight hex digits starting with FF, in mixed
        /// letter case. Default .NET string comparison is case-sensitive, so matching these against
        /// other hex text needs a case-insensitive comparison.
        /// </summary>
        public List<PocoColors> GetColors()
        {
            return new List<PocoColors>()
            {
                new PocoColors(){ColorName = "Żółty jasny", ColorHex = "#FFFFF2cc" },
                new PocoColors(){ColorName = "Żółty", ColorHex = "#FFFFFF00" },
                new PocoColors(){ColorName = "Magenta jasny", ColorHex = "#FFead1dc" },
                new PocoColors(){ColorName = "Magenta", ColorHex = "#FFd5a6bd" },
                new PocoColors(){ColorName = "Czerwony jasny", ColorHex = "#FFFFb2b2" },
                new PocoColors(){ColorName = "Czerwony", ColorHex = "#FFFF0000" },
                new PocoColors(){ColorName = "Khaki jasny", ColorHex = "#FFd9ead3" },
                new PocoColors(){ColorName = "Zielony jasny", ColorHex = "#FF00ff00" },
                new PocoColors(){ColorName = "Zielony", ColorHex = "#FF008000" },
                new PocoColors(){ColorName = "Niebieski b.jasny", ColorHex = "#FFB2DFEE" },
                new PocoColors(){ColorName = "Niebieski jasny", ColorHex = "#FF87CEFA" },
                new PocoColors(){ColorName = "Niebieski", ColorHex = "#FF0000FF" },
                new PocoColors(){ColorName = "Szary jasny", ColorHex = "#FFd9d9d9" },
                new PocoColors(){ColorName = "Szary ciemny", ColorHex = "#FFcccccc" }
            };
        }
    }
}
