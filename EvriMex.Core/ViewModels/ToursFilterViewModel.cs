/*
 * Loads filter choices into Model for a language that the caller passes in, rather than the system
 * language. It sets an error text and returns false when nothing arrives.
 */
using EvriMex.Core.Providers;
using EvriMex.Core.Services.Abstract;

namespace EvriMex.Core.ViewModels
{
    public class ToursFilterViewModel : BaseViewModel<Models.BusinessModels.FilterModel>
    {
        private IToursService _toursService;

        public ToursFilterViewModel(IToursService tourService, ILanguageProvider langProvider) : base(langProvider)
        {
            _toursService = tourService;
        }

        public bool GetFilterData(string lang)
        {
            Model = _toursService.GetFilterData(lang);
            if (Model == null)
            {
                DisplayMessage = "Error Recieving Filters";
                return false;
            }
            return true;
        }
    }
}
