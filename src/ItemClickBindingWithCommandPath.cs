using System;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// The click binding for a bar item, whose click event is named ItemClick.
    /// </summary>
    internal class ItemClickBindingWithCommandPath : ClickBindingWithCommandPath
    {
        #region Constants

        private const string ItemClickEventName = "ItemClick";

        #endregion

        #region Constructors

        public ItemClickBindingWithCommandPath(
            object objWithClickEvent,
            object source,
            string sourcePropertyPathToCommand,
            Func<object> commandParameterGetter)
            : base(objWithClickEvent, source, sourcePropertyPathToCommand, commandParameterGetter, ItemClickEventName)
        {
        }

        #endregion
    }
}
