/*
 * Shows a page for adding a product quantity to a document, or for entering a new price when the
 * document's type is NK_Wycenowe_Zakupu. The constructor chooses the mode from the document type,
 * relabels the button and title for price mode, and makes an AddQuantitycaltezaVM the binding
 * context; the button handler awaits that view model's OnAdd. Each time the page appears, all four
 * entries are cleared and one is focused, chosen by mode and by the CanDisplayKeyboard parameter.
 */
using System;
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.Repository.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Documents.AddingPosition
{
    [XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class AddQuantitycaltezaPage : ContentPage
    {
        private AddQuantitycaltezaVM _viewModel;
        private Product _product;
        private int _documentId;
        private bool _isChangePriceDocType;
        private Document _document;

        public AddQuantitycaltezaPage(Product product, Document document)
        {
            InitializeComponent();
            InfoList.ItemTemplate = CreateWarehouseStateTemplate();
            HistList.ItemTemplate = new DataTemplate(new DocumentItemTemplate().LoadDataTemplate);

            _document = document;
            _documentId = document.Id;
            _product = product;
            _isChangePriceDocType = document.DocumentTypes == DocumentTypes.NK_Wycenowe_Zakupu;
            if (_isChangePriceDocType)
            {
                OKButton.Text = "ZMIEŃ";
                Title = "Przecena pozycji";
            }
            BindingContext = _viewModel = new AddQuantitycaltezaVM(_product, document, Navigation);
            // The view model gets the same flag the page uses, so both agree on which mode is
            // active.
            _viewModel.IsChangePriceType = _isChangePriceDocType;
        }

        async void OnAddClick(object sender, EventArgs e)
        {
            // IsBusy stops a second tap from starting another OnAdd while the first is still
            // awaited.
            if (_viewModel.IsBusy)
            {
                return;
            }

            _viewModel.IsBusy = true;
            await _viewModel.OnAdd();
            _viewModel.IsBusy = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Clearing on every appearance means a return to this page starts with empty entries.
            EntryQuantity.Text = string.Empty;
            EntryQuantityNK.Text = string.Empty;
            EntryNewPrice.Text = string.Empty;
            EntryNewPriceNK.Text = string.Empty;
            DisplayKeyboard();
        }

        public void DisplayKeyboard()
        {
            _viewModel.CanDisplayKeyboard = (bool)ParametersContainer.Instance.CanDisplayKeyboard.Value;

            // Each mode has two entries: a plain one used when the keyboard may show and an NK one
            // otherwise. For example, price mode without the keyboard focuses EntryNewPriceNK.
            if (_viewModel.CanDisplayKeyboard)
            {
                if (_isChangePriceDocType)
                {
                    EntryNewPrice.Focus();
                }
                else
                {
                    EntryQuantity.Focus();
                }
            }
            else
            {
                if (_isChangePriceDocType)
                {
                    EntryNewPriceNK.Focus();
                }
                else
                {
                    EntryQuantityNK.Focus();
                }
            }
        }
    }
}
