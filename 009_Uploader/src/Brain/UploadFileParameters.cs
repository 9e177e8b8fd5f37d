/*
 * Plain holder for a file's name and size, both as strings.
 */
namespace Uploader.Brain
{
    public class UploadFileParameters
    {
        public string Name { get; set; }
        public string Size { get; set; }
    }
}
