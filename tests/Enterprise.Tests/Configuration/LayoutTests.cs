using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Configuration.ViewModels;
using PelbeRen.PresentationLayer.Configuration.Views.DataReceivedSended;
using PelbeRen.PresentationLayer.Transmission.Converters;
using PelbeRen.UI.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Enterprise.Tests.Configuration
{
    [Collection("Core")]
    public class LayoutTests : System.IDisposable
    {
        /// <summary>The profiles' layouts as the program starts with them (editing a layout edits its profile in memory).</summary>
        static readonly JsonSerializerSettings Typed = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
        readonly string profiles = JsonConvert.SerializeObject(Profiles.ProfilesList, Typed);

        public void Dispose()
        {
            var saved = JsonConvert.DeserializeObject<List<Profile>>(profiles, Typed);
            Profiles.ProfilesList.Clear();
            Profiles.ProfilesList.AddRange(saved);
        }

        static List<DataStructureParameter> Layout(ParameterObject setting) => (List<DataStructureParameter>)setting.Value;

        static string[] Fields(ParameterObject setting) => Layout(setting).Where(f => f.OrdinalNumber > 0).OrderBy(f => f.OrdinalNumber).Select(f => f.Value).ToArray();

        [Fact]
        public void ProfileChosenAndItsProductsLayoutEditedIsWhatTheNextFileIsReadWith()
        {
            var nav = Section.Open(() => new DataConfigurationPage());
            var page = (DataConfigurationPage)nav.RootPage;
            var profiles = (ContentView)page.Content;
            profiles.FindByName<BindableRadioGroup>("ProfileRadioButton").rads[1].Checked = true;
            Assert.Equal(1, ParametersContainer.Instance.Profile.Value);
            Assert.Equal(new[] { "Name", "Barcode", "Price", "WarehouseState" }, Fields(ParametersContainer.Instance.ProductsReceivedData));

            ((DataConfigurationViewModel)profiles.BindingContext).GetProductsCommand.Execute(null);
            var layout = Assert.IsType<ReceivedSendedDataConfigurationPage>(nav.CurrentPage);
            var fields = layout.FindByName<DraggableListView>("ItemsListView");
            layout.FindByName<BindableRadioGroup>("SeparatorRadioButton").rads[1].Checked = true;
            ListDrag.Drag(fields, 1, 0);
            fields.SelectedItem = ((IEnumerable<DataStructureParameter>)fields.ItemsSource).Single(f => f.Value == "WarehouseState");
            var field = Assert.IsType<FieldSettingsPage>(nav.CurrentPage);
            ((IMenuItemController)field.ToolbarItems.Single()).Activate();
            Assert.Same(layout, nav.CurrentPage);
            var menu = layout.FindByName<ListView>("MenuItemsListView");
            menu.SelectedItem = ((IEnumerable<DataStructureParameter>)menu.ItemsSource).Single(f => f.Value == "Description");
            nav.PopAsync();

            Assert.Equal(new[] { "Barcode", "Name", "Price", "Description" }, Fields(ParametersContainer.Instance.ProductsReceivedData));
            Assert.Equal(1, ParametersContainer.Instance.ProductsDownloadSeparator.Value);
            var path = Path.Combine(Core.App.Dir, "towary.txt");
            File.WriteAllText(path, "5900000000066;Kasza;4.20;Kasza gruba\n");
            var product = new GettingProductsFromFile().Get(path, Layout(ParametersContainer.Instance.ProductsReceivedData)).Single();
            Assert.Equal(("5900000000066", "Kasza", 4.20m, "Kasza gruba"), (product.Barcode, product.Name, product.Price, product.Description));
        }
    }
}
