using System.IO;
using PelbeRen.PresentationLayer.MainMenu;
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
    }
}
