// Stand-in for the Java runtime bindings of Mono.Android (Java.Lang, Java.IO, Java.Text, Java.Util, Java.Net),
// done with .NET: files, regular expressions, number formats and network interfaces of this machine.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public static implicit operator Object(string value) => new String(value);
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }
    }

    public sealed class String : Object
    {
        readonly string value;
        public String(string value) { this.value = value; }
        public override string ToString() => value;
    }

    public class Exception : System.Exception
    {
        public Exception(string message) : base(message) { }
    }

    public class ClassNotFoundException : Exception
    {
        public ClassNotFoundException(string message) : base(message) { }
    }

    public class IllegalArgumentException : Exception
    {
        public IllegalArgumentException(string message) : base(message) { }
    }

    /// <summary>A class: here a loaded .NET type.</summary>
    public sealed class Class : Object
    {
        Class(Type type) { Type = type; }
        internal Type Type { get; }

        public static Class FromType(Type type) => new Class(type);

        /// <summary>Finds a loaded type by its full name; Java system classes are not on this host.</summary>
        public static Class ForName(string className)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className, false)).FirstOrDefault(t => t != null);
            return type != null ? new Class(type) : throw new ClassNotFoundException(className);
        }

        public Reflect.Method GetMethod(string name, params Class[] parameterTypes)
        {
            var m = Type.GetMethod(name, parameterTypes.Select(p => p.Type == typeof(String) ? typeof(string) : p.Type).ToArray());
            return m != null ? new Reflect.Method(m) : throw new Exception("NoSuchMethodException: " + name);
        }
    }

    public static class Double
    {
        public static double ParseDouble(string s) => double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Method : Java.Lang.Object
    {
        readonly MethodInfo method;
        internal Method(MethodInfo method) { this.method = method; }

        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args)
        {
            var result = method.Invoke(method.IsStatic ? null : receiver, args.Select(a => a is Java.Lang.String s ? (object)s.ToString() : a).ToArray());
            return result is string text ? new Java.Lang.String(text) : result as Java.Lang.Object;
        }
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message) { }
    }

    public class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }

        public string AbsolutePath { get; }
        public long TotalSpace => Drive?.TotalSize ?? 0;
        public long FreeSpace => Drive?.AvailableFreeSpace ?? 0;

        /// <summary>The mounted drive holding the path (Java gives 0 for a path that does not exist).</summary>
        System.IO.DriveInfo Drive
        {
            get
            {
                if (!System.IO.File.Exists(AbsolutePath) && !System.IO.Directory.Exists(AbsolutePath))
                    return null;
                return System.IO.DriveInfo.GetDrives().Where(d => AbsolutePath.StartsWith(d.RootDirectory.FullName, StringComparison.Ordinal))
                    .OrderByDescending(d => d.RootDirectory.FullName.Length).FirstOrDefault();
            }
        }

        public override string ToString() => AbsolutePath;
    }

    public class RandomAccessFile : Java.Lang.Object
    {
        readonly System.IO.StreamReader reader;

        public RandomAccessFile(string name, string mode)
        {
            if (!System.IO.File.Exists(name))
                throw new IOException(name + ": open failed: ENOENT (No such file or directory)");
            reader = new System.IO.StreamReader(new System.IO.FileStream(name, System.IO.FileMode.Open, mode.Contains("w") ? System.IO.FileAccess.ReadWrite : System.IO.FileAccess.Read));
        }

        public string ReadLine() => reader.ReadLine();
        public void Close() => reader.Dispose();
    }
}

namespace Java.Text
{
    public class DecimalFormat : Java.Lang.Object
    {
        readonly string pattern;
        public DecimalFormat(string pattern) { this.pattern = pattern; }
        public string Format(double value) => value.ToString(pattern, CultureInfo.CurrentCulture);
    }
}

namespace Java.Util
{
    public interface IEnumeration : IEnumerable { }

    public sealed class UUID : Java.Lang.Object
    {
        readonly Guid value;
        UUID(Guid value) { this.value = value; }
        public static UUID FromString(string name) => Guid.TryParse(name, out Guid g) ? new UUID(g) : throw new Java.Lang.IllegalArgumentException("Invalid UUID string: " + name);
        public override string ToString() => value.ToString();
    }

    public static class Collections
    {
        public static IList List(IEnumeration e) => new ArrayList(e.Cast<object>().ToList());
    }
}

namespace Java.Util.Regex
{
    public sealed class Pattern : Java.Lang.Object
    {
        readonly System.Text.RegularExpressions.Regex regex;
        Pattern(string pattern) { regex = new System.Text.RegularExpressions.Regex(pattern); }
        public static Pattern Compile(string regex) => new Pattern(regex);
        public Matcher Matcher(string input) => new Matcher(regex, input);
    }

    public sealed class Matcher : Java.Lang.Object
    {
        readonly System.Text.RegularExpressions.Regex regex;
        readonly string input;
        System.Text.RegularExpressions.Match match;

        internal Matcher(System.Text.RegularExpressions.Regex regex, string input) { this.regex = regex; this.input = input; }

        public bool Find()
        {
            match = match == null ? regex.Match(input) : match.NextMatch();
            return match.Success;
        }

        public string Group(int group) => match != null && match.Success ? match.Groups[group].Value : throw new Java.Lang.Exception("IllegalStateException: No match found");
    }
}

namespace Java.Net
{
    /// <summary>The network interfaces of this machine.</summary>
    public sealed class NetworkInterface : Java.Lang.Object
    {
        sealed class Enumeration : Java.Util.IEnumeration
        {
            public IEnumerator GetEnumerator() => System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                .Select(n => new NetworkInterface { Name = n.Name }).GetEnumerator();
        }

        public string Name { get; private set; }
        public static Java.Util.IEnumeration NetworkInterfaces => new Enumeration();
    }
}
