// Stand-in for Android.Media (Mono.Android). This host has no audio output and no video decoder:
// a started player writes the sound's resource name to the console; no frames come out of videos.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        string name;

        /// <summary>A player for a raw resource, named by the app's Resource.Raw constant of that id; null if none has it.</summary>
        public static MediaPlayer Create(Context context, int resid)
        {
            var field = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return new Type[0]; } })
                .Where(t => t.Name == "Raw" && t.DeclaringType?.Name == "Resource")
                .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
                .FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == resid);
            return field == null ? null : new MediaPlayer { name = field.Name };
        }

        public bool IsPlaying { get; private set; }

        public void Start()
        {
            IsPlaying = true;
            Console.WriteLine("[dźwięk] " + name);
        }

        /// <summary>Frees the player; it plays no more.</summary>
        public void Release() => IsPlaying = false;
    }

    public class MediaMetadataRetriever : Java.Lang.Object
    {
        string path;

        public void SetDataSource(string path)
        {
            if (!File.Exists(path))
                throw new Java.Lang.IllegalArgumentException(path);
            this.path = path;
        }

        /// <summary>No video decoder on this host: no frame can be retrieved, so null (as Android gives for a frame it cannot get).</summary>
        public Android.Graphics.Bitmap GetFrameAtTime(long timeUs) => null;
    }
}
