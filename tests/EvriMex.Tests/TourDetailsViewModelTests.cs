/*
 * Checks that TourDetailsViewModel reports failure and sets its DisplayMessage when the tour
 * service's API answers with null for a tour or 0 for a rating. The test class serves as the
 * language provider, fixed to "en", and a stub provider returns one canned value for every
 * request.
 */
using EvriMex.Core.Models.BusinessModels;
using EvriMex.Core.Providers;
using EvriMex.Core.Services.Concrete;
using EvriMex.Core.ViewModels;
using System.Collections.Generic;
using Xunit;

namespace EvriMex.Tests
{
    /// <summary>
    /// What the details screen's view model reports when the web service answers with no tour, or
    /// does not take a rating.
    /// </summary>
    public class TourDetailsViewModelTests : ILanguageProvider
    {
        public string GetSystemLanguage()
        {
            return "en";
        }

        private TourDetailsViewModel ViewModel(object answer)
        {
            // The database is null because only the API paths are used here.
            return new TourDetailsViewModel(new ToursService(null, new Answer(answer)), this);
        }

        [Fact]
        public void NoTourIsAFailedLoad()
        {
            var viewModel = ViewModel(null);
            Assert.False(viewModel.GetTourDetails(5));
            Assert.Equal("Error Recieving Tour", viewModel.DisplayMessage);
        }

        [Fact]
        public void ARatingNotTakenIsReported()
        {
            // A rating request answered with 0 is expected to count as not taken.
            var viewModel = ViewModel(0);
            Assert.False(viewModel.RateTour(new Rate { TourId = 5, Rating = 4, Name = "Nino" }));
            Assert.Equal("Error Sending Rating", viewModel.DisplayMessage);
        }

        /// <summary>Answers every request with the same value.</summary>
        private class Answer : IApiProvider
        {
            private readonly object _value;

            public Answer(object value)
            {
                _value = value;
            }

            /// <summary>
            /// The cast succeeds only when T is the boxed value's exact type, or a reference type
            /// when the value is null; otherwise it throws.
            /// </summary>
            public T GetFromApi<T>(string url, Dictionary<string, string> headers)
            {
                return (T)_value;
            }
        }
    }
}
