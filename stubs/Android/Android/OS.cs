// Stand-in for Android.OS and Android.Provider (Mono.Android): build facts, external storage, the secure settings.
// Device facts come from this machine: the serial from the PELBEREN_SERIAL setting (environment), the
// external storage from PELBEREN_STORAGE or ~/.pelberen/storage (created on demand).
using System;
using System.IO;
using System.Linq;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }

    public interface IBinder { }

    public enum BuildVersionCodes { GingerbreadMr1 = 10, N = 24, P = 28 }

    public static class Build
    {
        /// <summary>The maker of this machine (DMI vendor), or "unknown".</summary>
        public static string Manufacturer => ReadFirst("/sys/class/dmi/id/sys_vendor") ?? "unknown";

        /// <summary>The serial from the PELBEREN_SERIAL setting; "unknown" (as Android reports when hidden) without it.</summary>
        public static string Serial
        {
            get
            {
                var s = System.Environment.GetEnvironmentVariable("PELBEREN_SERIAL");
                return string.IsNullOrWhiteSpace(s) ? "unknown" : s.Trim();
            }
        }

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }

        internal static string ReadFirst(string path)
        {
            try { return File.Exists(path) ? File.ReadLines(path).FirstOrDefault()?.Trim() : null; }
            catch (IOException) { return null; }
            catch (UnauthorizedAccessException) { return null; }
        }
    }

    public static class Environment
    {
        /// <summary>The folder standing for the external storage, created on demand.</summary>
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                var path = System.Environment.GetEnvironmentVariable("PELBEREN_STORAGE");
                if (string.IsNullOrWhiteSpace(path))
                    path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".pelberen", "storage");
                Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
            => new Java.IO.File(Path.Combine(ExternalStorageDirectory.AbsolutePath, type ?? ""));
    }
}

namespace Android.OS.Storage
{
    /// <summary>Placeholder: the namespace is only named by using lines.</summary>
    internal static class StorageNamespace { }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>The Android id is 16 hex digits; here the first 16 of this machine's id (or of a hash of its name).</summary>
            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                if (name != AndroidId)
                    return null;
                var id = Android.OS.Build.ReadFirst("/etc/machine-id");
                if (string.IsNullOrEmpty(id) || id.Length < 16)
                    id = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(System.Environment.MachineName))).ToLowerInvariant();
                return id.Substring(0, 16);
            }
        }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes { Null = 0, ClassText = 1, MaskClass = 15 }
}

namespace Android.Util
{
    /// <summary>Placeholder: the namespace is only named by using lines.</summary>
    internal static class UtilNamespace { }
}

namespace Android.Net.Wifi
{
    /// <summary>Placeholder: the namespace is only named by using lines.</summary>
    internal static class WifiNamespace { }
}

namespace Android.Telephony
{
    /// <summary>Placeholder: the namespace is only named by using lines.</summary>
    internal static class TelephonyNamespace { }
}

namespace Android.Support.V7.App
{
    /// <summary>Placeholder: the namespace is only named by using lines.</summary>
    internal static class AppCompatNamespace { }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>Brings library resource ids up to date; no library resources on this host.</summary>
        public static void UpdateIdValues() { }
    }
}
