/*
 * Lets the user pick a background color for six labels, each tied to a fixed property key string,
 * and persists the choices. OnAppearing sets every label to black, then applies the colors in
 * TempSettings.ColorSettings and keeps each hex text in the label's StyleId.
 * Picker_SelectedIndexChanged matches the picker's Title against the same keys and copies the
 * chosen color from the view model's list into the label and its StyleId. OnDisappearing reads the
 * six StyleId values back, replaces the repository contents with them and rebuilds
 * TempSettings.ColorSettings, so StyleId is the state all three handlers share.
 */
using PelbeRen.Configuration;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Colors
{
    using Colors = PelbeRen.Repository.Models.Colors;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColorSettingsPage : ContentPage
    {
        ColorsViewModel colorsVM;
        /// <summary>
        /// True only while OnAppearing runs; Picker_SelectedIndexChanged returns at once while it
        /// is set.
        /// </summary>
        private bool onAppearing = false;
        public ColorSettingsPage()
        {
            InitializeComponent();
            // The view model is also the binding context, and its Kolory list is what
            // Picker_SelectedIndexChanged searches by ColorName.
            BindingContext = colorsVM = new ColorsViewModel(Navigation);
            colorsVM.Kolory = new PocoColors().GetColors();
        }

        protected override void OnAppearing()
        {
            onAppearing = true;
            base.OnAppearing();

            // Resetting first makes any label with no matching settings entry show black; StyleId
            // is not reset here and keeps its earlier value.
            CenaZakLabel.BackgroundColor = Color.Black;
            CenaSprzLabel.BackgroundColor = Color.Black;
            DodatkowyEANLabel.BackgroundColor = Color.Black;
            KompletacjaCzLabel.BackgroundColor = Color.Black;
            KompletacjaPozycjaLabel.BackgroundColor = Color.Black;
            LokalizacjaLabel.BackgroundColor = Color.Black;

            // Entries with an unknown Property are skipped, and if a key appears twice the later
            // entry wins. A ColorHex without '#' shows black but is still stored in StyleId, so
            // for example "red" displays black and is saved as "#FF000000" on leaving.
            foreach (Colors c in TempSettings.ColorSettings)
            {
                switch (c.Property)
                {
                    case "Produkt.CenaZakupu":
                        CenaZakLabel.BackgroundColor = c.ColorHex.Contains('#') ? Color.FromHex(c.ColorHex) : Color.Black;
                        CenaZakLabel.StyleId = c.ColorHex;
                        break;
                    case "Produkt.CenaSprzedaży":
                        CenaSprzLabel.BackgroundColor = c.ColorHex.Contains('#') ? Color.FromHex(c.ColorHex) : Color.Black;
                        CenaSprzLabel.StyleId = c.ColorHex;
                        break;
                    case "Produkt.DodatkowyKodEAN":
                        DodatkowyEANLabel.BackgroundColor = c.ColorHex.Contains('#') ? Color.FromHex(c.ColorHex) : Color.Black;
                        DodatkowyEANLabel.StyleId = c.ColorHex;
                        break;
                    // The trailing dot is part of the key and must match the key written in
                    // OnDisappearing and the picker Title exactly.
                    case "Dok.KompletacjaCzęść.":
                        KompletacjaCzLabel.BackgroundColor = c.ColorHex.Contains('#') ? Color.FromHex(c.ColorHex) : Color.Black;
                        KompletacjaCzLabel.StyleId = c.ColorHex;
                        break;
                    case "Dok.Pozyc.Skompletowana":
                        KompletacjaPozycjaLabel.BackgroundColor = c.ColorHex.Contains('#') ? Color.FromHex(c.ColorHex) : Color.Black;
                        KompletacjaPozycjaLabel.StyleId = c.ColorHex;
                        break;
                    case "Produkt.Lokalizacja":
                        LokalizacjaLabel.BackgroundColor = c.ColorHex.Contains('#') ? Color.FromHex(c.ColorHex) : Color.Black;
                        LokalizacjaLabel.StyleId = c.ColorHex;
                        break;
                }
            }
            onAppearing = false;
        }

        /// <summary>
        /// As an async void override, the page closes without waiting for the saves below to
        /// finish.
        /// </summary>
        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
            // Deleting everything before adding means the store holds just these six entries
            // afterwards. Any StyleId without '#' is saved as opaque black "#FF000000".
            await DependencyService.Get<ColorsRepository>().DeleteAllAsync();
            await DependencyService.Get<ColorsRepository>().AddItemsAsync(new List<Colors>() {
                new Colors { Property = "Produkt.CenaZakupu", ColorHex = CenaZakLabel.StyleId.Contains('#') ? CenaZakLabel.StyleId : "#FF000000" },
                new Colors { Property = "Produkt.CenaSprzedaży", ColorHex = CenaSprzLabel.StyleId.Contains('#') ? CenaSprzLabel.StyleId : "#FF000000" },
                new Colors { Property = "Produkt.DodatkowyKodEAN", ColorHex = DodatkowyEANLabel.StyleId.Contains('#') ? DodatkowyEANLabel.StyleId : "#FF000000" },
                new Colors { Property = "Produkt.Lokalizacja", ColorHex = LokalizacjaLabel.StyleId.Contains('#') ? LokalizacjaLabel.StyleId : "#FF000000" },
                new Colors { Property = "Dok.KompletacjaCzęść.", ColorHex = KompletacjaCzLabel.StyleId.Contains('#') ? KompletacjaCzLabel.StyleId : "#FF000000" },
                new Colors { Property = "Dok.Pozyc.Skompletowana", ColorHex = KompletacjaPozycjaLabel.StyleId.Contains('#') ? KompletacjaPozycjaLabel.StyleId : "#FF000000" }
            });

            // The in-memory copy gets the same six values, so the next OnAppearing shows them
            // without reading the repository.
            TempSettings.ColorSettings = new List<Colors>() {
                new Colors { Property = "Produkt.CenaZakupu", ColorHex = CenaZakLabel.StyleId.Contains('#') ? CenaZakLabel.StyleId : "#FF000000" },
                new Colors { Property = "Produkt.CenaSprzedaży", ColorHex = CenaSprzLabel.StyleId.Contains('#') ? CenaSprzLabel.StyleId : "#FF000000" },
                new Colors { Property = "Produkt.DodatkowyKodEAN", ColorHex = DodatkowyEANLabel.StyleId.Contains('#') ? DodatkowyEANLabel.StyleId : "#FF000000" },
                new Colors { Property = "Produkt.Lokalizacja", ColorHex = LokalizacjaLabel.StyleId.Contains('#') ? LokalizacjaLabel.StyleId : "#FF000000" },
                new Colors { Property = "Dok.KompletacjaCzęść.", ColorHex = KompletacjaCzLabel.StyleId.Contains('#') ? KompletacjaCzLabel.StyleId : "#FF000000" },
                new Colors { Property = "Dok.Pozyc.Skompletowana", ColorHex = KompletacjaPozycjaLabel.StyleId.Contains('#') ? KompletacjaPozycjaLabel.StyleId : "#FF000000" }
            };
        }

        private void Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (onAppearing) return;

            // The handler relies on the sender being a Picker whose items are PocoColors.
            var pickerSender = sender as Picker;
            if (pickerSender.SelectedItem == null) return;
            var selected = pickerSender.SelectedItem as PocoColors;
            // The selected item is looked up again in Kolory by ColorName, and nothing changes if
            // no entry matches.
            var pocoColor = colorsVM.Kolory.Find(k => k.ColorName == selected.ColorName);
            if (pocoColor == null) return;
            // Clears the picker after the color has been read; if this raises the event again, the
            // null check above returns early.
            pickerSender.SelectedItem = "";
            // The picker's Title acts as the property key, so a Title matching none of the six
            // keys changes no label.
            switch (pickerSender.Title)
            {
                case "Produkt.CenaZakupu":
                    CenaZakLabel.BackgroundColor = Color.FromHex(pocoColor.ColorHex);
                    CenaZakLabel.StyleId = pocoColor.ColorHex;
                    break;
                case "Produkt.CenaSprzedaży":
                    CenaSprzLabel.BackgroundColor = Color.FromHex(pocoColor.ColorHex);
                    CenaSprzLabel.StyleId = pocoColor.ColorHex;
                    break;
                case "Produkt.DodatkowyKodEAN":
                    DodatkowyEANLabel.BackgroundColor = Color.FromHex(pocoColor.ColorHex);
                    DodatkowyEANLabel.StyleId = pocoColor.ColorHex;
                    break;
                case "Dok.KompletacjaCzęść.":
                    KompletacjaCzLabel.BackgroundColor = Color.FromHex(pocoColor.ColorHex);
                    KompletacjaCzLabel.StyleId = pocoColor.ColorHex;
                    break;
                case "Dok.Pozyc.Skompletowana":
                    KompletacjaPozycjaLabel.BackgroundColor = Color.FromHex(pocoColor.ColorHex);
                    KompletacjaPozycjaLabel.StyleId = pocoColor.ColorHex;
                    break;
                case "Produkt.Lokalizacja":
                    LokalizacjaLabel.BackgroundColor = Color.FromHex(pocoColor.ColorHex);
                    LokalizacjaLabel.StyleId = pocoColor.ColorHex;
                    break;
            }
        }
    }
}
