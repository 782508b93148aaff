// Stands in for Xamarin.Forms: NameScopeExtensions.FindByName, the x:Name lookup the generated InitializeComponent makes.
namespace Xamarin.Forms
{
    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name)
        {
            return Find(element, name) is T found ? found : default(T);
        }

        /// <summary>
        /// Searches StyleIds depth first here, whereas Xamarin.Forms uses the page's name scope.
        /// </summary>
        private static Element Find(Element element, string name)
        {
            if (element == null || element.StyleId == name)
            {
                return element;
            }

            foreach (Element child in element.LogicalChildren)
            {
                Element found = Find(child, name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }
}
