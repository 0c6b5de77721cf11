using System;
using System.IO;

namespace Mars.Common.Tools
{
    /// <summary>
    /// A new empty temporary file, deleted on Dispose.
    /// </summary>
    public sealed class TempFile : IDisposable
    {
        public TempFile()
        {
            Path = System.IO.Path.GetTempFileName();
        }

        public string Path { get; private set; }

        public void Dispose()
        {
            File.Delete(Path);
        }
    }
}
