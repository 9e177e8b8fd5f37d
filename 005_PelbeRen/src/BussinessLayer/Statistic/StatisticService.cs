/*
 * Counts stored documents of one DocumentTypes value. StatisticService loads every document from
 * the repository resolved via DependencyService and counts those whose type matches.
 * StatisticController wraps it with an async call and a synchronous one that runs the async work
 * on the thread pool and blocks for the result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PelbeRen.Data.Enums;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;

namespace PelbeRen.BussinessLayer.Statistic
{
    internal class StatisticController : IStatisticController
    {
        StatisticService statisticService = new StatisticService();

        public int DocumentQuantity(DocumentTypes documentTypes)
        {
            // Starting on the thread pool means the awaits do not need the caller's context, so
            // blocking on Result cannot wait on itself; failures surface as AggregateException.
            var task = Task.Run(async () => await GetDocumentQuantityByTypeAsync(documentTypes));

            return task.Result;            
        }

        public async Task<int> GetDocumentQuantityByTypeAsync(DocumentTypes documentTypes)
        {
            var result = await statisticService.GetDocumentQuantityByType(documentTypes);
      
            return result;
        }
    }

    public class StatisticService
    {
        public async Task<int> GetDocumentQuantityByType(DocumentTypes documentTypes)
        {
            int outcome = 0;
       
                var repository = DependencyService.Get<DocumentRepository>();
                var result = await repository.GetAllAsync();
            
               
                    var documents = result.Where(p => p.DocumentTypes == documentTypes).ToList();
                    outcome = documents.Count();
            


            return outcome;
        }
    }
}
