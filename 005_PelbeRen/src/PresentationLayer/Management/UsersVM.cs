/*
 * Backs a user-management screen that fetches users from a server's /novi/user endpoint, lets the
 * operator toggle which users are active or add a new one, and sends the result back. LoadUsers
 * reads the server name and port from ParametersContainer, rebuilds Users, and records the active
 * symbols twice: once as the original snapshot and once as the working set. Switch toggles edit
 * only the working set and raise IsChangeActiveUsers when the two differ. Saving posts the working
 * set and navigates back; adding posts one user, clears the entry fields and reloads. ServerName
 * and PortNumber are filled only by LoadUsers, so it must run before either command builds its
 * URL.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.HTTPComunication.Services;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository;
using PelbeRen.Repository.Models;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace PelbeRen.PresentationLayer.Management
{
    public class UsersVM : BaseViewModel
    {
        public INavigation Navigation { get; set; }
        public Command OnSaveUsersChange { get; set; }
        public Command OnUserAdd { get; set; }

        /// <summary>
        /// activeUsersOrg holds the active symbols as loaded, and activeUsersChanged starts as a
        /// copy that OnSwichToggled edits; both are null until LoadUsers runs and are recreated by
        /// each call to it.
        /// </summary>
        List<string> activeUsersOrg;
        List<string> activeUsersChanged;

        List<NoviUser> users;
        public List<NoviUser> Users
        {
            get { return users; }
            set { SetProperty(ref users, value); }
        }

        NoviUser user;
        public NoviUser User
        {
            get { return user; }
            set { SetProperty(ref user, value); }
        }

        bool isChangeActiveUsers;
        public bool IsChangeActiveUsers
        {
            get { return isChangeActiveUsers; }
            set { SetProperty(ref isChangeActiveUsers, value); }
        }
        /// <summary>
        /// Empty until LoadUsers copies them from ParametersContainer; the commands reuse whatever
        /// values the last load stored.
        /// </summary>
        string ServerName = "";
        string PortNumber = "";

        string userName;
        public string UserName
        {
            get { return userName; }
            set { SetProperty(ref userName, value); }
        }

        string userSymbol;
        public string UserSymbol
        {
            get { return userSymbol; }
            set { SetProperty(ref userSymbol, value); }
        }

        string userPass;
        public string UserPass
        {
            get { return userPass; }
            set { SetProperty(ref userPass, value); }
        }

        bool isEntryUserVisible;
        public bool IsEntryUserVisible
        {
            get { return isEntryUserVisible; }
            set { SetProperty(ref isEntryUserVisible, value); }
        }

        public UsersVM(INavigation navigation)
        {
            Navigation = navigation;
            OnSaveUsersChange = new Command(async () => await ExecuteOnSaveUsersChangeCommand());
            OnUserAdd = new Command(async () => await ExecuteOnUserAddCommand());

        }

        /// <summary>
        /// Both symbol lists are reset before the login check, so if IsCanLogin fails or the GET
        /// returns null they end up empty while Users keeps its previous value.
        /// </summary>
        public async void LoadUsers()
        {
            IsBusy = true;
            IsEntryUserVisible = false;
            activeUsersOrg = new List<string>();
            activeUsersChanged = new List<string>();
            ServerName = (string)ParametersContainer.Instance.ServerName.Value;
            PortNumber = (string)ParametersContainer.Instance.PortNumber.Value;
            if (TempSettings.IsCanLogin(ServerName, PortNumber, false))
            {
                NoviUsers noviUsers = await HttpClientService.GetAsync<NoviUsers>($"http://{ServerName}:{PortNumber}/novi/user");
                if (noviUsers != null)
                {
                    Users = new List<NoviUser>();
                    foreach (NoviUser item in noviUsers.UserItems)
                    {
                        // Each item is copied into a new NoviUser, and Users is bound to these
                        // copies rather than to the deserialized instances.
                        Users.Add(new NoviUser() { Name = item.Name, Symbol = item.Symbol, Pass = item.Pass, IsActive = item.IsActive });
                        if (item.IsActive)
                        {
                            // Each active symbol goes into both lists, so right after a load they
                            // are equal, which is why IsChangeActiveUsers is reset to false at the
                            // end.
                            activeUsersOrg.Add(item.Symbol);
                            activeUsersChanged.Add(item.Symbol);
                        }
                    }
                }
            }
            IsEntryUserVisible = true;
            IsBusy = false;
            IsChangeActiveUsers = false;

        }

        /// <summary>
        /// When the server reports an error, an alert is shown but the fields are still cleared and
        /// the list reloaded; only an exception skips the reset and reload.
        /// </summary>
        async Task ExecuteOnUserAddCommand()
        {
            IsBusy = true;
            NoviSerwisResponse serwisResponse;
            try
            {
                var uriUsers = new System.Uri($"http://{ServerName}:{PortNumber}/novi/user");
                NoviUser user = new NoviUser() { Name = UserName, Symbol = UserSymbol, Pass = UserPass, IsActive = true };
                serwisResponse = await HttpClientService.SendAsync(uriUsers, user);
                if (serwisResponse.IsError)
                {
                    await UserDialogs.Instance.AlertAsync(new AlertConfig() { Title = "Odmowa", Message = serwisResponse.Response, OkText = "OK" });
                }
                IsBusy = false;
            }
            catch (System.Exception ex)
            {
                IsBusy = false;
                await UserDialogs.Instance.AlertAsync(new AlertConfig() { Title = "Odmowa", Message = ex.Message, OkText = "OK" });
                return;
            }
            UserPass = "";
            UserName = "";
            UserSymbol = "";
            LoadUsers();
        }


        /// <summary>
        /// Sends the full list of active symbols rather than individual changes; the page is popped
        /// whenever no exception is thrown, even after an error response and its alert.
        /// </summary>
        async Task ExecuteOnSaveUsersChangeCommand()
        {
            IsBusy = true;
            NoviSerwisResponse serwisResponse;
            try
            {
                serwisResponse = await HttpClientService.SendAsync(new System.Uri($"http://{ServerName}:{PortNumber}/novi/user"), activeUsersChanged);
                if (serwisResponse.IsError)
                {
                    await UserDialogs.Instance.AlertAsync(new AlertConfig() { Title = "Odmowa", Message = serwisResponse.Response, OkText = "OK" });
                }
                IsBusy = false;
            }
            catch (System.Exception ex)
            {
                IsBusy = false;
                await UserDialogs.Instance.AlertAsync(new AlertConfig() { Title = "Odmowa", Message = ex.Message, OkText = "OK" });
                return;
            }
            await Navigation.PopAsync();
        }

        /// <summary>
        /// The Switch's BindingContext is taken as its NoviUser, whose IsActive is read as already
        /// holding the toggled state; the symbol is then added or removed without creating
        /// duplicates.
        /// </summary>
        public void OnSwichToggled(Switch sw)
        {
            try
            {
                var user = (NoviUser)sw.BindingContext;
                if (user!=null)
                {
                    if (user.IsActive)
                    {
                        if (!activeUsersChanged.Contains(user.Symbol))
                        {
                            activeUsersChanged.Add(user.Symbol);
                        }
                    }
                    else
                    {
                        if (activeUsersChanged.Contains(user.Symbol))
                        {
                            activeUsersChanged.Remove(user.Symbol);
                        }
                    }
                }
                // Sorting ignores order: with original [A,B], turning A off then on gives [B,A],
                // which sorts equal, so IsChangeActiveUsers returns to false.
                bool equal = activeUsersOrg.OrderBy(s => s).SequenceEqual(activeUsersChanged.OrderBy(s => s));
                IsChangeActiveUsers = !equal;
            }
            catch { }
        }
    }



}
