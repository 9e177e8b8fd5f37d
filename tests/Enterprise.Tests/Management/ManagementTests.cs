using System;
using System.IO;
using System.Linq;
using Enterprise.Tests.Core;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Management;
using Xamarin.Forms;
using Xunit;

namespace Enterprise.Tests.Management
{
    /// <summary>The management jobs through their view models against the server stand-in.</summary>
    [Collection("Core")]
    public class ManagementTests : ConsoleAnswers
    {
        public ManagementTests()
        {
            App.Start();
        }

        [Fact]
        public void CommonParametersAreReadAndSaved()
        {
            using var server = new ServerRun();
            var vm = new CommonParamsVM(ServerRun.Pushed());
            vm.LoadCommonParams();
            Wait.Until(() => !vm.IsBusy);
            Assert.Equal(new[] { "DokumentyPobierz", "KompletacjaKompletuj" }, vm.BasicPermissions.Select(p => p.Key));

            var row = vm.BasicPermissions[1];
            vm.OnSwichToggled(ServerRun.Toggle(row, "IsActive"));
            Assert.True(vm.IsChangeCommonParams);
            vm.OnSwichToggled(ServerRun.Toggle(row, "IsActive"));
            Assert.False(vm.IsChangeCommonParams);
            vm.OnSwichToggled(ServerRun.Toggle(row, "IsActive"));
            vm.OnSaveCommonParams.Execute(null);
            Wait.Until(() => vm.Navigation.NavigationStack.Count == 1);

            vm.LoadCommonParams();
            Wait.Until(() => !vm.IsBusy);
            Assert.Equal(new[] { true, false }, vm.BasicPermissions.Select(p => p.IsActive));
        }

        [Fact]
        public void DeviceParametersAreReadAndSaved()
        {
            using var server = new ServerRun();
            var vm = new DeviceParamsVM(ServerRun.Pushed());
            vm.LoadDeviceParams();
            Wait.Until(() => !vm.IsBusy);
            var device = Assert.Single(vm.Devices);
            Assert.True(device.UserLoginRequired);

            vm.OnSwichToggled(ServerRun.Toggle(device, "UserLoginRequired"));
            Assert.True(vm.IsChangeDeviceParams);
            vm.OnSaveDeviceParams.Execute(null);
            Wait.Until(() => vm.Navigation.NavigationStack.Count == 1);

            vm.LoadDeviceParams();
            Wait.Until(() => !vm.IsBusy);
            Assert.False(Assert.Single(vm.Devices).UserLoginRequired);
        }

        [Fact]
        public void UsersAreListedAddedAndActivated()
        {
            using var server = new ServerRun();
            var vm = new UsersVM(ServerRun.Pushed());
            vm.LoadUsers();
            Wait.Until(() => !vm.IsBusy);
            Assert.Equal(new[] { "AN", "JK" }, vm.Users.Select(u => u.Symbol));

            vm.UserName = "Ewa Lis";
            vm.UserSymbol = "EL";
            vm.UserPass = "9999";
            vm.OnUserAdd.Execute(null);
            Wait.Until(() => vm.Users.Count == 3 && !vm.IsBusy);
            Assert.Equal("", vm.UserSymbol);
            Assert.True(vm.Users[2].IsActive);

            // A second user with a taken symbol is refused (the alert waits for Enter) and not added.
            Answer("");
            vm.UserName = "Ewa Inna";
            vm.UserSymbol = "EL";
            vm.OnUserAdd.Execute(null);
            Wait.Until(() => vm.UserSymbol == "" && !vm.IsBusy);
            Assert.Equal(3, vm.Users.Count);

            vm.OnSwichToggled(ServerRun.Toggle(vm.Users[1], "IsActive"));
            Assert.True(vm.IsChangeActiveUsers);
            vm.OnSaveUsersChange.Execute(null);
            Wait.Until(() => vm.Navigation.NavigationStack.Count == 1);
            vm.LoadUsers();
            Wait.Until(() => !vm.IsBusy);
            Assert.True(vm.Users.All(u => u.IsActive));
        }

        [Fact]
        public void UserAndDeviceRestrictionsAreSetAndTakeEffectAtLogin()
        {
            using var server = new ServerRun(data => File.WriteAllText(Path.Combine(data, "devices.json"),
                "[{\"Id\":3,\"SN\":\"SN-TEST-1\",\"Name\":\"Test\",\"UserLoginRequired\":true}]"));
            Restrict("user", "Anna Nowak", "BezPZ");
            Restrict("device", "SN-TEST-1", "BezWZ");

            ParametersContainer.Instance.TransmissionThroughHttp.Value = true;
            Answer("AN", "1234");
            TempSettings.GetLoginPopup();
            Assert.Equal("Anna Nowak", TempSettings.UserLoggedName);
            Assert.Equal(new[] { "BezPZ", "BezWZ" }, TempSettings.UserRestriction.OrderBy(k => k));
            Assert.Equal(new[] { "BezWZ" }, TempSettings.DeviceRestriction);
        }

        /// <summary>Chooses the user or device on the restriction page and switches one restriction on.</summary>
        static void Restrict(string what, string name, string key)
        {
            var vm = new RestrictionVM(ServerRun.Pushed()) { What = what, SelectedId = "" };
            vm.LoadRestriction();
            Wait.Until(() => !vm.IsBusy);
            Assert.Null(vm.Restrictions);
            var chosen = vm.LocalObjs.Single(o => o.Name == name);

            vm.SelectedId = chosen.Id.ToString();
            vm.LoadRestriction();
            Wait.Until(() => !vm.IsBusy && vm.Restrictions != null);
            vm.OnSwichToggled(ServerRun.Toggle(vm.Restrictions.Single(r => r.Key == key), "IsActive"));
            Assert.True(vm.IsChangeParams);
            vm.OnSaveParams.Execute(null);
            Wait.Until(() => vm.Navigation.NavigationStack.Count == 1);
        }
    }
}
