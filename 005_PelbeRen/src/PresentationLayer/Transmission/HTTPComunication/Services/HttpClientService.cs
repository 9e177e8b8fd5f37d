using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication;

namespace PelbeRen.PresentationLayer.HTTPComunication.Services
{
    /// <summary>
    /// The app's calls to its server (NoviSerwis): JSON over HTTP. An address without a scheme is
    /// a route under http://{ServerName}:{PortNumber}/ from the settings.
    /// </summary>
    public static class HttpClientService
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>GET and read the JSON reply as T; default(T) (null) when the call or the reply fails.</summary>
        public static async Task<T> GetAsync<T>(string url)
        {
            try
            {
                using (var response = await client.GetAsync(Address(url)).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                        return default(T);
                    var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return JsonConvert.DeserializeObject<T>(text);
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>POST the body as JSON. Never null: IsError on a refusal or failure, Response the reply text (or the failure).</summary>
        public static async Task<NoviSerwisResponse> SendAsync<T>(Uri uri, T body)
        {
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                using (var response = await client.PostAsync(uri.IsAbsoluteUri ? uri : Address(uri.OriginalString), content).ConfigureAwait(false))
                {
                    var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return new NoviSerwisResponse { IsError = !response.IsSuccessStatusCode, Response = text };
                }
            }
            catch (Exception ex)
            {
                return new NoviSerwisResponse { IsError = true, Response = ex.Message };
            }
        }

        static Uri Address(string url)
        {
            if (url.Contains("://"))
                return new Uri(url);
            return new Uri($"http://{ParametersContainer.Instance.ServerName.Value}:{ParametersContainer.Instance.PortNumber.Value}/{url.TrimStart('/')}");
        }
    }
}
