// Stands in for Xamarin.Forms: StackLayout, a list of views shown one after another.
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public enum StackOrientation
    {
        Vertical,
        Horizontal
    }

    public class StackLayout : View
    {
        private readonly ElementCollection<View> children;

        public StackLayout()
        {
            this.children = new ElementCollection<View>(this);
        }

        public IList<View> Children
        {
            get { return this.children; }
        }

        public StackOrientation Orientation { get; set; }

        internal override IEnumerable<Element> LogicalChildren
        {
            get { return this.children; }
        }
    }
}
