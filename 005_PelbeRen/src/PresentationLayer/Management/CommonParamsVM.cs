/*
 * Loads a list of switchable permission flags from a server endpoint built from the stored server
 * name and port. It tracks which keys the user switches on or off and posts the resulting set of
 * active keys back to the same endpoint. LoadCommonParams must run before OnSwichToggled, because
 * it creates the two key lists that the toggle handler edits and compares. On success or on a
 * server refusal the page is closed; after an exception a dialog is shown and the page stays open.
 */
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.HTTPComunication.Services;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication;
using PelbeRen.Repository.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Management
{
    public class CommonParamsVM : BaseViewModel
    {
        public INavigation Navigation { get; set; }

        /// <summary>
        /// Komendy interakcji z UI.
        /// </summary>
        public Command OnSaveCommonParams { get; set; }

        /// <summary>
        /// Server name and port are read at load time and reused by the save, so a save goes to the
        /// address read by the last load.
        /// </summary>
        private String ServerName = "";
        private String PortNumber = "";
        /// <summary>
        /// activeRightsOrg holds the keys that were active on the server at load.
        /// activeRightsChanged starts with the same keys and then follows the switches.
        /// </summary>
        private List<string> activeRightsOrg;
        private List<string> activeRightsChanged;
        private List<NoviBasicPermission> basicPermissions;
        public List<NoviBasicPermission> BasicPermissions
        {
            get { return basicPermissions; }
            set { SetProperty(ref basicPermissions, value); }
        }

        NoviBasicPermission basicPermission;
        public NoviBasicPermission BasicPermission
        {
            get { return basicPermission; }
            set { SetProperty(ref basicPermission, value); }
        }

        private bool isChangeCommonParams;
        public bool IsChangeCommonParams
        {
            get { return isChangeCommonParams; }
            set { SetProperty(ref isChangeCommonParams, value); }
        }


        public CommonParamsVM(INavigation navigation)
        {
            this.Navigation = navigation;
            //Instancje komend interakcji z UI.
            OnSaveCommonParams = new Command(async () => await ExecuteOnSaveCommonParamsCommand());
        }

        /// <summary>
        /// Pobiera aktualne parametry
        /// </summary>
        public async void LoadCommonParams()
        {
            IsBusy = true;
            activeRightsOrg= new List<string>();
            activeRightsChanged = new List<string>();

            ServerName = (String)ParametersContainer.Instance.ServerName.Value;
            PortNumber = (String)ParametersContainer.Instance.PortNumber.Value;

            // If this check fails, both lists stay empty and BasicPermissions is not replaced, so
            // the page just stops being busy with no change flagged.
            if (TempSettings.IsCanLogin(ServerName, PortNumber, false))
            {
                NoviBasicPermissions basicPerm = await HttpClientService.GetAsync<NoviBasicPermissions>("http://" + ServerName + ":" + PortNumber + "/" + "novi/commonParams");
                if (basicPerm!=null)
                {                    

                    // A new list is assigned before filling, so SetProperty raises one
                    // notification for the list itself. The Add calls that follow are on a plain
                    // List and raise none.
                    BasicPermissions = new List<NoviBasicPermission>();
                    foreach(var item in basicPerm.BasicPermissionItems)
                    {
                        BasicPermissions.Add(new NoviBasicPermission() { Key = item.Key, Info = item.Info, IsActive=item.IsActive });
                        if (item.IsActive) {
                            activeRightsOrg.Add(item.Key);
                            activeRightsChanged.Add(item.Key);
                        }
                    }
                }
            }

            IsBusy = false;
            // Reset after loading so that freshly loaded values count as unchanged.
            IsChangeCommonParams = false;
        }

        /// <summary>
        /// Akcja zapisu parametrów
        /// </summary>
        private async Task ExecuteOnSaveCommonParamsCommand()
        {
            IsBusy = true;
            try
            {
                // Sends the full set of currently active keys, not only the ones that changed.
                NoviSerwisResponse response = await HttpClientService.SendAsync(new Uri("http://" + ServerName + ":" + PortNumber + "/" + "novi/commonParams"), this.activeRightsChanged);

                // Sprawdź wynik działania komendy wykonanej na serwerze,
                if (response.IsError)
                {
                    await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(new Acr.UserDialogs.AlertConfig()
                    {
                        Title = "Odmowa",
                        Message = response.Response,
                        OkText = "OK"
                    });
                }

                // On an IsError response, execution continues past the dialog and still reaches
                // PopAsync.
                IsBusy = false;
            }
            catch (Exception)
            {
                IsBusy = false;
                await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(new Acr.UserDialogs.AlertConfig()
                {
                    Title = "Błąd",
                    Message = "Nie udało się zapisać parametrów.",
                    OkText = "OK"
                });
                // Returning here skips PopAsync, so the page stays open after an exception.
                return;
            }
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Akcja zmiany parametrów
        /// </summary>
        /// <param name="sw"></param>
        public void OnSwichToggled(Switch sw)
        {
            try
            {
                // The switch's binding context is taken to be the row's permission, and its
                // IsActive is read as already holding the new switch state.
                object bk = sw.BindingContext;
                NoviBasicPermission basicPermission = (NoviBasicPermission)bk;
                if (basicPermission != null) {
                    if (basicPermission.IsActive) {
                        // The Contains checks keep each key in the list at most once, so repeated
                        // toggles never duplicate or fail on removal.
                        if (!activeRightsChanged.Contains(basicPermission.Key))
                        {
                            activeRightsChanged.Add(basicPermission.Key);
                        }
                    }
                    else
                    {
                        if(activeRightsChanged.Contains(basicPermission.Key))
                        {
                            activeRightsChanged.Remove(basicPermission.Key);
                        }
                    }
                }

                // Both lists are sorted before comparing, so order is ignored. For example, with
                // original [A,B], switching A off and on gives [B,A], which sorts to [A,B], so
                // IsChangeCommonParams becomes false.
                bool isEqual = activeRightsOrg.OrderBy(s => s).SequenceEqual(activeRightsChanged.OrderBy(s => s));
                IsChangeCommonParams = !isEqual;
            }
            catch { }
        }
    }    
}
