// Stand-in for the Java.Lang / Java.IO / Java.Util bindings of Mono.Android that ZalsaTra calls.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public virtual void Dispose() { }
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException() { }
        public IllegalStateException(string message) : base(message) { }
    }

    /// <summary>The managed heap stands for the Java heap.</summary>
    public class Runtime : Object
    {
        static readonly Runtime Atual = new Runtime();

        public static Runtime GetRuntime() => Atual;

        public long MaxMemory() => GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;

        public long TotalMemory() => Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false));

        public long FreeMemory() => TotalMemory() - GC.GetTotalMemory(false);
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
        public string Path => AbsolutePath;

        public bool Exists() => System.IO.File.Exists(AbsolutePath) || System.IO.Directory.Exists(AbsolutePath);

        public bool Mkdirs()
        {
            if (Exists())
                return false;
            System.IO.Directory.CreateDirectory(AbsolutePath);
            return true;
        }

        /// <summary>Free bytes of the volume that holds the path.</summary>
        public long UsableSpace => new System.IO.DriveInfo(AbsolutePath).AvailableFreeSpace;
        public override string ToString() => AbsolutePath;
    }
}

