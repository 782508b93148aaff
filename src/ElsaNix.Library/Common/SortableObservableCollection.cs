/*
 * Sorts the collection in place by moving items one at a time, so bound views receive Move
 * notifications rather than a reset. Example: [3, 1, 2] sorted ascending moves 1 to index 0 and
 * then 2 to index 1, which gives [1, 2, 3].
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace ElsaNix.Library.Common
{
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public void Sort<TKey>(Func<T, TKey> keySelector, ListSortDirection direction)
        {
            var sorted = direction == ListSortDirection.Ascending
                ? this.OrderBy(keySelector).ToList()
                : this.OrderByDescending(keySelector).ToList();

            for (var i = 0; i < sorted.Count; i++)
            {
                this.Move(this.IndexOf(sorted[i]), i);
            }
        }
    }
}
