/*
 * Loads the user's favourite tours ten at a time and adds further pages to Model.
 * GetFavouriteToursList fills Model first. LoadMore then asks for the page after the last loaded
 * tour and adds it to Model. A null result sets an error message and is returned as a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvriMex.Core.Models;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Core.Models.DBModels;
using EvriMex.Core.Providers;
using EvriMex.Core.Services.Abstract;
using EvriMex.Core.Services.Concrete;

namespace EvriMex.Core.ViewModels
{
    public class FavouriteToursViewModel : BaseViewModel<List<TourModel>>
    {
        private IToursService _toursService;

        private int _pageIndex;
        public int PageIndex
        {
            get { return _pageIndex; }
            set { _pageIndex = value; }
        }

        public readonly int rowCount = 10;

        public FavouriteToursViewModel(IToursService toursService, ILanguageProvider langProvider) :
            base(langProvider)
        {
            _toursService = toursService;
            PageIndex = 1;
        }

        public bool GetFavouriteToursList(int? last = null)
        {
            Model = _toursService.GetFavouriteTours(this.Language, rowCount);
            // The service returns null when no favourites are saved, so an empty favourites table
            // also ends here with the error message.
            if (Model == null)
            {
                DisplayMessage = "Error Recieving Tours";
                return false;
            }
            return true;
        }

        public List<TourModel> LoadMore()
        {
            // The next page is keyed by the Id of the last loaded tour, as in the tours list.
            // Model must already be set by GetFavouriteToursList.
            var result = _toursService.GetFavouriteTours(this.Language, rowCount, Model.Last().Id);
            if (result == null)
            {
                DisplayMessage = "Error Recieving Tours";
                return null;
            }
            // Model grows only after a non-null page arrives, and the new page is also returned
            // for the caller to show.
            Model.AddRange(result);
            return result;
        }
    }
}
