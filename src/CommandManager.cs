/*
 * Raises the static RequerySuggested event either at once through SuggestRequery or on the next
 * application idle, once SetRequeryOnNextIdle has set a flag. Several requests before one idle
 * lead to a single raised event, and the static constructor hooks Application.Idle the first time
 * the type is used.
 */
using System;
using System.Windows.Forms;

namespace Vector.WinFormsMvvm
{
    public class CommandManager
    {
        static CommandManager()
        {
            // Add application idle handler
            Application.Idle += Application_Idle;
        }

        #region Request requery

        #region Static members

        private static volatile bool sRequeryOnNextIdle = false;

        public static event EventHandler RequerySuggested;

        public static void SuggestRequery()
        {
            // Copying the delegate first keeps a last handler that unsubscribes between the check
            // and the call from causing a null call.
            EventHandler previousRequerySuggested = RequerySuggested;
            if (previousRequerySuggested != null)
                previousRequerySuggested(null, EventArgs.Empty);
        }

        public static void SetRequeryOnNextIdle()
        {
            sRequeryOnNextIdle = true;
        }

        #endregion

        #region Application idle

        private static void Application_Idle(object sender, EventArgs e)
        {
            // Perform the requery suggestion process
            if (sRequeryOnNextIdle == true)
            {
                // The flag is cleared before raising, so a handler that calls SetRequeryOnNextIdle
                // again schedules one more round instead of having its request dropped.
                sRequeryOnNextIdle = false;
                SuggestRequery();
            }
        }

        #endregion

        #endregion
    }
}
