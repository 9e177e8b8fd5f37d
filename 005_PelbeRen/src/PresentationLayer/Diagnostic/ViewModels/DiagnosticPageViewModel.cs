/*
 * Loads the diagnostic parameter list into a bindable collection for the diagnostic page. The list
 * is filled only when LoadItemsCommand runs, and any failure is shown to the user as a warning
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelbeRen.Data;
using PelbeRen.PresentationLayer.Configuration.ViewModels;
using PelbeRen.Configuration;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Diagnostic.ViewModels
{
    public class DiagnosticPageViewModel : ConfigurationBaseViewModel
    {
        public ObservableRangeCollection<ParameterObject>               Parameters { get; set; }
        public Command                                                  LoadItemsCommand { get; set; }
        
        public DiagnosticPageViewModel()
        {

            Parameters = new ObservableRangeCollection<ParameterObject>();
            // The command wraps the async loader so a binding can start it. Errors never reach the
            // command because the loader catches them itself.
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }
        public async Task ExecuteLoadItemsCommand()
        {
            try
            {
                // The list is cleared before the await, so it stays empty if the fetch throws.
                Parameters.Clear();
                
                List<ParameterObject> settings = await ParametersContainer.GetDiagnosticParameters();
                // The list is rebuilt from the fetched list rather than merged with old entries.
                Parameters.ReplaceRange(settings);
            }
            catch (Exception)
            {
                string msgText = "Wczytanie widoku nie powiodło się";
                // The loader catches every exception here and does not rethrow it, so the caller
                // only ever sees a warning dialog.
                await WarninigMessage(msgText, "Uwaga");
            }
        }
    }
}
