// Stands in for Xamarin.Forms: Element, the parent chain through which the binding context, the navigation and x:Name lookups go.
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    public class Element : BindableObject
    {
        public Element Parent { get; set; }

        public string StyleId { get; set; }

        internal override object InheritedBindingContext
        {
            get { return this.Parent?.BindingContext; }
        }

        internal virtual IEnumerable<Element> LogicalChildren
        {
            get { return Enumerable.Empty<Element>(); }
        }
    }
}
