/*
 * Application root that wires the whole app together. The constructor builds a SimpleInjector
 * container of mostly singleton services. It then hooks messenger subscriptions that show error
 * alerts and start or stop the main ElsaNix life service, and picks the login or master page from
 * the stored OAuth2 token. The container must exist before those subscriptions are set up, because
 * each one gets its collaborators from it. On start, AppCenter is started and a background task
 * checks permissions before preparing the SQLite database. Sleep and resume go to the shared
 * app-lifecycle object, and an unhandled exception is reported and becomes a stop message for the
 * running service.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

using ElsaNix.Library.Common;
using ElsaNix.Life.Core.Views;
using SimpleInjector.Lifestyles;
using SimpleInjector;
using ElsaNix.Library.Interface;
using ElsaNix.Library.Common.Interface;
using Plugin.Connectivity.Abstractions;
using ElsaNix.Library.Common.Interfaces;
using ElsaNix.Life.Core.Common;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using ElsaNix.Library.ViewModels;
using System.Net.Http;
using Acr.UserDialogs;
using Plugin.BluetoothLE;
using ElsaNix.Library;
using System.Reactive.Linq;
using ElsaNix.Library.ApplicationInfrostructure;
using ElsaNix.Library.Interface.ApplicationInfrostructure;
using ElsaNix.Library.Services;
using ElsaNix.Life.Core.ViewModels;
using System.Reactive;
using ElsaNix.Library.Common.Errors;
using ElsaNix.Library.Common.Messages;
using ElsaNix.Life.Core.Common.Messages;
using ElsaNix.Life.Core.Services;
using ElsaNix.Life.Core.Common.Interfaces.Services;
using ElsaNix.Library.Common.Interfaces.Services;
using ElsaNix.Life.Core.Data;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System.Collections.Generic;
using CrossConnectivity = Plugin.Connectivity.CrossConnectivity;
using CrossBleAdapter = Plugin.BluetoothLE.CrossBleAdapter;
using CrossGeolocator = Plugin.Geolocator.CrossGeolocator;


namespace ElsaNix.Life.Core
{
    public partial class App : Xamarin.Forms.Application, IApplication
    {
        /// <summary>
        /// Static switches read at start-up: UseMockDataStore makes Bootstrap register a fake
        /// Bluetooth adapter instead of the platform one, and UseAppCenter gates InitAppCenter.
        /// </summary>
        public static bool UseMockDataStore = false;
        public static bool UseAppCenter = true;
        public static string BackendUrl = "https://localhost:5000";

        public bool IsInitialized { get; set; }

        /// <summary>
        /// Initialized starts with an empty delegate so it can be raised without a null check; it
        /// is raised once, at the end of the constructor, after IsInitialized is set.
        /// </summary>
        public event EventHandler<EventArgs> Initialized = delegate { };

        public readonly bool RestartMainActivityOnCrash;
        NavigationPage navPage;

        public App()
        {
            // Registered first so that any later unhandled exception in the process is logged,
            // reported and turned into a stop message by HandleUnhandledException.
            AppDomain.CurrentDomain.UnhandledException += HandleUnhandledException;
            // Container must be assigned before the three Init calls below, because each of them
            // gets services from it.
            Container = Bootstrap();
           
            InitErrorMessageSubscription();
            InitElsaNixLifeServiceSubscription();
            InitAuthenticationSubscription();
         
            IsInitialized = true;
            Initialized(this, new EventArgs());
            Current.Log().Info("App initialized, setting Initialized = true");

        }

        /// <summary>
        /// Rebuilds the database when its schema version has moved on. If the file exists and the
        /// stored DatabaseVersion is lower than the context's CurrentVersion, the file is deleted
        /// so InitAsync starts fresh. Example: stored 1, CurrentVersion 2 and the file present, so
        /// the file is deleted and 2 is recorded; a stored 2 keeps the file. A missing file just
        /// gets the current version recorded. Tables are set up only after InitAsync has run on
        /// that path.
        /// </summary>
        private async Task InitSqlContextAsync()
        {
            var settings = Current.GetInstance<IElsaNixLifeSettings>();
            var context = Current.GetInstance<ISQLiteContext>();
            var dbPath = settings.ConnectionString;
            if (System.IO.File.Exists(dbPath)&& settings.DatabaseVersion< context.CurrentVersion)
            {
                System.IO.File.Delete(dbPath);
            }
            settings.DatabaseVersion = context.CurrentVersion;

                await context.InitAsync(dbPath);


            await context.InitTablesAsync();
        }

     


        public Container Container { get; set; }

        public Page GetLoginPage()
        {
            return new LoginPage();
        }

        /// <summary>
        /// Wraps the tabbed MasterPage in a NavigationPage, which is what lets SettingsPage push
        /// the device selector; the login page is shown without one.
        /// </summary>
        public Page GetMasterPage()
        {
            return new NavigationPage(new MasterPage());
        }

        private void InitAppCenter()
        {
            if (UseAppCenter)
            {
                AppCenter.Start("ios={ios-app-secret};" +
                "android={android-app-secret};",
                typeof(Analytics), typeof(Crashes));
            }
        }

        /// <summary>
        /// Turns every ErrorMessage sent through the messenger into a user alert; if the alert
        /// itself fails, the error is reported to AppCenter Crashes and written to the console, not
        /// rethrown.
        /// </summary>
        private void InitErrorMessageSubscription()
        {
            var messenger = Container.GetInstance<IMessenger>();
            var userDialogs = Container.GetInstance<IUserDialogs>();
            messenger.Subscribe<ErrorMessage>(this, async (obj, message) =>
            {
                try
                {
                    await userDialogs.AlertAsync(message.Message);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                    Console.WriteLine($"Cannot show Alert Message {ex.Message}");
                }
            });
        }



        private void InitElsaNixLifeServiceSubscription()
        {
            var messenger = Container.GetInstance<IMessenger>();
            // One CancellationTokenSource is shared by both handlers through the closure. A start
            // cancels any run still in progress and replaces the source, and a stop cancels
            // whichever source is current.
            CancellationTokenSource cancellation = null;
            messenger.Subscribe<StartElsaNixLifeMessage>(this, async (obj, message) =>
            {
                cancellation?.Cancel();
                cancellation = new CancellationTokenSource();
                // IElsaNixLifeService is registered without a lifestyle, which in SimpleInjector
                // means transient, so each start message gets a new service instance.
                var service = Container.GetInstance<IElsaNixLifeService>();
                service.SetStartMessage(message);
                try
                {
                    await service.RunAsync(cancellation.Token);
                }
                catch (Exception ex)
                {
                    // Any exception thrown by RunAsync is reported to Crashes instead of escaping
                    // the messenger callback.
                    Crashes.TrackError(ex);
                }
            });
            messenger.Subscribe<StopElsaNixLifeMessage>(this, (obj, message) => cancellation?.Cancel());
        }

        private void InitAuthenticationSubscription()
        {
            var settings = Current.GetInstance<IElsaNixLifeSettings>();
            // The first page depends on whether a token is stored: no token means the login page,
            // otherwise the master page.
            if (settings.OAuth2Token == null)
                Xamarin.Forms.Application.Current.MainPage = GetLoginPage();
            else
                Xamarin.Forms.Application.Current.MainPage = GetMasterPage();

            Current.GetInstance<AuthenticationService>().WhenAuthenticationChanged.Subscribe(status =>
            {
                // Page swaps are posted to the main thread, so MainPage is changed on the UI
                // thread whichever thread the observable reports on; true shows the master page,
                // false the login page.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (status)
                        Xamarin.Forms.Application.Current.MainPage = GetMasterPage();
                    else
                        Xamarin.Forms.Application.Current.MainPage = GetLoginPage();
                });
            });
        }

        /// <summary>
        /// Only PermissionException is handled here: the user sees its message, the main window is
        /// asked to close, and the method then returns normally. Any other exception goes to the
        /// caller.
        /// </summary>
        public async Task CheckPermissionsAsync()
        {
            var userDialogs = Container.GetInstance<IUserDialogs>();
            var permissionManager = Container.GetInstance<IPermissionManager>();

            try
            {
                await permissionManager.CheckAsync();
            }
            catch (PermissionException ex)
            {
                await userDialogs.AlertAsync(ex.Message);
                Process.GetCurrentProcess().CloseMainWindow();
            }
        }


        /// <summary>
        /// Registrations given Lifestyle.Singleton share one instance for the app's life. The five
        /// services at the end use SimpleInjector's default transient lifestyle and are created on
        /// each resolve. Platform plugins (user dialogs, connectivity, geolocator, BLE adapter) are
        /// registered as factories that return their Current instances.
        /// </summary>
        private Container Bootstrap()
        {
            var container = new Container();
            container.Options.DefaultScopedLifestyle = new AsyncScopedLifestyle();

            container.Register<IElsaNixLifeSettings, ElsaNixLifeSettings>(Lifestyle.Singleton);
            container.Register<IMessenger, FormsMessenger>(Lifestyle.Singleton);
            container.Register<IClock, SystemClock>(Lifestyle.Singleton);
            container.Register<IUserDialogs>(() => UserDialogs.Instance, Lifestyle.Singleton);

            container.Register<ILoggingService, LoggingServiceImplementation>(Lifestyle.Singleton);

            container.Register<IConnectivity>(() => CrossConnectivity.Current, Lifestyle.Singleton);

            container.Register<AuthenticationService>(Lifestyle.Singleton);

            // One AppStateImpl object backs both IAppState and IAppLifecycle, so OnSleep and
            // OnResume act on the same object that view models observe as IAppState.
            var appStateImpl = new AppStateImpl();
            container.Register<IAppState>(() => appStateImpl, Lifestyle.Singleton);
            container.Register<IAppLifecycle>(() => appStateImpl, Lifestyle.Singleton);

            container.Register<IUploader, ElsaNixLifeUploader>(Lifestyle.Singleton);
            container.Register<ISaver, ElsaNixLifeSaver>(Lifestyle.Singleton);
            container.Register<IGeolocator>(() => CrossGeolocator.Current, Lifestyle.Singleton);
            container.Register<ISQLiteContext, ElsaNixContext>(Lifestyle.Singleton);
            container.Register<IPermissionManager, PermissionManager>(Lifestyle.Singleton);
            container.Register<IDataParser, HrDataParser>(Lifestyle.Singleton);
            container.Register<IElsaNixLifeApi, ElsaNixLifeApi>(Lifestyle.Singleton);
            container.Register<ICrashes, CrashesImplementation>(Lifestyle.Singleton);
            // Decides which IAdapter the device selector scans with: the fake adapter or the
            // platform BLE adapter.
            if (UseMockDataStore)
                container.Register<IAdapter, ElsaNix.Library.Common.Fakes.FakeAdapter>(Lifestyle.Singleton);
            else
            container.Register<IAdapter>(() => CrossBleAdapter.Current, Lifestyle.Singleton);

            container.Register<IMainViewModel, MainViewModel>(Lifestyle.Singleton);
            container.Register<IDeviceSelectorViewModel, DeviceSelectorViewModel>(Lifestyle.Singleton);
            container.Register<ISettingsViewModel, SettingsViewModel>(Lifestyle.Singleton);

            container.Register<IBluetoothService, BluetoothService>();
            container.Register<IElsaNixLifeService, ElsaNixLifeService>();
            container.Register<ISaveDataService, SaveDataService>();
            container.Register<IUploadDataService, UploadDataService>();
            container.Register<ILocationService, LocationService>();


            // Verify builds every registration once and throws if a dependency cannot be resolved,
            // so a wiring error fails in the App constructor rather than on first use.
            container.Verify();

            return container;
        }

        protected override void OnStart()
        {
            // Handle when your app starts
            base.OnStart();
            InitAppCenter();
            // Start-up work runs on a thread-pool task so it does not hold the UI thread, and
            // permissions are checked before the database is prepared. Because
            // CheckPermissionsAsync handles a PermissionException itself, InitSqlContextAsync
            // still runs after one. Other failures are reported to Crashes and not rethrown.
            Task.Run(async () => {
                try
                {
                    await CheckPermissionsAsync();
                    await InitSqlContextAsync();
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            });


        }

        protected override void OnSleep()
        {
            base.OnSleep();
            Console.WriteLine($"--OnSleeo");
            // Background and foreground notifications go to the shared AppStateImpl resolved as
            // IAppLifecycle.
            Current.GetInstance<IAppLifecycle>().OnBackground();
        }

        protected override void OnResume()
        {
            base.OnResume();
            Console.WriteLine($"--OnResume");
            Current.GetInstance<IAppLifecycle>().OnForeground();
        }
        /// <summary>
        /// Logs the exception and reports it with a marker property. It then sends
        /// StopElsaNixLifeMessage, and the subscription in InitElsaNixLifeServiceSubscription
        /// cancels the current service run.
        /// </summary>
        protected async void HandleUnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            var exception = (Exception)args.ExceptionObject;
            Console.WriteLine($"========= MyHandler caught : {exception.Message} {exception.StackTrace}");
            Crashes.TrackError(exception, new Dictionary<string, string> { { "HandleUnhandledException", "HandleUnhandledException" } });


            Current.GetInstance<IMessenger>().Send(new StopElsaNixLifeMessage());

            await Task.Delay(100);
        }
    }
}
