/*
 * Exposes heart-rate and device state to the main screen by turning messenger messages into
 * read-only reactive properties. The constructor builds the Bpm, DeviceName and DeviceStatus
 * streams first, and each registers a DeviceMessage handler on the shared messenger. Only after
 * that does it send a RequestServiceMessage, once at startup and again whenever the app resumes.
 * UserName comes from settings and is refreshed on each authentication change. The resume and
 * authentication subscriptions go into one CompositeDisposable, which Dispose releases together
 * with the messenger registrations.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ElsaNix.Life.Core.Common;
using ElsaNix.Library.Common.Messages;
using ElsaNix.Library.Interface;
using ElsaNix.Library.Interface.ApplicationInfrostructure;
using ElsaNix.Library.ViewModels;
using System.Reactive.Disposables;
using Acr.UserDialogs;
using ElsaNix.Library.Common.Interfaces;
using ElsaNix.Library.Interface.Messages;
using Plugin.BluetoothLE;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;

namespace ElsaNix.Life.Core.ViewModels
{
    public class MainViewModel : BaseViewModel, IMainViewModel
    {
        #region fields

        private readonly IMessenger messenger;
        private readonly IElsaNixLifeSettings settings;
        private readonly IUserDialogs userDialogs;
        private readonly IUploader uploader;
        private readonly IAdapter adapter;
        private readonly IAppState appState;
        private readonly ILoggingService loggingService;
        private readonly AuthenticationService authenticationService;

        /// <summary>
        /// Holds the resume and authentication subscriptions so Dispose can end them in one call.
        /// </summary>
        private readonly CompositeDisposable disposables = new CompositeDisposable();

        #endregion fields

        #region properties
        
        public string HrDeviceConnectionStatus { get; set; } = string.Empty;

        #endregion properties

        #region reactive properties

        public ReadOnlyReactiveProperty<int> Bpm { get; }
        public ReadOnlyReactiveProperty<string> DeviceName { get; }
        public ReadOnlyReactiveProperty<bool> DeviceStatus { get; }
        public ReactiveProperty<string> UserName { get; }

        #endregion reactive properties

        public MainViewModel(IMessenger messenger, IElsaNixLifeSettings settings,
            IUserDialogs userDialogs, IUploader uploader, IAdapter adapter, 
            IAppState appState, ILoggingService loggingService, AuthenticationService authenticationService)
        {
            this.messenger = messenger;
            this.settings = settings;
            this.userDialogs = userDialogs;
            this.uploader = uploader;
            this.adapter = adapter;
            this.appState = appState;
            this.loggingService = loggingService;
            this.authenticationService = authenticationService;

            // The streams are built before NotifyUpdates below, so their DeviceMessage handlers
            // are already registered when the refresh request goes out; a ReadOnlyReactiveProperty
            // subscribes to its source when it is constructed.
            Bpm = CreateBpmReactiveProperty();
            DeviceName = CreateDeviceNameReactiveProperty();
            DeviceStatus = CreateDeviceStatusReactiveProperty();

            Title.Value = Constants.Messages.MainTitle;

            // Each resume asks for a fresh status; errors on the resume stream are logged rather
            // than rethrown.
            appState
                .WhenResuming()
                .Subscribe(
                    o =>
                    {
                        NotifyUpdates();
                    },
                    ex =>
                    {
                        loggingService.Error(ex.Message);
                    })
                .AddTo(disposables);

            NotifyUpdates();

            // A null UserInformation leaves the name null instead of throwing.
            UserName = new ReactiveProperty<string>(settings.UserInformation?.FullName);

            authenticationService.WhenAuthenticationChanged.Subscribe(status =>
            {
                UserName.Value = settings.UserInformation?.FullName;
            }).AddTo(disposables);
        }

        public void NotifyUpdates()
        {
            messenger.Send(new RequestServiceMessage());
        }


        /// <summary>
        /// Only HrDeviceDataMessage payloads count, and each RR value in one is pushed separately.
        /// The values are grouped into windows set by Constants.RrIntervalWindow, each window is
        /// averaged, and the average is turned into beats per minute. SelectMany flattens the
        /// one-element sequence that Average yields for each window.
        /// </summary>
        private ReadOnlyReactiveProperty<int> CreateBpmReactiveProperty()
        {
            var observable = Observable.Create<int>(o =>
                {
                    messenger.Subscribe<DeviceMessage> (
                        this,
                        (obj, message) =>
                        {
                            if (message.Message is HrDeviceDataMessage hrDeviceData)
                            {
                                hrDeviceData.Rrs
                                    .ForEach(rr =>
                                    {
                                        o.OnNext(rr);
                                    });
                            }
                        });

                    // The empty teardown leaves the messenger handler in place when this stream is
                    // unsubscribed; Dispose removes the DeviceMessage registration.
                    return () => { };
                })
                .Window(Constants.RrIntervalWindow)
                .Select(window => window.Average())
                .SelectMany(averageSequence => averageSequence)
                .Select(x => (int) (60000 / x));

            // The conversion reads each average as milliseconds between beats: an average of 820
            // gives 60000 / 820 = 73.17, which the int cast truncates to 73.
            return new ReadOnlyReactiveProperty<int>(observable);
        }

        /// <summary>
        /// Emits the device name with a trailing space each time a DeviceInfoDataMessage arrives;
        /// other DeviceMessage payloads are ignored.
        /// </summary>
        private ReadOnlyReactiveProperty<string> CreateDeviceNameReactiveProperty()
        {
            var observable = Observable.Create<string>(o =>
            {
                messenger.Subscribe<DeviceMessage>(
                    this,
                    (obj, message) =>
                    {
                        if (message.Message is DeviceInfoDataMessage deviceData)
                        {
                            o.OnNext($"{deviceData.Name} ");
                        }
                    });

                return () => { };
            });

            return new ReadOnlyReactiveProperty<string>(observable);
        }

        /// <summary>
        /// True only while the reported DeviceState is Connected; any other state yields false.
        /// </summary>
        private ReadOnlyReactiveProperty<bool> CreateDeviceStatusReactiveProperty()
        {
            var observable = Observable.Create<bool>(o =>
            {
                messenger.Subscribe<DeviceMessage>(
                    this,
                    (obj, message) =>
                    {
                        if (message.Message is DeviceInfoDataMessage deviceData)
                        {
                            o.OnNext(deviceData.DeviceState == ConnectionStatus.Connected);
                        }
                    });

                return () => { };
            });

            return new ReadOnlyReactiveProperty<bool>(observable);
        }
        
        /// <summary>
        /// The IsBusy check makes a second call return at once while an upload runs. Cancel on the
        /// progress dialog cancels the token handed to UploadAsync.
        /// </summary>
        private async Task ExecuteUploadSessionsCommand()
        {
            if (IsBusy.Value)
            {
                return;
            }

            IsBusy.Value = true;

            var cts = new System.Threading.CancellationTokenSource();
            var config = new ProgressDialogConfig()
                .SetTitle("Uploading sessions")
                .SetIsDeterministic(false)
                .SetCancel(onCancel: cts.Cancel);

            using (var progress = userDialogs.Progress(config))
            {
                try
                {
                    await uploader.UploadAsync(cts.Token);
                }
                catch (Exception e)
                {
                    // The progress dialog is closed before the alert so the error is not hidden
                    // behind it; the using block disposes it again on exit.
                    progress.Dispose();
                    await userDialogs.AlertAsync(e.Message);
                }
            }

            // Reached after success or a caught failure, so IsBusy is cleared in both cases.
            IsBusy.Value = false;
        }

        /// <summary>
        /// Removes the messenger registrations keyed by this instance, then ends the resume and
        /// authentication subscriptions.
        /// </summary>
        public override void Dispose()
        {
            messenger.Unsubscribe<InfoServiceMessage>(this);
            messenger.Unsubscribe<DeviceMessage>(this);
            disposables.Dispose();
        }
    }
}
