/*
 * Produces the next document number for a date: finds stored documents dated that day, takes the
 * largest integer before the first "/" in their numbers, adds one and returns "n/date".
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;

namespace PelbeRen.BussinessLayer.Documents
{
    public class GetDocumentsCountByDate
    {
        public async Task<string> SetDocumentNumberByDate(string date)
        {
            string returnNumber;
            var newDocumentNumber = 0;
            // Only the lookup uses the "20" prefix; the returned number appends the date exactly
            // as passed.
            string dat = String.Format("20{0}", date);
            try
            {
                var repository = DependencyService.Get<DocumentRepository>();
                var result = await repository.GetAllAsync();

                var listByDate =  result.Where(d => d.Date.Equals(dat)).ToList();                

                foreach(var position in listByDate)
                {
                    // Unparsable prefixes read as 0; for numbers "3/d" and "7/d" the maximum is 7,
                    // giving "8/d".
                    if (newDocumentNumber <= ReturnValueAsInt(position.Number))
                    {
                        newDocumentNumber = ReturnValueAsInt(position.Number);
                    }
                }
            }
            catch { }

            // If the repository call threw, the empty catch leaves 0, so numbering starts at 1.
            newDocumentNumber++;
            returnNumber = newDocumentNumber.ToString() + "/" + date;
      

            return returnNumber;
        }

        private int ReturnValueAsInt(string value)
        {
            var array = value.Split('/');
            return ParseStringToInt(array[0]);
        }

        private int ParseStringToInt(string value)
        {
            int a;
            int.TryParse(value, out a);
            return a;
        }
    }
}
