/*
 * Page listing nearby devices from the shared device selector view model; tapping one selects it
 * and returns to the previous page, and leaving the page stops any scan.
 */
using ElsaNix.Life.Core.ViewModels;
using ElsaNix.Library.Common;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaNix.Life.Core.Views
{
    public partial class DeviceSelectorPage : ContentPage
    {
        private IDeviceSelectorViewModel viewModel;

        public DeviceSelectorPage()
        {
            InitializeComponent();
            viewModel = Application.Current.GetInstance<IDeviceSelectorViewModel>();
            BindingContext = viewModel;
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            // Clearing SelectedItem at the end raises ItemSelected again with null, and this check
            // ignores that call.
            var item = args.SelectedItem as DeviceViewModel;
            if (item == null)
                return;

            viewModel.SelectDevice(item);

            await Navigation.PopAsync();

            // Manually deselect item
            devicesListView.SelectedItem = null;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Scanning stops whenever the page leaves view, whether after a selection or on back
            // navigation.
            viewModel.StopScan();
        }
    }
}
