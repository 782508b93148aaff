/*
 * Converts incoming messages to entities and inserts them into SQLite, grouped by entity type and
 * each linked to a current session. Nothing is saved while no user id is set. A new session row is
 * inserted when none exists, when the day of the month changes, or when heart-rate intervals
 * resume after more than five minutes' silence in a session that is older than five minutes. The
 * current session and the last interval time live only in memory, so the first save after
 * construction always starts a new session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ElsaNix.Library.Common;
using ElsaNix.Library.Common.Interfaces;
using ElsaNix.Library.Interface;
using ElsaNix.Library.Interface.Model;
using ElsaNix.Library.Models;

namespace ElsaNix.Life.Core.Common
{
    public class ElsaNixLifeSaver : ISaver
    {
        private const string Tag = nameof(ElsaNixLifeSaver);

        private readonly IElsaNixLifeSettings settings;

        private readonly IClock clock;

        private readonly ISQLiteContext dataBase;

        private readonly ILoggingService loggingService;

        private readonly ICrashes crashes;

        private Session currentSession;

        /// <summary>
        /// Received time of the last HrInterval seen; it stays default until the first interval
        /// batch arrives in an existing session, and that default disables the gap check.
        /// </summary>
        private DateTimeOffset latestRrIntervalDateTimeOffset;

        public ElsaNixLifeSaver(IElsaNixLifeSettings settings, IClock clock, ISQLiteContext dataBase, ILoggingService loggingService, ICrashes crashes)
        {
            this.settings = settings;
            this.clock = clock;
            this.dataBase = dataBase;
            this.loggingService = loggingService;
            this.crashes = crashes;
        }

        public async Task SaveAsync<T>(IEnumerable<T> messages) where T : IMessage
        {
            if (string.IsNullOrEmpty(this.settings.UserId))
            {
                return;
            }

            // Deferred query: each message converts to several entities, and the conversion runs
            // again every time entities is enumerated below.
            var entities = messages.Select(x => x.ConvertToEntity());

            // Compares day of month only: a session started at 23:58 on the 14th is replaced by a
            // save at 00:01 on the 15th.
            if (this.currentSession == null || this.currentSession.StartTime.Day != this.clock.Now.Day)
            {
                await this.UpdateCurrentSessionAsync();
            }
            else if (entities.SelectMany(x => x).Any(x => x is HrInterval))
            {
                var intervalDateTimeOffset = ((HrInterval)entities.SelectMany(x => x).Last(x => x is HrInterval)).RecivedTime;
                // Example: last interval at 10:00, new one at 10:06, session started at 09:00;
                // both gaps exceed five minutes, so a new session starts.
                if (this.latestRrIntervalDateTimeOffset != default(DateTimeOffset) && intervalDateTimeOffset - this.latestRrIntervalDateTimeOffset > new TimeSpan(0, 5, 0) && intervalDateTimeOffset - this.currentSession.StartTime > new TimeSpan(0, 5, 0))
                {
                    await this.UpdateCurrentSessionAsync();
                }

                this.latestRrIntervalDateTimeOffset = intervalDateTimeOffset;
            }

            // Each entity gets the current session, then entities are grouped by runtime type
            // name, so each InsertAllAsync call receives a single entity type.
            foreach (var group in entities.SelectMany(x => x).Select(x => x.SetSession(this.currentSession)) .GroupBy(x => x.GetType().Name).ToList())
            {
                await this.SaveEntitiesAsync(group);
            }
        }

        private async Task UpdateCurrentSessionAsync()
        {
            // The session stores the device name in HrDeviceMac and the user name as UserId, which
            // differs from the email that settings.UserId returns.
            this.currentSession = new Session()
            {
                HrDeviceMac = this.settings.HrDeviceName,
                UserId = this.settings.UserInformation?.UserName,
                StartTime = this.clock.Now,
            };

            await this.dataBase.InsertAsync(this.currentSession);

            this.loggingService.Debug($"{Tag} SaveAsync currentSession: {this.currentSession} created and started");
        }

        private async Task SaveEntitiesAsync(IEnumerable<IEntity> messages)
        {
            // A group containing any NullEntity is skipped whole; because groups are by type name,
            // this drops the NullEntity group.
            if (messages.Any(x => x.GetType() == typeof(NullEntity)))
            {
                return;
            }

            try
            {
                await this.dataBase.InsertAllAsync(messages);
            }
            catch (Exception e)
            {
                this.loggingService.Error(e, $"{Tag} SaveAsync {messages.GetType().Name} exception: {e.Message} {string.Join(", ", messages.Select(x => x.ToObjectString()))}");
                this.crashes.TrackError(e, new Dictionary<string, string>() { { "IEntity", messages.FirstOrDefault()?.ToString() } });
                // Rethrowing stops the loop in SaveAsync, so groups after the failing one are not
                // saved in that call.
                throw;
            }
        }
    }
}
