// Stands in for Xamarin.Forms: the child lists of layouts and multi-pages, which make their owner the parent of what is added.
using System;
using System.Collections.ObjectModel;

namespace Xamarin.Forms
{
    internal class ElementCollection<T> : Collection<T> where T : Element
    {
        private readonly Element owner;
        private readonly Action<T> added;

        public ElementCollection(Element owner, Action<T> added = null)
        {
            this.owner = owner;
            this.added = added;
        }

        protected override void InsertItem(int index, T item)
        {
            item.Parent = this.owner;
            base.InsertItem(index, item);
            this.added?.Invoke(item);
        }

        /// <summary>
        /// Replaced items keep their parent; Xamarin.Forms clears it.
        /// </summary>
        protected override void SetItem(int index, T item)
        {
            item.Parent = this.owner;
            base.SetItem(index, item);
            this.added?.Invoke(item);
        }
    }
}
