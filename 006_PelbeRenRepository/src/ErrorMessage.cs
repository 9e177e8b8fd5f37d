/*
 * Shows an Acr.UserDialogs alert with one OK button, its default title matching Database's failure
 * alert.
 */
using System;
using System.Threading.Tasks;

namespace PelbeRen.Repository
{
    public class ErrorMessage
    {
        public async Task Alert(string mesage, string title = "Błąd")
        {
            await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(new Acr.UserDialogs.AlertConfig
            {
                Title = title,
                Message = mesage,
                OkText = "OK"
            });
        }
    }
}
