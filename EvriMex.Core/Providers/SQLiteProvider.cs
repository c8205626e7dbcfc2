/*
 * Opens a SQLite database file through sqlite-net's SQLiteConnection and exposes it through
 * ISQLiteProvider. Construction creates the FavoriteTour table, so the favourites queries in
 * ToursService can run straight away. Most members pass their call directly to the base
 * connection. The LINQ reads build a table query, apply the predicate, and then produce a list or
 * a count.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using EvriMex.Core.Models.DBModels;

namespace EvriMex.Core.Providers
{
    public class SQLiteProvider : SQLiteConnection, ISQLiteProvider
    {
        public bool SaveDateTimeAsTicks { get; set; }

        /// <summary>
        /// The base constructor opens or creates the file at path, and table setup runs after it.
        /// </summary>
        public SQLiteProvider(string path) : base(path)
        {
            FillTempData();
            InitData();
        }

        private void FillTempData()
        {
        }

        private void InitData()
        {
            // sqlite-net's CreateTable keeps an existing table and adds any missing columns, so
            // this runs at every start without losing saved favourites.
            CreateTable<FavoriteTour>();
        }

        public List<T> Get<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate) where T : DBModel, new()
        {
            return Table<T>().Where(predicate).ToList();
        }

        public List<T> Get<T>() where T : DBModel, new()
        {
            return Table<T>().ToList();
        }

        public void Insert<T>(T entity) where T : DBModel
        {
            base.Insert(entity);
        }

        public void InsertOrReplace<T>(T entity) where T : DBModel
        {
            base.InsertOrReplace(entity);
        }

        public void Insert<T>(IEnumerable<T> entities) where T : DBModel
        {
            InsertAll(entities);
        }

        public void Update<T>(T entity) where T : DBModel
        {
            // Passing typeof(T) picks the table mapping from the static type rather than from the
            // runtime type of entity.
            Update(entity, typeof(T));
        }

        public void Update<T>(IEnumerable<T> entities) where T : DBModel
        {
            UpdateAll(entities);
        }

        public void Delete<T>(T entity) where T : DBModel
        {
            base.Delete(entity);
        }

        public void DeleteAll<T>() where T : DBModel
        {
            base.DeleteAll<T>();
        }

        public int GetCount<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate) where T : new()
        {
            return Table<T>().Where(predicate).Count();
        }

        public bool Any<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate) where T : DBModel, new()
        {
            // Counts every match instead of stopping at the first one; a count of zero gives
            // false.
            return Table<T>().Where(predicate).Count() > 0;
        }

        public List<T> Query<T>(string query, params object[] args) where T : class, new()
        {
            return base.Query<T>(query, args);
        }

        public T ExecuteScalar<T>(string query) where T : class
        {
            return base.ExecuteScalar<T>(query);
        }

        public int Execute(string query)
        {
            return base.Execute(query);
        }

        public void BeginTransaction()
        {
            base.BeginTransaction();
        }

        public void Commit()
        {
            base.Commit();
        }

        public void RollBack()
        {
            base.Rollback();
        }
    }
}
