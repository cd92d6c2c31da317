/*
 * Checks two FileExtensions edge cases. A Move onto the file's own path reports success and the
 * file keeps its content. WriteAllText into a folder that doesn't exist returns false and leaves
 * its message in the static LastError.
 */
using System.IO;
using Beldevex.Designer.MediaExplorer.Utils;
using Xunit;

namespace Beldevex.Designer.MediaExplorer.Tests
{
    public class FileExtensionsTests
    {
        [Fact]
        public void MoveOntoItselfKeepsTheFile()
        {
            using (var temp = new TempFolder())
            {
                string file = temp.Write("a.svg", "keep");

                Assert.True(FileExtensions.Move(file, file));

                Assert.Equal("keep", File.ReadAllText(file));
            }
        }

        [Fact]
        public void WriteAllTextReportsAFailedWrite()
        {
            using (var temp = new TempFolder())
            {
                // The missing folder is not expected to be created by the write.
                string file = Path.Combine(temp.Path, "missing", "a.txt");

                Assert.False(FileExtensions.WriteAllText(file, "text"));
                Assert.Contains("Error writing all text to file.", FileExtensions.LastError.Last);
            }
        }
    }
}
