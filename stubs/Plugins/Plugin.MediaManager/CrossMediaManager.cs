// Stand-in for Plugin.MediaManager: a player with no audio/video output on this host; it keeps what
// plays and whether it is paused, and writes each change to the console. VideoView is the Forms view.
using System;
using System.Threading.Tasks;
using Plugin.MediaManager.Abstractions.Enums;
using Xamarin.Forms;

namespace Plugin.MediaManager
{
    public static class CrossMediaManager
    {
        public static MediaManager Current { get; } = new MediaManager();
    }

    public class MediaManager
    {
        public MediaManager() { PlaybackController = new PlaybackController(this); }

        public string Playing { get; private set; }
        public bool IsPlaying { get; internal set; }
        public PlaybackController PlaybackController { get; }

        public Task Play(string url, MediaFileType fileType)
        {
            Playing = url;
            IsPlaying = true;
            Console.WriteLine("[odtwarzanie] " + url);
            return Task.CompletedTask;
        }
    }

    public class PlaybackController
    {
        readonly MediaManager manager;
        internal PlaybackController(MediaManager manager) { this.manager = manager; }

        public Task PlayPause()
        {
            if (manager.Playing != null)
            {
                manager.IsPlaying = !manager.IsPlaying;
                Console.WriteLine((manager.IsPlaying ? "[odtwarzanie] " : "[pauza] ") + manager.Playing);
            }
            return Task.CompletedTask;
        }
    }
}

namespace Plugin.MediaManager.Abstractions.Enums
{
    public enum MediaFileType { Audio, Video }
}

namespace Plugin.MediaManager.Forms
{
    public class VideoView : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(VideoView));

        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }
    }
}
