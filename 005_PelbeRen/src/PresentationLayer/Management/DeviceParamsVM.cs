/*
 * View model for a page that lists server devices and lets the user choose which ones require user
 * login. LoadDeviceParams fetches the devices from the server's device endpoint and fills Devices.
 * It also records the serial numbers of login-required devices twice: once as a baseline and once
 * as a working copy. OnSwichToggled edits the working copy and sets IsChangeDeviceParams whenever
 * it differs from the baseline, ignoring order. The save command posts the working copy to the
 * same endpoint and then pops the page, so LoadDeviceParams has to run before toggles or saves.
 */
using Acr.UserDialogs;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.HTTPComunication.Services;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using Plugin.Connectivity;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Management
{
    public class DeviceParamsVM : BaseViewModel
    {
        public INavigation Navigation { get; set; }
        /// <summary>
        /// Serial numbers of the devices that required login when loaded; this is the baseline that
        /// toggles are compared against.
        /// </summary>
        List<String> activeRightsOrg;
        /// <summary>
        /// Working copy of that set; switch toggles edit it and saving sends it.
        /// </summary>
        List<String> activeRightsChanged;

        public Command OnSaveDeviceParams { get; set; }

        List<NoviDevice> devices;
        public List<NoviDevice> Devices { get => devices; set => SetProperty(ref devices, value); }
        NoviDevice device;
        public NoviDevice Device { get => device; set => SetProperty(ref device, value); }

        public DeviceParamsVM(INavigation navigation)
        {
            Navigation = navigation;
            OnSaveDeviceParams = new Command(async () => await ExecuteOnSaveDeviceParamsCommand());
        }

        /// <summary>
        /// Runs as async void, so callers cannot await it and rely on IsBusy instead. Both lists
        /// are recreated on every call, so reloading discards unsaved toggles.
        /// </summary>
        public async void LoadDeviceParams()
        {
            IsBusy = true;

            activeRightsOrg = new List<string>();
            activeRightsChanged = new List<string>();

            ServerName = (String)ParametersContainer.Instance.ServerName.Value;
            PortNumber = (String)ParametersContainer.Instance.PortNumber.Value;
            // The device fetch happens only when this check on server and port passes; otherwise
            // Devices keeps its previous value.
            if (TempSettings.IsCanLogin(ServerName, PortNumber, false))
            {               
                var parameters = await HttpClientService.GetAsync<NoviDevices>(string.Format("http://{0}:{1}/{2}", ServerName, PortNumber, "novi/device"));
                if(parameters != null)
                {
                    Devices = new List<NoviDevice>();
                    foreach (var d in parameters.DeviceItems)
                    {
                        // Each device is copied field by field into a new object that goes into
                        // the bound list.
                        Devices.Add(new NoviDevice()
                        {
                            Id = d.Id,
                            SN =  d.SN,
                            Name = d.Name,
                            Info = d.Info,
                            BehaviorNumber = d.BehaviorNumber,
                            UserLoginRequired = d.UserLoginRequired
                        });
                        // The same serial goes into both lists, so they start out equal and
                        // IsChangeDeviceParams starts out false.
                        if (d.UserLoginRequired)
                        {
                            activeRightsOrg.Add(d.SN);
                            activeRightsChanged.Add(d.SN);
                        }
                    }
                }
            }
            
            IsBusy = false;
            IsChangeDeviceParams = false;
        }

        async Task ExecuteOnSaveDeviceParamsCommand()
        {
            IsBusy = true;
            try
            {
                // Posts the working list of serials to the URL used for loading.
                NoviSerwisResponse response = await HttpClientService.SendAsync(new Uri(string.Format("http://{0}:{1}/{2}", ServerName, PortNumber, "novi/device")), activeRightsChanged);
                if (response.IsError)
                {
                    await UserDialogs.Instance.AlertAsync(new AlertConfig
                    {
                        Title = "Odmowa",
                        Message = response.Response,
                        OkText = "OK"
                    });
                }
                // If sending throws, the error is shown, the busy flag is cleared and the page
                // stays open.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await UserDialogs.Instance.AlertAsync(new AlertConfig
                {
                    Title = "Błąd",
                    Message = ex.Message,
                    OkText = "OK"
                });
                return;
            }
            // Reached only when no exception was thrown, so an error response shows its alert and
            // still returns to the previous page.
            await Navigation.PopAsync();
        }

        public void OnSwichToggled(Switch sw)
        {
            try
            {
                // The device is read from the switch's binding context, and its UserLoginRequired
                // value decides whether its serial joins or leaves the working list.
                NoviDevice d = (NoviDevice)sw.BindingContext;
                if (d != null)
                {
                    if (d.UserLoginRequired)
                    {
                        if (!activeRightsChanged.Contains(d.SN))
                        {
                            activeRightsChanged.Add(d.SN);
                        }
                    }
                    else
                    {
                        if (activeRightsChanged.Contains(d.SN))
                        {
                            activeRightsChanged.Remove(d.SN);
                        }
                    }
                }

                // Sorting makes the comparison ignore order. For example, with baseline [A,B],
                // turning B off leaves [A], which differs; turning it back on gives [A,B] again,
                // which matches, so the flag is cleared.
                bool sequenceEqual = activeRightsOrg.OrderBy(s => s).SequenceEqual(activeRightsChanged.OrderBy(s => s));
                IsChangeDeviceParams = !sequenceEqual;
            }
            catch
            {
            }
        }

        bool isChangeDeviceParams;
        public bool IsChangeDeviceParams { get => isChangeDeviceParams; set => SetProperty(ref isChangeDeviceParams, value); }

        /// <summary>
        /// Set from ParametersContainer in LoadDeviceParams and reused by the save command to build
        /// its URL.
        /// </summary>
        string ServerName = "";
        string PortNumber = "";
    }
}
