/*
 * Checks the implicit conversions to MethodResult<string>. A value gives no error and casts back
 * to the string. An Error sets WasError, leaves Result null and keeps its message in Error.Last.
 * An exception also sets WasError, with its text in Error.Last. A default result reports no error.
 */
using System;
using Beldevex.Designer.MediaExplorer.Utils;
using Xunit;

namespace Beldevex.Designer.MediaExplorer.Tests
{
    public class MethodResultTests
    {
        [Fact]
        public void ConvertsFromAValueAnErrorAndAnException()
        {
            MethodResult<string> value = "C:\\temp";
            MethodResult<string> error = new Error("no path");
            MethodResult<string> exception = new ArgumentException("bad path");

            Assert.False(value.WasError);
            Assert.Equal("C:\\temp", (string)value);
            Assert.True(error.WasError);
            Assert.Null(error.Result);
            Assert.Equal("no path", error.Error.Last);
            Assert.True(exception.WasError);
            Assert.Contains("bad path", exception.Error.Last);
            Assert.False(new MethodResult<string>().WasError);
        }
    }
}
