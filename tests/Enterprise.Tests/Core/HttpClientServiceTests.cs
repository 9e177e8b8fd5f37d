using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.HTTPComunication.Services;
using PelbeRen.Repository.Models;
using Xunit;

namespace Enterprise.Tests.Core
{
    [Collection("Core")]
    public class HttpClientServiceTests
    {
        public HttpClientServiceTests() => App.Start();

        [Fact]
        public async Task GetAndPostReachTheServer()
        {
            using var server = new TestServer();
            server.Routes["novi/warehouses"] = (200, "{\"NoviWarehouseItems\":null,\"isError\":false}");
            server.Routes["novi/user"] = (200, "{\"UserItems\":[{\"Id\":4,\"Name\":\"Jan Kowalski\",\"Symbol\":\"JK\"}]}");
            server.Routes["novi/documents"] = (200, "Zapisano ZK/1");
            ParametersContainer.Instance.PortNumber.Value = server.Port.ToString();

            var users = await HttpClientService.GetAsync<NoviUsers>(server.Address + "novi/user");
            var relative = await HttpClientService.GetAsync<NoviUsers>("novi/user");
            var reply = await HttpClientService.SendAsync(new Uri(server.Address + "novi/documents"), new List<string> { "ZK/1" });

            Assert.Equal("Jan Kowalski", users.UserItems[0].Name);
            Assert.Equal("JK", relative.UserItems[0].Symbol);
            Assert.False(reply.IsError);
            Assert.Equal("Zapisano ZK/1", reply.Response);
            Assert.Equal(("novi/documents", "[\"ZK/1\"]"), server.Posted[0]);
        }

        [Fact]
        public async Task FailuresGiveNullOrAnErrorResponse()
        {
            using var server = new TestServer();
            server.Routes["novi/documents"] = (400, "Brak pozycji");
            server.Routes["novi/products"] = (200, "to nie jest JSON");
            int closedPort = Transmission.Link.FreePort();

            Assert.Null(await HttpClientService.GetAsync<NoviUsers>(server.Address + "novi/user"));
            Assert.Null(await HttpClientService.GetAsync<NoviProduct>(server.Address + "novi/products"));
            Assert.Null(await HttpClientService.GetAsync<NoviUsers>($"http://127.0.0.1:{closedPort}/novi/user"));
            var refused = await HttpClientService.SendAsync(new Uri(server.Address + "novi/documents"), new { Number = "ZK/1" });
            Assert.True(refused.IsError);
            Assert.Equal("Brak pozycji", refused.Response);
            var unreachable = await HttpClientService.SendAsync(new Uri($"http://127.0.0.1:{closedPort}/novi/documents"), 1);
            Assert.True(unreachable.IsError);
            Assert.False(string.IsNullOrEmpty(unreachable.Response));
        }
    }
}
