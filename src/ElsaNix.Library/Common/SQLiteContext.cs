/*
 * Base SQLite storage over sqlite-net's async connection. InitAsync must run first to open or
 * create the database at the given path. After that, the other methods pass straight through to
 * that connection. Subclasses set currentVersion and define table setup and the deletion of synced
 * data. The two lookups read only rows with IsSync false, oldest RecivedTime first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using ElsaNix.Library.Common.Interfaces;
using ElsaNix.Library.Interface.Model;
using SQLite;

namespace ElsaNix.Library.Common
{
    public abstract class SQLiteContext : ISQLiteContext
    {
        protected int currentVersion;

        protected SQLiteAsyncConnection dataBase;

        public int CurrentVersion => this.currentVersion;

        public Task InitAsync(string path)
        {
            this.dataBase = new SQLiteAsyncConnection(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
            return Task.CompletedTask;
        }

        public abstract Task InitTablesAsync();

        public Task<int> InsertAsync(object obj)
        {
            return this.dataBase.InsertAsync(obj);
        }

        public virtual Task<int> InsertAllAsync<T>(IEnumerable<T> objects)
        {
            return this.dataBase.InsertAllAsync(objects);
        }

        public virtual Task<int> DeleteAsync<T>(T obj)
        {
            return this.dataBase.DeleteAsync(obj);
        }

        public abstract Task<int> DeleteSyncDataAsync();

        public AsyncTableQuery<T> Table<T>() where T : new()
        {
            return this.dataBase.Table<T>();
        }

        public Task<T> GetMinEntityAsync<T>() where T : class, IEntity, ISessionEntity, new()
        {
            // Returns the oldest unsynced row of type T from any session, or null once every row
            // is synced.
            return this.dataBase.Table<T>().Where(x => !x.IsSync).OrderBy(x => x.RecivedTime).FirstOrDefaultAsync();
        }

        public Task<List<T>> GetEntitiesAsync<T>(Guid sessionId, int count) where T : class, IEntity, ISessionEntity, new()
        {
            // Take(count) caps the batch. If the caller marks the returned rows as synced through
            // UpdateAllAsync, the next call continues with the rows that follow them.
            return this.dataBase.Table<T>().Where(x => !x.IsSync && x.SessionId == sessionId).OrderBy(x => x.RecivedTime).Take(count).ToListAsync();
        }

        public Task<int> UpdateAllAsync(IEnumerable objects)
        {
            return this.dataBase.UpdateAllAsync(objects);
        }
    }
}
