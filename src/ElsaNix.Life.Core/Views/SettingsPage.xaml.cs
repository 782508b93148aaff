/*
 * Settings tab bound to the singleton settings view model; its button opens the device selector.
 */
using ElsaNix.Life.Core.ViewModels;
using ElsaNix.Library.Common;
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaNix.Life.Core.Views
{
    public partial class SettingsPage : ContentPage
    {

        private ISettingsViewModel viewModel;

        public SettingsPage()
        {
            InitializeComponent();
       
            viewModel = Application.Current.GetInstance<ISettingsViewModel>();
            BindingContext = viewModel;
        }

        /// <summary>
        /// PushAsync needs a NavigationPage above this page, which App.GetMasterPage provides by
        /// wrapping the tabbed page; each click creates a new selector page.
        /// </summary>
        private void SelectHeartRateDevice_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new DeviceSelectorPage());
        }
    }
}
