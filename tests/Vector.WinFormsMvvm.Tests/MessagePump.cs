using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Windows Forms objects are made and pumped on the test's own thread; tests never run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Vector.WinFormsMvvm.Tests
{
    public static class MessagePump
    {
        /// <summary>
        /// Lets Windows Forms run what was posted to this thread and its timers for the given time,
        /// then lets the application go idle once.
        /// </summary>
        public static void Run(int milliseconds = 0)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            } while (DateTime.Now < end);
            Application.RaiseIdle(EventArgs.Empty);
        }
    }
}
