/*
 * A BindingList whose add-new and cancel-new steps run view-model commands instead of creating or
 * deleting items itself. AddNewCore runs the add command and returns the item that the command
 * appended to this list. CancelNew hands the pending item to the remove command. Both constructors
 * reject null commands and turn on AllowNew.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Vector.WinFormsMvvm
{
    public class MvvmBindingList<T> : BindingList<T>
    {
        public MvvmBindingList(ICommand addNewItemCommand, ICommand removeItemCommand)
        {
            if (addNewItemCommand == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => addNewItemCommand));
            if (removeItemCommand == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => removeItemCommand));

            mAddNewItemCommand = addNewItemCommand;
            mRemoveItemCommand = removeItemCommand;
            // Bound controls such as a DataGridView offer a new-item row only when AllowNew is
            // true.
            AllowNew = true;
        }

        public MvvmBindingList(
            IList<T> initialList,
            ICommand addNewItemCommand,
            ICommand removeItemCommand)
            : base(initialList)
        {
            if (addNewItemCommand == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => addNewItemCommand));
            if (removeItemCommand == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => removeItemCommand));

            mAddNewItemCommand = addNewItemCommand;
            mRemoveItemCommand = removeItemCommand;
            AllowNew = true;
        }

        protected override object AddNewCore()
        {
            // The command must append to this list for a new item to be returned. For example, if
            // Count goes from 3 to 4, the item at index 3 is returned. If Count does not grow,
            // default(T) is returned.
            var oldCount = Count;

            if (mAddNewItemCommand.CanExecute(null))
                mAddNewItemCommand.Execute(null);

            T newItem = default(T);
            if (Count > oldCount)
                newItem = this.Last();
            return newItem;
        }

        public override void CancelNew(int itemIndex)
        {
            // The base implementation is not called, so the item leaves the list only if the
            // remove command removes it. An index outside the list throws here.
            var itemToRemove = this[itemIndex];

            if (mRemoveItemCommand.CanExecute(itemToRemove))
                mRemoveItemCommand.Execute(itemToRemove);
        }

        private readonly ICommand mAddNewItemCommand;
        private readonly ICommand mRemoveItemCommand;
    }
}
