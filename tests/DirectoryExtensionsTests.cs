/*
 * Runs DirectoryExtensions on real folder trees inside a TempFolder, which deletes everything when
 * disposed. A true return means success. Each failing case returns false, and the test then reads
 * the message back through the static DirectoryExtensions.LastError with its exact wording, so
 * changing any message text breaks these tests.
 */
using System.IO;
using Beldevex.Designer.MediaExplorer.Utils;
using Xunit;

namespace Beldevex.Designer.MediaExplorer.Tests
{
    public class DirectoryExtensionsTests
    {
        [Fact]
        public void CopyPutsTheSourceFolderInsideTheTarget()
        {
            using (var temp = new TempFolder())
            {
                temp.Write("pack/a.svg", "a");
                temp.Write("pack/sub/b.svg", "b");
                string target = Directory.CreateDirectory(Path.Combine(temp.Path, "target")).FullName;

                // Copy places the source folder itself, under its own name, inside the target,
                // giving target/pack/a.svg and target/pack/sub/b.svg. Kexp_LoadIcons.CopyDir
                // instead copies the contents straight into its target.
                Assert.True(DirectoryExtensions.Copy(Path.Combine(temp.Path, "pack"), target));

                Assert.Equal("a", File.ReadAllText(Path.Combine(target, "pack", "a.svg")));
                Assert.Equal("b", File.ReadAllText(Path.Combine(target, "pack", "sub", "b.svg")));
            }
        }

        [Fact]
        public void MoveThenDeleteAllContentThenDeleteIfExists()
        {
            using (var temp = new TempFolder())
            {
                temp.Write("old/a.svg");
                temp.Write("old/sub/b.svg");
                string source = Path.Combine(temp.Path, "old");
                string moved = Path.Combine(temp.Path, "new");

                Assert.True(DirectoryExtensions.Move(source, moved));
                Assert.False(Directory.Exists(source));
                Assert.True(File.Exists(Path.Combine(moved, "sub", "b.svg")));

                // DeleteAllContent, called on the path string, empties the folder but keeps it, so
                // IsEmpty then holds.
                Assert.True(moved.DeleteAllContent());
                Assert.True(DirectoryExtensions.IsEmpty(moved));

                temp.Write("new/c.svg");
                Assert.True(DirectoryExtensions.DeleteIfExists(moved));
                Assert.False(Directory.Exists(moved));
                // A second DeleteIfExists on a folder that is already gone still returns true.
                Assert.True(DirectoryExtensions.DeleteIfExists(moved));
            }
        }

        [Fact]
        public void FailuresReturnFalseAndLeaveTheirMessage()
        {
            using (var temp = new TempFolder())
            {
                string missing = Path.Combine(temp.Path, "missing");

                // The temp folder already exists, so CreateDirectory fails rather than passing
                // quietly.
                Assert.False(DirectoryExtensions.CreateDirectory(temp.Path));
                Assert.Equal("Path already exists.", DirectoryExtensions.LastError.Last);

                string file = temp.Write("from/a.svg", "new");
                temp.Write("to/a.svg", "old");
                // Both copy helpers refuse to overwrite. a.svg already exists in "to", so they
                // fail and its text stays "old".
                Assert.False(DirectoryExtensions.CopyAllFiles(Path.GetDirectoryName(file), Path.Combine(temp.Path, "to")));
                Assert.Contains("File already exists.", DirectoryExtensions.LastError.Last);
                Assert.Equal("old", File.ReadAllText(Path.Combine(temp.Path, "to", "a.svg")));
                Assert.False(DirectoryExtensions.CopyAllContentOfDirectory(Path.GetDirectoryName(file), Path.Combine(temp.Path, "to")));
                Assert.Contains("File already exists.", DirectoryExtensions.LastError.Last);

                // Copy and Move report a missing source in different wordings, and both wordings
                // are asserted exactly.
                Assert.False(DirectoryExtensions.Copy(missing, temp.Path));
                Assert.Equal("Source folder doesn't exists.", DirectoryExtensions.LastError.Last);
                Assert.False(DirectoryExtensions.Move(missing, Path.Combine(temp.Path, "other")));
                Assert.Equal("Source Path doesn't exist.", DirectoryExtensions.LastError.Last);
                Assert.False(missing.DeleteAllContent());
                Assert.Equal("Source Path doesn't exist.", DirectoryExtensions.LastError.Last);
            }
        }
    }
}
