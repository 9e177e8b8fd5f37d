/*
 * Deletes one document position by id through the PositionRepository resolved from the
 * DependencyService. It also holds a yes/no dialog asking whether the warehouse stock should
 * change after a position is removed.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Documents.DeletingDocuments
{
    public class DeletePositionViewModel : BaseViewModel
    {
        #region Public

        /// <summary>
        /// No try/catch here, so any exception from the lookup or the delete reaches the caller.
        /// </summary>
        internal async Task DeletePosition(int positionId)
        {
            var repository = Xamarin.Forms.DependencyService.Get<PositionRepository>();

            var position = await repository.GetItemAsync(positionId);

            await repository.DeleteItemAsync(position);
        }

        internal async Task ModifyWarehouseState(DocumentTypes documentTypes, Position position)
        {
        }

        private async Task DoModifyWarehouseState(Position position)
        {
            await Alert();
        }

        /// <summary>
        /// Returns true when the user taps "Tak" and false when the user taps "Nie".
        /// </summary>
        private async Task<bool> Alert()
        {
            var answer = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
            {
                Title = "Zmodyfikować stan magazynowy?",
                Message =
                    "Czy po usunięciu pozycji ma zostać zmieniony stan magazynowy?",
                OkText = "Tak",
                CancelText = "Nie",
            });

            return answer;
        }

        #endregion
    }
}
