/*
 * Backs the documents list screen, which shows every stored document, tracks one selected document
 * and offers commands to delete all documents or start a new one. LoadDocuments rebuilds the
 * Documents collection from the repository and fills in display fields on each document.
 * Delete-all asks for confirmation and, if CanModifyWarehouseState is set, updates warehouse state
 * for the loaded documents. It then deletes them through DeleteDocumentsViewModel and reloads.
 * Adding a document checks the user's restrictions and the demo-licence document limit before it
 * navigates to DocumentTypePage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.Data;
using PelbeRen.Data.Enums;
using PelbeRen.PresentationLayer.Documents.ChoosingDocumentType;
using PelbeRen.PresentationLayer.Documents.DocumentsList;
using PelbeRen.PresentationLayer.Licensing;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using SQLite;
using Xamarin.Forms;
using Document = PelbeRen.Repository.Models.Document;
using Acr.UserDialogs;
using System.Net.Http;
using System.Linq.Expressions;

namespace PelbeRen.PresentationLayer.Documents.DocumentsList
{
    public class DocumentsListViewModel : BaseViewModel
    {
        /// <summary>
        /// Filled in bulk with AddRange after Clear, so the bound list refreshes in one step.
        /// </summary>
        public ObservableRangeCollection<Document> Documents { get; set; }
        public Command GoToDeleteDocumentsCommand { get; set; }
        public Command OnAddPositionCommand { get; set; }


        INavigation _navigation;
        private System.Timers.Timer _timer = new System.Timers.Timer();
        DeleteDocumentsViewModel _documentsDelete;

        public DocumentsListViewModel(INavigation navigation)
        {
           
            IsBusy = true;
            
            _navigation = navigation;
            _documentsDelete = new DeleteDocumentsViewModel();
            Documents = new ObservableRangeCollection<Document>();

            GoToDeleteDocumentsCommand = new Command(async () => await ExecuteDeleteDocumentsCommand());
            OnAddPositionCommand = new Command(async () => await ExecuteOnAddPositionCommand());
        }


        /// <summary>
        /// Declared async void, so callers cannot await it; ExecuteDeleteDocumentsCommand finishes
        /// before the reload completes.
        /// </summary>
        public async void LoadDocuments()
        {
           
            ShowContractor = (bool)ParametersContainer.Instance.ShowContractor.Value;
            // Cleared before the repository query is awaited, so the list stays empty until the
            // results arrive.
            Documents.Clear();

            var documentsRepository = await Xamarin.Forms.DependencyService.Get<DocumentRepository>().GetDocuments();

            if (documentsRepository.Count() > 0)
            {
                foreach (var document in documentsRepository)
                {
                    // Copies the count of loaded positions into PositionsNumber for display.
                    document.PositionsNumber = document.Positions.Count;
                    // Every document gets the same isError value, the current ShowContractor
                    // setting.
                    document.isError = ShowContractor;
                }

                Documents.AddRange(documentsRepository);
            }
        }
        public void IsBusyValueChanger()
        {
            // After 1000 ms, ChangeIsBusyValueEvent sets IsBusy to true and stops the timer, so
            // each call fires once. Each call also adds another Elapsed handler.
            _timer.Interval = 1000;
            _timer.Elapsed += ChangeIsBusyValueEvent;
            _timer.Enabled = true;
        }

        private void ChangeIsBusyValueEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            IsBusy = true;
            _timer.Stop();
        }

        Document _selectedDocument { get; set; }

        /// <summary>
        /// Setter keeps only one document flagged as Selected: it clears the previous one before
        /// marking the new one. Assigning null just deselects.
        /// </summary>
        public Document SelectedDocument
        {
            get => _selectedDocument;
            set
            {
                if (_selectedDocument != null)
                    _selectedDocument.Selected = false;

                _selectedDocument = value;

                if (_selectedDocument != null)
                    _selectedDocument.Selected = true;

            }
        }



        public async Task<bool> CheckIfDocumentCanBeAdded()
        {
            var result = true;

            // Only the demo licence has a limit. It counts every stored document from
            // GetItemsAsync, not just the loaded list. For example, with a limit of 3 and 3 stored
            // documents, 3 >= 3 returns false and shows the warning.
            if (TempSettings.NoviLic == NoviLicense.DEMO)
            {
                var documents = await Xamarin.Forms.DependencyService.Get<DocumentRepository>().GetItemsAsync();

                var demoVersionConstraints = new DemoVersionConstraints();
                
                var availableDocumentsInDemoVersion = demoVersionConstraints.GetDocumentsCount();

                if (documents.Count() >= availableDocumentsInDemoVersion)
                {
                    result = false;
                    
                    await WarninigMessage(string.Format("W wersji demonstracyjnej można utworzyć maksymalnie {0} dokumenty", availableDocumentsInDemoVersion), "Uwaga");
                }
            }
            return result;
        }

        private async Task ExecuteDeleteDocumentsCommand()
        {

            var answer = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
            {
                Title = "Usunąć wszystkie dokumenty?",
                Message = "Czy jesteś pewny, że chcesz usunąć wszystkie dokumenty?",
                OkText = "Tak",
                CancelText = "Nie"
            });

            if (answer)
            {
                // Warehouse state is changed from the loaded Documents before deletion, while
                // those documents still exist.
                if (CanModifyWarehouseState)
                    await _documentsDelete.ChangeWarehouseState(Documents);

                await _documentsDelete.DeleteDocuments();

                LoadDocuments();
            }
        }


        private async Task ExecuteOnAddPositionCommand()
        {
            // If UserRestriction contains "DokumentyTworzenie", the user cannot create documents.
            // Otherwise the demo limit is checked before navigation.
            if (TempSettings.UserRestriction.Contains("DokumentyTworzenie"))
            {
                await UserDialogs.Instance.AlertAsync(new AlertConfig
                {
                    Title = "Odmowa",
                    Message = "Brak uprawnień"
                });
            }
            else
            {
                if(await CheckIfDocumentCanBeAdded())
                    await _navigation.PushAsync(new DocumentTypePage());
            }
            
        }
    }
}
