/*
 * BaseConverter holds the text helpers that derived converters use to split delimited file text
 * into rows and fields and to normalise numbers. SeparateRows splits on '\n' and
 * SeparateFieldsInRow splits on the Separator property, which is meant to be set first, for
 * example from GetSeparator.
 */
using PelbeRen.Repository.Repositories;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace PelbeRen.PresentationLayer.Transmission.Converters
{
    public class BaseConverter
    {

        public char Separator { get; set; }

        public BaseConverter()
        {
           
        }

        /// <summary>
        /// Maps a numeric choice to a field delimiter: 0 gives a comma, 1 a semicolon, and any
        /// other value, including negatives, a tab.
        /// </summary>
        protected char GetSeparator(int value)
        {
            if (value == 0)
            {
                return ',';
            }
            else if (value == 1)
            {
                return ';';
            }
            return '\t';
          
        }

        /// <summary>
        /// The invariant culture is read-only, so it is cloned before NumberDecimalSeparator is
        /// assigned. Setting the property on the shared instance itself would throw.
        /// </summary>
        protected CultureInfo GetCultureInfo()
        {
            CultureInfo cif = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            cif.NumberFormat.NumberDecimalSeparator = ".";

            return cif;
        }

        /// <summary>
        /// Probes the index by reading it and treating any exception as "missing". A negative index
        /// or an index at or past Count therefore returns false.
        /// </summary>
        protected bool CheckIfRowContainsSpecifiedIndex(List<string> fieldsInRow,int index)
        {
            var result = true;
            try
            {
                var controlvalue = fieldsInRow[index];
                
            }
            catch
            {
                result=false;
            }

            return result;
        }

        /// <summary>
        /// Pairs with GetCultureInfo: "1,5" becomes "1.5", which then parses with the '.' decimal
        /// separator.
        /// </summary>
        protected string ReplaceCommaToPoint(string value)
        {
            return value.Replace(',', '.');
        }

        /// <summary>
        /// Rows cut by SeparateRows from CRLF text keep a trailing '\r'. Trim removes it from both
        /// ends.
        /// </summary>
        protected string RemoveCarriageReturnSign(string value)
        {
            return value.Trim('\r');
        }

        protected bool CheckIfPropertyIsTypeofDecimal(PropertyInfo property)
        {
            return property.PropertyType == typeof(decimal);
        }

        protected string[] SeparateRows(string file)
        {
            return file.Split('\n');
        }

        protected string[] SeparateFieldsInRow(string row)
        {
            return row.Split(Separator);
        }



    }
}
