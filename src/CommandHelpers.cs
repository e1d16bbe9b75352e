using System;
using System.Linq.Expressions;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// Provides helpers functions for ICommand.
    /// </summary>
    public class CommandHelpers
    {
        /// <summary>
        /// Executes the ICommand with given parameter respectively ICommand.CanExecute(parameter) is satisfied.
        /// </summary>
        /// <param name="command">command which is executed</param>
        /// <param name="parameter">parameter which is passed to the command</param>
        public static void ExecuteCommandIfCanExecuteTrue(ICommand command, object parameter = null)
        {
            // Throws on null rather than silently skipping, even though CanExecute gates the call.
            if (command == null)
            {
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => command));
            }

            // CanExecute and Execute receive the same parameter object.
            if (command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }

        /// <summary>
        /// Executes the ICommand with parameter determined by the given delegate, respectively if ICommand.CanExecute(parameter) is satisfied.<br/>
        /// Patter can be used if parameter is not available on binding definition or if the target of the command is determined on runtime of the command binding.
        /// </summary>
        /// <param name="command">command which is executed</param>
        /// <param name="parameterDelegate">delegate which is called to determine the parameter which is passed to the command</param>
        public static void ExecuteCommandIfCanExecuteTrue(ICommand command, Func<object> parameterDelegate)
        {
            // The delegate runs once, before CanExecute, so CanExecute and Execute see the same
            // value; a null delegate yields a null parameter.
            object parameter = GetCommandParameter(parameterDelegate);
            ExecuteCommandIfCanExecuteTrue(command, parameter);
        }

        private static object GetCommandParameter(Func<object> parameterDelegate)
        {
            object parameter = null;
            if (parameterDelegate != null)
            {
                parameter = parameterDelegate();
            }

            return parameter;
        }
    }
}
