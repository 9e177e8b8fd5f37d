// Stand-in for SQLiteNetExtensionsAsync: the ...WithChildren operations on an async connection,
// each run in one transaction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace SQLiteNetExtensionsAsync.Extensions
{
    public static class AsyncOperations
    {
        public static Task InsertOrReplaceWithChildrenAsync(this SQLiteAsyncConnection conn, object element, bool recursive = false)
        {
            return conn.RunInTransactionAsync(c => c.InsertOrReplaceWithChildren(element, recursive));
        }

        public static Task InsertAllWithChildrenAsync(this SQLiteAsyncConnection conn, IEnumerable elements, bool recursive = false)
        {
            return conn.RunInTransactionAsync(c => c.InsertAllWithChildren(elements, recursive));
        }

        public static Task UpdateWithChildrenAsync(this SQLiteAsyncConnection conn, object element)
        {
            return conn.RunInTransactionAsync(c => c.UpdateWithChildren(element));
        }

        public static async Task<T> GetWithChildrenAsync<T>(this SQLiteAsyncConnection conn, object pk, bool recursive = false) where T : new()
        {
            T result = default(T);
            await conn.RunInTransactionAsync(c => result = c.GetWithChildren<T>(pk, recursive));
            return result;
        }

        public static async Task<List<T>> GetAllWithChildrenAsync<T>(this SQLiteAsyncConnection conn, Expression<Func<T, bool>> filter = null, bool recursive = false) where T : new()
        {
            List<T> result = null;
            await conn.RunInTransactionAsync(c => result = c.GetAllWithChildren(filter, recursive));
            return result;
        }
    }
}
