/*
 * Exercises the uploader against a real SQLite file and a loopback Listener. It checks how
 * unsynced rows are split into packages, sent to each endpoint and then deleted, and how errors
 * are raised. Each test instance gets its own database with one session row, and uploaders are
 * built with two intervals per package. One test runs the uploader resolved from the app's
 * container instead of building one by hand. The last test checks that deleting a session removes
 * its child rows.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElsaNix.Library.Common;
using ElsaNix.Library.Common.Errors;
using ElsaNix.Library.Common.Interfaces;
using ElsaNix.Library.Common.Messages;
using ElsaNix.Library.Interface;
using ElsaNix.Library.Models;
using ElsaNix.Life.Core.Common;
using ElsaNix.Life.Core.Common.Fakes;
using ElsaNix.Life.Core.Data;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity.Abstractions;
using Xunit;

namespace ElsaNix.Life.Tests
{
    public class UploadTests
    {
        private readonly ElsaNixContext context = new ElsaNixContext(new LoggingServiceImplementation());
        private readonly Session session = new Session { UserId = "alice", StartTime = new TestClock().Now };

        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from a fresh database.
        /// Constructors cannot await, so the setup blocks on Wait.
        /// </summary>
        public UploadTests()
        {
            this.context.InitAsync(Support.TempFile("upload.db3")).Wait();
            this.context.InitTablesAsync().Wait();
            this.context.InsertAsync(this.session).Wait();
        }

        /// <summary>
        /// Adds count intervals with increasing Rr values, each one second later than the last. For
        /// example, count 5 gives Rr 800 to 804 at start+0 s to start+4 s.
        /// </summary>
        private Task AddIntervalsAsync(int count) => this.context.InsertAllAsync(Enumerable.Range(0, count)
            .Select(i => new HrInterval { SessionId = this.session.Id, Rr = 800 + i, RecivedTime = this.session.StartTime.AddSeconds(i) }));

        /// <summary>
        /// IntervalsPerPackage = 2 sets the package sizes the assertions expect. Without a
        /// connectivity argument, the real platform connectivity is used.
        /// </summary>
        private ElsaNixLifeUploader Uploader(string address, IConnectivity connectivity = null)
        {
            var settings = new FakeSmartLampSettings { BaseApiAddress = address + "/api/v1", IntervalsPerPackage = 2 };
            var api = new ElsaNixLifeApi(settings, new LoggingServiceImplementation(), connectivity ?? Plugin.Connectivity.CrossConnectivity.Current);
            return new ElsaNixLifeUploader(this.context, settings, api, new LoggingServiceImplementation(), new FormsMessenger(), new TestClock());
        }

        [Fact]
        public async Task UnsyncedRowsAreUploadedInPackagesAndDeleted()
        {
            using (var server = new Listener(path => (200, "{\"ok\":1}")))
            {
                var uploader = this.Uploader(server.Address);
                await this.AddIntervalsAsync(5);
                await this.context.InsertAsync(new Position { SessionId = this.session.Id, Latitude = 55.75, RecivedTime = this.session.StartTime });
                await this.context.InsertAsync(new SessionEvent { SessionId = this.session.Id, Description = "Session Started", RecivedTime = this.session.StartTime });

                // Five intervals in packages of two go out as 2, 2 and 1. The single interval
                // added afterwards goes out as a package of 1 in the second run, giving 2, 2, 1,
                // 1.
                await uploader.UploadAsync(CancellationToken.None);
                await this.AddIntervalsAsync(1);
                await uploader.UploadAsync(CancellationToken.None);

                var requests = server.Requests.ToList();
                // Exactly one timestamp_fix request is allowed across both upload runs.
                Assert.Single(requests, x => x.Path.StartsWith("/api/v1/timestamp_fix/"));
                var rrs = requests.Where(x => x.Path == "/api/v1/rrs").Select(x => JObject.Parse(x.Body)).ToList();
                Assert.Equal(new[] { 2, 2, 1, 1 }, rrs.Select(x => ((JArray)x["points"]).Count));
                Assert.Equal("alice", (string)rrs[0]["userId"]);
                // The first point of the first package is the first inserted interval, with Rr
                // 800.
                Assert.Equal(800, (int)rrs[0]["points"][0]["rr"]);
                Assert.Equal(55.75, (double)JObject.Parse(requests.Single(x => x.Path == "/api/v1/gps").Body)["points"][0]["lat"]);
                Assert.Equal("Session Started", (string)JObject.Parse(requests.Single(x => x.Path == "/api/v1/events").Body)["events"][0]["description"]);
                Assert.Equal(0, await this.context.Table<HrInterval>().CountAsync());
                Assert.Equal(0, await this.context.Table<Position>().CountAsync());
            }
        }

        [Fact]
        public async Task WithoutNetworkTheUploadFailsWithAConnectionException()
        {
            await this.AddIntervalsAsync(1);

            // The Offline stub reports no connection, so the exception is expected without relying
            // on the server.
            await Assert.ThrowsAsync<ConnectionException>(() => this.Uploader("http://127.0.0.1:1", new Offline()).UploadAsync(CancellationToken.None));
        }

        [Fact]
        public async Task AnAnswerThatIsNotOkLeavesTheRowsUnsynced()
        {
            using (var server = new Listener(path => (200, "{\"ok\":0}")))
            {
                await this.AddIntervalsAsync(1);

                // A reply of ok = 0 with HTTP 200 must still fail, and its message must carry the
                // returned status.
                var error = await Assert.ThrowsAnyAsync<Exception>(() => this.Uploader(server.Address).UploadAsync(CancellationToken.None));

                Assert.Contains("Response Status equal: 0", error.Message);
                // The failed upload must leave the interval marked unsynced so a later run can
                // send it again.
                Assert.Equal(1, await this.context.Table<HrInterval>().Where(x => !x.IsSync).CountAsync());
            }
        }

        [Fact]
        public async Task AFailedRequestIsAConnectionException()
        {
            using (var server = new Listener(path => (500, "{}")))
            {
                await this.AddIntervalsAsync(1);

                // An HTTP 500 is reported as a ConnectionException, the same type as having no
                // network.
                await Assert.ThrowsAsync<ConnectionException>(() => this.Uploader(server.Address).UploadAsync(CancellationToken.None));
            }
        }

        [Fact]
        public async Task TheAppsUploaderSendsTheSessionToTheConfiguredApi()
        {
            using (var server = new Listener(path => (200, "{\"ok\":1}")))
            {
                var settings = Support.Settings(signedIn: true, apiAddress: server.Address + "/api/v1");
                using (var app = new TestApp())
                {
                    var appContext = app.Get<ISQLiteContext>();
                    // The app's own context is opened on the fresh database path from the
                    // settings, and the session is added there, because the app does not share
                    // this class's context.
                    await appContext.InitAsync(settings.ConnectionString);
                    await appContext.InitTablesAsync();
                    await appContext.InsertAsync(this.session);
                    await appContext.InsertAsync(new HrInterval { SessionId = this.session.Id, Rr = 790, RecivedTime = this.session.StartTime });
                    InfoUploadDataMessage uploaded = null;
                    // The handler keeps the last InfoUploadDataMessage. It is removed before the
                    // assertions so it does not outlive the test.
                    app.Get<IMessenger>().Subscribe<InfoUploadDataMessage>(this, (sender, message) => uploaded = message);

                    await app.Get<IUploader>().UploadAsync(CancellationToken.None);

                    app.Get<IMessenger>().Unsubscribe<InfoUploadDataMessage>(this);
                    // Status is compared through a null-conditional, so a missing message also
                    // fails the test.
                    Assert.True(uploaded?.Status);
                    // The user segment comes from the session's UserId, and the os query matches
                    // the Android platform chosen in Support.Init.
                    Assert.Contains(server.Requests, x => x.Path.StartsWith("/api/v1/timestamp_fix/alice/") && x.Path.EndsWith("?os=android"));
                    Assert.Contains(server.Requests, x => x.Path == "/api/v1/rrs" && x.Body.Contains("\"rr\":790"));
                }
            }
        }

        [Fact]
        public async Task DeletingASessionDeletesItsRows()
        {
            await this.AddIntervalsAsync(1);
            await this.context.InsertAsync(new Position { SessionId = this.session.Id, RecivedTime = this.session.StartTime });
            await this.context.InsertAsync(new SessionEvent { SessionId = this.session.Id, RecivedTime = this.session.StartTime });

            // Deleting only the session must also remove its intervals, positions and events, so
            // the summed count of those tables is 0.
            await this.context.DeleteAsync(this.session);

            Assert.Equal(0, await this.context.Table<Session>().CountAsync());
            Assert.Equal(0, await this.context.Table<HrInterval>().CountAsync() + await this.context.Table<Position>().CountAsync() + await this.context.Table<SessionEvent>().CountAsync());
        }

        /// <summary>
        /// A connectivity stub that always reports no network.
        /// </summary>
        private class Offline : IConnectivity
        {
            public bool IsConnected => false;
        }
    }
}
