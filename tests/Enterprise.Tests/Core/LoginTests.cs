using System;
using System.IO;
using System.Linq;
using PelbeRen.Configuration;
using Xunit;

namespace Enterprise.Tests.Core
{
    /// <summary>The session's login against the server's device, user and restriction routes.</summary>
    [Collection("Core")]
    public class LoginTests : IDisposable
    {
        readonly TestServer server = new TestServer();
        readonly TextReader input = Console.In;
        readonly TextWriter output = Console.Out;

        public LoginTests()
        {
            App.Start();
            ParametersContainer.Instance.TransmissionThroughHttp.Value = true;
            ParametersContainer.Instance.PortNumber.Value = server.Port.ToString();
            server.Routes["novi/device"] = (200, "{\"DeviceItems\":[{\"Id\":7,\"SN\":\"SN-TEST-1\",\"UserLoginRequired\":true}]}");
            server.Routes["novi/user/active"] = (200, "{\"UserItems\":[{\"Id\":4,\"Name\":\"Jan Kowalski\",\"Symbol\":\"JK\",\"Pass\":\"tajne\",\"IsActive\":true}]}");
            server.Routes["novi/Restrictions/user/4"] = (200, "{\"RestrictionItems\":[{\"Key\":\"DokumentyTworzenie\",\"IsActive\":true},{\"Key\":\"CenaZak\",\"IsActive\":false}]}");
            server.Routes["novi/Restrictions/device/7"] = (200, "{\"RestrictionItems\":[{\"Key\":\"BezPZ\",\"IsActive\":true}]}");
            Console.SetOut(new StringWriter());
        }

        public void Dispose()
        {
            Console.SetIn(input);
            Console.SetOut(output);
            server.Dispose();
        }

        [Fact]
        public void DeviceThatRequiresALoginWorksAfterTheUserLogsIn()
        {
            Console.SetIn(new StringReader("JK\ntajne\n"));

            TempSettings.GetLoginPopup();

            Assert.False(TempSettings.IsBlockedWork);
            Assert.Equal("Jan Kowalski", TempSettings.UserLoggedName);
            Assert.Equal(new[] { "DokumentyTworzenie" }, TempSettings.UserRestriction);
            Assert.Equal(new[] { "BezPZ" }, TempSettings.DeviceRestriction);
        }

        [Fact]
        public void WrongPasswordOrCancelKeepsWorkBlocked()
        {
            Console.SetIn(new StringReader("JK\nzle\n\nAnuluj\n"));

            TempSettings.GetLoginPopup();
            Assert.True(TempSettings.IsBlockedWork);
            Assert.Equal("", TempSettings.UserLoggedName);

            TempSettings.GetLoginPopup();
            Assert.True(TempSettings.IsBlockedWork);
        }

        [Fact]
        public void NoLoginWithoutHttpOrWhenTheDeviceDoesNotRequireIt()
        {
            Console.SetIn(new StringReader(""));
            ParametersContainer.Instance.TransmissionThroughHttp.Value = false;
            TempSettings.IsBlockedWork = true;
            TempSettings.GetLoginPopup();
            Assert.False(TempSettings.IsBlockedWork);

            ParametersContainer.Instance.TransmissionThroughHttp.Value = true;
            server.Routes["novi/device"] = (200, "{\"DeviceItems\":[{\"Id\":7,\"SN\":\"SN-TEST-1\",\"UserLoginRequired\":false}]}");
            TempSettings.GetLoginPopup();
            Assert.False(TempSettings.IsBlockedWork);
            Assert.Equal(new[] { "BezPZ" }, TempSettings.DeviceRestriction);
        }
    }
}
