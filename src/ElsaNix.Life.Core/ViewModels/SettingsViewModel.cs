/*
 * Drives the settings screen: it shows and stores the chosen heart-rate device, starts and stops
 * the ElsaNixLifeService through messenger messages, and logs the user out. IsWorking mirrors
 * InfoServiceMessage replies for that service. Start and Stop each send a command, wait on
 * IsWorking for the matching value, and then save it to settings. Both check and set IsBusy, so
 * one returns early while the other runs. NotifyUpdates at the end of the constructor asks for
 * current status after the IsWorking and last-save streams have subscribed.
 */
using System;
using ElsaNix.Life.Core.Services;
using ElsaNix.Library.ViewModels;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Windows.Input;
using ElsaNix.Library.Interface;
using System.Threading.Tasks;
using ElsaNix.Life.Core.Common;
using ElsaNix.Life.Core.Common.Messages;
using ElsaNix.Library.Common;
using ElsaNix.Library.Common.Messages;
using Xamarin.Forms;
using Acr.UserDialogs;
using Plugin.BluetoothLE;
using Reactive.Bindings;

namespace ElsaNix.Life.Core.ViewModels
{
    public class SettingsViewModel : BaseViewModel, ISettingsViewModel
    {
        #region fields

        private readonly IElsaNixLifeSettings settings;
        private readonly AuthenticationService authenticationService;
        private readonly IAdapter adapter;
        private readonly IUserDialogs userDialogs;
        private readonly IMessenger messenger;

        /// <summary>
        /// The device fields are seeded from settings in InitParameters and rewritten by
        /// SelectDevice.
        /// </summary>
        public ReactiveProperty<string> SyncTime { get; set; } = new ReactiveProperty<string>();
        public ReactiveProperty<Guid> HrDeviceUuid { get; set; } = new ReactiveProperty<Guid>();
        public ReactiveProperty<string> HrDeviceName { get; set; } = new ReactiveProperty<string>();

        #endregion fields

        #region Reactive Properties

        public ICommand LogOutCommand { get; }
        public ICommand StartAndStopCommand { get; }
        public ReadOnlyReactiveProperty<bool> IsWorking { get; }
        public ReactiveProperty<string> UserName { get; }
        public ReadOnlyReactiveProperty<string> LastSaveDateTimeOffset { get; set; }

        #endregion
        
        public SettingsViewModel(IElsaNixLifeSettings settings, AuthenticationService authenticationService,
            IUserDialogs userDialogs, IAdapter adapter, IMessenger messenger)
        {
            this.userDialogs = userDialogs;
            this.settings = settings;
            this.authenticationService = authenticationService;
            this.adapter = adapter;
            this.messenger = messenger;

            InitParameters();

            LogOutCommand = new Command(() =>
            {
                ExecuteLogOutCommand();
            });

            StartAndStopCommand = new Command(() =>
            {
                ExecuteStartAndStopCommand();
            });

            Title.Value = Constants.Messages.SettingsTitle;

            // Both streams register their messenger handlers here, before NotifyUpdates, so a
            // reply to the refresh request can reach them.
            IsWorking = CreateIsWorkingReactiveProperty();
            LastSaveDateTimeOffset = CreateLastSaveDateTimeOffsetReactiveProperty();

            UserName = new ReactiveProperty<string>(settings.UserInformation?.FullName);

            authenticationService.WhenAuthenticationChanged.Subscribe(status =>
            {
                UserName.Value = settings.UserInformation?.FullName;
            });

            NotifyUpdates();
        }

        #region Methods

        /// <summary>
        /// Updates the displayed device and saves the same name and Uuid to settings, where Start
        /// reads the Uuid.
        /// </summary>
        public void SelectDevice(DeviceViewModel device)
        {
            HrDeviceName.Value = device.Name.Value;
            HrDeviceUuid.Value = device.Uuid.Value;

            settings.HrDeviceUuid = device.Uuid.Value;
            settings.HrDeviceName = HrDeviceName.Value;
        }

        public void NotifyUpdates()
        {
            messenger.Send(new RequestServiceMessage());
        }

        /// <summary>
        /// Only messages whose ServiceType is ElsaNixLifeService are passed on, so reports about
        /// other services leave IsWorking unchanged; before any such message arrives the value is
        /// false.
        /// </summary>
        private ReadOnlyReactiveProperty<bool> CreateIsWorkingReactiveProperty()
        {
            var observable = Observable.Create<bool>(o =>
            {
                messenger.Subscribe<InfoServiceMessage>(
                    this,
                    (obj, message) =>
                    {
                        if (message.ServiceType == typeof(ElsaNixLifeService))
                        {
                            o.OnNext(message.IsWorking);
                        }
                    });

                return () => { };
            });

            return new ReadOnlyReactiveProperty<bool>(observable);
        }

        /// <summary>
        /// Each InfoUploadDataMessage sets the text to its time, converted to local time and
        /// formatted as a long time string without the date.
        /// </summary>
        private ReadOnlyReactiveProperty<string> CreateLastSaveDateTimeOffsetReactiveProperty()
        {
            var observable = Observable.Create<string>(o =>
            {
                messenger.Subscribe<InfoUploadDataMessage>(
                    this,
                    (obj, message) =>
                    {
                        o.OnNext(message.DateTime.LocalDateTime.ToLongTimeString());
                    });

                return () => { };
            });

            return new ReadOnlyReactiveProperty<string>(observable);
        }

        private void InitParameters()
        {
            HrDeviceUuid.Value = settings.HrDeviceUuid;
            HrDeviceName.Value = settings.HrDeviceName;
        }

        /// <summary>
        /// This is async void because ICommand cannot await it. The current IsWorking value picks
        /// Stop or Start, and each of those ignores the call while IsBusy is set.
        /// </summary>
        private async void ExecuteStartAndStopCommand()
        {
            if (IsWorking.Value)
            {
                await Stop();
            }
            else
            {
                await Start();
            }
        }

        public async Task Start()
        {
            // Returns at once while another Start or Stop is running or the service already
            // reports working.
            if (IsBusy.Value || IsWorking.Value == true)
            {
                return;
            }

            IsBusy.Value = true;

            // Login happens before the Bluetooth check, so it takes place even when the check then
            // aborts the start.
            Application.Current.GetInstance<AuthenticationService>().LogIn();

            // Only Unsupported and PoweredOff stop the start. IsBusy is cleared here because the
            // finally below is not yet in scope.
            if (!await CheckBluetoothStatus())
            {
                IsBusy.Value = false;
                return;
            }
                        
            try
            {
                // When the stored device id equals Guid.Empty, only an alert is shown and no start
                // message is sent.
                if (settings.HrDeviceUuid == Guid.Empty)
                {
                    await userDialogs.AlertAsync("Пожалуйста, выберите подключенное устройство", "Сообщение");
                }
                else
                {
                    // The wait for IsWorking to turn true is set up before the start message is
                    // sent, so a reply that arrives during Send is not missed. The awaited value
                    // is always true, and that is what gets saved to settings.
                    var started = IsWorking.Where(x => x).FirstAsync().ToTask();
                    messenger.Send(new StartElsaNixLifeMessage
                    {
                        HrDeviceMac = settings.HrDeviceUuid,
                        UserId = settings.UserId
                    });

                    settings.IsWorking = await started;
                }
            }
            catch (Exception e)
            {
                // Any failure is shown to the user, and finally clears IsBusy on every path past
                // the Bluetooth check.
                await userDialogs.AlertAsync(e.Message);
            }
            finally
            {
                IsBusy.Value = false;
            }
        }

        public async Task Stop()
        {
            if (IsBusy.Value || IsWorking.Value == false)
            {
                return;
            }

            IsBusy.Value = true;
            
            try
            {
                messenger.Send(new StopElsaNixLifeMessage());
                // Waits for the service to report that it has stopped and stores false; only then
                // is the session-stopped event sent.
                settings.IsWorking = await IsWorking.Where(x => !x).FirstAsync();

                messenger.Send(new SessionEventMessage()
                {
                    Type = "Session Event",
                    Description = "Session Stopped"
                });
            }
            catch (Exception e)
            {
                await userDialogs.AlertAsync(e.Message);
            }
            finally
            {
                IsBusy.Value = false;
            }
        }

        /// <summary>
        /// Any adapter status other than these two passes the check.
        /// </summary>
        private async Task<bool> CheckBluetoothStatus()
        {
            if (adapter.Status == AdapterStatus.Unsupported)
            {
                await userDialogs.AlertAsync(Constants.Messages.BluetoothIsNotSupported, "Сообщение");
                return false;
            }
            else if (adapter.Status == AdapterStatus.PoweredOff)
            {
                await userDialogs.AlertAsync(Constants.Messages.BluetoothIsOff, "Сообщение");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stop returns without sending anything when the service is idle or another operation is
        /// busy, so logout still goes ahead in those cases.
        /// </summary>
        private async void ExecuteLogOutCommand()
        {
            await Stop();
            authenticationService.LogOut();
        }

        #endregion Methods
    }
}
