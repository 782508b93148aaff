/*
 * Runs the app in memory through TestApp to check its first page, the way to the sensor list,
 * starting and stopping monitoring, setting up the database at start, and how sleep, resume and
 * location failures are handled. Each test that builds an app first calls Support.Settings and
 * edits the returned settings, so the app starts from those values. Services and view models come
 * from app.Get and are cast to their classes to read their state. Support.Eventually waits for
 * work that continues after a call returns; a check made straight after a call shows that the call
 * itself did the work.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElsaNix.Library.Common;
using ElsaNix.Library.Common.Errors;
using ElsaNix.Library.Common.Interfaces;
using ElsaNix.Library.Common.Messages;
using ElsaNix.Library.Interface;
using ElsaNix.Library.Models;
using ElsaNix.Library.Services;
using ElsaNix.Life.Core.Common;
using ElsaNix.Life.Core.Common.Fakes;
using ElsaNix.Life.Core.Common.Messages;
using ElsaNix.Life.Core.Services;
using ElsaNix.Life.Core.ViewModels;
using ElsaNix.Life.Core.Views;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms;
using Xunit;

namespace ElsaNix.Life.Tests
{
    public class AppTests
    {
        /// <summary>
        /// Application.Current is static, so this reads the MainPage of the TestApp built just
        /// before; with no saved token, that page is the LoginPage.
        /// </summary>
        [Fact]
        public void WithoutATokenTheAppStartsOnTheLoginPage()
        {
            Support.Settings(signedIn: false);
            using (new TestApp())
            {
                Assert.IsType<LoginPage>(Application.Current.MainPage);
            }
        }

        [Fact]
        public async Task WithATokenTheAppStartsOnTheTabsAndSettingsOpensTheSensorListWhoseScanEndsWithThePage()
        {
            // Replaces the current context with the base SynchronizationContext, whose Post runs
            // callbacks on the thread pool; each scanning test sets this before it builds the app.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            Support.Settings(signedIn: true);
            using (var app = new TestApp())
            {
                var navigation = Assert.IsType<NavigationPage>(Application.Current.MainPage);
                // A signed-in start wraps the tabbed MasterPage in a NavigationPage, and the
                // settings tab needs that wrapper to push the sensor list.
                var tabs = Assert.IsType<MasterPage>(navigation.CurrentPage);
                Assert.Equal(new[] { "Измерение", "История", "Настройки" }, tabs.Children.Select(x => x.Title));
                // The history tab is a ContentPage whose StackLayout holds a WebView first; the
                // string source became a UrlWebViewSource whose address ends in the user path for
                // alice.
                Assert.Equal("https://history.example/mobileview/#/user/alice", ((UrlWebViewSource)((WebView)((StackLayout)((ContentPage)tabs.Children[1]).Content).Children[0]).Source).Url);

                // The settings tab's "choose sensor" button is found by its caption and clicked;
                // SendClicked is not awaited, so the pushed page is polled for below.
                var settingsPage = (ContentPage)tabs.Children[2];
                ((StackLayout)settingsPage.Content).Children.OfType<Button>().Single(x => x.Text == "Выбрать датчик").SendClicked();

                await Support.Eventually(() => navigation.CurrentPage is DeviceSelectorPage);
                Assert.NotNull(navigation.CurrentPage.FindByName<ListView>("devicesListView"));
                var selector = (DeviceSelectorViewModel)app.Get<IDeviceSelectorViewModel>();
                ((StackLayout)((ContentPage)navigation.CurrentPage).Content).Children.OfType<Button>().Single(x => x.Text == "Поиск").SendClicked();
                // Pressing the search button starts a scan in the background, so the flag is
                // polled until it turns on.
                await Support.Eventually(() => selector.IsScanning.Value);
                await navigation.PopAsync();
                Assert.Same(tabs, navigation.CurrentPage);
                // This is checked right after the pop with no wait: leaving the selector page must
                // have stopped the scan by the time PopAsync completes.
                Assert.False(selector.IsScanning.Value);
            }
        }

        [Fact]
        public async Task StartRunsMonitoringUntilStop()
        {
            var settings = Support.Settings(signedIn: true);
            // The fake sensor's id gives Start a device to use;
            // StartWithoutAChosenSensorAsksForOne shows that without one, Start only asks for a
            // device.
            settings.HrDeviceUuid = FakeConstants.FakeDeviceId;
            using (var app = new TestApp())
            {
                var context = app.Get<ISQLiteContext>();
                // The database is opened at the settings' connection string and its tables are
                // created before Start, so the queries below find them.
                await context.InitAsync(settings.ConnectionString);
                await context.InitTablesAsync();
                var settingsViewModel = (SettingsViewModel)app.Get<ISettingsViewModel>();
                var mainViewModel = (MainViewModel)app.Get<IMainViewModel>();
                var events = new List<string>();
                // The events list doubles as the subscriber key; each SessionEventMessage
                // description is collected for the check after Stop.
                app.Get<IMessenger>().Subscribe<SessionEventMessage>(events, (obj, message) => events.Add(message.Description));

                // If Start never finishes, WaitAsync throws a TimeoutException after ten seconds,
                // so the test fails instead of hanging.
                await settingsViewModel.Start().WaitAsync(TimeSpan.FromSeconds(10));

                Assert.True(settingsViewModel.IsWorking.Value);
                // The connection and a positive rate arrive only after Start returns, so both are
                // polled together.
                await Support.Eventually(() => mainViewModel.DeviceStatus.Value && mainViewModel.Bpm.Value > 0);
                Assert.Equal("Fake HR Polar ", mainViewModel.DeviceName.Value);
                await Support.Eventually(async () => await context.Table<HrInterval>().CountAsync() > 0);
                Assert.Equal("alice", (await context.Table<Session>().FirstAsync()).UserId);

                await settingsViewModel.Stop().WaitAsync(TimeSpan.FromSeconds(10));

                Assert.False(settingsViewModel.IsWorking.Value);
                // Stopping must publish a session event described as Session Stopped.
                Assert.Contains("Session Stopped", events);
                await Support.Eventually(() => !mainViewModel.DeviceStatus.Value);
            }
        }

        [Fact]
        public async Task ASecondStartMessageReplacesTheRunningServiceSoStopEndsMonitoring()
        {
            Support.Settings(signedIn: true);
            using (var app = new TestApp())
            {
                var settingsViewModel = (SettingsViewModel)app.Get<ISettingsViewModel>();
                var messenger = app.Get<IMessenger>();
                // Two starts for the same sensor are sent back to back with no wait; the single
                // stop that follows must still end monitoring.
                messenger.Send(new StartElsaNixLifeMessage { HrDeviceMac = FakeConstants.FakeDeviceId });
                messenger.Send(new StartElsaNixLifeMessage { HrDeviceMac = FakeConstants.FakeDeviceId });

                messenger.Send(new StopElsaNixLifeMessage());

                await Support.Eventually(() => !settingsViewModel.IsWorking.Value);
                // After NotifyUpdates, IsWorking must still read false, so neither start left a
                // service running for the view model to report.
                settingsViewModel.NotifyUpdates();
                Assert.False(settingsViewModel.IsWorking.Value);
            }
        }

        [Fact]
        public async Task AFailingDependentServiceStopsMonitoringWithAnAlert()
        {
            var settings = Support.Settings(signedIn: true);
            settings.HrDeviceUuid = FakeConstants.FakeDeviceId;
            // With no location settings, the run fails with a NullReferenceException once started;
            // its message must reach the captured output, and IsWorking must drop back to false.
            settings.LocationSettings = null;
            var output = await Support.OutputOfAsync(async app =>
            {
                var settingsViewModel = (SettingsViewModel)app.Get<ISettingsViewModel>();

                await settingsViewModel.Start().WaitAsync(TimeSpan.FromSeconds(10));

                await Support.Eventually(() => !settingsViewModel.IsWorking.Value);
            });

            Assert.Contains("Object reference not set", output);
        }

        [Fact]
        public async Task AFreshInstallStoresTheDatabaseVersionSoTheNextStartKeepsTheData()
        {
            var settings = Support.Settings(signedIn: true);
            // Version 0 stands for a fresh install: SendStart must create the database file at the
            // connection string, which is a file path here, and write the context's CurrentVersion
            // back.
            settings.DatabaseVersion = 0;
            using (var app = new TestApp())
            {
                app.App.SendStart();

                await Support.Eventually(() => File.Exists(settings.ConnectionString));
                Assert.Equal(app.Get<ISQLiteContext>().CurrentVersion, settings.DatabaseVersion);
            }
        }

        [Fact]
        public async Task ADatabaseThatCannotOpenAtStartIsReported()
        {
            var settings = Support.Settings(signedIn: true);
            // The database path sits below the path TempFile gives for "missing", used as if it
            // were a folder, so the start cannot open it.
            settings.ConnectionString = Path.Combine(Support.TempFile("missing"), "test.db3");
            var errors = new StringWriter();
            var console = Console.Error;
            // Console.Error is swapped for a StringWriter to catch the crash report, and the
            // finally block restores the old writer even when the wait fails.
            Console.SetError(errors);
            try
            {
                using (var app = new TestApp())
                {
                    app.App.SendStart();

                    await Support.Eventually(() => errors.ToString().Contains("[Crashes] SQLite.SQLiteException"));
                }
            }
            finally
            {
                Console.SetError(console);
            }
        }

        [Fact]
        public async Task StartWithoutAChosenSensorAsksForOne()
        {
            Support.Settings(signedIn: true);
            var output = await Support.OutputOfAsync(async app =>
            {
                var settingsViewModel = (SettingsViewModel)app.Get<ISettingsViewModel>();

                // Start is awaited with no timeout; with no sensor chosen it must leave IsWorking
                // false and write the Russian request to pick a connected device.
                await settingsViewModel.Start();

                Assert.False(settingsViewModel.IsWorking.Value);
            });

            Assert.Contains("Пожалуйста, выберите подключенное устройство", output);
        }

        [Fact]
        public async Task SleepStopsTheSensorScan()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            Support.Settings(signedIn: true);
            using (var app = new TestApp())
            {
                var selector = (DeviceSelectorViewModel)app.Get<IDeviceSelectorViewModel>();
                // The load command starts a scan; IsScanning is checked with no wait after
                // SendSleep, so sleeping must end the scan before SendSleep returns.
                selector.LoadDevicesCommand.Execute(null);
                await Support.Eventually(() => selector.IsScanning.Value);

                app.App.SendSleep();

                Assert.False(selector.IsScanning.Value);
            }
        }

        [Fact]
        public void ADisposedMainViewModelNoLongerAsksForUpdatesOnResume()
        {
            Support.Settings(signedIn: true);
            using (var app = new TestApp())
            {
                var requests = 0;
                // With the main view model disposed, SendResume must send no RequestServiceMessage
                // at all; unsubscribing before the assertion stops further counting.
                app.Get<IMainViewModel>().Dispose();
                app.Get<IMessenger>().Subscribe<RequestServiceMessage>(this, (obj, message) => requests++);

                app.App.SendResume();

                app.Get<IMessenger>().Unsubscribe<RequestServiceMessage>(this);
                Assert.Equal(0, requests);
            }
        }

        [Fact]
        public async Task DisabledLocationIsAPermissionError()
        {
            // The fake reports geolocation as available but not enabled, and CheckAsync must turn
            // that into a PermissionException with a message.
            var error = await Assert.ThrowsAsync<PermissionException>(() => new PermissionManager(new DisabledGeolocator()).CheckAsync());

            Assert.False(string.IsNullOrEmpty(error.Message));
        }

        [Fact]
        public async Task LocationThatCannotStartLeavesNoHandlersOnTheGeolocator()
        {
            var geolocator = new DisabledGeolocator();
            // RunAsync must pass on the InvalidOperationException from StartListeningAsync's
            // faulted task, and every handler it attached must be detached again by then.
            var service = new LocationService(new FormsMessenger(), new TestClock(), new FakeSmartLampSettings { LocationSettings = new LocationSettings() }, null, new LoggingServiceImplementation(), geolocator, null);

            await Assert.ThrowsAsync<InvalidOperationException>(() => service.RunAsync(CancellationToken.None));

            Assert.Equal(0, geolocator.Handlers);
        }

        /// <summary>
        /// A geolocator that is available but switched off, and whose StartListeningAsync always
        /// fails. Handlers goes up on each add and down on each remove of either event, so 0 means
        /// every add was matched by a remove.
        /// </summary>
        private class DisabledGeolocator : IGeolocator
        {
            public int Handlers { get; private set; }

            public event EventHandler<PositionEventArgs> PositionChanged { add { this.Handlers++; } remove { this.Handlers--; } }

            public event EventHandler<PositionErrorEventArgs> PositionError { add { this.Handlers++; } remove { this.Handlers--; } }

            public bool IsGeolocationAvailable => true;

            public bool IsGeolocationEnabled => false;

            public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null) => Task.FromException<bool>(new InvalidOperationException("Location permission denied"));

            public Task<bool> StopListeningAsync() => Task.FromResult(true);
        }
    }
}
