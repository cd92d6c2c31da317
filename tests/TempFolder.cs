using System;
using System.IO;

namespace Beldevex.Designer.MediaExplorer.Tests
{
    /// <summary>
    /// A fresh folder under the system temp path, deleted with everything in it on Dispose.
    /// </summary>
    public sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        /// <summary>
        /// Writes a file below the folder, creating its parent folders, and returns its full path.
        /// </summary>
        public string Write(string relativePath, string contents = "x")
        {
            string file = System.IO.Path.Combine(Path, relativePath);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            File.WriteAllText(file, contents);
            return file;
        }

        public void Dispose()
        {
            if (Directory.Exists(Path)) Directory.Delete(Path, true);
        }
    }
}
