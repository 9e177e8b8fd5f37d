/*
 * A view model for a screen that edits which restrictions are active for one selected user or
 * device. LoadRestriction reads the server name and port from ParametersContainer. It fetches the
 * list of users or devices into LocalObjs, then fetches the restrictions for SelectedId and
 * records the active keys in two lists: the loaded baseline and a working copy. OnSwichToggled
 * edits the working copy and sets IsChangeParams whenever it differs from the baseline as a set.
 * The save command posts the working copy with a What==SelectedId marker, alerts on error, then
 * pops the page. LoadRestriction must run first, because it creates both lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.HTTPComunication.Services;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Management
{
    public class RestrictionVM : BaseViewModel
    {
        public INavigation Navigation { get; set; }
        public Command OnSaveParams { get; set; }
        public string SelectedId { get; set; }
        public string What { get; set; }

        /// <summary>
        /// activeRightsOrg keeps the keys that were active when loaded, and activeRightsChanged
        /// starts equal to it and follows the toggles. Comparing the two drives IsChangeParams.
        /// </summary>
        List<string> activeRightsOrg, activeRightsChanged;
        string ServerName = "", PortNumber = "";
        /// <summary>
        /// Once a USER or DEVICE fetch has been tried, this is set to true, even if the response
        /// was null. Later loads on the same instance then skip the object list request.
        /// </summary>
        bool isLocalObjList = false;

        public RestrictionVM(INavigation navigation)
        {
            Navigation = navigation;
            OnSaveParams = new Command(async () => await ExecuteOnSaveParamsCommand());
        }
        
        /// <summary>
        /// Because this is async void, callers cannot await it. IsBusy is the only sign that a load
        /// is still running.
        /// </summary>
        public async void LoadRestriction()
        {
            IsBusy = true;
            activeRightsOrg = new List<string>();
            activeRightsChanged = new List<string>();
            ServerName = (string)ParametersContainer.Instance.ServerName.Value;
            PortNumber = (string)ParametersContainer.Instance.PortNumber.Value;

            // If IsCanLogin fails, both fetches are skipped, but IsBusy and IsChangeParams are
            // still reset below.
            if (TempSettings.IsCanLogin(ServerName, PortNumber, false))
            {
                string uri = "";
                if (!isLocalObjList)
                {
                    uri = $"http://{ServerName}:{PortNumber}/novi/{What}";
                    switch (What.ToUpper())
                    {
                        case "USER": 
                            NoviUsers noviUser = await HttpClientService.GetAsync<NoviUsers>(uri + "/active");
                            if (noviUser != null)
                            {
                                LocalObjs = new List<TempObj>();
                                foreach (var user in noviUser.UserItems)
                                {
                                    LocalObjs.Add(new TempObj {Id = user.Id, Name = user.Name});
                                }
                            }

                            // Jeśli nie ma już odczytu za każdym razem bo w razie problemów wywoła się za każdym razem
                            isLocalObjList = true;
                            break;
                        case "DEVICE":
                            NoviDevices noviDevice = await HttpClientService.GetAsync<NoviDevices>(uri);
                            if (noviDevice != null)
                            {
                                LocalObjs = new List<TempObj>();
                                foreach (var device in noviDevice.DeviceItems)
                                {
                                    // Devices are listed by their SN value in the Name field.
                                    LocalObjs.Add(new TempObj {Id = device.Id, Name = device.SN});
                                }
                            }

                            isLocalObjList = true;
                            break;
                    }
                }

                // An empty SelectedId skips the restriction fetch, so Restrictions and both key
                // lists stay as they were or empty.
                if (SelectedId != "")
                {
                    uri = $"http://{ServerName}:{PortNumber}/novi/Restrictions/{What}/{SelectedId}";
                    NoviRestrictions noviRestrictions = await HttpClientService.GetAsync<NoviRestrictions>(uri);
                    if (noviRestrictions != null)
                    {
                        Restrictions = new List<NoviRestriction>();
                        foreach (var restriction in noviRestrictions.RestrictionItems)
                        {
                            Restrictions.Add(new NoviRestriction
                            {
                                Key = restriction.Key, Info = restriction.Info, IsActive = restriction.IsActive
                            });

                            // Each active key goes into both lists, so right after loading they
                            // are equal and no change is reported.
                            if (restriction.IsActive)
                            {
                                activeRightsOrg.Add(restriction.Key);
                                activeRightsChanged.Add(restriction.Key);
                            }
                        }
                    }
                }
            }

            IsBusy = false;
            // Cleared after loading because the freshly loaded state is the new baseline.
            IsChangeParams = false;
        }

        private async Task ExecuteOnSaveParamsCommand()
        {
            IsBusy = true;

            try
            {
                System.Uri uri = new System.Uri($"http://{ServerName}:{PortNumber}/novi/Restrictions");

                // The marker, for example "User==42", is appended to the same list as the keys, so
                // the request carries both the active keys and the target.
                activeRightsChanged.Add($"{What}=={SelectedId}");

                NoviSerwisResponse noviSerwisResponse = await HttpClientService.SendAsync(uri, activeRightsChanged);

                // A null response throws a NullReferenceException here, which the catch below
                // turns into the generic error alert.
                if (noviSerwisResponse.IsError)
                {
                    await UserDialogs.Instance.AlertAsync(new AlertConfig
                    {
                        Title = "Odmowa", Message = noviSerwisResponse.Response, OkText = "OK"
                    });
                }

                IsBusy = false;
            }
            catch
            {
                IsBusy = false;
                await UserDialogs.Instance.AlertAsync(new AlertConfig
                {
                    Title = "Błąd", Message = "Nie udało się zapisać ograniczeń.", OkText = "OK"
                });
            }

            // The page is popped in every outcome, including denial and failure.
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Reads IsActive from the switch's bound NoviRestriction, so whether the key is added or
        /// removed follows that property. The Contains checks keep each key at most once. Any
        /// exception, such as toggling before LoadRestriction created the lists, is swallowed and
        /// leaves IsChangeParams as it was.
        /// </summary>
        public void OnSwichToggled(Switch sw)
        {
            try
            {
                NoviRestriction noviRestriction = (NoviRestriction) sw.BindingContext;

                if (noviRestriction != null)
                {
                    if (noviRestriction.IsActive)
                    {
                        if (!activeRightsChanged.Contains(noviRestriction.Key))
                        {
                            activeRightsChanged.Add(noviRestriction.Key);
                        }
                    }
                    else
                    {
                        if (activeRightsChanged.Contains(noviRestriction.Key))
                        {
                            activeRightsChanged.Remove(noviRestriction.Key);
                        }
                    }
                }

                // Sprawdzam czy uprawnienia się zmieniły
                bool isChanged = !activeRightsOrg.OrderBy(s => s).SequenceEqual(activeRightsChanged.OrderBy(s => s));
                // Both lists are sorted first, so order is ignored. For example, with a baseline
                // of [A,B], switching A off and then on gives [B,A], which still counts as
                // unchanged.
                IsChangeParams = isChanged;
            }
            catch
            {
            }
        }

        #region Properties

        List<NoviRestriction> restrictions;

        /// <summary>
        /// Replaced as a whole on each load. SetProperty raises the change notification that bound
        /// views rely on.
        /// </summary>
        public List<NoviRestriction> Restrictions
        {
            get => restrictions;
            set => SetProperty(ref restrictions, value);
        }

        NoviRestriction restriction;

        public NoviRestriction Restriction
        {
            get => restriction;
            set => SetProperty(ref restriction, value);
        }

        bool isChangeParams;

        public bool IsChangeParams
        {
            get => isChangeParams;
            set => SetProperty(ref isChangeParams, value);
        }

        TempObj localObj;

        public TempObj LocalObj
        {
            get => localObj;
            set => SetProperty(ref localObj, value);
        }
        
        List<TempObj> localObjs;

        /// <summary>
        /// Also replaced as a whole rather than filled in place, so views bound to it are notified
        /// through SetProperty.
        /// </summary>
        public List<TempObj> LocalObjs
        {
            get => localObjs;
            set => SetProperty(ref localObjs, value);
        }

        #endregion
    }
}
