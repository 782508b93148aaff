// Stands in for Xamarin.Forms: ListView, its items, their template and the selected one.
using System;
using System.Collections;

namespace Xamarin.Forms
{
    public class ListView : View
    {
        private object selectedItem;

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public IEnumerable ItemsSource
        {
            get { return this.GetValue<IEnumerable>(nameof(this.ItemsSource)); }
            set { this.SetValue(nameof(this.ItemsSource), value); }
        }

        public DataTemplate ItemTemplate { get; set; }

        /// <summary>
        /// Unlike ItemsSource, this is kept in a plain field, not as the bindable property
        /// Xamarin.Forms has.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return this.selectedItem;
            }

            set
            {
                if (Equals(this.selectedItem, value))
                {
                    return;
                }

                this.selectedItem = value;
                this.ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(value));
            }
        }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem)
        {
            this.SelectedItem = selectedItem;
        }

        public object SelectedItem { get; }
    }
}
