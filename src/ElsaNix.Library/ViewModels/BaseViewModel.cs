/*
 * Gives view models a reactive Title and an IsBusy flag that starts false, plus an overridable
 * Dispose that does nothing.
 */
using Reactive.Bindings;

namespace ElsaNix.Library.ViewModels
{
    public class BaseViewModel
    {
        public ReactiveProperty<string> Title { get; } = new ReactiveProperty<string>();
        public ReactiveProperty<bool> IsBusy { get; } = new ReactiveProperty<bool>(false);

        public virtual void Dispose()
        {
        }
    }
}
