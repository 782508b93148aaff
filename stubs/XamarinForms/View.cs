// Stands in for Xamarin.Forms: View, the base of what a page shows.
namespace Xamarin.Forms
{
    public class View : Element
    {
        public LayoutOptions VerticalOptions { get; set; }
    }
}
