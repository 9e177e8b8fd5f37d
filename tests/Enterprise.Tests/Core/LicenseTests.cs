using System;
using System.IO;
using PelbeRen.Configuration;
using PelbeRen.Licensing;
using Xamarin.Forms;
using Xunit;

namespace Enterprise.Tests.Core
{
    [Collection("Core")]
    public class LicenseTests : IDisposable
    {
        static string TrialMarker => Path.Combine(App.Storage, "DAT");

        public LicenseTests()
        {
            App.Start();
            Dispose();
        }

        /// <summary>The device is new again: the tests after this one run in its trial.</summary>
        public void Dispose()
        {
            if (Directory.Exists(TrialMarker))
                Directory.Delete(TrialMarker);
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
