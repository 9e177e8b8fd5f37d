/*
 * Exposes three commands for the media screen: one opens the gallery page, and the other two
 * capture a photo or a video with the device camera through Plugin.Media. After a capture, the
 * returned file is copied into the pictures folder under its own file name, which is where the
 * gallery looks for .jpg and .mp4 files. Each capture is named from the current local time,
 * written as day-month-year hour-minute-second, plus the matching extension. If there is no camera
 * or the capture type is not supported, a warning is shown instead.
 */
using PelbeRen.PresentationLayer.Media.Views;
using PelbeRen.PresentationLayer.ViewModels;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.IO;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Media.ViewModels
{
#pragma warning disable CS0618
    public class MediaViewModel : BaseViewModel
    {
        INavigation Navigation;

        public Command GoToGallery { get; }
        public Command TakePhoto { get; }
        public Command TakeVideo { get; }

        public MediaViewModel(INavigation navigation)
        {
            Navigation = navigation;
            // The command lambdas call the async void methods without awaiting them, so each
            // command returns as soon as the capture starts.
            GoToGallery = new Command(async () => {
                await Navigation.PushAsync(new GalleryPage(navigation));
            });

            TakePhoto = new Command(() => {
               
                GetPhoto();
            });

            TakeVideo = new Command(() => {

                GetVideo();
            });

        }
        public async void GetPhoto()
        {

            if (CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported)
            {
                // file is null when no media comes back from the camera, and in that case nothing
                // is copied.
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    CompressionQuality = 92,
                    DefaultCamera = CameraDevice.Rear,
                    Name = DateTime.Now.ToString("dd-MM-yyyy HH-mm-ss") + ".jpg",
                    PhotoSize = PhotoSize.Full,
                    SaveToAlbum = true
                });

                try
                {
                    if (file != null)
                    {
                        // The pictures folder is created if it is missing so the copy has a
                        // destination. The copy overwrites any file of the same name.
                        if (Directory.Exists(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures)))
                        {

                            File.Copy(file.Path, Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), Path.GetFileName(file.Path)), true);
                        }
                        else
                        {
                            Directory.CreateDirectory(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures));
                            File.Copy(file.Path, Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), Path.GetFileName(file.Path)), true);
                        }
                    }
                }
                catch (IOException e) { e.ToString(); }
                catch (UnauthorizedAccessException e) { e.ToString(); }
            }
            else
            {
                WarninigMessage("Urządzenie nie posiada aparatu lub nie zezwala na wykonanie zdjęcia", "Uwaga");
            }
        }
        public async void GetVideo()
        {
            // Follows the same flow as GetPhoto, but checks video support and copies an .mp4
            // capture.
            if (CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakeVideoSupported)
            {
                var file = await CrossMedia.Current.TakeVideoAsync(new StoreVideoOptions
                {
                    CompressionQuality = 92,
                    DefaultCamera = CameraDevice.Rear,
                    Name = DateTime.Now.ToString("dd-MM-yyyy HH-mm-ss") + ".mp4",
                    DesiredSize = 100000000,
                    Quality = VideoQuality.High,
                    SaveToAlbum = true
                });

                try
                {
                    if (file != null)
                    {

                        if (Directory.Exists(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures)))
                        {
                            File.Copy(file.Path, Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), Path.GetFileName(file.Path)), true);
                        }
                        else
                        {
                            Directory.CreateDirectory(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures));
                            File.Copy(file.Path, Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), Path.GetFileName(file.Path)), true);
                        }
                    }
                }
                catch (IOException e) { e.ToString(); }
                catch (UnauthorizedAccessException e) { e.ToString(); }
            }
            else
            {
                // Shows the same warning text as the photo path.
                WarninigMessage("Urządzenie nie posiada aparatu lub nie zezwala na wykonanie zdjęcia", "Uwaga");
            }
        }
    }
#pragma warning restore CS0618
}
