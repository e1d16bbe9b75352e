/*
 * Starts the example by running the main form, with a fresh view model, on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace Vector.WinFormsMvvm.Example
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm(new GreetingViewModel()));
        }
    }
}
