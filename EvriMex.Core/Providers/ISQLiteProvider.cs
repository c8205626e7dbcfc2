/*
 * Contract for local storage of types derived from DBModel. It covers predicate reads, inserts,
 * updates, deletes, raw SQL and transactions. It extends IDisposable so that the owner can close
 * the underlying connection. ToursService uses the Query and Execute members, which take SQL text,
 * for the FavoriteTour table.
 */
using System;
using System.Collections.Generic;
using EvriMex.Core.Models.DBModels;

namespace EvriMex.Core.Providers
{
    public interface ISQLiteProvider : IDisposable
    {
        List<T> Get<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate) where T : DBModel, new();
        
        List<T> Get<T>() where T : DBModel, new();

        void Insert<T>(T entity) where T : DBModel;

        void Insert<T>(IEnumerable<T> entities) where T : DBModel;

        void InsertOrReplace<T>(T entity) where T : DBModel;

        void Update<T>(T entity) where T : DBModel;

        void Update<T>(IEnumerable<T> entities) where T : DBModel;

        void Delete<T>(T entity) where T : DBModel;

        void DeleteAll<T>() where T : DBModel;

        /// <summary>
        /// Unlike the other reads, GetCount needs only a parameterless constructor, not a DBModel
        /// type.
        /// </summary>
        int GetCount<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate) where T : new();

        bool Any<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate) where T : DBModel, new();

        List<T> Query<T>(string query, params object[] args) where T : class, new();
        
        T ExecuteScalar<T>(string query) where T : class;

        int Execute(string query);

        void BeginTransaction();

        void Commit();

        void RollBack();
    }
}
