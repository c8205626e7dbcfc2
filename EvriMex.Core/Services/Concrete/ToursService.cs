/*
 * Serves tour data by combining server calls through IApiProvider with the local FavoriteTour
 * table in ISQLiteProvider. List, filter, rating and detail calls build query strings on the base
 * address and deserialize the JSON reply. The favourites list reads every saved tour id from the
 * database and sends them all in one request. Tour details are marked as favourites by a database
 * lookup. AddToFavorites toggles a row and reports the new state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvriMex.Core.Helpers;
using EvriMex.Core.Models;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Core.Models.DBModels;
using EvriMex.Core.Providers;
using EvriMex.Core.Services.Abstract;

namespace EvriMex.Core.Services.Concrete
{
    public class ToursService : IToursService
    {
        private ISQLiteProvider _db;

        private IApiProvider _apiProvider;

        public ToursService(ISQLiteProvider db, IApiProvider apiProvider)
        {
            _db = db;
            _apiProvider = apiProvider;
        }

        /// <summary>
        /// Builds the address step by step: language and page size always, last only when given,
        /// then each filter value that is set. For take 10, last 42 and a filter with only Category
        /// 3, the address ends "tour?lang=en&amp;take=10&amp;last=42&amp;category=3".
        /// </summary>
        public List<TourModel> GetTourList(string lang, int take, SelectedFilterModel filter, int? last = null)
        {
            var url = $"{Constants.APIUrl}tour?lang={lang}&take={take}";
            if (last.HasValue)
            {
                url += $"&last={last}";
            }
            if (null != filter)
            {
                if (!string.IsNullOrEmpty(filter.SearchQuery))
                {
                    // The free-text search is escaped because it can contain spaces or "&".
                    url += "&q=" + Uri.EscapeDataString(filter.SearchQuery);
                }

                if (filter.Category.HasValue)
                {
                    url += $"&category={filter.Category.Value}";
                }

                if (!string.IsNullOrEmpty(filter.Country))
                {
                    url += "&country=" + filter.Country;
                }

                if (filter.Region.HasValue)
                {
                    url += $"&region={filter.Region.Value}";
                }

                if (filter.Duration.HasValue)
                {
                    url += $"&duration={filter.Duration.Value}";
                }

                if (filter.Transport.HasValue)
                {
                    url += $"&transport={filter.Transport.Value}";
                }

                if (filter.Company.HasValue)
                {
                    url += $"&company={filter.Company.Value}";
                }

                if (filter.Price.HasValue)
                {
                    url += $"&price={filter.Price.Value}";
                }
            }

            return _apiProvider.GetFromApi<List<TourModel>>(url, null);
        }

        public List<TourModel> GetFavouriteTours(string lang, int take, int? last = null)
        {
            var url = $"{Constants.APIUrl}tour?lang={lang}&take={take}&onlyFavs=true";
            if (last.HasValue)
            {
                url += $"&last={last}";
            }

            var query = "select * from FavoriteTour";

            var favTours = _db.Query<FavoriteTour>(query);

            // An empty table or a null result ends the call with null before any request is sent.
            if (null != favTours && favTours.Count > 0)
            {
                foreach (var favTour in favTours)
                {
                    // Each id becomes a repeated ids[] parameter, so favourites 5 and 9 add
                    // "&ids[]=5&ids[]=9".
                    url += string.Format("&ids[]={0}", favTour.TourId);
                }
            }
            else
            {
                return null;
            }

            return _apiProvider.GetFromApi<List<TourModel>>(url, null);
        }

        public FilterModel GetFilterData(string lang)
        {
            string url = Constants.APIUrl + "getfilterData?lang=" + lang;
            return _apiProvider.GetFromApi<FilterModel>(url, null);
        }


        public TourDetailsModel GetTourDetails(string lang, int tourId)
        {
            var url = $"{Constants.APIUrl}tour?lang={lang}&id={tourId}";

            var details = _apiProvider.GetFromApi<TourDetailsModel>(url, null);
            if (null == details)
            {
                return null;
            }

            // Replaces any LineId that came in the reply with the line's list index.
            for (int i = 0; i < details.Map.Lines.Count; i++)
            {
                details.Map.Lines[i].LineId = i;
            }

            var query = string.Format("select * from FavoriteTour where TourId = {0}", tourId);


            // Any matching row marks the tour as a favourite; with no row, IsFavorite keeps the
            // value from the reply.
            if (_db.Query<FavoriteTour>(query).FirstOrDefault() != null)
            {
                details.IsFavorite = true;
            }

            return details;
        }


        /// <summary>
        /// Name and comment are escaped, and a null in either is replaced by an empty string; the
        /// JSON reply must be a bare integer.
        /// </summary>
        public int RateTour(string lang, int tourId, int rating, string name, string comment)
        {
            var url = $"{Constants.APIUrl}tourRating?lang={lang}&id={tourId}&rate={rating}&name={Uri.EscapeDataString(name ?? string.Empty)}&comment={Uri.EscapeDataString(comment ?? string.Empty)}";
            return _apiProvider.GetFromApi<int>(url, null);
        }


        public List<Rate> GetTourRatings(string lang, int take, int tourId)
        {
            var url = string.Format("{0}ratings?take={1}&lang={2}&tourId={3}&", Constants.APIUrl, take, lang, tourId);
            return _apiProvider.GetFromApi<List<Rate>>(url, null);
        }

        /// <summary>
        /// Works as a toggle: a stored tour has its row deleted and the method returns false, while
        /// any other tour gets a new row and the method returns true. Two calls for tour 7 return
        /// true and then false, which leaves the table as it was.
        /// </summary>
        public bool AddToFavorites(int tourId)
        {
            var query = string.Format("select * from FavoriteTour where TourId = {0}", tourId);


            var fav = _db.Query<FavoriteTour>(query);

            if (null != fav && fav.Any(x => x.TourId == tourId))
            {
                var deleteQuery = string.Format("delete from FavoriteTour where TourId = {0}", tourId);
                _db.Execute(deleteQuery);
                return false;
            }

            var tour = new FavoriteTour();

            tour.TourId = tourId;

            _db.Insert(tour);

            return true;
        }
    }
}
