// Stands in for Xamarin.Forms: ContentPage, a page showing one view.
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    public class ContentPage : Page
    {
        private View content;

        public View Content
        {
            get
            {
                return this.content;
            }

            set
            {
                // Here the replaced view keeps this page as Parent; Xamarin.Forms detaches it.
                this.content = value;
                if (value != null)
                {
                    value.Parent = this;
                }
            }
        }

        internal override IEnumerable<Element> LogicalChildren
        {
            get { return this.content == null ? Enumerable.Empty<Element>() : new Element[] { this.content }; }
        }
    }
}
