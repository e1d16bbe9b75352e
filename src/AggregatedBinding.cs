using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// A binding composed of multiple bindings. Allows to call the respective refresh or detach methods on all
    /// of the enclosed bindings at once.
    /// </summary>
    internal class AggregatedBinding : IBinding
    {
        private readonly IEnumerable<IBinding> mBindings;

        public AggregatedBinding(IEnumerable<IBinding> bindings)
        {
            if (bindings == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf (() => bindings));

            // The sequence is copied once so later changes to the caller's collection do not
            // affect which bindings are refreshed or detached.
            mBindings = bindings.ToList();
        }

        #region IBinding implementation

        public void RefreshBinding()
        {
            foreach (var binding in mBindings)
            {
                binding.RefreshBinding();
            }
        }

        public void DetachBinding()
        {
            foreach (var binding in mBindings)
            {
                binding.DetachBinding();
            }
        }

        #endregion
    }
}
