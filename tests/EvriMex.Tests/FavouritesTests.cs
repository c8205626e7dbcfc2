/*
 * Tests AddToFavorites and GetFavouriteTours of ToursService on a fresh temporary SQLite file for
 * each test. With nothing stored, GetFavouriteTours gives null. AddToFavorites adds a row for a
 * tour id and returns true, or removes an existing row for that id and returns false.
 */
using System;
using System.IO;
using EvriMex.Core.Models.DBModels;
using EvriMex.Core.Providers;
using EvriMex.Core.Services.Concrete;
using Xunit;

namespace EvriMex.Tests
{
    /// <summary>
    /// The favourites store on a real SQLite file, joined to ToursService as App joins them.
    /// </summary>
    public class FavouritesTests : IDisposable
    {
        private readonly string _path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        private readonly SQLiteProvider _db;

        private readonly ToursService _service;

        public FavouritesTests()
        {
            _db = new SQLiteProvider(_path);
            _service = new ToursService(_db, new ApiProvider());
        }

        public void Dispose()
        {
            // The store is disposed before the file is deleted, so the file is no longer held
            // open.
            _db.Dispose();
            File.Delete(_path);
        }

        [Fact]
        public void NoFavouritesGivesNullWithoutAsking()
        {
            Assert.Null(_service.GetFavouriteTours("en", 10));
        }

        [Fact]
        public void AddToFavoritesTogglesTheStoredRow()
        {
            Assert.True(_service.AddToFavorites(7));
            _service.AddToFavorites(8);
            Assert.Equal(7, Assert.Single(_db.Get<FavoriteTour>(x => x.TourId == 7)).TourId);
            // Exactly one row has an id above 7, the one for tour 8, so adding 8 leaves 7's row in
            // place.
            Assert.Equal(1, _db.GetCount<FavoriteTour>(x => x.TourId > 7));

            // A second call for 7 removes its row, returns false and leaves the count for 7 at
            // zero.
            Assert.False(_service.AddToFavorites(7));
            Assert.Empty(_db.Get<FavoriteTour>(x => x.TourId == 7));
            Assert.Equal(0, _db.GetCount<FavoriteTour>(x => x.TourId == 7));
        }
    }
}
