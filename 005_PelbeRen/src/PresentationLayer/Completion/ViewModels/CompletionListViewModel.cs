/*
 * Shows the documents awaiting completion. The constructor sets up an empty Documents collection,
 * sets the flags and title, and starts a sound call in the background. LoadDocuments fills the
 * collection from the repository and flags every document when the ShowContractor parameter is on.
 * IsBusyValueChanger starts a timer that sets IsLoading once, after one second.
 */
using PelbeRen.Data;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Completion.ViewModels
{
    class CompletionListViewModel : BaseViewModel
    {
        private HttpReceivedDocumentViewModel _getHttpReceivedDocumentViewModel;
        public ObservableRangeCollection<Document> Documents { get; set; } //To jest lista pochodząca z bazy danych, wykorzystywana przez widoki.
        System.Timers.Timer _timer = new System.Timers.Timer();
        public bool IsLoading;
        public Dictionary<int, string> SearchedValues { get; set; }

        public CompletionListViewModel()
        {
            Documents = new ObservableRangeCollection<Document>();
            _getHttpReceivedDocumentViewModel = new HttpReceivedDocumentViewModel();
            IsLoading = true;
            IsBusy = false;
            Title = "Kompletacja";

            // Runs on a thread-pool task, so the constructor returns without waiting for
            // PlayKomunikat, and its result is never read.
            Task.Run(async () =>
                {
                   return await DependencyService.Get<NoviVelvet.Droid.Device.ISoundService>().PlayKomunikat();
                });
        }

        /// <summary>
        /// Being async void, callers cannot await it, so Documents fills only after the repository
        /// call finishes.
        /// </summary>
        public async void LoadDocuments()
        {
            // Clearing first makes each load replace the list instead of appending to it.
            Documents.Clear();
            // The unboxing cast needs Value to hold a bool, otherwise it throws.
            ShowContractor = (bool)PelbeRen.Configuration.ParametersContainer.Instance.ShowContractor.Value;
            
            var item = await DependencyService.Get<DocumentRepository>().GetDocumentForCompletionAsync();
            
            if (ShowContractor)
            {
                foreach (Document document in item)
                {
                    document.isError = true;
                }
            }
            
            // An empty result adds nothing and raises no change notification.
            if (item.Count() > 0)
                Documents.AddRange(item, NotifyCollectionChangedAction.Add);
        }

        public void IsBusyValueChanger()
        {
            _timer.Interval = 1000;
            _timer.Elapsed += ChangeIsBusyValueEvent;
            _timer.Enabled = true;
        }

        /// <summary>
        /// Runs on a timer thread, and stopping here keeps it to one tick.
        /// </summary>
        void ChangeIsBusyValueEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            IsLoading = true;
            _timer.Stop();
        }
    }
}
