/*
 * Drives the main screen. It loads filter choices into Model in the system language. It also
 * exposes whether a network is reachable, read live from the connectivity provider. GetFilterData
 * sets an error message and returns false when no data arrives.
 */
using EvriMex.Core.Models;
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Core.Providers;
using EvriMex.Core.Services.Abstract;
using EvriMex.Core.Services.Concrete;

namespace EvriMex.Core.ViewModels
{
    public class MainViewModel : BaseViewModel<FilterModel>
    {
        private IToursService _toursService;

        private IConnectivityProvider _network;

        /// <summary>
        /// Read from the provider on each access, not cached.
        /// </summary>
        public bool IsNetworkReachable { get { return _network.IsNetworkReachable; } }

        public MainViewModel(IToursService tourService, 
            ILanguageProvider langProvider,
            IConnectivityProvider network) : base(langProvider)
        {
            _network = network;
            _toursService = tourService;
        }

        public bool GetFilterData()
        {
            Model = _toursService.GetFilterData(this.Language);
            if (Model == null)
            {
                DisplayMessage = "Error Recieving Filters";
                return false;
            }
            return true;
        }
    }
}
