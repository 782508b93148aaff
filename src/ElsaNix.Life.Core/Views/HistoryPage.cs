/*
 * Shows the user's history in a full-height web view whose address is Constants.HistoryUrl with
 * the stored user name inserted.
 */
using ElsaNix.Life.Core.Common;
using ElsaNix.Library.Common;
using Xamarin.Forms;

namespace ElsaNix.Life.Core.Views
{
    public class HistoryPage : ContentPage
    {
        public HistoryPage()
        {
            // The null-conditional chain gives null when the settings or user information are
            // missing, and string.Format then inserts an empty string.
            string name = Application.Current.GetInstance<IElsaNixLifeSettings>()?.UserInformation?.UserName;

            var webView = new WebView
            {
                Source = string.Format(Constants.HistoryUrl, name),
                VerticalOptions = LayoutOptions.FillAndExpand
            };



            Content = new StackLayout
            {
                Children = { webView }
            };
        }


    }
}
