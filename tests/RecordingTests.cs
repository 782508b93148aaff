/*
 * Checks how ElsaNixLifeSaver and SaveDataService store RR intervals, positions and session events
 * in SQLite. xUnit makes a new instance for each test, so the constructor opens a fresh temp
 * database, creates its tables and builds the saver over it, these settings and a TestClock.
 * SaveRrsAsync moves that clock to a given minute offset and saves one sensor message with the
 * given RR values; the session tests depend on the gaps between those offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElsaNix.Library.Common;
using ElsaNix.Library.Common.Messages;
using ElsaNix.Library.Interface.Messages;
using ElsaNix.Library.Models;
using ElsaNix.Library.Services;
using ElsaNix.Life.Core.Common;
using ElsaNix.Life.Core.Common.Fakes;
using ElsaNix.Life.Core.Data;
using Xunit;

namespace ElsaNix.Life.Tests
{
    public class RecordingTests
    {
        private readonly TestClock clock = new TestClock();
        private readonly FakeSmartLampSettings settings = new FakeSmartLampSettings
        {
            UserInformation = new UserInformation { UserName = "alice", Email = "alice@example.com" },
        };
        private readonly ElsaNixContext context = new ElsaNixContext(new LoggingServiceImplementation());
        private readonly ElsaNixLifeSaver saver;

        public RecordingTests()
        {
            // Constructors cannot await, so setup blocks on opening the file and then on creating
            // the tables, and both finish before the saver is built.
            this.context.InitAsync(Support.TempFile("saver.db3")).Wait();
            this.context.InitTablesAsync().Wait();
            this.saver = new ElsaNixLifeSaver(this.settings, this.clock, this.context, new LoggingServiceImplementation(), new CrashesImplementation());
        }

        private Task SaveRrsAsync(int minutes, params int[] rrs)
        {
            // The offset is counted from a fresh TestClock's Now, not from the current time, so
            // calls with 1 and then 4 put the clock 4 minutes past the start, not 5.
            this.clock.Now = new TestClock().Now.AddMinutes(minutes);
            var message = new DeviceMessage { Message = new HrDeviceDataMessage { Rrs = rrs.ToList(), ReceiveTime = this.clock.Now } };
            return this.saver.SaveAsync(new[] { message });
        }

        /// <summary>
        /// sqlite-net's Table&lt;T&gt; requires the new() constraint.
        /// </summary>
        private Task<int> CountAsync<T>() where T : new() => this.context.Table<T>().CountAsync();

        [Fact]
        public async Task RrIntervalsAreRecordedInTheUsersSession()
        {
            await this.SaveRrsAsync(0, 800, 810);

            Assert.Equal(2, await this.CountAsync<HrInterval>());
            var session = await this.context.Table<Session>().FirstAsync();
            Assert.Equal("alice", session.UserId);
            Assert.Equal("Fake Hr Device", session.HrDeviceMac);
            var intervals = await this.context.Table<HrInterval>().ToListAsync();
            Assert.All(intervals, x => Assert.Equal(session.Id, x.SessionId));
            // The values are sorted before comparing, since row order is not part of the check.
            Assert.Equal(new[] { 800, 810 }, intervals.Select(x => x.Rr).OrderBy(x => x));
        }

        [Fact]
        public async Task ADatabaseErrorReachesTheCaller()
        {
            var path = Support.TempFile("broken.db3");
            // A raw connection creates only the Session table, and this context never runs
            // InitTablesAsync, so the save hits missing tables and the SQLiteException must reach
            // SaveAsync's caller.
            await new SQLite.SQLiteAsyncConnection(path).CreateTableAsync<Session>();
            var context = new ElsaNixContext(new LoggingServiceImplementation());
            await context.InitAsync(path);
            var message = new DeviceMessage { Message = new HrDeviceDataMessage { Rrs = new List<int> { 800 }, ReceiveTime = this.clock.Now } };

            var saver = new ElsaNixLifeSaver(this.settings, this.clock, context, new LoggingServiceImplementation(), new CrashesImplementation());

            await Assert.ThrowsAsync<SQLite.SQLiteException>(() => saver.SaveAsync(new[] { message }));
        }

        [Fact]
        public async Task AGapOfMoreThanFiveMinutesStartsANewSession()
        {
            await this.SaveRrsAsync(0, 800);
            await this.SaveRrsAsync(1, 800);
            await this.SaveRrsAsync(4, 800);
            // Saves at minutes 0, 1, 4 and 10 leave gaps of 1, 3 and 6 minutes. Only the 6-minute
            // gap is over five, so the first three intervals share a session and the last starts
            // another, giving counts of 3 and 1 in start order.
            await this.SaveRrsAsync(10, 800);

            await Support.Eventually(async () => await this.CountAsync<HrInterval>() == 4);
            var sessions = await this.context.Table<Session>().ToListAsync();
            Assert.Equal(2, sessions.Count);
            var intervals = await this.context.Table<HrInterval>().ToListAsync();
            Assert.Equal(new[] { 3, 1 }, sessions.OrderBy(x => x.StartTime).Select(s => intervals.Count(x => x.SessionId == s.Id)));
        }

        [Fact]
        public async Task ANewDayStartsANewSession()
        {
            await this.SaveRrsAsync(0, 800);
            // 24 * 60 = 1440 minutes puts the second save exactly one day after the first.
            await this.SaveRrsAsync(24 * 60, 800);

            await Support.Eventually(async () => await this.CountAsync<HrInterval>() == 2);
            Assert.Equal(2, await this.CountAsync<Session>());
        }

        [Fact]
        public async Task NothingIsRecordedWithoutASignedInUser()
        {
            // The settings object belongs to this test instance, so clearing the user affects no
            // other test.
            this.settings.UserId = null;

            await this.SaveRrsAsync(0, 800);

            // Absence cannot be polled for, so a fixed 300 ms pause lets any late write land
            // before the counts are taken.
            await Task.Delay(300);
            Assert.Equal(0, await this.CountAsync<Session>());
            Assert.Equal(0, await this.CountAsync<HrInterval>());
        }

        [Fact]
        public async Task SaveDataServiceRecordsMessagesWhileRunning()
        {
            var messenger = new FormsMessenger();
            var service = new SaveDataService(messenger, this.saver, new LoggingServiceImplementation());
            var cancellation = new CancellationTokenSource();
            // The start message is set before RunAsync. While the service runs, the interval,
            // position and event messages must each add one row; the device info message adds none
            // that is counted here.
            service.SetStartMessage(new StartSaveDataMessage());
            var running = service.RunAsync(cancellation.Token);

            messenger.Send(new DeviceMessage { Message = new HrDeviceDataMessage { Rrs = new List<int> { 790 }, ReceiveTime = this.clock.Now } });
            messenger.Send(new DeviceMessage { Message = new DeviceInfoDataMessage { Name = "Fake HR Polar" } });
            messenger.Send(new LocationInfoMessage { Latitude = 55.75, Longitude = 37.61, Accuracy = 10, RecivedTime = this.clock.Now });
            messenger.Send(new SessionEventMessage { Type = "Session Event", Description = "Location error" });

            await Support.Eventually(async () => await this.CountAsync<HrInterval>() == 1 && await this.CountAsync<Position>() == 1 && await this.CountAsync<SessionEvent>() == 1);
            var position = await this.context.Table<Position>().FirstAsync();
            Assert.Equal((55.75, 37.61, 10.0), (position.Latitude, position.Longitude, position.Accuracy));
            Assert.Equal("Location error", (await this.context.Table<SessionEvent>().FirstAsync()).Description);

            cancellation.Cancel();
            await running;
            // After the run is cancelled and awaited, a further location must not be stored, so
            // the service has stopped listening by the time RunAsync completes.
            messenger.Send(new LocationInfoMessage { Latitude = 1, Longitude = 2, RecivedTime = this.clock.Now });
            await Task.Delay(300);
            Assert.Equal(1, await this.CountAsync<Position>());
        }
    }
}
