/*
 * Loads a document's positions for editing and saves quantity changes sent by the position editor.
 * The constructor sets the title and flags, starts an asynchronous reload of the document, and
 * subscribes to "ChangePosition" messages. Each message updates the matching entry in the document
 * passed to the constructor and persists it through PositionRepository.
 */
using PelbeRen.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using PelbeRen.Repository.Models;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Repositories;
using PelbeRen.Data.Enums;

namespace PelbeRen.PresentationLayer.Documents.EditingDocument
{
    public class EditDocumentViewModel : BaseViewModel
    {
        Document _document;
        bool isChangePriceType;
        bool shortDocumentListItems;
        IEnumerable<Position> _positions;

        public EditDocumentViewModel(Document document)
        {
            Title = $"Edycja {document.DocumentTypes}:{document.Number}";
            _document = document;

            // Only UWM documents get editable positions; this flag is copied to each position's
            // IsEnabled.
            isChangePriceType = document.DocumentTypes == DocumentTypes.UWM;

            // The cast assumes the parameter value is a bool; any other value throws here.
            ShortDocumentListItems = (bool)ParametersContainer.Instance.ShortDocumentListItems.Value;

            // The load is async void, so the constructor returns before Positions is filled.
            LoadPositions();

            MessagingCenter.Subscribe<PresentationLayer.Documents.EditingPosition.EditPositionViewModel, Repository.Models.Position>(this, "ChangePosition", async (obj, position) =>
            {
                await ChangePosition(position);
            });

        }
        
        internal void LoadPositions()
        {
            GetPositions(_document.Id);
        }

        internal async Task ChangePosition(Repository.Models.Position positionFull)
        {
            try
            {
                // The search uses the constructor's document, not the reloaded list in Positions,
                // and copies only Quantity. When no Id matches, the null dereference is caught
                // below.
                var existingPosition = _document.Positions.Where(p => p.Id == positionFull.Id).FirstOrDefault();
                existingPosition.Quantity = positionFull.Quantity;

                await DependencyService.Get<PositionRepository>().UpdateItemAsync(existingPosition);
            }
            catch (Exception)
            {
                // Any failure, including the repository update, ends the call without notice.
                return;
            }
        }

        ~EditDocumentViewModel()
        {
            MessagingCenter.Unsubscribe<PresentationLayer.Documents.EditingPosition.EditPositionViewModel, Repository.Models.Position>(this, "");
        }

        private async void GetPositions(int documentId)
        {
            var isRestCenaSprz = TempSettings.UserRestriction.Contains("CenaSprz");
            var isRestCenaZak = TempSettings.UserRestriction.Contains("CenaZak");

            var isCenyZak = TempSettings.DocumentTypesPriceZakList.Contains(_document.DocumentTypes.ToString());

            var document = await DependencyService.Get<DocumentRepository>().GetItemAsync(documentId);

            var list = new List<Repository.Models.Position>();

            // Iterating backwards reverses the order, so stored positions A, B, C appear as C, B,
            // A.
            for (int i = document.Positions.Count - 1; i >= 0; i--) 
            {
                var position = document.Positions[i];

                position.IsEnabled = isChangePriceType;
                position.IsPriceVisible = true;

                // With "CenaZak" restricted and the document type in DocumentTypesPriceZakList,
                // prices are hidden. With "CenaSprz" restricted and the type absent from that
                // list, prices are also hidden.
                if ((isRestCenaZak) & (isCenyZak))
                {
                    position.IsPriceVisible = false;
                }

                if (isRestCenaSprz)
                {
                    if (isCenyZak == false)
                    {
                        position.IsPriceVisible = false;
                    }
                }

                list.Add(position);

            }
            // Assigning the whole list raises a single change notification.
            Positions = list;
        }

        public bool ShortDocumentListItems { get => shortDocumentListItems; set => SetProperty(ref shortDocumentListItems, value); }
        public IEnumerable<Position> Positions { get => _positions; set => SetProperty(ref _positions, value); }
    }
}
