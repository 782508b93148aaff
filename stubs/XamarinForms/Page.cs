// Stands in for Xamarin.Forms: Page, its title, icon, appearing, disappearing and the navigation of its enclosing NavigationPage.
using System;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Page : Element
    {
        public Page()
        {
            this.Navigation = new PageNavigation(this);
        }

        public string Title { get; set; }

        public FileImageSource Icon { get; set; }

        public INavigation Navigation { get; }

        /// <summary>
        /// Unlike Xamarin.Forms, which ignores a repeated SendAppearing until SendDisappearing and
        /// also raises the Appearing event, this stub calls OnAppearing on every call and has no
        /// event.
        /// </summary>
        public void SendAppearing()
        {
            this.OnAppearing();
        }

        protected virtual void OnAppearing()
        {
        }

        public void SendDisappearing()
        {
            this.OnDisappearing();
        }

        protected virtual void OnDisappearing()
        {
        }

        private class PageNavigation : INavigation
        {
            private readonly Page page;

            public PageNavigation(Page page)
            {
                this.page = page;
            }

            public Task PushAsync(Page page)
            {
                return this.FindNavigationPage().PushAsync(page);
            }

            public Task<Page> PopAsync()
            {
                return this.FindNavigationPage().PopAsync();
            }

            private NavigationPage FindNavigationPage()
            {
                for (Element element = this.page; element != null; element = element.Parent)
                {
                    if (element is NavigationPage navigationPage)
                    {
                        return navigationPage;
                    }
                }

                throw new InvalidOperationException("PushAsync and PopAsync need the page inside a NavigationPage.");
            }
        }
    }

    public interface INavigation
    {
        Task PushAsync(Page page);

        Task<Page> PopAsync();
    }

    public class FileImageSource
    {
        public string File { get; set; }

        public static implicit operator FileImageSource(string file)
        {
            return new FileImageSource { File = file };
        }
    }
}
