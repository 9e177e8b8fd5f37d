/*
 * Deletes stored documents and, per document, may add position quantities back onto product
 * warehouse stock, using repositories resolved through DependencyService. DeleteDocuments clears
 * the whole DocumentRepository. ChangeWarehouseState branches on each document's type and asks a
 * yes/no question before touching stock. Errors in either method are caught and shown as a warning
 * dialog rather than thrown to the caller.
 */
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace PelbeRen.PresentationLayer.Documents.DocumentsList
{
	class DeleteDocumentsViewModel:BaseViewModel
	{
		internal async Task DeleteDocuments()
		{
			var _dataManager = DependencyService.Get<DocumentRepository>();
			try
			{
				await _dataManager.DeleteAllAsync();
			}
			catch (Exception e)
			{
				// The exception is swallowed after the dialog, so the caller's await completes
				// normally even when nothing was deleted.
				await WarninigMessage("Wystąpił błąd podczas usuwania dokumentów", "Błąd");

				return;
			}
		}

		internal async Task ChangeWarehouseState(ICollection<Document> Documents)
		{
			try
			{
				foreach (var document in Documents)
				{
					switch (document.DocumentTypes)
					{
						// ZyP documents go through DoModifyWarehouseState, which shows the
						// confirmation but does not change any stock.
						case DocumentTypes.ZyP:
								await DoModifyWarehouseState(document);
							break;
						case DocumentTypes.Inwentaryzacja:
							break;
						default:
							// One prompt per document. On confirmation, each position's Quantity
							// is added to the product found by its barcode. For example, stock 10
							// and quantity 3 gives 13.
							if (await Alert(document.Number))
							{
								foreach (var position in document.Positions)
								{
									var repository = DependencyService.Get<ProductRepository>();
									var product = await repository.GetProductByBarcodeAsync(position.Barcode);
									product.WarehouseState += position.Quantity;
									await repository.UpdateItemAsync(product);
								}
								
							}
							break;
					}
				}
				
			}
			catch (Exception e)
			{
				// An exception ends the loop. Later documents are skipped, and stock updates
				// already saved stay in place.
				await WarninigMessage("Wystąpił błąd podczas zmiany stanu magazynowego", "Uwaga");
				return;
			}
		}

		private async Task DoModifyWarehouseState(Document document)
		{
			await Alert(document.Number + " zobacz w kod");
		}

		private async Task<bool> Alert(string number)
		{
			return await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig() { Title = "Zmodyfikować stan magazynowy?", Message = $"Czy po usunięciu dokumentu {number} ma zostać zmieniony stan magazynowy?", OkText = "Tak", CancelText = "Nie" });
		}
	}
}
