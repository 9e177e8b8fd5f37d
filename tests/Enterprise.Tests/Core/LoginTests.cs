using System;
using System.IO;
using System.Linq;
using PelbeRen.Configuration;
using Xunit;

namespace Enterprise.Tests.Core
{
    /// <summary>The session's login against the server's device, user and restriction routes.</summary>
    [Collection("Core")]
    public class LoginTests : ConsoleAnswers
    {
        readonly TestServer server = new TestServer();

        public LoginTests()
        {
            App.Start();
            ParametersContainer.Instance.TransmissionThroughHttp.Value = true;
            ParametersContainer.Instance.PortNumber.Value = server.Port.ToString();
            server.Routes["novi/device"] = (200, "{\"DeviceItems\":[{\"Id\":7,\"SN\":\"SN-TEST-1\",\"UserLoginRequired\":true}]}");
            server.Routes["novi/user/active"] = (200, "{\"UserItems\":[{\"Id\":4,\"Name\":\"Jan Kowalski\",\"Symbol\":\"JK\",\"Pass\":\"tajne\",\"IsActive\":true}]}");
            server.Routes["novi/Restrictions/device/7"] = (200, "{\"RestrictionItems\":[{\"Key\":\"BezPZ\",\"IsActive\":true}]}");
        }

        public override void Dispose()
        {
            base.Dispose();
            server.Dispose();
        }

        [Fact]
        public void WrongPasswordOrCancelKeepsWorkBlocked()
        {
            Answer("JK", "zle", "", "Anuluj");

            TempSettings.GetLoginPopup();
            Assert.True(TempSettings.IsBlockedWork);
            Assert.Equal("", TempSettings.UserLoggedName);

            TempSettings.GetLoginPopup();
            Assert.True(TempSettings.IsBlockedWork);
        }

        [Fact]
        public void NoLoginWithoutHttpOrWhenTheDeviceDoesNotRequireIt()
        {
            Answer();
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
