// Stand-in for Plugin.Media: the camera. A "taken" photo or video is the file named by the setting
// PELBEREN_CAMERA_PHOTO / PELBEREN_CAMERA_VIDEO, copied into the store path the options ask for
// (Pictures or Movies under the external storage). Without the setting the device cannot take that kind.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static Media Current { get; } = new Media();
    }

    public class Media
    {
        static string Source(string setting)
        {
            var path = Environment.GetEnvironmentVariable(setting);
            return !string.IsNullOrWhiteSpace(path) && File.Exists(path) ? path : null;
        }

        public bool IsCameraAvailable => IsTakePhotoSupported || IsTakeVideoSupported;
        public bool IsTakePhotoSupported => Source("PELBEREN_CAMERA_PHOTO") != null;
        public bool IsTakeVideoSupported => Source("PELBEREN_CAMERA_VIDEO") != null;

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(Store(Source("PELBEREN_CAMERA_PHOTO"), "Pictures", "IMG", options));
        public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options) => Task.FromResult(Store(Source("PELBEREN_CAMERA_VIDEO"), "Movies", "VID", options));

        /// <summary>Copies the captured file to storage/folder/Directory/Name; null (as a cancelled capture) when there is nothing to capture.</summary>
        static MediaFile Store(string source, string folder, string prefix, StoreMediaOptions options)
        {
            if (source == null)
                return null;
            var name = string.IsNullOrEmpty(options?.Name) ? prefix + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + Path.GetExtension(source) : options.Name;
            var path = Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(folder).AbsolutePath, options?.Directory ?? "", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Copy(source, path, true);
            return new MediaFile(path);
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public enum CameraDevice { Rear, Front }
    public enum PhotoSize { Small, Medium, Large, Full, Custom, MaxWidthHeight }
    public enum VideoQuality { Low, Medium, High }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
        public void Dispose() { }
    }

    public class StoreMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public class StoreCameraMediaOptions : StoreMediaOptions
    {
        public int CompressionQuality { get; set; } = 100;
        public CameraDevice DefaultCamera { get; set; }
        public PhotoSize PhotoSize { get; set; }
        public bool SaveToAlbum { get; set; }
    }

    public class StoreVideoOptions : StoreCameraMediaOptions
    {
        public long DesiredSize { get; set; }
        public VideoQuality Quality { get; set; } = VideoQuality.High;
    }
}
