using System;
using System.IO;
using PelbeRen.Configuration;
using PelbeRen.Licensing;
using Xamarin.Forms;
using Xunit;

namespace Enterprise.Tests.Core
{
    [Collection("Core")]
    public class LicenseTests
    {
        static string TrialMarker => Path.Combine(App.Storage, "DAT");

        public LicenseTests()
        {
            App.Start();
            if (Directory.Exists(TrialMarker))
                Directory.Delete(TrialMarker);
        }

        [Fact]
        public void NewDeviceRunsTheTrial()
        {
            var license = DependencyService.Get<License>();

            Assert.Equal("Testowa", license.GetLicenseType());
            Assert.Equal(NoviLicense.TEST, TempSettings.NoviLic);
            Assert.True(Directory.Exists(TrialMarker));
            Assert.Equal("Testowa", license.GetLicenseType());
        }

        [Fact]
        public void UnknownActivationCodeIsNotAcceptedAfterTheTrial()
        {
            Directory.CreateDirectory(TrialMarker);
            Directory.SetCreationTime(TrialMarker, DateTime.Now.AddDays(-31));
            ParametersContainer.Instance.ActivationCode.Value = "1234567890";
            var license = DependencyService.Get<License>();

            Assert.Equal("Demonstracyjna", license.GetLicenseType());
            Assert.Equal(NoviLicense.DEMO, TempSettings.NoviLic);
            Assert.True(license.IsDemo());
            Assert.False(license.IsBasic());
            Assert.False(license.IsExpand());
        }
    }
}
