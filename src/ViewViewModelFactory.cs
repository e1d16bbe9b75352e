/*
 * Holds a pair of factory delegates, one for a view and one for its view model, and rejects null
 * for either. The caller picks both delegate types as generic arguments.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Vector.WinFormsMvvm.Resources;

namespace Vector.WinFormsMvvm {
    public class ViewViewModelFactory<TViewFactoryMethodDelegate, TViewModelFactoryMethodDelegate> {
        public ViewViewModelFactory(TViewFactoryMethodDelegate viewFactoryMethod, TViewModelFactoryMethodDelegate viewModelFactoryMethod) {
            // For an unconstrained generic, a value-type argument is never null, so only
            // reference-type arguments can fail these checks.
            if (viewFactoryMethod == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => viewFactoryMethod));

            if (viewModelFactoryMethod == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => viewModelFactoryMethod));

            CreateView = viewFactoryMethod;
            CreateViewModel = viewModelFactoryMethod;
        }

        public TViewModelFactoryMethodDelegate CreateViewModel { get; private set; }

        public TViewFactoryMethodDelegate CreateView { get; private set; }
    }
}
