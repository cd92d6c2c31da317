/*
 * Tests Kexp_LoadIcons.CopyDir, which copies a folder's files and subfolders into a target path.
 * The contents land straight under the target, and an existing file in the target makes it throw
 * an IOException without overwriting that file.
 */
using System.IO;
using Xunit;

namespace Beldevex.Designer.MediaExplorer.Tests
{
    public class Kexp_LoadIconsTests
    {
        [Fact]
        public void CopyDirCopiesFilesAndSubfolders()
        {
            using (var temp = new TempFolder())
            {
                temp.Write("pack/a.svg", "a");
                temp.Write("pack/sub/b.svg", "b");
                // The copy folder doesn't exist yet, so CopyDir is expected to create it.
                string target = Path.Combine(temp.Path, "copy");

                Kexp_LoadIcons.CopyDir(Path.Combine(temp.Path, "pack"), target);

                Assert.Equal("a", File.ReadAllText(Path.Combine(target, "a.svg")));
                Assert.Equal("b", File.ReadAllText(Path.Combine(target, "sub", "b.svg")));
            }
        }

        [Fact]
        public void CopyDirThrowsOnAnExistingFile()
        {
            using (var temp = new TempFolder())
            {
                temp.Write("pack/a.svg", "new");
                temp.Write("copy/a.svg", "old");

                Assert.Throws<IOException>(() => Kexp_LoadIcons.CopyDir(Path.Combine(temp.Path, "pack"), Path.Combine(temp.Path, "copy")));
                Assert.Equal("old", File.ReadAllText(Path.Combine(temp.Path, "copy", "a.svg")));
            }
        }
    }
}
