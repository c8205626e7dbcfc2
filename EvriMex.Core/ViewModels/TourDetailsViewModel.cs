/*
 * Holds one tour's details and acts on them: GetTourDetails loads Model, RateTour sends a rating,
 * and AddToFavorites toggles the favourite flag. GetTourDetails must succeed first, because
 * AddToFavorites writes to Model. GetTourDetails and RateTour set an error text on failure and
 * clear it on success.
 */
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Core.Providers;
using EvriMex.Core.Services.Abstract;

namespace EvriMex.Core.ViewModels
{
    public class TourDetailsViewModel : BaseViewModel<TourDetailsModel>
    {
        private IToursService _toursService;

        public TourDetailsViewModel(IToursService toursService, ILanguageProvider langProvider) : base(langProvider)
        {
            _toursService = toursService;
        }

        public bool GetTourDetails(int tourId)
        {
            Model = _toursService.GetTourDetails(this.Language, tourId);
            if (Model == null)
            {
                DisplayMessage = "Error Recieving Tour";
                return false;
            }
            DisplayMessage = "";
            return true;
        }

        /// <summary>
        /// The rating is cast to int, so 4.7 is sent as 4. A result of 0 or less means the service
        /// did not take the rating.
        /// </summary>
        public bool RateTour(Rate rate)
        {
           var result = _toursService.RateTour(Language, rate.TourId, (int)rate.Rating, rate.Name, rate.Comment);
            if (result <= 0)
            {
                DisplayMessage = "Error Sending Rating";
                return false;
            }
            DisplayMessage = "";
            return true;
        }

        public bool AddToFavorites(int tourId)
        {
            // The service returns the new favourite state, so Model.IsFavorite follows the
            // database toggle, and the same value is returned.
            Model.IsFavorite = _toursService.AddToFavorites(tourId);
            return Model.IsFavorite;
        }
    }
}
