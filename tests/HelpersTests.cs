/*
 * Checks the Helpers range extensions, where both bounds count as inside. Also checks that
 * Deserialize of a file that doesn't exist returns false and leaves the object passed by ref as it
 * was.
 */
using System.IO;
using Beldevex.Designer.MediaExplorer.Utils;
using Xunit;

namespace Beldevex.Designer.MediaExplorer.Tests
{
    public class HelpersTests
    {
        [Fact]
        public void IsWithinAndLimitInclusiveKeepTheirBounds()
        {
            Assert.True(10.0.IsWithin(10, 20));
            Assert.True(20.0.IsWithin(10, 20));
            Assert.False(20.5.IsWithin(10, 20));
            // LimitInclusive clamps: 9 becomes 10, 21 becomes 20 and 15 stays.
            Assert.Equal(10, 9.0.LimitInclusive(10, 20));
            Assert.Equal(20, 21.0.LimitInclusive(10, 20));
            Assert.Equal(15, 15.0.LimitInclusive(10, 20));
        }

        [Fact]
        public void DeserializeOfAMissingFileLeavesTheObject()
        {
            var folders = new Folder { folder = "Arrows" };

            Assert.False(Helpers.Deserialize(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), ref folders));
            Assert.Equal("Arrows", folders.folder);
        }
    }
}
