/*
 * Pages through the tour list ten at a time under the current Filter. GetToursList loads the first
 * page into Model. LoadMore fetches the tours after the last loaded Id, with the same Filter, and
 * adds them. A change to Filter takes effect on the next call, and a null result sets an error
 * message.
 */
using System.Collections.Generic;
using System.Linq;
using EvriMex.Core.Models;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Core.Providers;
using EvriMex.Core.Services.Abstract;
using EvriMex.Core.Services.Concrete;

namespace EvriMex.Core.ViewModels
{
    public class ToursListViewModel : BaseViewModel<List<TourModel>>
    {
        private IToursService _toursService;

        private int _pageIndex;
        public int PageIndex
        {
            get { return _pageIndex; }
            set { _pageIndex = value; }
        }

        public readonly int rowCount = 10;

        public ToursListViewModel(IToursService toursService, ILanguageProvider langProvider) :
            base(langProvider)
        {
            _toursService = toursService;
            PageIndex = 1;
        }

        /// <summary>
        /// May be null, in which case the service sends no filter parameters.
        /// </summary>
        public SelectedFilterModel Filter { get; set; }

        private bool IsFilterActive
        {
            get
            {
                if (null != Filter && Filter.Category.HasValue && Filter.Company.HasValue && Filter.Duration.HasValue 
                    && Filter.Price.HasValue && Filter.Region.HasValue && Filter.Transport.HasValue 
                    && string.IsNullOrEmpty(Filter.Country)
                    && string.IsNullOrEmpty(Filter.SearchQuery))
                    return true;

                return false;
            }
        }

        public bool GetToursList(int? last = null)
        {
            Model = _toursService.GetTourList(this.Language, rowCount, Filter);
            if (Model == null)
            {
                DisplayMessage = "Error Recieving Tours";
                return false;
            }
            return true;
        }

        public List<TourModel> LoadMore()
        {
            // Needs a non-empty Model from GetToursList, because Last() throws on an empty list; a
            // last tour with Id 57 makes the request carry last=57.
            var result = _toursService.GetTourList(this.Language, rowCount, Filter, Model.Last().Id);
            if (result == null)
            {
                DisplayMessage = "Error Recieving Tours";
                return null;
            }
            Model.AddRange(result);
            return result;
        }
    }
}
