/*
 * Holds the documents offered for sending and the one currently selected. LoadDocuments empties
 * the list and refills it from the repository. It skips documents that are marked for completion
 * but not yet completed and lists all others. Setting SelectedDocument clears the Selected flag on
 * the previous document and sets it on the new one, so this property leaves at most one document
 * flagged.
 */
using PelbeRen.Data;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using System;
using System.Linq;
using Xamarin.Forms;
using Document = PelbeRen.Repository.Models.Document;
using DocumentRepository = PelbeRen.Repository.Repositories.DocumentRepository;

namespace PelbeRen.PresentationLayer.Transmission.ViewModels
{
    public class SelectDocumentToSendViewModel
    {
        public ObservableRangeCollection<Document> Documents { get; set; }
        public SelectDocumentToSendViewModel()
        {
            Documents = new ObservableRangeCollection<Document>();
        }

        public async void LoadDocuments()
        {
            // The list is cleared before the await, so it stays empty until the repository
            // answers.
            Documents.Clear();

            var page = await DependencyService.Get<DocumentRepository>().GetItemsAsync();

            if (page.Count() > 0)
            {
                foreach (var document in page)
                {
                    if (document.IsForCompletion)
                    {
                        if (document.IsCompleted)
                            Documents.Add(document);
                    }
                    else
                        Documents.Add(document);

                }
            }
        }

        private Document _selectedDocument { get; set; }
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
    }
}
