/*
 * Builds the gallery list from the pictures folder. LoadItems clears Items, then adds one
 * GalleryItem for each .jpg file, using the file itself as the picture, and one for each .mp4
 * file, using a fixed video icon. It then sorts the collection. ShowItemPage reads the list's
 * selected item and pushes one of two pages: a photo preview given the item's image source, or a
 * movie preview given a full path rebuilt from the same folder and the item's name. MovieThumbnail
 * turns one video frame into an in-memory PNG image source.
 */
using PelbeRen.BussinessLayer.ExtensionMethods;
using PelbeRen.PresentationLayer.Media.Views;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using Plugin.Connectivity;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Xamarin.Forms;
namespace PelbeRen.PresentationLayer.Media.ViewModels
{
    public class GalleryViewModel : BaseViewModel
    {
        List<GalleryItem> _sortedItems;
        /// <summary>
        /// These are icon file names. V is both the Type and the image of every video item, and P
        /// is the Type of every photo item.
        /// </summary>
        private const string V = "video.png";
        private const string P = "camera.png";

        private INavigation navigation;

        public ObservableCollection<GalleryItem> Items { get; set; }
        public GalleryViewModel(INavigation navigation)
        {

            this.navigation = navigation;
            Items = new ObservableCollection<GalleryItem>();
        }
        public void LoadItems()
        {
            _sortedItems = new List<GalleryItem>();
            Items.Clear();
            // Photos and videos are scanned in separate try blocks. An IOException while listing
            // one kind is written to the console, and the other kind still loads.
            try
            {
                #region PhotoLoad
                string[] videoFilePaths = Directory.GetFiles(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), "*.jpg");
                foreach (string photoPath in videoFilePaths)
                {
                    var item = new GalleryItem
                    {
                        Name = System.IO.Path.GetFileName(photoPath),
                        ImageSource = PhotoThumbnail(photoPath),
                        Type = P
                    };
                    Items.Add(item);

                }
                #endregion
            }
            catch (IOException e) { System.Console.WriteLine(e.ToString()); }
            try
            {
                #region MovieLoad


                string[] MovieFilePaths = Directory.GetFiles(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), "*.mp4");

                foreach (string moviePath in MovieFilePaths)
                {
                    var item = new GalleryItem
                    {
                        Name = System.IO.Path.GetFileName(moviePath),
                        Type = V,
                        ImageSource = V
                    };
                    Items.Add(item);
                }
                #endregion
            }
            catch (IOException e) { System.Console.WriteLine(e.ToString()); }
            // Sorting runs once, after both kinds are added, so photos and videos are ordered
            // together rather than in two separate runs.
            Items.Sort();
        }

        private ImageSource PhotoThumbnail(string url)
        {
            // If the file has disappeared by the time the item is built, this returns null and the
            // item has no picture.
            if (File.Exists(url))
            {
                return ImageSource.FromFile(url);
            }
            else return null;
        }

        private ImageSource MovieThumbnail(string url, long usecond)
        {
            try
            {
                var mediaMetadataRetriever = new Android.Media.MediaMetadataRetriever();
                mediaMetadataRetriever.SetDataSource(url);

                // The position is given in microseconds, as Android's frame retrieval expects. A
                // null frame or any exception yields null instead of a thumbnail.
                var bitmap = mediaMetadataRetriever.GetFrameAtTime(usecond);
                if (bitmap != null)
                {
                    var ms = new MemoryStream();
                    bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 0, ms);

                    // The PNG bytes are kept in an array so the stream factory can return a fresh
                    // stream each time the image is read.
                    var bitmapData = ms.ToArray();
                    return ImageSource.FromStream(() => new MemoryStream(bitmapData));
                }
                else
                {
                    return null;
                }
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        public async void ShowItemPage(object sender)
        {
            
            var galleryItem = (sender as ListView).SelectedItem as GalleryItem;
            if (galleryItem != null)
            {
                // The kind is taken from the last three characters of the name. For example,
                // "clip.mp4" gives "mp4". A name ending in anything other than "jpg" or "mp4"
                // opens nothing.
                string type = galleryItem.Name.Substring(galleryItem.Name.Length - 3, 3);
                if (type.Equals("jpg"))
                {
                    await navigation.PushAsync(new PhotoPreviewPage(galleryItem.ImageSource, navigation));
                }
                else if (type.Equals("mp4"))
                {
                    // Video items store only the file name, so the path is rebuilt from the same
                    // pictures folder that LoadItems scanned.
                    string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
                    string source = System.IO.Path.Combine(folder, galleryItem.Name);
                    await navigation.PushAsync(new MoviePreviewPage(source, galleryItem.Name));
                }
            }
        }
    }
}
