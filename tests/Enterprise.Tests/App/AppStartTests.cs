using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.MainMenu;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;
using Xunit;

namespace Enterprise.Tests.AppStart
{
    [Collection("Core")]
    public class AppStartTests
    {
        [Fact]
        public void TheDeviceStartsTheSplashWhichOpensTheMainMenu()
        {
            Core.App.Start();
            var screen = new StringWriter();

            DeviceHost.Program.Run(new StringReader("quit\n"), screen, new DeviceHost.Keyboard());

            Assert.StartsWith("== Menu główne ==", screen.ToString());
            Assert.IsType<PelbeRen.App>(Application.Current);
            Assert.IsType<MainMenuPage>(Assert.IsType<NavigationPage>(Application.Current.MainPage).CurrentPage);
            // The splash (NoHistory) left the activity stack when it started the main activity.
            Assert.IsType<PelbeRen.Droid.MainActivity>(Android.App.Activity.Current);
        }

        [Fact]
        public async Task SettingsRowsThePagesWroteAreBackAfterARestart()
        {
            Core.App.Start();
            await new SettingsRepository().AddItemsAsync(new List<Settings>
            {
                new Settings { Property = "Label", Value1 = "cena.zpl", Value2 = "^XA^XZ", Value3 = "ZPL" },
                new Settings { Property = "ContractorType", Value1 = "2", Value2 = "Odbiorcy", Value3 = "O" },
                new Settings { Property = "ContractorTypeFirstIdx", Value1 = "1", Value2 = "", Value3 = "" },
                new Settings { Property = "ShowContractorTypeOffline", Value1 = "1", Value2 = "", Value3 = "" }
            });
            TempSettings.ContractorsType.Clear();
            TempSettings.isShowContractorsGroupOfline = false;

            DeviceHost.Program.Run(new StringReader("quit\n"), new StringWriter(), new DeviceHost.Keyboard());
            for (int i = 0; i < 100 && TempSettings.LabelName != "cena.zpl"; i++)
                await Task.Delay(50);

            Assert.Equal(("cena.zpl", "^XA^XZ", "ZPL"), (TempSettings.LabelName, TempSettings.LabelCode, TempSettings.LabelType));
            Assert.Contains(Tuple.Create("2", "Odbiorcy", "O"), TempSettings.ContractorsType);
            Assert.Equal(1, TempSettings.contractorTypeGetFirstIdx);
            Assert.True(TempSettings.isShowContractorsGroupOfline);
        }
    }
}
