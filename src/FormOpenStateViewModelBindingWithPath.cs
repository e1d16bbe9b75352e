using System;
using System.Windows.Forms;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// Keeps a form open while the source path resolves to a view model: the form is shown when a
    /// view model is there, and a visible form is closed when it is gone. A form that was never
    /// shown is left alone.
    /// </summary>
    internal class FormOpenStateViewModelBindingWithPath : SourcePathBindingBase
    {
        #region Constants

        private const string DisposedEventName = "Disposed";

        #endregion

        #region Fields

        private readonly Form mForm;

        #endregion

        #region Constructors

        public FormOpenStateViewModelBindingWithPath(Form form, object sourceObject, string sourcePropertyPathToViewModel)
            : base(sourceObject, sourcePropertyPathToViewModel)
        {
            if (form == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => form));

            mForm = form;

            // Closing a shown form disposes it, which releases the binding
            TrySubscribeEvent(mForm, DisposedEventName, (EventHandler)((s, e) => DetachBinding()));
        }

        #endregion

        #region Overrides of SourcePathBindingBase

        protected override void OnSourcePathFullyResolved()
        {
            UpdateFormOpenState(GetSourcePathValue() != null);
        }

        protected override void OnSourcePropertyChanged()
        {
            UpdateFormOpenState(GetSourcePathValue() != null);
        }

        protected override void OnSourcePathCouldNotBeFullyResolved()
        {
            UpdateFormOpenState(false);
        }

        #endregion

        #region Private methods

        private void UpdateFormOpenState(bool isViewModelPresent)
        {
            if (isViewModelPresent && !mForm.Visible)
            {
                mForm.Show();
            }
            else if (!isViewModelPresent && mForm.Visible)
            {
                mForm.Close();
            }
        }

        #endregion
    }
}
