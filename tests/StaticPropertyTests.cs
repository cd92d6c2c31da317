/*
 * StaticProperty<Error> built without a factory throws ArgumentException, since Error is a
 * reference type. StaticErrors creates its Error on the first GetValue, returns that same instance
 * afterwards and lets SetValue replace it.
 */
using System;
using Beldevex.Designer.MediaExplorer.Utils;
using Xunit;

namespace Beldevex.Designer.MediaExplorer.Tests
{
    public class StaticPropertyTests
    {
        [Fact]
        public void AReferenceTypeNeedsAFactory()
        {
            Assert.Throws<ArgumentException>(() => new StaticProperty<Error>());
        }

        [Fact]
        public void GetValueCreatesOnceAndSetValueReplaces()
        {
            var errors = new StaticErrors();
            Error first = errors.GetValue();
            Assert.Same(first, errors.GetValue());

            var replacement = new Error("replaced");
            errors.SetValue(replacement);
            Assert.Same(replacement, errors.GetValue());
        }
    }
}
