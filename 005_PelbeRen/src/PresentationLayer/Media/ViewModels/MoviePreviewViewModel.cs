/*
 * Holds a video's name and full path for the preview page and provides a delete command. Delete
 * asks for confirmation, removes the file if it still exists, and then leaves the page by popping
 * the navigation stack.
 */
using Acr.UserDialogs;
using PelbeRen.PresentationLayer.ViewModels;
using System.IO;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Media.ViewModels
{
    public class MoviePreviewViewModel:BaseViewModel
    {
        public string VideoName { get; set; }
        public string VideoSource { get; set; }
        INavigation _navigation;
        public Command DeleteMovie { get; set; }
        public MoviePreviewViewModel(string videoSource, string videoName, INavigation navigation) {
            VideoName = videoName;
            VideoSource = videoSource;
            _navigation = navigation;
            DeleteMovie = new Command(async()=> await Delete()); 
        }
        async System.Threading.Tasks.Task Delete()
        {
            var result = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
            {
                CancelText = "Anuluj",
                Message = "Czy chcesz usunąć " + VideoName + " ?",
                OkText = "OK",
                Title = "Ostrzeżenie"

            });
            if (result == true)
            {
                // If the file is already gone, nothing is deleted and the page stays open.
                if (File.Exists(VideoSource))
                {
                    File.Delete(VideoSource);
                    await _navigation.PopAsync();
                }
            }
        }
    }
}
