/*
 * Exercises tour lists, favourites, details, filter data, ratings, news and image sizes by calling
 * Core's ToursService and NewsService against the web service, then checking ids, names and values
 * in the answers. The tests share the xUnit collection named by ApiServer.Collection, so they run
 * one after another rather than in parallel with the other classes in it. Tour tests also keep
 * favourites in a SQLite file that each test creates and removes.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using EvriMex.Core.Helpers;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Core.Providers;
using EvriMex.Core.Services.Concrete;
using Xunit;

namespace EvriMex.Tests
{
    /// <summary>
    /// Each query family of the web service, sent by Core's services as the app joins them.
    /// </summary>
    [Collection(ApiServer.Collection)]
    public class TourApiTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own fresh database
        /// file under the temp folder.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        private readonly SQLiteProvider _db;

        private readonly ToursService _tours;

        /// <summary>
        /// News needs no local store, only the API provider.
        /// </summary>
        private readonly NewsService _news = new NewsService(new ApiProvider());

        public TourApiTests()
        {
            _db = new SQLiteProvider(_path);
            _tours = new ToursService(_db, new ApiProvider());
        }

        /// <summary>
        /// Runs after every test and closes the database first, so its file is no longer held open
        /// when it is deleted.
        /// </summary>
        public void Dispose()
        {
            _db.Dispose();
            File.Delete(_path);
        }

        /// <summary>
        /// Asks for an English page of 10 tours and keeps only the ids, so tests can compare
        /// sequences; last is the id of the final tour already shown, and null asks for the first
        /// page.
        /// </summary>
        private int[] Ids(SelectedFilterModel filter, int? last = null)
        {
            return _tours.GetTourList("en", 10, filter, last).Select(x => x.Id).ToArray();
        }

        [Fact]
        public void TourListPagesByLastTourId()
        {
            Assert.Equal(Enumerable.Range(1, 10), Ids(null));
            // After last id 10 only tours 11 and 12 remain, so the second page is short.
            Assert.Equal(new[] { 11, 12 }, Ids(null, 10));
        }

        [Fact]
        public void TourListFiltersReachTheAnswer()
        {
            Assert.Equal(new[] { 5, 8 }, Ids(new SelectedFilterModel { Category = 1, Country = "GE" }));
            Assert.Equal(new[] { 11 }, Ids(new SelectedFilterModel { Region = 5, Duration = 3, Transport = 2 }));
            // Filters combine with paging: of the tours matching company 3 and price 1, only those
            // after tour 7 come back, which are 8 and 9.
            Assert.Equal(new[] { 8, 9 }, Ids(new SelectedFilterModel { Company = 3, Price = 1 }, 7));
            Assert.Equal(new[] { 3, 12 }, Ids(new SelectedFilterModel { SearchQuery = "WINE" }));
            // A Georgian query is matched in Georgian, and the name comes back in the requested
            // language.
            var tour = Assert.Single(_tours.GetTourList("ka", 10, new SelectedFilterModel { SearchQuery = "სიყვარულის" }));
            Assert.Equal("სიღნაღი", tour.Name);
        }

        [Fact]
        public void FavouritesComeByStoredIdsAndPageByLastTourId()
        {
            // Stores 11 ids, 2 through 12, which is one more than the page size.
            for (int id = 2; id <= 12; id++)
            {
                _tours.AddToFavorites(id);
            }
            Assert.Equal(Enumerable.Range(2, 10), _tours.GetFavouriteTours("en", 10).Select(x => x.Id));
            // The first page of 10 ends at 11, so passing 11 as the last id leaves only 12.
            Assert.Equal(12, Assert.Single(_tours.GetFavouriteTours("en", 10, 11)).Id);
        }

        [Fact]
        public void TourDetailsHoldTheMapAndFavourite()
        {
            _tours.AddToFavorites(3);
            var details = _tours.GetTourDetails("en", 3);
            Assert.Equal("Kakheti Wine Road", details.Name);
            Assert.True(details.IsFavorite);
            Assert.Equal(new[] { 2, 3 }, details.Categories.Select(x => x.Code));
            Assert.Equal(new[] { 0, 1 }, details.Map.Lines.Select(x => x.LineId));
            Assert.Equal("Telavi to Tsinandali", details.Map.Lines[0].ObjectInfo.Title);
            Assert.Equal("Alaverdi", Assert.Single(details.Map.Markers).ObjectInfoTitle);
            Assert.Equal("church.png", details.Map.Markers[0].ObjectInfo.Images[0].ImageURL);
            Assert.Equal("Иван", Assert.Single(details.Ratings).Name);

            // Assert.Throws passes only for exactly Exception, not for a type derived from it.
            Assert.Throws<Exception>(() => _tours.GetTourDetails("en", 99));
        }

        [Fact]
        public void FilterDataFillsEveryList()
        {
            var filter = _tours.GetFilterData("ru");
            Assert.Equal("Вино", filter.Categories.Single(x => x.Code == 3).Name);
            Assert.Equal(new[] { "GE", "AM" }, filter.Countries.Select(x => x.Code));
            Assert.Equal("AM", filter.Regions.Single(x => x.Name == "Лори").Country);
            Assert.All(new[] { filter.Companies, filter.Durations.ToList<FilterItemModel>(), filter.Prices, filter.Transports }, Assert.NotEmpty);
        }

        [Fact]
        public void RatingIsStoredThenListed()
        {
            // RateTour returns the id of the stored rating; an empty comment is accepted.
            var first = _tours.RateTour("en", 9, 5, "Tamar", "Great view & sea");
            var second = _tours.RateTour("en", 9, 2, "Levan", "");
            // Ratings come newest first: a page of one holds Levan's, and a page of ten ends with
            // Tamar's.
            var ratings = _tours.GetTourRatings("en", 1, 9);
            Assert.Equal(second, Assert.Single(ratings).RatingId);
            Assert.Equal("Levan", ratings[0].Name);
            Assert.Equal(first, _tours.GetTourRatings("en", 10, 9).Last().RatingId);
            Assert.Equal("Great view & sea", _tours.GetTourRatings("en", 10, 9).Last().Comment);
            // The tour's rating is the average of the stored ones: (5 + 2) / 2 = 3.5.
            Assert.Equal(3.5, _tours.GetTourDetails("en", 9).Rating);
        }

        [Fact]
        public void NewsPageNewestFirstAndOneItem()
        {
            var page = _news.GetNews("en", 10);
            // News comes newest first, ids 12 down to 3; passing last id 3 returns the remaining 2
            // and 1.
            Assert.Equal(Enumerable.Range(3, 10).Reverse(), page.Select(x => x.Id));
            Assert.Equal(new[] { 2, 1 }, _news.GetNews("en", 10, page.Last().Id).Select(x => x.Id));
            Assert.Equal("Снег в горах", _news.GetNewsDetails("ru", 6).Title);
        }

        [Fact]
        public void ImagesComeInThreeSizes()
        {
            var image = new Image { ImageURL = "lake.png" };
            using (var client = new WebClient())
            {
                Assert.Equal(8, Width(client.DownloadData(image.ThumbUrl)));
                Assert.Equal(64, Width(client.DownloadData(image.MobileUrl)));
                // A full-size image is APIImageUrl plus the file name. For lake.png the test
                // expects 404, which WebClient raises as a WebException.
                Assert.Equal(32, Width(client.DownloadData(Constants.APIImageUrl + "sea.png")));
                var missing = Assert.Throws<WebException>(() => client.DownloadData(Constants.APIImageUrl + "lake.png"));
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)missing.Response).StatusCode);
            }
        }

        /// <summary>
        /// A PNG starts with an 8-byte signature, a 4-byte chunk length and the 4-byte IHDR type,
        /// so bytes 16 to 19 hold the width in big-endian order; for example, 0, 0, 0, 64 gives 64.
        /// </summary>
        private static int Width(byte[] png)
        {
            return (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
        }
    }
}
