/*
 * Carries the result of sending items to the HTTP service: an error flag and the response text.
 */
namespace PelbeRen.PresentationLayer.Transmission.HTTPComunication
{
    public class NoviSerwisResponse
    {
        public bool IsError { get; set; }
        public string Response { get; set; }
    }
}
