// Stands in for Xamarin.Forms: TabbedPage, tabs of pages with one current.
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public class TabbedPage : Page
    {
        private readonly ElementCollection<Page> children;
        private Page currentPage;

        public TabbedPage()
        {
            this.children = new ElementCollection<Page>(this, this.OnChildAdded);
        }

        public IList<Page> Children
        {
            get { return this.children; }
        }

        public Page CurrentPage
        {
            get
            {
                return this.currentPage;
            }

            set
            {
                if (this.currentPage == value)
                {
                    return;
                }

                this.currentPage = value;
                this.OnCurrentPageChanged();
                value?.SendAppearing();
            }
        }

        internal override IEnumerable<Element> LogicalChildren
        {
            get { return this.children; }
        }

        protected virtual void OnCurrentPageChanged()
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.currentPage?.SendAppearing();
        }

        private void OnChildAdded(Page page)
        {
            // Unlike Xamarin.Forms, taking the first tab calls no OnCurrentPageChanged: BeginInvokeOnMainThread runs
            // at once here, so a subclass saving the tab there would overwrite the tab its constructor restores.
            if (this.currentPage == null)
            {
                this.currentPage = page;
            }
        }
    }
}
