// Stands in for Xamarin.Forms: NavigationPage, a stack of pages whose top one is shown.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class NavigationPage : Page
    {
        private readonly List<Page> stack = new List<Page>();

        public NavigationPage(Page root)
        {
            root.Parent = this;
            this.stack.Add(root);
        }

        public Page CurrentPage
        {
            get
            {
                lock (this.stack)
                {
                    return this.stack[this.stack.Count - 1];
                }
            }
        }

        internal override IEnumerable<Element> LogicalChildren
        {
            get
            {
                lock (this.stack)
                {
                    return this.stack.ToArray();
                }
            }
        }

        public Task PushAsync(Page page)
        {
            page.Parent = this;
            lock (this.stack)
            {
                this.stack.Add(page);
            }

            // Only the pushed page gets Appearing; the page beneath gets no Disappearing, unlike
            // Xamarin.Forms.
            page.SendAppearing();
            // The returned task is already complete; the library's finishes after the push
            // animation.
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            Page popped;
            lock (this.stack)
            {
                if (this.stack.Count < 2)
                {
                    return Task.FromResult<Page>(null);
                }

                popped = this.stack[this.stack.Count - 1];
                this.stack.RemoveAt(this.stack.Count - 1);
            }

            popped.SendDisappearing();
            this.CurrentPage.SendAppearing();
            return Task.FromResult(popped);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.CurrentPage.SendAppearing();
        }
    }
}
