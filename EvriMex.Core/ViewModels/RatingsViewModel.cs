/*
 * Loads one tour's ratings into Model in the system language. It clears DisplayMessage on success
 * and sets an error text when nothing arrives.
 */
using System.Collections.Generic;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Core.Providers;
using EvriMex.Core.Services.Abstract;

namespace EvriMex.Core.ViewModels
{
    public class RatingsViewModel : BaseViewModel<List<Rate>>
    {
        public RatingsViewModel(IToursService toursService, ILanguageProvider langProvider) :
            base(langProvider)
        {
            _toursService = toursService;
        }

        private IToursService _toursService;

        public bool GetTourRatings(int tourId)
        {
            // The page size is fixed at 60, and no later pages are requested.
            Model = _toursService.GetTourRatings(Language, 60, tourId);
            if (Model == null)
            {
                DisplayMessage = "Error Recieving Ratings";
                return false;
            }
            DisplayMessage = "";
            return true;
        }
    }
}
