using EvriMex.Core.Providers;
using EvriMex.Core.Services.Concrete;
using Xunit;

namespace EvriMex.Tests
{
    public class DetailsTests : DeviceTest
    {
        [Fact]
        public void DetailsShowTheTourItsMapAndTheInfoWindowsWithTheirImages()
        {
            Boot("rows of 10");
            Do("item listView 0", "== TourDetailsActivity", "#detailsName \"ძველი თბილისი\"", "marker 1", "line 0 (3 points)", "#ratingItemName \"Anna\"");
            Do("marker 0", "== dialog", "#TitleTextView \"სიონი\"", "<bitmap 8x8>");
            Do("item imageRecyclerImages 0", "<bitmap 64x64>");
            // The first back closes only the full image, so the marker's dialog with its title is
            // still shown.
            Do("back", "#TitleTextView \"სიონი\"");
            // The second back closes the dialog itself, leaving the details screen with no dialog
            // in it.
            var screen = Do("back", "== TourDetailsActivity");
            Assert.DoesNotContain("dialog", screen);
            // A line's info box takes the line's own title, the same way a marker's does.
            Do("line 0", "#TitleTextView \"ძველი ქალაქის ბილიკი\"", "#DescriptionTextView \"ქუჩები და აბანოები.\"");
        }

        [Fact]
        public void FavouriteToggleShowsInTheFavouritesTab()
        {
            Boot("rows of 10");
            Do("item listView 1", "#favoriteButton <favorite>");
            // Tapping switches the icon from favorite to favorite_activ, and the favourites tab
            // then lists exactly this one tour.
            Do("tap favoriteButton", "#favoriteButton <favorite_activ>");
            Do("back", "== MainActivity");
            Do("tap menu_2_button", "rows of 1", "\"ნარიყალა\"");
            Do("item listView 0", "#favoriteButton <favorite_activ>");
            // Tapping again switches the icon back to favorite.
            Do("tap favoriteButton", "#favoriteButton <favorite>");
        }

        [Fact]
        public void RatingNeedsANameThenShowsInTheRatingsList()
        {
            Boot("rows of 10");
            Do("item listView 1", "#favoriteButton");
            Do("tap rateButton", "#btnRate");
            Do("rate tourRating 4", "#tourRating rating 4");
            // Sending a rating with no name gives the toast and keeps the rating dialog open,
            // since btnRate is still on screen.
            Do("tap btnRate", "toast გთხოვთ, შეიყვანოთ სახელი", "#btnRate");
            Do("type txtName Nino", "#txtName \"Nino\"");
            // Once a name is typed, the rating is sent and the dialog closes. The new rating then
            // heads the ratings shown on the details screen.
            var screen = Do("tap btnRate", "toast გმადლობთ შეფასებისთვის", "#ratingItemName \"Nino\"");
            Assert.DoesNotContain("dialog", screen);
            Do("tap ratingsButton", "== RatingsActivity", "#ratingItemName \"Nino\"", "#ratingItemStars rating 4");
        }

        [Fact]
        public void RatingsListReloadsOnPullAndGoesBack()
        {
            Boot("rows of 10");
            Do("item listView 0", "#favoriteButton");
            // Before the service is taken down, the list shows Anna's rating and nothing named
            // Giorgi.
            var screen = Do("tap ratingsButton", "== RatingsActivity", "#ratingItemName \"Anna\"");
            Assert.DoesNotContain("Giorgi", screen);
            using (ApiServer.Down())
            {
                // While the service is unreachable, a pull gives the error toast and the
                // refreshing indicator must stop.
                screen = Do("pull refresher", "toast Error Recieving Ratings");
                Assert.DoesNotContain("refreshing", screen);
            }
            // A rating named Giorgi is posted through ToursService directly, outside the app. Only
            // a reload can show it, so the next pull, made with the service back up, must bring it
            // in.
            new ToursService(null, new ApiProvider()).RateTour("ka", 1, 3, "Giorgi", "");
            Do("pull refresher", "#ratingItemName \"Giorgi\"");
            Do("back", "== TourDetailsActivity");
        }
    }
}
