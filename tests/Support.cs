/*
 * Shared test plumbing sets up the process before any test runs, hands out fresh temp paths and
 * settings, and hosts the app under test. Init runs once when the test assembly loads, pointing
 * the settings variable at a new temp file and choosing the Android platform and the mock data
 * store. TestApp builds an App and resolves services from its container, and its Dispose stops the
 * app and drops its subscriptions. Listener is a loopback HTTP server that records every request
 * and answers with a caller-chosen status and JSON body. Eventually polls a condition until it
 * holds or a deadline passes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using ElsaNix.Library.Common.Messages;
using ElsaNix.Library.Interface;
using ElsaNix.Life.Core;
using ElsaNix.Life.Core.Common;
using ElsaNix.Life.Core.Common.Messages;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElsaNix.Life.Tests
{
    internal static class Support
    {
        /// <summary>
        /// Runs before any code in this assembly, so every test sees these process-wide values
        /// already set.
        /// </summary>
        [ModuleInitializer]
        internal static void Init()
        {
            Environment.SetEnvironmentVariable("ELSANIX_SETTINGS", TempFile("settings.txt"));
            Device.RuntimePlatform = Device.Android;
            App.UseMockDataStore = true;
        }

        /// <summary>
        /// Each call makes a new GUID-named folder, so two calls with the same name never collide.
        /// Only the folder is created; the file itself is not.
        /// </summary>
        public static string TempFile(string name)
        {
            var folder = Path.Combine(Path.GetTempPath(), "elsanix-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        /// <summary>
        /// When signedIn is false both the token and the user information are null. Each call gets
        /// its own database file through TempFile.
        /// </summary>
        public static ElsaNixLifeSettings Settings(bool signedIn, string apiAddress = "http://127.0.0.1:1/api/v1")
        {
            var settings = new ElsaNixLifeSettings
            {
                OAuth2Token = signedIn ? new OAuth2Token { AccessToken = "token" } : null,
                UserInformation = signedIn ? new UserInformation { UserName = "alice", Email = "alice@example.com", FirstName = "Alice", LastName = "Example" } : null,
                HrDeviceUuid = Guid.Empty,
                HrDeviceName = string.Empty,
                BaseApiAddress = apiAddress,
                ConnectionString = TempFile("test.db3"),
            };
            return settings;
        }

        /// <summary>
        /// The condition is checked before the deadline, so even with seconds = 0 it gets one try.
        /// The deadline assertion fails only after a false result, and polls are 50 ms apart, so 10
        /// seconds allows about 200 tries.
        /// </summary>
        public static async Task Eventually(Func<Task<bool>> condition, int seconds = 10)
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            while (!await condition())
            {
                Assert.True(DateTime.UtcNow < deadline, "condition not met in time");
                await Task.Delay(50);
            }
        }

        /// <summary>
        /// Wraps a synchronous condition in a completed task so it can share the polling loop
        /// above.
        /// </summary>
        public static Task Eventually(Func<bool> condition, int seconds = 10) => Eventually(() => Task.FromResult(condition()), seconds);

        /// <summary>
        /// The app is disposed inside the redirect, so output written while it shuts down is
        /// captured too. The finally block restores the real console even if the job throws, and in
        /// that case the exception propagates and no text is returned.
        /// </summary>
        public static async Task<string> OutputOfAsync(Func<TestApp, Task> job)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                using (var app = new TestApp())
                {
                    await job(app);
                }
            }
            finally
            {
                Console.SetOut(console);
            }

            return output.ToString();
        }
    }

    /// <summary>
    /// Now is fixed unless a test sets it, so times derived from it are the same on every run.
    /// </summary>
    internal class TestClock : IClock
    {
        public DateTimeOffset Now { get; set; } = new DateTimeOffset(2026, 12, 10, 9, 0, 0, TimeSpan.Zero);
    }

    internal sealed class TestApp : IDisposable
    {
        public TestApp()
        {
            this.App = new App();
        }

        public App App { get; }

        public T Get<T>() where T : class => this.App.Container.GetInstance<T>();

        /// <summary>
        /// The stop message is sent while App is still subscribed to it, and only then are App's
        /// handlers removed. This keeps a disposed app from reacting to messages sent by later
        /// tests.
        /// </summary>
        public void Dispose()
        {
            var messenger = this.Get<IMessenger>();
            messenger.Send(new StopElsaNixLifeMessage());
            messenger.Unsubscribe<StartElsaNixLifeMessage>(this.App);
            messenger.Unsubscribe<StopElsaNixLifeMessage>(this.App);
            messenger.Unsubscribe<ErrorMessage>(this.App);
        }
    }

    internal sealed class Listener : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Func<string, (int Status, string Body)> answer;

        public Listener(Func<string, (int Status, string Body)> answer)
        {
            // Binding to port 0 makes the OS pick a free port. The probe is stopped straight away
            // so the HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            this.Address = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            this.answer = answer;
            // HttpListener prefixes must end with a slash.
            this.listener.Prefixes.Add(this.Address + "/");
            this.listener.Start();
            // The serve loop runs in the background and is not awaited; it ends when Dispose stops
            // the listener.
            Task.Run(this.ServeAsync);
        }

        public string Address { get; }

        public ConcurrentQueue<(string Path, string Body)> Requests { get; } = new ConcurrentQueue<(string Path, string Body)>();

        private async Task ServeAsync()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Stopping the listener faults the pending wait, and that exception ends the
                    // loop.
                    context = await this.listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                var path = context.Request.Url.PathAndQuery;
                // The request is recorded before it is answered, so Requests holds every request
                // in arrival order, including those answered with an error status.
                this.Requests.Enqueue((path, body));
                var (status, text) = this.answer(path);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                var bytes = System.Text.Encoding.UTF8.GetBytes(text);
                await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            this.listener.Stop();
        }
    }
}
