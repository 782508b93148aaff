// Stands in for Xamarin.Forms: DataTemplate, which builds a fresh cell for each item.
using System;

namespace Xamarin.Forms
{
    public class DataTemplate
    {
        private readonly Func<object> loadTemplate;

        public DataTemplate(Func<object> loadTemplate)
        {
            this.loadTemplate = loadTemplate;
        }

        public object CreateContent()
        {
            return this.loadTemplate();
        }
    }
}
