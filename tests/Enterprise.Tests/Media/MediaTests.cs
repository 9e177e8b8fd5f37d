using System;
using System.IO;
using System.Linq;
using Enterprise.Tests.Core;
using PelbeRen.PresentationLayer.Media.ViewModels;
using PelbeRen.PresentationLayer.Media.Views;
using Plugin.MediaManager;
using Xamarin.Forms;
using Xunit;

namespace Enterprise.Tests.Media
{
    /// <summary>
    /// The media section from its root page: the camera stand-in "takes" the files the settings name, the
    /// pictures folder (where the code keeps them) is a temp folder.
    /// </summary>
    [Collection("Core")]
    public class MediaTests : ConsoleAnswers
    {
        readonly string dir = Directory.CreateTempSubdirectory("media").FullName;
        readonly NavigationPage screen;
        string Pictures => Path.Combine(dir, "pictures");

        public MediaTests()
        {
            File.WriteAllText(Path.Combine(dir, "photo.jpg"), "zdjecie");
            File.WriteAllText(Path.Combine(dir, "clip.mp4"), "film");
            Environment.SetEnvironmentVariable("PELBEREN_CAMERA_PHOTO", Path.Combine(dir, "photo.jpg"));
            Environment.SetEnvironmentVariable("PELBEREN_CAMERA_VIDEO", Path.Combine(dir, "clip.mp4"));
            Environment.SetEnvironmentVariable("XDG_PICTURES_DIR", Directory.CreateDirectory(Pictures).FullName);
            screen = OnScreen.Open(() => new MediaPage());
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("PELBEREN_CAMERA_PHOTO", null);
            Environment.SetEnvironmentVariable("PELBEREN_CAMERA_VIDEO", null);
            Environment.SetEnvironmentVariable("XDG_PICTURES_DIR", null);
            base.Dispose();
        }

        GalleryPage TakeBothAndOpenGallery()
        {
            var media = (MediaViewModel)screen.CurrentPage.BindingContext;
            media.TakePhoto.Execute(null);
            media.TakeVideo.Execute(null);
            media.GoToGallery.Execute(null);
            return Assert.IsType<GalleryPage>(screen.CurrentPage);
        }

        static void Tap(GalleryPage gallery, string type)
        {
            var list = (ListView)gallery.Content;
            list.SelectedItem = ((GalleryViewModel)gallery.BindingContext).Items.Single(i => i.Type == type);
            ((GalleryViewModel)gallery.BindingContext).ShowItemPage(list);
        }

        [Fact]
        public void PhotoAndVideoAreStoredAndListedInTheGallery()
        {
            var gallery = TakeBothAndOpenGallery();

            Assert.Equal("zdjecie", File.ReadAllText(Directory.GetFiles(Pictures, "*.jpg").Single()));
            Assert.Equal("film", File.ReadAllText(Directory.GetFiles(Pictures, "*.mp4").Single()));
            var items = ((GalleryViewModel)gallery.BindingContext).Items;
            Assert.Equal(new[] { "camera.png", "video.png" }, items.Select(i => i.Type).OrderBy(t => t));
            Assert.DoesNotContain(items, i => i.Name.Contains('/') || i.Name.Contains(':'));
        }

        [Fact]
        public void PhotoIsPreviewedAndDeletedVideoPlayedAndDeleted()
        {
            var gallery = TakeBothAndOpenGallery();

            Tap(gallery, "camera.png");
            var photo = (PhotoPreviewViewModel)Assert.IsType<PhotoPreviewPage>(screen.CurrentPage).BindingContext;
            Assert.EndsWith(".jpg", photo.PhotoName);
            Answer("Anuluj", "OK");
            photo.DeletePhoto.Execute(null);
            Assert.IsType<PhotoPreviewPage>(screen.CurrentPage);
            photo.DeletePhoto.Execute(null);
            Assert.Same(gallery, screen.CurrentPage);
            Assert.Empty(Directory.GetFiles(Pictures, "*.jpg"));

            Tap(gallery, "video.png");
            var movie = Assert.IsType<MoviePreviewPage>(screen.CurrentPage);
            var path = Directory.GetFiles(Pictures, "*.mp4").Single();
            Assert.Equal(path, CrossMediaManager.Current.Playing);
            Answer("OK");
            ((MoviePreviewViewModel)movie.BindingContext).DeleteMovie.Execute(null);
            Assert.False(File.Exists(path));
            Assert.Same(gallery, screen.CurrentPage);
        }
    }
}
