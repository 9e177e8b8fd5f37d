/*
 * Backs the photo preview page. It keeps the image source and a display name taken from it. Its
 * delete command asks for confirmation, removes the file and pops the page. The file path is
 * recovered from the image source's text form, because it is not stored separately.
 */
using Acr.UserDialogs;
using PelbeRen.PresentationLayer.ViewModels;
using System.IO;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Media.ViewModels
{
    public class PhotoPreviewViewModel : BaseViewModel
    {
        private INavigation navigation;

        public Command DeletePhoto { get; set; }

        private ImageSource _photoSource;

        public ImageSource PhotoSource
        {
            get { return _photoSource; }
            set { SetProperty(ref _photoSource, value); }
        }
        private string _photoName = string.Empty;

        public string PhotoName
        {
            get { return _photoName; }
            set { SetProperty(ref _photoName, value); }
        }
        public PhotoPreviewViewModel(Xamarin.Forms.ImageSource source, INavigation navigation)
        {
            this.navigation = navigation;
            DeletePhoto = new Command(async () => await Delete());
            PhotoSource = source;
            // GetFileName keeps only the part after the last separator, so any prefix in the text
            // form is dropped. For example, text ending in "/Pictures/a.jpg" yields "a.jpg".
            PhotoName = System.IO.Path.GetFileName(PhotoSource.ToString());
        }
        async System.Threading.Tasks.Task Delete()
        {
            var result = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
            {
                CancelText = "Anuluj",
                Message = "Czy chcesz usunąć " + System.IO.Path.GetFileName(PhotoSource.ToString()) + " ?",
                OkText = "OK",
                Title = "Ostrzeżenie"

            });
            if (result == true)
            {
                // Drops the first six characters of the text form to get the path, so this relies
                // on that text being a six-character prefix followed by the path. If the result
                // does not name an existing file, nothing is deleted and the page stays open.
                string source = PhotoSource.ToString().Substring(6, PhotoSource.ToString().Length - 6);
                if (File.Exists(source))
                {
                    File.Delete(source);
                    await navigation.PopAsync();
                }
            }
        }
    }
}
