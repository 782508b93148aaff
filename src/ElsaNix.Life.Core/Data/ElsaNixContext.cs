/*
 * Stores sessions and their heart-rate intervals, session events and positions in SQLite, and
 * creates those four tables on init. Deleting a Session cascades by hand: the child rows that
 * match its Id are removed first, then the session row. DeleteSyncDataAsync clears synced child
 * rows and every session except the newest by StartTime.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ElsaNix.Library.Common;
using ElsaNix.Library.Interface;
using ElsaNix.Library.Models;

namespace ElsaNix.Life.Core.Data
{
    public class ElsaNixContext : SQLiteContext
    {
        private readonly ILoggingService loggingService;

        public ElsaNixContext(ILoggingService loggingService)
        {
            this.currentVersion = 3;
            this.loggingService = loggingService;
        }

        public override async Task InitTablesAsync()
        {
            await this.dataBase.CreateTableAsync<Session>().ConfigureAwait(false);
            await this.dataBase.CreateTableAsync<HrInterval>().ConfigureAwait(false);
            await this.dataBase.CreateTableAsync<SessionEvent>().ConfigureAwait(false);
            await this.dataBase.CreateTableAsync<Position>().ConfigureAwait(false);
        }
        /// <summary>
        /// Passes straight through to the connection; the result is the number of inserted rows.
        /// </summary>
        public override Task<int> InsertAllAsync<T>(IEnumerable<T> objects)
        {
            return this.dataBase.InsertAllAsync(objects);
        }

        /// <summary>
        /// Only Session gets the cascading delete; every other type uses the base behaviour.
        /// </summary>
        public override async Task<int> DeleteAsync<T>(T obj)
        {
            if (obj is Session session)
            {
                return await this.DeleteSessionAsync(session);
            }

            return await base.DeleteAsync(obj);
        }

        private async Task<int> DeleteSessionAsync(Session session)
        {
            // Children are removed before their session, and the counts add up: 10 intervals, 2
            // events, 5 positions and the session give 18.
            var result = await this.dataBase.ExecuteAsync("DELETE FROM HrIntervals WHERE SessionId = ?", session.Id);
            result += await this.dataBase.ExecuteAsync("DELETE FROM SessionEvents WHERE SessionId = ?", session.Id);
            result += await this.dataBase.ExecuteAsync("DELETE FROM Positions WHERE SessionId = ?", session.Id);
            result += await this.dataBase.DeleteAsync(session);
            this.loggingService.Debug($"Session {session.Id} was deleted in the Sqlite");

            return result;
        }

        public override async Task<int> DeleteSyncDataAsync()
        {
            var result = await this.dataBase.ExecuteAsync("DELETE FROM HrIntervals WHERE IsSync = ?", true);
            result += await this.dataBase.ExecuteAsync("DELETE FROM SessionEvents WHERE IsSync = ?", true);
            result += await this.dataBase.ExecuteAsync("DELETE FROM Positions WHERE IsSync = ?", true);

            // The newest session by StartTime is kept; all the others are deleted whatever their
            // own IsSync value.
            var currentSession = await this.dataBase.Table<Session>().OrderByDescending(x => x.StartTime).FirstOrDefaultAsync();

            // With no sessions at all, the Sessions table is left untouched.
            if (currentSession != null)
            {
                result += await this.dataBase.ExecuteAsync("DELETE FROM Sessions WHERE Id != ?", currentSession.Id);
            }

            return result;
        }
    }
}
