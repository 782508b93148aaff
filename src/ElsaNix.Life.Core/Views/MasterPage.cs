/*
 * Tabbed root page with Main, History and Settings tabs, in that order; on iOS the tabs also get
 * icons. The selected tab index is saved to application properties under tab_state on every change
 * and restored when the page is built. The page title follows the selected tab.
 */
using ElsaNix.Life.Core.Common;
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
                // Only iOS assigns icons; the pages and titles are the same on every platform.
                case Device.iOS:
                    Homelayout = new MainPage
                    {
                        Title = Constants.Messages.MainTitle
                    };
                    Settings = new SettingsPage
                    {
                        Title = Constants.Messages.SettingsTitle
                    };
                    History = new HistoryPage
                    {
                        Title = Constants.Messages.HistoryTitle
                    };
                    Homelayout.Icon = Constants.Images.HouseOutline;
                    Settings.Icon = Constants.Images.Settings;
                    History.Icon = Constants.Images.MedicalHistory;
                    break;
                default:
                    Homelayout = new MainPage
                    {
                        Title = Constants.Messages.MainTitle
                    };
                    Settings = new SettingsPage
                    {
                        Title = Constants.Messages.SettingsTitle
                    };
                    History = new HistoryPage
                    {
                        Title = Constants.Messages.HistoryTitle
                    };
                    break;
            }

            // This order fixes the indices stored under tab_state: 0 is Main, 1 is History, 2 is
            // Settings.
            Children.Add(Homelayout);
            Children.Add(History);
            Children.Add(Settings);
            Title = Children[0].Title;

            

            // Restores the last tab from its stored string form; for example, a stored 2 reopens
            // Settings.
            if (Application.Current.Properties.ContainsKey("tab_state"))
                CurrentPage = Children[int.Parse(Application.Current.Properties["tab_state"].ToString())];
        }
        
        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();

            // CurrentPage can be null, so the title falls back to an empty string.
            Title = CurrentPage?.Title ?? string.Empty;

            // The save is posted to the main thread, and SavePropertiesAsync persists the index so
            // a later launch can restore it.
            Device.BeginInvokeOnMainThread(async () =>
            {
                Application.Current.Properties["tab_state"] = Children.IndexOf(CurrentPage);
                await Application.Current.SavePropertiesAsync();
            });
        }
        /// <summary>
        /// Stores and persists the current tab index in the same way as OnCurrentPageChanged.
        /// </summary>
        async void SaveTabState()
        {
            Application.Current.Properties["tab_state"] = Children.IndexOf(CurrentPage);
            await Application.Current.SavePropertiesAsync();
        }
    }
    
}
