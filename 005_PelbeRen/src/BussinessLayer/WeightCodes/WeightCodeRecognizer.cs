/*
 * Extracts a weight code from a barcode. A 13-character code whose first two digits are 21 to 29
 * yields the configured WeightCodeLength characters that follow those two digits. Any other input
 * comes back unchanged. E.g. "2312345678905" with length 5 gives "12345".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelbeRen.Configuration;

namespace PelbeRen.BussinessLayer.WeightCodes
{
    public class WeightCodeRecognizer
    {
        private List<int> _prefixes = new List<int>()
        {
            21,22,23,24,25,26,27,28,29
        };

        /// <summary>
        /// Rozpoznaje kod z wagi z kodu kreskowego. Poprostu usuwa liczbe z przodu i ostatnia cyfre.
        /// </summary>
        /// <returns>The weight code form barcode.</returns>
        /// <param name="barcode">Barcode.</param>
        public string GetWeightCodeFormBarcode(string barcode)
        {
            var weightBarcode = barcode;
        
            var weightLength = ParametersContainer.Instance.WeightCodeLength.Value.ToString();

            if (barcode.Length == 13)
            {
                // Parse or substring failures, such as a non-numeric prefix or a configured length
                // above 11, are swallowed and the barcode is returned as is.
                try
                {
                    var prefix = barcode.Substring(0,2);

                    int prefix2 = int.Parse(prefix);
                  

                    int parsedWeightLength = int.Parse(weightLength);
                    if (_prefixes.Contains(prefix2))
                        weightBarcode = barcode.Substring(2, parsedWeightLength);
                }
                catch
                {
                }
            }
            return weightBarcode;
        }
    }
}
