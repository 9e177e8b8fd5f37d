/*
 * Serves as the shared base for view models. It exposes bindable flags and connection settings
 * that are copied from the ParametersContainer singleton during construction, and each one raises
 * change notification through SetProperty. Construction also hooks a connectivity-change handler
 * that recolors the navigation bar. Derived view models can look up configured colors, trim the
 * navigation stack back to a chosen page type, and show an alert dialog.
 */
using Acr.UserDialogs;
using PelbeRen.Configuration;
using PelbeRen.Data;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.ViewModels
{
    public class BaseViewModel : ObservableObject
    {
        bool isBusy = false;
        string title = string.Empty;
        bool _isDisplayed;
        bool _canDisplayKeyboard;
        bool _canModifyWarehouseState;
        bool _showContractor;
        bool _transmissionThroughHttp;
        string _serverAddress;
        string _portNumber;
        bool isVisiblee = true;

        public bool IsVisiblee
        {
            get { return isVisiblee; }
            set { SetProperty(ref isVisiblee, value); }
        }

        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }
        public bool IsDisplayed
        {
            get { return _isDisplayed; }
            set { SetProperty(ref _isDisplayed, value); }
        }

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        public bool CanDisplayKeyboard
        {
            get { return _canDisplayKeyboard; }
            set { SetProperty(ref _canDisplayKeyboard, value); }
        }

        public bool CanModifyWarehouseState
        {
            get { return _canModifyWarehouseState; }
            set { SetProperty(ref _canModifyWarehouseState, value); }
        }

        public bool ShowContractor
        {
            get { return _showContractor; }
            set { SetProperty(ref _showContractor, value); }
        }

        public bool TransmissionThroughHttp
        {
            get { return _transmissionThroughHttp; }
            set { SetProperty(ref _transmissionThroughHttp, value); }
        }

        public string ServerName
        {
            get { return _serverAddress; }
            set { SetProperty(ref _serverAddress, value); }
        }

        public string PortNumber
        {
            get { return _portNumber; }
            set { SetProperty(ref _portNumber, value); }
        }

        public BaseViewModel()
        {
            // The casts assume each parameter's Value holds a bool or a string. The properties
            // keep snapshots, so later changes in ParametersContainer don't reach them unless they
            // are set again.
            CanDisplayKeyboard = (bool)ParametersContainer.Instance.CanDisplayKeyboard.Value;
            CanModifyWarehouseState = (bool)ParametersContainer.Instance.ModifyWarehouseState.Value;
            ShowContractor = (bool)ParametersContainer.Instance.ShowContractor.Value;
            TransmissionThroughHttp = (bool)ParametersContainer.Instance.TransmissionThroughHttp.Value;
            ServerName = (string)ParametersContainer.Instance.ServerName.Value;
            PortNumber = (string)ParametersContainer.Instance.PortNumber.Value;
            SetBarColor();
        }

        private void SetBarColor()
        {
            // Each constructed view model adds its own handler. The handler reads the HTTP flag
            // from ParametersContainer when the event fires, not from the TransmissionThroughHttp
            // property, and it assumes MainPage is a NavigationPage.
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityTypeChanged += (sender, args) =>
            {
                // The bar turns red only when the device is disconnected and HTTP transmission is
                // enabled. Every other combination gets the same orange.
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected && (bool)ParametersContainer.Instance.TransmissionThroughHttp.Value)
                {
                    (Application.Current.MainPage as NavigationPage).BarBackgroundColor = Color.Red;
                }
                else if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected && (bool)ParametersContainer.Instance.TransmissionThroughHttp.Value)
                {
                    (Application.Current.MainPage as NavigationPage).BarBackgroundColor = Color.FromHex("#FF9800");
                }
                else
                {
                    (Application.Current.MainPage as NavigationPage).BarBackgroundColor = Color.FromHex("#FF9800");
                }
            };
        }

        /// <summary>
        /// Zwraca kolor według podanej właściwości z ustawień kolorów; gdy go brak - kolor czarny
        /// </summary>
        public System.Drawing.Color GetColorToProperty(string property)
        {
            try
            {
                // The first entry whose Property matches wins. Any exception during lookup or
                // parsing is caught below and also yields black.
                var color = TempSettings.ColorSettings.Find(p => p.Property == property);
                if (color == null)
                {
                    return Xamarin.Forms.Color.Black;
                }
                return Xamarin.Forms.Color.FromHex(color.ColorHex);
            }catch (Exception)
            {
                return Xamarin.Forms.Color.Black;
            }
        }

        /// <summary>
        /// Cofanie do wskazanego widoku ponad wszystko, resetuje stos widoków
        /// </summary>
        /// <param name="destinationPage">Typ docelowy (Page)</param>
        /// <param name="navigation">Stos nawigacji</param>
        public void ReturnToSelectedPage(Type destinationPage, INavigation navigation)
        {
            int startPoint = 0;
            int numberOfItemToRemove = 0;
            // The scan runs downward from the page just below the top and stops before index 0, so
            // neither the top page nor the root is ever matched. For example, with [Root, A, B, C,
            // Top] and destination A, C and then B are counted, leaving startPoint = 2 and
            // numberOfItemToRemove = 2. If no page matches, every page between the root and the
            // top is counted.
            for(int i=navigation.NavigationStack.Count-2;i > 0; --i)
            {
                if (navigation.NavigationStack[i].GetType().Equals(destinationPage))
                {
                    break;
                }
                startPoint = i;
                numberOfItemToRemove += 1;
            }

            // Removing at the same index works because each removal shifts the later pages down.
            // In the example, index 2 removes B and then C, leaving [Root, A, Top].
            for (int i=0;i<numberOfItemToRemove; ++i )
            {
                navigation.RemovePage(navigation.NavigationStack[startPoint]);
            }
            // Popping the top page leaves the destination, or the root when nothing matched,
            // visible. The pop isn't awaited, so this method returns before navigation completes.
            navigation.PopAsync();
        }

        public async Task WarninigMessage(string message, string title = "Uwaga")
        {
            // The returned task finishes only after the user dismisses the single OK button.
            await UserDialogs.Instance.AlertAsync(new AlertConfig()
            {
                Title = title,
                Message = message,
                OkText = "OK"
            });
        }
    }
}
