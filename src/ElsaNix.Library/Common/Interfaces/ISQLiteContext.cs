/*
 * Describes SQLite storage for sessions and their measurements. It covers opening by path, table
 * setup, inserts, updates, deletes and raw table queries, plus lookups of rows that are not yet
 * synced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using ElsaNix.Library.Interface.Model;
using SQLite;

namespace ElsaNix.Library.Common.Interfaces
{
    public interface ISQLiteContext
    {
        int CurrentVersion { get; }
        Task InitAsync(string path);
        Task InitTablesAsync();
        Task<int> InsertAsync(object obj);
        Task<int> InsertAllAsync<T>(IEnumerable<T> objects);
        Task<int> DeleteAsync<T>(T obj);
        Task<int> DeleteSyncDataAsync();
        AsyncTableQuery<T> Table<T>() where T : new();
        /// <summary>
        /// Returns the oldest unsynced row across all sessions, or null. GetEntitiesAsync applies
        /// the same ordering to one session and returns at most count rows.
        /// </summary>
        Task<T> GetMinEntityAsync<T>() where T : class, IEntity, ISessionEntity, new();
        Task<List<T>> GetEntitiesAsync<T>(Guid sessionId, int count) where T : class, IEntity, ISessionEntity, new();
        Task<int> UpdateAllAsync(IEnumerable objects);
    }
}
