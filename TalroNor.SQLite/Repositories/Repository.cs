/*
 * Maps DTO type T to table type TEntity through Mapper and stores it with sqlite-net through one
 * connection per repository, created on first use. Writes call CreateTableAsync first, so the
 * first Add or Update on a new database still finds its table. FindAll checks that the table
 * exists and returns an empty sequence on any error. Get, Delete and DeleteAll do not create the
 * table. Derived repositories only choose the two types and the database path. Dispose closes the
 * shared connection.
 */
using TalroNor.SQLite.Tables;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Linq.Expressions;
using TalroNor.Common.Repositories;

namespace TalroNor.SQLite.Repositories
{
    public abstract class Repository<TEntity, T> : IDisposable, IRepository<T> where TEntity : class, new() where T : class, new()
    {
        protected readonly IAppLoggerService _appLoggerService;
        private readonly string _dbPath;
        private SQLiteAsyncConnection _connection;
        /// <summary>
        /// Built on first access and then reused, so the path must be set by the constructor before
        /// any call. storeDateTimeAsTicks keeps DateTime columns as tick counts.
        /// </summary>
        private SQLiteAsyncConnection Connection
        {
            get
            {
                if (_connection == null)
                {
                    _connection = new SQLiteAsyncConnection(_dbPath, storeDateTimeAsTicks: true);
                }
                return _connection;
            }
        }

        public Repository(IAppLoggerService appLoggerService)
        {
            _appLoggerService = appLoggerService;
            // Falls back to the app-wide database path when the caller gives none.
            _dbPath = Utils.DatabasePath;
        }

        public Repository(IAppLoggerService appLoggerService, string dbPath)
        {
            _appLoggerService = appLoggerService;
            _dbPath = dbPath;
        }

        public virtual async Task<bool> Add(T item)
        {
            TEntity record = Mapper.Map<T, TEntity>(item);
            await Connection.CreateTableAsync<TEntity>();
            // InsertOrReplace overwrites a row that has the same primary key. The result is true
            // when the reported row count is above zero.
            return await Connection.InsertOrReplaceAsync(record) > 0;
        }

        public virtual async Task<bool> Add(IEnumerable<T> items)
        {
            // The projection is lazy, so each item is mapped only as InsertAllAsync enumerates it.
            // An empty input inserts 0 rows and returns false.
            IEnumerable<TEntity> records = items.Select(item => Mapper.Map<T, TEntity>(item));
            await Connection.CreateTableAsync<TEntity>();
            // A single transaction means a failing row leaves none of the batch inserted.
            return await Connection.InsertAllAsync(records, runInTransaction: true) > 0;
        }

        public virtual async Task<bool> Delete(object primaryKey)
        {
            // Returns false when no row has that key.
            return await Connection.DeleteAsync<TEntity>(primaryKey) > 0;
        }

        public virtual async Task<bool> DeleteAll()
        {
            return await Connection.DeleteAllAsync<TEntity>() > 0;
        }

        public virtual async Task<IEnumerable<T>> FindAll()
        {
            List<TEntity> records = new List<TEntity>();
            try
            {
                // Waits synchronously on the table-info query. Without this check, a query on a
                // missing table would throw.
                if (TableExists<TEntity>(Connection))
                {
                    records = await Connection.Table<TEntity>().ToListAsync();
                }
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
                records = new List<TEntity>();
            }
            // Mapping is deferred until the caller enumerates the result.
            return records.Select(record => Mapper.Map<TEntity, T>(record));
        }

        public virtual async Task<T> Get(object primaryKey)
        {
            return Mapper.Map<TEntity, T>(await Connection.FindAsync<TEntity>(primaryKey));
        }

        public virtual async Task<bool> Update(T item)
        {
            TEntity record = Mapper.Map<T, TEntity>(item);
            await Connection.CreateTableAsync<TEntity>();
            // Matches the row by primary key, so it returns false when the row does not exist yet,
            // and nothing is inserted.
            return await Connection.UpdateAsync(record) > 0;
        }

        public virtual void Dispose()
        {
            // The close is started but not awaited, so Dispose returns before it finishes.
            Connection.CloseAsync();
        }

        static bool TableExists<TTable>(SQLiteAsyncConnection connection)
        {
            // A table with one or more columns counts as present. The name looked up is the
            // entity's class name.
            return connection.GetTableInfoAsync(typeof(TTable).Name).Result?.Count > 0;
        }

    }
}
