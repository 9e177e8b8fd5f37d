namespace Privovio.Model
{
    // The answer of a plant-database call; errors come back as IsError with their text.
    public class PlantAppsResponse
    {
        public bool IsError { get; set; }
        public string Message { get; set; }
        public string ResponseCode { get; set; }
    }
}
