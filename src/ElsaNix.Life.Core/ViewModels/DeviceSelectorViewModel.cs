/*
 * Drives Bluetooth LE device discovery for choosing a heart-rate sensor. The load command toggles
 * a scan filtered to the heart-rate service. Results arrive in one-second batches on the UI
 * dispatcher and are merged into Devices, one entry per device UUID, kept sorted by signal
 * strength. Scanning stops when the user picks a device, when the app goes to the background, or
 * on a second press of the command, and the chosen device is handed to the settings view model.
 */
using Acr.UserDialogs;
using ElsaNix.Library.Common;
using ElsaNix.Library.Common.Interface;
using ElsaNix.Library.Interface;
using ElsaNix.Library.Interface.ApplicationInfrostructure;
using ElsaNix.Library.Services;
using ElsaNix.Library.ViewModels;
using ElsaNix.Life.Core.Common;
using Plugin.BluetoothLE;
using Plugin.Geolocator.Abstractions;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace ElsaNix.Life.Core.ViewModels
{
    public class DeviceSelectorViewModel : BaseViewModel, IDeviceSelectorViewModel
    {
        public SortableObservableCollection<DeviceViewModel> Devices { get; set; } = new SortableObservableCollection<DeviceViewModel>();

        /// <summary>
        /// DistinctUntilChanged stops repeated identical values from notifying, and
        /// RaiseLatestValueOnSubscribe gives each new subscriber the current state at once.
        /// </summary>
        public ReactiveProperty<bool> IsScanning { get; set; } = new ReactiveProperty<bool>(false, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        public ICommand LoadDevicesCommand { get; set; }

        /// <summary>
        /// Subscription to the running scan; disposing it ends delivery of results, and each new
        /// scan replaces it.
        /// </summary>
        private IDisposable scan;
        private readonly ISettingsViewModel settingsViewModel;
        private readonly IAdapter adapter;
        private readonly ILoggingService loggingService;
        private readonly IAppState appState;
        private readonly IUserDialogs userDialog;

        public DeviceSelectorViewModel(ISettingsViewModel settingsViewModel,
            IAdapter adapter,
            ILoggingService loggingService,
            IAppState appState,
            IUserDialogs userDialog)

        {
            this.settingsViewModel = settingsViewModel;
            this.adapter = adapter;
            this.loggingService = loggingService;
            this.appState = appState;
            this.userDialog = userDialog;

      

            LoadDevicesCommand = new Command(() => ExecuteLoadDevicesCommand());

            // Stops scanning whenever the app goes to the background; errors from that stream are
            // only logged.
            this.appState.WhenBackgrounding().Subscribe(_ => StopScan(), ex => loggingService.Error(ex.Message));

            Title.Value = Constants.Messages.HeartRateDeviceSelectorTitle;
        }

        /// <summary>
        /// With the adapter powered on, a press while scanning stops the scan and otherwise starts
        /// one; if the adapter is not powered on, the user is alerted and nothing is scanned.
        /// </summary>
        async void ExecuteLoadDevicesCommand()
        {
            IsBusy.Value = true;

            if (this.adapter.Status != AdapterStatus.PoweredOn)
            {
                await userDialog.AlertAsync(Constants.Messages.BluetoothIsNotWorkingPleaseTurnOnBluetoothAndTryAgain);

                IsBusy.Value = false;
                return;
            }

            if (IsScanning.Value)
                StopScan();
            else
                Scan();

            IsBusy.Value = false;

        }

       
        public void StopScan()
        {
            this.scan?.Dispose();
            this.adapter.StopScan();
            IsScanning.Value = false;
        }

        private void Scan()
        {
            // The earlier subscription and adapter scan are ended first so two scans never feed
            // the list. The list is cleared so that only devices seen in this scan appear.
            this.scan?.Dispose();
            this.adapter.StopScan();
            IsScanning.Value = true;

            this.Devices.Clear();
               
            // Buffer delivers results in one-second batches, and an empty batch simply adds
            // nothing. ObserveOnUIDispatcher hands each batch to the UI thread, where Devices can
            // be changed.
            this.scan = this.adapter
                .Scan(new ScanConfig(){ServiceUuids = new List<Guid>(){BluetoothService.HeartRateService}})
                .Buffer(TimeSpan.FromSeconds(1))
                .ObserveOnUIDispatcher()
                .Subscribe(results =>
                {
                    foreach (var result in results)
                    {
                        OnScanResult(result);
                    }
                });

        }

        /// <summary>
        /// Stops scanning before passing the chosen device to the settings view model.
        /// </summary>
        public void SelectDevice(DeviceViewModel device)
        {
            StopScan();
            this.settingsViewModel.SelectDevice(device);
        }

        /// <summary>
        /// Merges one result by UUID: a known device is updated in place and an unknown one is
        /// added. The list is then sorted by RSSI, highest first, so a device at -50 dBm appears
        /// above one at -80 dBm.
        /// </summary>
        private void OnScanResult(IScanResult result)
        {
            var foundDevice = this.Devices.FirstOrDefault(x => x.Uuid.Value == result.Device.Uuid);

            if (foundDevice != null)
            {
                foundDevice.Update(result);
            }
            else
            {
                foundDevice = new DeviceViewModel();
                foundDevice.Update(result);
                this.Devices.Add(foundDevice);
            }
            this.Devices.Sort(x => x.Rssi.Value, ListSortDirection.Descending);
        }
    }
}
