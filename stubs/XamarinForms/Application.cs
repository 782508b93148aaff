// Stands in for Xamarin.Forms: Application, the shown page, the properties and the life cycle the host drives.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Application : Element
    {
        private Page mainPage;

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; set; }

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public Page MainPage
        {
            get
            {
                return this.mainPage;
            }

            set
            {
                this.mainPage = value;
                if (value != null)
                {
                    value.Parent = this;
                    value.SendAppearing();
                }
            }
        }

        internal override IEnumerable<Element> LogicalChildren
        {
            get { return this.mainPage == null ? Enumerable.Empty<Element>() : new Element[] { this.mainPage }; }
        }

        /// <summary>
        /// Nothing is saved here, so Properties start empty on every run. Xamarin.Forms persists
        /// them and restores them at the next start.
        /// </summary>
        public Task SavePropertiesAsync()
        {
            return Task.CompletedTask;
        }

        public void SendStart()
        {
            this.OnStart();
        }

        public void SendSleep()
        {
            this.OnSleep();
        }

        public void SendResume()
        {
            this.OnResume();
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnSleep()
        {
        }

        protected virtual void OnResume()
        {
        }
    }
}
