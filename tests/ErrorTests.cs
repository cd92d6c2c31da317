/*
 * Pins down the Error message list. Add puts the newest message first, and ToString joins the
 * messages with a dashed separator line, or gives an empty string when there are none. ErrorFormat
 * chooses between the bare message and a detailed text with a "Method: " line.
 */
using System;
using System.Linq;
using Beldevex.Designer.MediaExplorer.Utils;
using Xunit;

namespace Beldevex.Designer.MediaExplorer.Tests
{
    public class ErrorTests
    {
        [Fact]
        public void AddPutsTheNewestFirstAndToStringJoinsThem()
        {
            var error = new Error("first");
            error.Add("second");

            Assert.Equal(new[] { "second", "first" }, error.Select(e => e.Message));
            // Last is the final entry in that newest-first order, so it holds the oldest message.
            Assert.Equal("first", error.Last);
            string separator = Environment.NewLine + "-----" + Environment.NewLine;
            Assert.Equal("second" + separator + "first", error.ToString());
            Assert.Equal("", new Error().ToString());
        }

        [Fact]
        public void AddWithAnExceptionPutsTheMessageAheadOfIt()
        {
            var error = new Error("copy failed", new InvalidOperationException("disk full"));

            // With an exception, the given message comes first and the exception's text ends up as
            // Last.
            Assert.Equal("copy failed", error.First().Message);
            Assert.Contains("disk full", error.Last);
        }

        [Fact]
        public void FormatsStandardAndDetailed()
        {
            var error = new Error("broken");

            Assert.Equal("broken", error.ToString(ErrorFormat.Standard));
            string detailed = error.ToString(ErrorFormat.Detailed);
            Assert.StartsWith("broken" + Environment.NewLine, detailed);
            Assert.Contains("Method: ", detailed);
        }
    }
}
