/*
 * Declares the tour operations a service must provide: filtered and favourite tour lists, filter
 * data, tour details, rating and favouriting, with most calls taking a language code.
 */
using System.Collections.Generic;
using EvriMex.Core.Models.BusinessModels;

using RateModel = EvriMex.Core.Models.BusinessModels.Rate;

namespace EvriMex.Core.Services.Abstract
{
    public interface IToursService
    {
        /// <summary>
        /// The optional last argument defaults to null when callers omit it.
        /// </summary>
        List<TourModel> GetTourList(string lang, int take, SelectedFilterModel filter, int? last = null);
        List<TourModel> GetFavouriteTours(string lang, int take, int? last = null);
        FilterModel GetFilterData(string lang);
        TourDetailsModel GetTourDetails(string lang, int tourId);
        int RateTour(string lang, int tourId, int rating, string name, string comment);
        /// <summary>
        /// RateModel is the alias for the Rate business model set by the using directive above.
        /// </summary>
        List<RateModel> GetTourRatings(string lang, int take, int tourId);
        bool AddToFavorites(int tourId);
    }
}
