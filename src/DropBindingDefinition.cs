/*
 * Describes a drop binding: which drag-and-drop effects and key states it applies to, and where to
 * find the command as a source object plus a property path. The path and source can be given
 * directly, or derived from a lambda expression. The properties are set only in the constructors.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace Vector.WinFormsMvvm
{
    public class DropBindingDefinition
    {
        public DropBindingDefinition(
            DragDropEffects dragAndDropEffects,
            DragAndDropKeyStates keyStates,
            object source,
            string sourcePropertyPathToCommand)
        {
            // Both the source and the path must be non-null, but an empty path string still
            // passes.
            if (source == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => source));
            if (sourcePropertyPathToCommand == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPathToCommand));

            DragAndDropEffects = dragAndDropEffects;
            KeyStates = keyStates;
            Source = source;
            SourcePropertyPathToCommand = sourcePropertyPathToCommand;
        }

        public DropBindingDefinition(
            DragDropEffects dragAndDropEffects,
            DragAndDropKeyStates keyStates,
            Expression<Func<object>> sourcePropertyPathToCommand)
        {
            if (sourcePropertyPathToCommand == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPathToCommand));

            DragAndDropEffects = dragAndDropEffects;
            KeyStates = keyStates;

            // The helper splits the lambda into the root object (Item1) and the path string
            // (Item2). Only the expression is null-checked here, so Source is whatever Item1 the
            // helper returns.
            var sourceAndPath = DataBinding.GetSourceAndPathFromSourcePathExpression(sourcePropertyPathToCommand);
            Source = sourceAndPath.Item1;
            SourcePropertyPathToCommand = sourceAndPath.Item2;
        }

        public DragDropEffects DragAndDropEffects { get; private set; }
        public DragAndDropKeyStates KeyStates { get; private set; }
        public object Source { get; private set; }
        public string SourcePropertyPathToCommand { get; private set; }
    }
}
