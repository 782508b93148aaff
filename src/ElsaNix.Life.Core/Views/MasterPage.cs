using System;
using Xamarin.Forms;

namespace ElsaNix.Life.Core.Views
{
    public class MasterPage : TabbedPage
    {
        public MasterPage()
        {
            Page Homelayout, Settings, History=null;

            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    Homelayout = new MainPage
                    {
                        Title = "Измерение"
                    };
                    Settings = new SettingsPage
                    {
                        Title = "Настройки"
                    };
                    History = new HistoryPage
                    {
                        Title = "История"
                    };
                    Homelayout.Icon = "house_outline.png";
                    Settings.Icon = "settings.png";
                    History.Icon = "medical_history.png";
                    break;
                default:
                    Homelayout = new MainPage
                    {
                        Title = "Измерение"
                    };
                    Settings = new SettingsPage
                    {
                        Title = "Настройки"
                    };
                    History = new HistoryPage
                    {
                        Title = "История"
                    };
                    break;
            }

            Children.Add(Homelayout);
            Children.Add(History);
            Children.Add(Settings);
            Title = Children[0].Title;

            

            if (Application.Current.Properties.ContainsKey("tab_state"))
                CurrentPage = Children[int.Parse(Application.Current.Properties["tab_state"].ToString())];
        }
        
        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();

            Title = CurrentPage?.Title ?? string.Empty;

            Device.BeginInvokeOnMainThread(async () =>
            {
                Application.Current.Properties["tab_state"] = Children.IndexOf(CurrentPage);
                await Application.Current.SavePropertiesAsync();
            });
        }
        async void SaveTabState()
        {
            Application.Current.Properties["tab_state"] = Children.IndexOf(CurrentPage);
            await Application.Current.SavePropertiesAsync();
        }
    }
    
}
