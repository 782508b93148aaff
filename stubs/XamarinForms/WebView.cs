// Stands in for Xamarin.Forms: WebView and its source; this machine shows only the address.
namespace Xamarin.Forms
{
    public class WebView : View
    {
        public WebViewSource Source { get; set; }
    }

    public abstract class WebViewSource
    {
        public static implicit operator WebViewSource(string url)
        {
            return new UrlWebViewSource { Url = url };
        }
    }

    public class UrlWebViewSource : WebViewSource
    {
        public string Url { get; set; }
    }
}
