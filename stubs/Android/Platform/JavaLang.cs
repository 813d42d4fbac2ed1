// Stand-in for Mono.Android's Java.Lang exceptions and Class, Java.IO.File and its exceptions, and Java.Util.
using System;
using System.IO;
using Android.Runtime;

namespace Java.Lang
{
    // A Java exception is a .NET exception with a Java handle.
    public class Throwable : System.Exception, IJavaObject
    {
        public Throwable() { Handle = JNIEnv.Register(this); }

        public Throwable(string message) : base(message) { Handle = JNIEnv.Register(this); }

        public Throwable(string message, System.Exception inner) : base(message, inner) { Handle = JNIEnv.Register(this); }

        public IntPtr Handle { get; }

        /// <summary>
        /// Does nothing, unlike Mono.Android, where Dispose releases the Java peer reference.
        /// </summary>
        public void Dispose() { }
    }

    public class Exception : Throwable
    {
        public Exception() { }

        public Exception(string message) : base(message) { }

        public Exception(string message, System.Exception inner) : base(message, inner) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }

        public RuntimeException(string message) : base(message) { }
    }

    public class ClassCastException : RuntimeException
    {
        public ClassCastException(string message) : base(message) { }
    }

    public class SecurityException : RuntimeException
    {
        public SecurityException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message) { }
    }

    // A Java class object for a managed type.
    public sealed class Class : Java.Lang.Object
    {
        Class(System.Type type) { Type = type; }

        internal System.Type Type { get; }

        public string Name => Type.FullName;

        public string SimpleName => Type.Name;

        public static Class FromType(System.Type type) => new Class(type);

        public override bool Equals(object obj) => obj is Class c && c.Type == Type;

        public override int GetHashCode() => Type.GetHashCode();
    }
}

namespace Java.IO
{
    public interface ISerializable : IJavaObject
    {
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException() { }

        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }

    // A path on the device's file system (the host's, under the device's storage folder for app files).
    public class File : Java.Lang.Object, ISerializable
    {
        public static readonly string Separator = "/";

        public File(string pathname) { Path = pathname; }

        public File(string parent, string child) { Path = System.IO.Path.Combine(parent, child); }

        public File(File parent, string child) : this(parent.Path, child) { }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public string Name => System.IO.Path.GetFileName(Path);

        public string Parent => System.IO.Path.GetDirectoryName(Path);

        public File ParentFile => Parent == null ? null : new File(Parent);

        public bool IsDirectory => Directory.Exists(Path);

        public bool IsFile => System.IO.File.Exists(Path);

        public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);

        public long Length() => System.IO.File.Exists(Path) ? new FileInfo(Path).Length : 0;

        public bool Mkdirs()
        {
            if (Directory.Exists(Path))
                return false;
            Directory.CreateDirectory(Path);
            return true;
        }

        public bool Delete()
        {
            if (System.IO.File.Exists(Path)) { System.IO.File.Delete(Path); return true; }
            if (Directory.Exists(Path) && Directory.GetFileSystemEntries(Path).Length == 0) { Directory.Delete(Path); return true; }
            return false;
        }

        public File[] ListFiles() => Directory.Exists(Path) ? Array.ConvertAll(Directory.GetFileSystemEntries(Path), p => new File(p)) : null;

        public override string ToString() => Path;
    }
}

namespace Java.Util
{
    public static class UUID
    {
        /// <summary>
        /// Returns the GUID's text directly, where Android's Java.Util.UUID.RandomUUID returns a
        /// UUID object.
        /// </summary>
        public static string RandomUUID() => Guid.NewGuid().ToString();
    }
}
