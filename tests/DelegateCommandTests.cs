/*
 * Checks the delegate commands. A meDelegateCommand with only an execute action is always
 * executable, passes the Execute argument on and rejects a null action. The typed DelegateCommand
 * variants hand one or two arguments to their actions.
 */
using System;
using Xunit;

namespace Beldevex.Designer.MediaExplorer.Tests
{
    public class DelegateCommandTests
    {
        [Fact]
        public void WithoutCanExecuteTheCommandIsAlwaysEnabled()
        {
            object received = null;
            var command = new meDelegateCommand(p => received = p);

            Assert.True(command.CanExecute("anything"));
            command.Execute("go");
            Assert.Equal("go", received);
            Assert.Throws<ArgumentNullException>(() => new meDelegateCommand((Action<object>)null));
        }

        [Fact]
        public void TypedCommandsHandTheirArgumentsOn()
        {
            string icon = null;
            var typed = new DelegateCommand<string>(p => icon = p, p => p.EndsWith(".svg"));
            // The predicate decides CanExecute: "star.png" has no .svg ending, so it is false.
            Assert.False(typed.CanExecute("star.png"));
            typed.Execute("star.svg");
            Assert.Equal("star.svg", icon);

            string pair = null;
            var twoArguments = new DelegateCommand<string, int>((name, size) => pair = name + size);
            twoArguments.Execute("star", 64);
            Assert.Equal("star64", pair);
        }
    }
}
