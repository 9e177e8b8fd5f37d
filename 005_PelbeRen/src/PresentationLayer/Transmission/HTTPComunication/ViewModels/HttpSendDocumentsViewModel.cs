/*
 * HttpSendDocumentsViewModel uploads one local document, chosen by id, to "novi/documents/" and
 * then updates local state from the text of the server's response. In most cases the document is
 * simply flagged WasSended. For completion and repeat-completion documents with
 * RefreshCompletionDocument on, the response is scanned for a difference-document number. A
 * refreshed copy is then fetched by SUPERNUMBER, marked Modified and stored locally. The "fromGT"
 * marker in the response decides whether that copy replaces the original or is stored beside it.
 */
using PelbeRen.BussinessLayer.Documents;
using PelbeRen.Configuration;
using PelbeRen.Repository.Mappers;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels
{
    class HttpSendDocumentsViewModel : HttpBaseViewModel
    {
        DocumentMapper mapper;
        /// <summary>
        /// The document id captured by the constructor and used when StartTransmission calls
        /// SendDocument.
        /// </summary>
        int _id;



        INavigation _navigation { get; set; }
        public HttpSendDocumentsViewModel(INavigation navigation, int documentId)
        {
            _navigation = navigation;
            Title = "Wysyłanie dokumentów";
            _id = documentId;
            DocumentId = documentId;
        }

      

        public override async void StartTransmission()
        {
            IsBusy = true;
            IsDisplayed = true;
            TransmissionStatus = "Próba połączenia";
            TransmissionLog = "Trwa próba nawiązania połączenia ...";
            await SendDocument(_id);
        }


        async Task SendDocument(int id)
        {
            try
            {
                mapper = new DocumentMapper();
                DocumentRepository documentRepository = DependencyService.Get<DocumentRepository>();
                var document = await documentRepository.GetItemAsync(id);
                NoviDocument documentToSend = mapper.DocumentToNoviDocument(document);
                FilePartSended();
                // The button caption offers deletion of the same document by type and number once
                // the send finishes.
                Title = $"Wyślij {documentToSend.DocType.ToString()}:{documentToSend.Number}";
                ButtonTitle = $"Usuń {documentToSend.DocType.ToString()}:{documentToSend.Number}";
                NoviSerwisResponse result = await SendItems(documentToSend, $"novi/documents/");
                if (result.IsError == false)
                {
                    var resultValue = result.Response;
                    // The "fromGT" marker steers the refresh branch below. Both markers are
                    // stripped before the response is shown to the user.
                    var isFromGT = resultValue.Contains("fromGT");
                     
               
                    TransmissionStatus = "Informacja";
                    TransmissionLog = result.Response.Replace("fromGT","").Replace("koniecRóżnicowy","");
                    if (documentToSend.ContentDocType != Data.Enums.ContentDocumentType.ServiceDocument)
                    {
                        if (documentToSend.DocType == Data.Enums.DocumentTypes.Completion || documentToSend.DocType == Data.Enums.DocumentTypes.RepeatCompletion)
                        {
                            var refreshDocumentAfterCompletion = (bool)ParametersContainer.Instance.RefreshCompletionDocument.Value;
                            if (refreshDocumentAfterCompletion)
                            {
                                IsButtonVisible = false;
                                string numberGTNewDocument = "";

                                // The number sits between the prefix "Powstał dokument różnicowy "
                                // and "koniecRóżnicowy". The constant 27 is the prefix's length in
                                // characters. For "Powstał dokument różnicowy
                                // ZK-12koniecRóżnicowy", the begin index is 0, the end index is
                                // 32, and Substring(27, 5) gives "ZK-12".
                                if (resultValue.Contains("Powstał dokument różnicowy "))
                                {
                                    int indexBeginNumber = resultValue.IndexOf("Powstał dokument różnicowy ");
                                    if (indexBeginNumber > -1)
                                    {
                                        int indexEndNumber = resultValue.IndexOf("koniecRóżnicowy");
                                        if (indexEndNumber > -1 && indexEndNumber > indexBeginNumber)
                                        {
                                            numberGTNewDocument = resultValue.Substring(indexBeginNumber + 27, indexEndNumber - indexBeginNumber - 27);
                                        }
                                    }
                                }


                                // The local document is kept, flagged as sent, until a refreshed
                                // copy has been fetched below; without the "fromGT" marker that
                                // copy then takes its place.
                                document.WasSended = true;
                                await documentRepository.UpdateItemAsync(document);

                                var newDocument = new Document();
                                // Uses the parsed difference-document number when one was found,
                                // otherwise the number of the document just sent.
                                var address = numberGTNewDocument == "" ? documentToSend.Number : numberGTNewDocument;
                                // Refreshes when a difference document exists, or when no "fromGT"
                                // marker is present. Otherwise the else branch below runs.
                                if (numberGTNewDocument != "" || isFromGT == false)
                                {
                                    var newNoviDocument = await GettHttpResult<NoviDocument>($"novi/documents/SUPERNUMBER/{documentToSend.WarehouseId}/{address}");
                                    // A default ContentDocType is taken to mean that no real
                                    // document came back.
                                    if (newNoviDocument != null && !newNoviDocument.isError && newNoviDocument.ContentDocType != default(Data.Enums.ContentDocumentType))
                                    {
                                        mapper = new DocumentMapper();
                                        newDocument = mapper.NoviDocumentToDocument(newNoviDocument,false);
                                        newDocument.ContentType = Data.Enums.ContentDocumentType.Modified;
                                        if (isFromGT == false)
                                        {
                                            newDocument.WasSended = true;
                                        }

                                        // A refreshed document with no positions is marked
                                        // completed.
                                        if (newDocument.Positions == null || newDocument.Positions.Count == 0)
                                        {
                                            newDocument.IsCompleted = true; 
                                        }

                                        // Only without "fromGT" is the original deleted, so the
                                        // new copy replaces it. With the marker, the original
                                        // stays, flagged as sent, alongside the copy.
                                        if (isFromGT == false)
                                        {
                                            DeleteDocument delete = new DeleteDocument();
                                            await delete.DeleteById(id);
                                        }
                                        await documentRepository.AddItemAsync(newDocument);
                                        await Navigation.PopToRootAsync();
                                    }
                                    else if (newNoviDocument == null || newNoviDocument.DocType == Data.Enums.DocumentTypes.Unkown)
                                    {
                                       // Shown when nothing came back or the type is Unkown; other
                                       // failed fetches pop silently in the branch below.
                                       await WarningMessage("Błąd", "Niepowodzenie przy próbie uaktulnienia dokumentu kompletacji");
                                        await Navigation.PopToRootAsync();
                                    }
                                    else
                                    {
                                        await Navigation.PopToRootAsync();
                                    }
                                }
                                else
                                {
                                    // The document was flagged as sent above.
                                    IsButtonVisible = true;
                                }




                                
                            }
                            else
                            {
                                // Refresh disabled: the document is only flagged as sent, and the
                                // button for deleting it is shown.
                                IsButtonVisible = true;
                                document.WasSended = true;
                                await documentRepository.UpdateItemAsync(document);
                            }
                        }
                        else
                        {
                            IsButtonVisible = true;
                            document.WasSended = true;
                            await documentRepository.UpdateItemAsync(document);
                        }
                    }
                    else
                    {
                        IsButtonVisible = true;
                        document.WasSended = true;
                        await documentRepository.UpdateItemAsync(document);
                    }
                }

                else
                {
                    // On a service-side failure, the local document is left unflagged and can be
                    // sent again.
                    TransmissionStatus = "Transmisja zakończona niepowodzeniem";
                    TransmissionLog = "Przyczyna: " + result.Response;
                }

           

                // Reached only when no exception occurs. If one does, the catch shows a message
                // and IsBusy keeps its earlier value.
                IsBusy = false;

            }
            catch (Exception)
            {
                await WarningMessage("Błąd", "Niepowodzenie przy próbie wysłania dokumentu");
            }

        }

        



       
    }
}
