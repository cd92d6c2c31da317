/*
 * Tests the Enumeration lookups and comparisons on ErrorFormat. Its two instances are Standard
 * with id 0 and Detailed with id 1. GetAll lists them in that order, and FromValue,
 * FromDisplayName and FromProperty return those same instances.
 */
using System;
using System.Linq;
using Beldevex.Designer.MediaExplorer.Utils;
using Xunit;

namespace Beldevex.Designer.MediaExplorer.Tests
{
    public class EnumerationTests
    {
        [Fact]
        public void FindsTheValuesOfErrorFormat()
        {
            Assert.Equal(new[] { ErrorFormat.Standard, ErrorFormat.Detailed }, Enumeration.GetAll<ErrorFormat>().ToArray());
            Assert.Same(ErrorFormat.Detailed, Enumeration.FromValue<ErrorFormat>(1));
            Assert.Same(ErrorFormat.Standard, Enumeration.FromDisplayName<ErrorFormat>("Standard"));
            Assert.Same(ErrorFormat.Detailed, Enumeration.FromProperty<ErrorFormat>("Name", "Detailed"));
        }

        [Fact]
        public void NoMatchGivesTheDefaultAndAnUnknownPropertyThrows()
        {
            // An unmatched id gives null unless a default is passed, in which case the default is
            // returned.
            Assert.Null(Enumeration.FromValue<ErrorFormat>(7));
            Assert.Same(ErrorFormat.Standard, Enumeration.FromValue(7, ErrorFormat.Standard));
            Assert.Same(ErrorFormat.Detailed, Enumeration.FromDisplayName("Compact", ErrorFormat.Detailed));
            Assert.Same(ErrorFormat.Standard, Enumeration.FromProperty("Id", 7, ErrorFormat.Standard));
            // An unknown property name throws, unlike an unknown value, which only falls back to
            // the default.
            Assert.Throws<ArgumentException>(() => Enumeration.FromProperty<ErrorFormat>("Colour", 1));
        }

        [Fact]
        public void ComparesByIdAndName()
        {
            var sameAsStandard = new ErrorFormat(0, "Standard", e => "");

            Assert.True(sameAsStandard == ErrorFormat.Standard);
            // Equality needs both the id and the name to match.
            Assert.False(new ErrorFormat(0, "Other", e => "") == ErrorFormat.Standard);
            Assert.True(ErrorFormat.Standard != null);
            // Standard sorts before Detailed even though "Detailed" comes first alphabetically.
            Assert.True(ErrorFormat.Standard.CompareTo(ErrorFormat.Detailed) < 0);
            Assert.Equal(0, ErrorFormat.Detailed.CompareTo(Enumeration.FromValue<ErrorFormat>(1)));
        }
    }
}
