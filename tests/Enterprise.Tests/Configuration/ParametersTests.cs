using System.Linq;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Configuration.Views;
using PelbeRen.UI.Templates;
using Xamarin.Forms;
using Xunit;

namespace Enterprise.Tests.Configuration
{
    [Collection("Core")]
    public class ParametersTests
    {

        static ConfigurationBasePage Tab(ConfigurationMainPage main, string title)
            => main.Children.OfType<ConfigurationBasePage>().Single(p => p.Title == title);

        static Cell Row(ConfigurationBasePage page, string text)
            => Section.Cells<Cell>(page.FindByName<ListView>("ItemsListView")).Single(c => ((ParameterObject)c.BindingContext).ParameterViewConfiguration.Text == text);

        [Fact]
        public void ChangedParametersStayAfterRestartAndASwitchShowsItsDependent()
        {
            var main = (ConfigurationMainPage)Section.Open(() => new ConfigurationMainPage()).RootPage;
            var documents = Tab(main, "Ustawienia");
            Assert.Same(documents, main.CurrentPage);
            Assert.DoesNotContain(Section.Cells<Cell>(documents.FindByName<ListView>("ItemsListView")), c => ((ParameterObject)c.BindingContext).Id == 3);

            var newProducts = (SwitchTemplate)Row(documents, "Dodawaj nowe towary do bazy");
            ((Grid)((Frame)newProducts.View).Content).Children.OfType<Switch>().Single().IsToggled = true;
            var vat = (TextInputOnlyNumbersTemplate)Row(documents, "Domyślna stawka VAT nowego towaru");
            vat.FindByName<Entry>("NumberEntry").Text = "8";

            var transmission = Tab(main, "Transmisja");
            main.CurrentPage = transmission;
            ((TextInputTemplate)Row(transmission, "Adres serwera (IP)")).FindByName<Entry>("TextEntry").Text = "127.0.0.2";
            main.CurrentPage = documents;

            ParametersContainer.Instance = new ParametersContainer();
            new LoadingParameters().Execute();
            var settings = ParametersContainer.Instance;
            Assert.True((bool)settings.CanAddedNewProductToDatabase.Value);
            Assert.True(settings.DefaultVatOfNewProduct.ParameterViewConfiguration.IsVisible);
            Assert.Equal("8", settings.DefaultVatOfNewProduct.Value);
            Assert.Equal("127.0.0.2", settings.ServerName.Value);
        }
    }
}
