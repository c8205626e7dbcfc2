using System.IO;
using System.Linq;
using EvriMex.Core.Models.DBModels;
using EvriMex.Core.Providers;
using Xunit;

namespace EvriMex.Tests
{
    public class MainScreenTests : DeviceTest
    {
        [Fact]
        public void StartsInGeorgianWithFourTabsFiltersAndFirstPage()
        {
            var screen = Boot("rows of 10");
            Assert.Contains("DrawerLayout #drawer_layout unlocked", screen);
            Assert.Contains("\"ძველი თბილისი\"", screen);
            Assert.Contains("#menu_4_button <settings_icon>", screen);
        }

        [Fact]
        public void ToursScrollToTheEndLoadsAfterTheLastTourAndPullReloadsPageOne()
        {
            Boot("rows of 10");
            // Scrolling to the end asks for the tours past the last one shown, which brings the
            // list from 10 rows to 12.
            Do("scroll listView", "rows of 12");
            Do("scroll listView", "[11]", "\"თბილისის მარნები\"");
            // A pull drops the loaded pages and shows page one again, 10 rows from row [0].
            Do("pull refresher", "rows of 10", "[0]");
        }

        [Fact]
        public void FilterSearchesByTheChosenSpinnersOnlyKeepsItOnPullAndClears()
        {
            Boot("rows of 10");
            Do("tap filter_button", "unlocked open", "#drawer_sp_country \"ქვეყანა\" (0)");
            // Choosing a country turns its arrow into a delete icon. Tapping that icon resets the
            // spinner to its placeholder at position 0 and restores the arrow.
            Do("select drawer_sp_country 2", "#drawer_sp_country_img <filter_delete>");
            Do("tap drawer_sp_country_img", "#drawer_sp_country \"ქვეყანა\" (0)", "#drawer_sp_country_img <filter_arrowdown>");
            Do("select drawer_sp_country 2", "\"სომხეთი\" (2)");
            // Searching closes the drawer and lists only the 2 tours matching the chosen country.
            // It also shows the clear-filter bar.
            var screen = Do("tap filter_search_button", "rows of 2", "\"ფილტრის გასუფთავება\"");
            Assert.DoesNotContain("unlocked open", screen);
            // A pull keeps the filter, so the list still has 2 rows.
            Do("pull refresher", "rows of 2", "\"დებედის კანიონი\"");
            // Clearing the filter brings back the unfiltered first page and hides the bar. The
            // next time the drawer opens, the spinner is back at its placeholder.
            screen = Do("tap ClearFilterLayout", "rows of 10");
            Assert.DoesNotContain("ClearFilterLayout", screen);
            Do("tap filter_button", "#drawer_sp_country \"ქვეყანა\" (0)");
        }

        [Fact]
        public void FavouritesTabListsStoredToursAndPagesPastTenWithoutRepeats()
        {
            // Before boot, 11 favourites with tour ids 2 through 12 (Enumerable.Range(2, 11)) are
            // written into the app's database file in this test's data folder. That is more than
            // one page of 10.
            Directory.CreateDirectory(Data);
            using (var db = new SQLiteProvider(Path.Combine(Data, "lanvaVo.db")))
            {
                db.Insert(Enumerable.Range(2, 11).Select(id => new FavoriteTour { TourId = id }));
            }
            Boot("rows of 10");
            // The favourites tab locks the drawer, hides the filter button and marks its own tab
            // icon as active.
            var screen = Do("tap menu_2_button", "rows of 10", "DrawerLayout #drawer_layout locked", "<closeup_activ>", "<home_no_activ>");
            Assert.DoesNotContain("filter_button", screen);
            // Scrolling loads the one stored favourite past the first 10.
            Do("scroll listView", "rows of 11");
            screen = Do("scroll listView", "[10]");
            Assert.Contains("\"დებედის კანიონი\"", screen);
            Assert.Contains("\"თბილისის მარნები\"", screen);
            // Going back to the tours tab unlocks the drawer and brings back the filter button.
            Do("tap menu_1_button", "unlocked", "#menu_1_button <home>", "filter_button");
        }

        [Fact]
        public void NewsLoadsWhenShownPagesReloadsAndOpensAnItem()
        {
            Boot("rows of 10");
            // The news tab loads its first page of 10 only when it is shown.
            Do("tap menu_3_button", "rows of 10", "<my_list_activ>", "\"შეაფასეთ ტურები\"");
            Do("scroll listView", "rows of 12");
            Do("scroll listView", "[11]", "\"სვანეთში სეზონი იხსნება\"");
            Do("item listView 11", "== NewsDetailsActivity", "#newsDetailsTitle \"სვანეთში სეზონი იხსნება\"", "<bitmap 32x32>");
            // Returning from a news item keeps the 12 rows already loaded instead of reloading.
            Do("back", "== MainActivity", "rows of 12");
            Do("pull refresher", "rows of 10");
        }

        [Fact]
        public void LanguageIsSavedAndEveryTabReloadsOnlyWithTheNetworkOn()
        {
            Boot("rows of 10");
            Do("tap menu_4_button", "\"ᲐᲘᲠᲩᲘᲔᲗ ᲔᲜᲐ\"");
            Do("tap websiteButton", "view http://vendor.example");
            // Choosing English reloads the tours in English.
            Do("tap engButton", "page 0", "\"Old Tbilisi\"");
            Do("tap menu_3_button", "\"Rate your tours\"");
            Do("tap menu_4_button", "\"CHOOSE LANGUAGE\"");
            Do("network off", "page 3");
            // With the network off, choosing Russian gives a network error toast in Russian. The
            // settings screen switches to Russian, but the tours tab keeps its English list.
            Do("tap rusButton", "toast Ошибка сети", "\"ВЫБЕРИТЕ ЯЗЫК\"");
            Do("tap menu_1_button", "\"Old Tbilisi\"");
            // Booting again shows the tour names in Russian, so the choice made while offline was
            // saved.
            Boot("\"Старый Тбилиси\"");
        }

        [Fact]
        public void ServiceDownGivesTheErrorToastsAndKeepsTheDrawerLocked()
        {
            using (ApiServer.Down())
            {
                // With the service unreachable, booting gives an error toast and leaves the drawer
                // locked. Opening the news tab gives a connection toast.
                Boot("toast მოხდა შეცდომა");
                Expect("DrawerLayout #drawer_layout locked");
                Do("tap menu_3_button", "toast შეამოწმეთ ინტერნეტთან კავშირი");
            }
        }
    }
}
