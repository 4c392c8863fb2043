/*
 * Drives the command processor with commands that only write to a shared log, so the log records
 * the order in which HasItemsChanged, Execute, CommandExecuted and Undo happen. The second test
 * fills the stack past its limit and shows how many commands it keeps.
 */
using System.Collections.Generic;
using Xunit;

namespace MinoTia.Imaging.Tests
{
    public class CommandProcessorTests
    {
        private class Edit : IGraphicCommand
        {
            private readonly List<string> _log;
            private readonly string _name;

            public Edit(List<string> log, string name)
            {
                _log = log;
                _name = name;
            }

            public void Execute() { _log.Add("do " + _name); }

            public void Undo() { _log.Add("undo " + _name); }
        }

        [Fact]
        public void ExecuteAndUndo_RunTheCommandAndReportTheStack()
        {
            CommandProcessor cp = new CommandProcessor();
            List<string> log = new List<string>();
            // HasItemsChanged fires before the command runs on Execute and before Undo on the way
            // back, which is why "has True" comes ahead of "do a".
            cp.HasItemsChanged += delegate { log.Add("has " + cp.HasItems); };
            cp.CommandExecuted += delegate { log.Add("executed"); };

            cp.Execute(new Edit(log, "a"));
            cp.Undo();
            // This second Undo meets an empty stack; it adds nothing to the log and throws
            // nothing.
            cp.Undo();

            Assert.Equal(new[] { "has True", "do a", "executed", "has False", "undo a" }, log);
            Assert.False(cp.HasItems);
        }

        [Fact]
        public void Execute_PastTheUndoLevel_DropsOnlyTheOldest()
        {
            CommandProcessor cp = new CommandProcessor();
            List<string> log = new List<string>();
            for (int i = 1; i <= 6; i++)
                cp.Execute(new Edit(log, i.ToString()));
            // Clearing drops the six "do" entries so that only the undos are compared.
            log.Clear();

            while (cp.HasItems)
                cp.Undo();

            // Six commands go in and five come out newest first: command 1 was discarded, so the
            // stack holds five.
            Assert.Equal(new[] { "undo 6", "undo 5", "undo 4", "undo 3", "undo 2" }, log);
        }
    }
}
