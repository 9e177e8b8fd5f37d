using System.Collections.Generic;
using System.Linq;
using PelbeRen.Configuration;
using PelbeRen.Data;
using Xunit;

namespace Enterprise.Tests.Core
{
    [Collection("Core")]
    public class SettingsTests
    {
        public SettingsTests() => App.Start();

        [Fact]
        public void ChangedSettingsAreReadBackByAFreshLoad()
        {
            new LoadingParameters().Execute();
            var settings = ParametersContainer.Instance;
            settings.TransmissionThroughHttp.Value = true;
            settings.PortNumber.Value = "5081";
            settings.Profile.Value = 1;
            settings.ProductsDownloadSeparator.Value = 0;
            settings.DocumentsReceivedData.Value = Profiles.ProfilesList[1].DocumentReceivedData.Value;
            settings.SelectWarehose.ParameterViewConfiguration.PairsList = new List<CustomKeyValuePair<int, string>> { new CustomKeyValuePair<int, string>(3, "MAG3") };
            settings.SelectWarehose.ParameterViewConfiguration.Description = "MAG3";
            new SavingParameters().Execute();

            ParametersContainer.Instance = new ParametersContainer();
            new LoadingParameters().Execute();

            var loaded = ParametersContainer.Instance;
            Assert.NotSame(settings, loaded);
            Assert.True((bool)loaded.TransmissionThroughHttp.Value);
            Assert.Equal("5081", loaded.PortNumber.Value);
            Assert.Equal(1, loaded.Profile.Value);
            Assert.Equal(0, loaded.ProductsDownloadSeparator.Value);
            Assert.Equal("127.0.0.1", loaded.ServerName.Value);
            var layout = (List<DataStructureParameter>)loaded.DocumentsReceivedData.Value;
            Assert.Equal(new[] { "Number", "Barcode", "QuantityToCompletion" }, layout.Where(f => f.OrdinalNumber > 0).OrderBy(f => f.OrdinalNumber).Select(f => f.Value));
            Assert.Equal(3, loaded.SelectWarehose.ParameterViewConfiguration.PairsList.Single(p => p.Value == "MAG3").Key);
            Assert.Equal("MAG3", loaded.SelectWarehose.ParameterViewConfiguration.Description);
        }

        [Fact]
        public async System.Threading.Tasks.Task SettingsScreensListEachSettingOnceWithItsRules()
        {
            var all = (await ParametersContainer.Instance.GetAll()).ToList();

            Assert.Equal(all.Count, all.Select(p => p.Id).Distinct().Count());
            Assert.All(all, p => Assert.NotNull(p.ParameterViewConfiguration));
            Assert.DoesNotContain(ParametersContainer.Instance.ProductsReceivedData, all);
            Assert.Same(ParametersContainer.Instance.TransmissionThroughHttp, await ParametersContainer.Instance.GetById(39));
            foreach (var id in new[] { 2, 39, 54, 55, 56, 57 })
                Assert.True((await ParametersContainer.Instance.GetById(id)).ParameterViewConfiguration.HasDependencies);
            Assert.Equal(2, (await ParametersContainer.Instance.GetDiagnosticParameters()).Count(p => p.Id != 0));
        }
    }
}
