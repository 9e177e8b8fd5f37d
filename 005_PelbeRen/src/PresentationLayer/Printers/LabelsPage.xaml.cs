/*
 * Lets the user pick the active print label from a list and saves the choice. Five built-in labels
 * are always listed; the search button asks the server for extra label names, which are added as
 * file labels. Selecting a built-in label copies its name and ClassId code into TempSettings.
 * Selecting a file label downloads its content and stores it as a ZPL template if it starts with
 * "^XA" and ends with "^XZ", or otherwise as JSON parsed into Etykieta. Unless the content was
 * rejected, the label's name, code and type are then saved to the settings repository under the
 * property "Label".
 */
using Acr.UserDialogs;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.HTTPComunication.Services;
using PelbeRen.Repository.Helpers;
using PelbeRen.Repository.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Printers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelsPage : ContentPage
    {
        /// <summary>
        /// Shared with the XAML bindings; its LLabels feeds the list and ActiveLabel shows the
        /// current choice.
        /// </summary>
        private LabelsViewModel viewModel;

        public LabelsPage()
        {
            InitializeComponent();
            BindingContext = viewModel = new LabelsViewModel();
        }
        
        /// <summary>
        /// Replaces LLabels with a new list holding only the built-in labels, which drops any file
        /// labels added earlier. Each label's ClassId is its code, and the Detail "etykieta
        /// natywna" is how OnSelected tells built-in labels from file labels.
        /// </summary>
        private void addLabels()
        {
            List<ImageCell> labels = new List<ImageCell>();
            labels.Add(
                new ImageCell()
                {
                    Text = "wzór 01,32x20 EAN13 ZPL unicode",
                    Detail = "etykieta natywna",
                    ImageSource = "ZPL1.png",
                    ClassId = "ZPL1"
                }
                );
            labels.Add(
                new ImageCell()
                {
                    Text = "wzór 02,32x20 CODE128 ZPL unicode",
                    Detail = "etykieta natywna",
                    ImageSource = "ZPL3.png",
                    ClassId = "ZPL3"
                }
                );
            labels.Add(
                new ImageCell()
                {
                    Text = "wzór 03,50x30 EAN13 ZPL unicode",
                    Detail = "etykieta natywna",
                    ImageSource = "ZPL2.png",
                    ClassId = "ZPL2"
                }
                );
            labels.Add(
                new ImageCell()
                {
                    Text = "wzór 04,50x30 EAN13 ZPL unicode",
                    Detail = "etykieta natywna",
                    ImageSource = "ZPL4",
                    ClassId = "ZPL4"
                }
                );
            labels.Add(
                new ImageCell()
                {
                    Text = "wzór 05,50x30 CODE128 ZPL unicode",
                    Detail = "etykieta natywna",
                    ImageSource = "ZPL5",
                    ClassId = "ZPL5"
                }
                );
            viewModel.LLabels = labels;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The active label is read from TempSettings on each appearance, so a choice made
            // earlier is shown when the page opens again.
            viewModel.ActiveLabel = TempSettings.LabelName;
            addLabels();
        }

        private async void OnSearchButton(object sender, EventArgs e)
        {
            string host = (string)ParametersContainer.Instance.ServerName.Value;
            string port = (string)ParametersContainer.Instance.PortNumber.Value;
            // The server returns the list of file-label names; a null or empty list leaves the
            // current list unchanged.
            List<string> list = await HttpClientService.GetAsync<List<string>>($"http://{host}:{port}/{"Novi/Labels"}");
            if (list!=null)
            {
                if (list.Count > 0)
                {
                    addLabels();
                    // addLabels runs first so the file labels are appended to a fresh built-in
                    // list; searching twice does not duplicate them.
                    List<ImageCell> labels = new List<ImageCell>(viewModel.LLabels);
                    foreach (string item in list)
                    {
                        // File labels get no ClassId; their Detail text is what sends them to the
                        // download branch in OnSelected.
                        labels.Add(
                            new ImageCell()
                            {
                                Text = item,
                                Detail = "etykieta plikowa",
                                ImageSource = ""
                            }
                            );
                    }
                    viewModel.LLabels = labels;
                }
            }
        }

        private async void OnSelected(Object sender, EventArgs e)
        {
            // A null selection returns early, so nothing is saved when the selection is cleared.
            ImageCell item = (ImageCell)((ListView)sender).SelectedItem;
            if (item == null) return;
            bool isError = false;
            if(item.Detail== "etykieta natywna")
            {
                TempSettings.LabelName = item.Text;
                TempSettings.LabelCode = item.ClassId;
                // The "NAT" type with a null LabelEtykieta marks a built-in label whose code is
                // its ClassId, for example "ZPL3".
                TempSettings.LabelType = "NAT";
                TempSettings.LabelEtykieta = null;
                viewModel.ActiveLabel = TempSettings.LabelName;
            }
            else
            {
                string host = (string)ParametersContainer.Instance.ServerName.Value;
                string port = (string)ParametersContainer.Instance.PortNumber.Value;
                // The label's name is appended to the list path to fetch that one file; its
                // content is used only when exactly one string comes back.
                List<string> list = await HttpClientService.GetAsync<List<string>>($"http://{host}:{port}/{"Novi/Labels"}/{item.Text}");
                if (list != null)
                {
                    if (list.Count == 1)
                    {
                        string zawartosc = list[0].Trim();
                        // Six characters is the shortest text that can hold both three-character
                        // markers; for example, "^XA^XZ" passes all three checks.
                        if (zawartosc.Length < 6) isError = true;
                        if (!isError && zawartosc.Substring(0, 3) != "^XA") isError = true;
                        if (!isError && zawartosc.Substring(zawartosc.Length - 3, 3) != "^XZ") isError = true;
                        // Text without the ZPL markers gets a second try as JSON, and isError is
                        // reset so that only a failed parse rejects it.
                        if (isError)
                        {
                            isError = false;
                            try
                            {
                                Etykieta etykieta = Newtonsoft.Json.JsonConvert.DeserializeObject<Etykieta>(zawartosc);
                                TempSettings.LabelName = item.Text;
                                // For JSON labels the raw text is stored as the code, and the
                                // parsed object is kept in LabelEtykieta.
                                TempSettings.LabelCode = zawartosc; 
                                TempSettings.LabelType = "JSON";
                                TempSettings.LabelEtykieta = etykieta;
                            }
                            catch
                            {
                                isError = true;
                            }
                        }
                        else
                        {
                            TempSettings.LabelName = item.Text;
                            // Named placeholders become positional indexes, so "{nazwa}" turns
                            // into "{0}" and "{kod}" into "{4}".
                            TempSettings.LabelCode = zawartosc.Replace("{nazwa}", "{0}").Replace("{symbol}", "{1}").Replace("{cena}", "{2}").Replace("{jm}", "{3}").Replace("{kod}", "{4}"); ;
                            TempSettings.LabelType = "ZPL";
                            TempSettings.LabelEtykieta = null;
                        }
                        if (!isError)
                        {
                            viewModel.ActiveLabel = TempSettings.LabelName;
                        }
                        else
                        {
                            // A rejected file leaves TempSettings and the shown active label as
                            // they were, and the save below is skipped.
                            UserDialogs.Instance.Alert($"Niewłaściwy format w pliku {item.Text}", "Odmowa");
                        }
                    }
                }
            }
            if(!isError)
            {
                List<Settings> settings = new List<Settings>();
                settings.Add(
                    new Settings()
                    {
                        Property = "Label",
                        Value1 = TempSettings.LabelName,
                        Value2 = TempSettings.LabelCode,
                        Value3= TempSettings.LabelType
                    });
                // The delete targets rows whose Property is "Label" and runs before the add, so
                // the new row is written after the old one is cleared.
                await DependencyService.Get<Repository.Repositories.SettingsRepository>().DeleteItems("Settings", "Property", "Label", "");
                await DependencyService.Get<Repository.Repositories.SettingsRepository>().AddItemsAsync(settings);
            }
        }
    }
}
