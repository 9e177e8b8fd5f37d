/*
 * HttpReceivedDocumentViewModel turns documents from the "novi" service into local Document
 * objects through DocumentMapper. GetDocuments(address) and GetDocument(address) only map and
 * return, while StartTransmission runs the private GetDocuments. That method replaces the whole
 * local DocumentRepository with the documents from "novi/documents", adding them one at a time.
 */
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.PresentationLayer.Transmission.Converters;
using PelbeRen.Repository.Mappers;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels
{
    class HttpReceivedDocumentViewModel : HttpBaseViewModel
    {
        private DocumentMapper mapper;

        public HttpReceivedDocumentViewModel()
        {
            Title = "Pobieranie dokumentów";
        }



        public async Task<List<Document>> GetDocuments(string address)
        {
            var documents = new List<Document>();
            var result = await GettHttpResult<NoviDocuments>(address);

            // The last error text is recorded whenever the service flags an error and is cleared
            // otherwise. Items returned alongside an error are still mapped.
            if (result != null && result.isError)
            {
                TempSettings.LastGetDocumentsError = result.Error;
            }
            else
            {
                TempSettings.LastGetDocumentsError = "";
            }
            // Callers get an empty list rather than null when nothing usable came back.
            if (result == null || result.NoviDocumentItems == null)
                return documents;
            // The ShowContractor parameter decides whether the mapper includes contractor codes.
            // The other two paths always pass false.
            var withContractorCode = (bool)ParametersContainer.Instance.ShowContractor.Value;


            mapper = new DocumentMapper();
            foreach (var item in result.NoviDocumentItems)
            {
                var newDoc = mapper.NoviDocumentToDocument(item, withContractorCode);

                documents.Add(newDoc);
            }

            return documents;
        }

        public async Task<Document> GetDocument(string address)
        {
            var document = new Document();
            var result = await GettHttpResult<NoviDocument>(address);

            // A missing response yields a blank new Document rather than null, and the error flag
            // is not checked here.
            if (result == null)
                return document;

            mapper = new DocumentMapper();
            document = mapper.NoviDocumentToDocument(result,false);
            return document;
        }


        async Task GetDocuments()
        {
            int imported = 0, notImported = 0;

            var address = $"novi/documents";
            var result = await GettHttpResult<NoviDocuments>(address);

            if (result == null || result.isError || result.NoviDocumentItems == null)
            {
                TransmissionCompleted(imported, notImported);
                return;
            }

            DocumentRepository repository = DependencyService.Get<DocumentRepository>();
            // Deletion happens only after a successful response, so a failed download keeps the
            // existing local documents.
            await repository.DeleteAllAsync();
            FilePartReceived();



            try
            {
                mapper = new DocumentMapper();
                foreach (var item in result.NoviDocumentItems)
                {
                    var newDoc = mapper.NoviDocumentToDocument(item,false);

                    // imported is counted before the add. If the fourth of ten adds throws,
                    // imported is 4 and the catch sets notImported to 10.
                    imported++;
                    await repository.AddItemAsync(newDoc);
                }
            }
            catch (Exception)
            {
                notImported = result.NoviDocumentItems.Count;
            }

            TransmissionCompleted(imported, notImported);
        }

        public override async void StartTransmission()
        {
            IsBusy = true;
            IsDisplayed = true;
            TransmissionStatus = "Próba połączenia";
            TransmissionLog = "Trwa próba nawiązania połączenia ...";
            await GetDocuments();
        }


       

    }
}
