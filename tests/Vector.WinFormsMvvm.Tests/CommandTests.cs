/*
 * Tests the command plumbing: the helper that runs a command only when CanExecute allows,
 * CommandManager's immediate and idle-deferred requeries, and the change notifications of the view
 * model base. Handlers on the shared events are removed in finally blocks, and the last step of
 * the requery test checks that a removed handler no longer counts.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Vector.WinFormsMvvm.Tests
{
    public class CommandTests
    {
        [Fact]
        public void ExecuteCommandIfCanExecuteTrue_RunsOnlyWhatCanExecute_WithTheGettersParameter()
        {
            var executed = new List<object>();
            var allowed = new RelayCommand(p => executed.Add(p), p => (string)p == "go");
            var refused = new RelayCommand(p => executed.Add("refused"), p => false);

            CommandHelpers.ExecuteCommandIfCanExecuteTrue(allowed, () => "go");
            // Passed directly, "stop" fails the CanExecute check, so only the getter's "go" is
            // recorded.
            CommandHelpers.ExecuteCommandIfCanExecuteTrue(allowed, "stop");
            CommandHelpers.ExecuteCommandIfCanExecuteTrue(refused);

            Assert.Equal(new object[] { "go" }, executed);
            // A null command is rejected with ArgumentNullException instead of being skipped.
            Assert.Throws<ArgumentNullException>(() => CommandHelpers.ExecuteCommandIfCanExecuteTrue(null));
        }

        [Fact]
        public void CommandManager_SuggestsRequeryAtOnce_OrOnceOnTheNextIdle()
        {
            var requeries = 0;
            EventHandler handler = (s, e) => requeries++;
            var command = new RelayCommand(p => { });
            command.CanExecuteChanged += handler;
            try
            {
                CommandManager.SuggestRequery();
                Assert.Equal(1, requeries);

                // Executing a command and a plain request ask for one requery on the next idle
                command.Execute(null);
                CommandManager.SetRequeryOnNextIdle();
                // Neither call raises CanExecuteChanged yet; both only ask for a requery on the
                // next idle.
                Assert.Equal(1, requeries);

                MessagePump.Run();
                MessagePump.Run();
                // Two pump runs add just one requery: the two requests were merged, and the second
                // run finds none pending.
                Assert.Equal(2, requeries);
            }
            finally
            {
                command.CanExecuteChanged -= handler;
            }

            CommandManager.SuggestRequery();
            Assert.Equal(2, requeries);
        }

        [Fact]
        public void ViewModelBase_NotifiesByNameAndByExpression_AndAsksForARequery()
        {
            var person = new TestPerson();
            var changed = new List<string>();
            var requeries = 0;
            EventHandler handler = (s, e) => requeries++;
            person.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            CommandManager.RequerySuggested += handler;
            try
            {
                person.Name = "Ann";
                person.LastName = "Lee";
                MessagePump.Run();
            }
            finally
            {
                CommandManager.RequerySuggested -= handler;
            }

            Assert.Equal(new[] { "Name", "LastName" }, changed);
            // Both names arrive in the order they were set, while the two changes together
            // produced a single requery after the pump ran.
            Assert.Equal(1, requeries);
        }
    }
}
