/*
 * Covers the map start page: where the map centres with working, missing or failing GPS, address
 * suggestions, search results, pinning by tapping a suggestion or holding the map, and saving on
 * to address confirmation. Most tests use Run with the Parkview position or none. One test builds
 * a PhoneDevice.Phone by hand to swap in a failing geolocator. Another adds a temporary address to
 * the shared backend data and removes it afterwards.
 */
using System.Linq;
using BranoTor.Models.Data;
using BranoTor.ViewModels;
using BranoTor.Views;
using Xamarin.Forms;
using Xunit;
using static Tests.Phones;

namespace Tests
{
    public class MapPageTests
    {
        [Fact]
        public void TheStartOpensMapPageInANavigationPageCentredOnTheGpsLocation()
        {
            // Run with no script lines only starts the app.
            var (phone, output) = Run(Parkview);

            Assert.IsType<NavigationPage>(phone.App.MainPage);
            Assert.IsType<MapPage>(phone.TopPage);
            Assert.IsType<MapPageViewModel>(phone.TopPage.BindingContext);
            Assert.DoesNotContain("ALERT", output);
            Assert.Contains("Map Map: -26.1615,28.03", Screen(output));
        }

        [Fact]
        public void WithoutGpsTheAlertShowsAndTheFallbackPositionIsUsed()
        {
            // A null location means no GPS. "yes" dismisses the alert, and the map uses its
            // fallback centre.
            var (_, output) = Run(null, "yes");
            Assert.StartsWith("ALERT GPS Connectivity: GPS location could not be found. [OK]", output);
            Assert.Contains("Map Map: -26.2341,23.4678", Screen(output));
        }

        /// <summary>
        /// Reports geolocation as available, but every position request fails with
        /// TaskCanceledException.
        /// </summary>
        class TimedOutGps : Plugin.Geolocator.Abstractions.IGeolocator
        {
            public bool IsGeolocationAvailable => true;

            public System.Threading.Tasks.Task<Plugin.Geolocator.Abstractions.Position> GetPositionAsync(System.TimeSpan? timeout = null, System.Threading.CancellationToken? token = null, bool includeHeading = false) =>
                System.Threading.Tasks.Task.FromException<Plugin.Geolocator.Abstractions.Position>(new System.Threading.Tasks.TaskCanceledException());
        }

        [Fact]
        public void AGpsFixThatTimesOutUsesTheDefaultPosition()
        {
            var output = new System.IO.StringWriter();
            // The phone is built by hand with an empty script so the stub can be installed before
            // phone.Run starts the app.
            var phone = new PhoneDevice.Phone(new System.IO.StringReader(""), output, Parkview);
            Plugin.Geolocator.CrossGeolocator.Current = new TimedOutGps();
            phone.Run();
            // The centre expected after a timeout differs from the one used when there is no GPS.
            Assert.Contains("Map Map: -25.9684,28.1216681", Screen(output.ToString()));
        }

        [Fact]
        public void TypingListsSuggestionsAndTheListHeightFollowsThem()
        {
            var (_, output) = Run(Parkview, "type AddressQuery acac");
            var screen = Screen(output);
            // Two suggestions give a height of 100, and an empty list has height 0, which fits 50
            // per row.
            Assert.Contains("ListView AutoCompleteList: 2 rows, height 100", screen);
            Assert.Contains("[1] 7 Acacia Lane, Parkview, Johannesburg, 2193", screen);
        }

        [Fact]
        public void SearchPinsOneMatchListsSeveralAndAlertsOnNone()
        {
            // A single match fills the search bar, centres the map, empties the suggestions and
            // stores its DocId.
            var (phone, output) = Run(Parkview, "type AddressQuery Jacaranda", "search AddressQuery");
            var screen = Screen(output);
            Assert.Contains("SearchBar AddressQuery: \"45 Jacaranda Street, Hatfield, Pretoria, 0083\"", screen);
            Assert.Contains("Map Map: -25.748,28.237", screen);
            Assert.Contains("ListView AutoCompleteList: 0 rows, height 0", screen);
            Assert.Equal("A3", ((MapPageViewModel)phone.TopPage.BindingContext).AddressDetails.DocId);

            (_, output) = Run(Parkview, "type AddressQuery Parkview", "search AddressQuery");
            Assert.Contains("ListView AutoCompleteList: 2 rows, height 100", Screen(output));

            (_, output) = Run(Parkview, "type AddressQuery Nowhere Street", "search AddressQuery", "yes");
            Assert.Contains("ALERT Error: Please note that the location could not be found. Please use the pin in order to set desired location [OK]", output);
        }

        [Fact]
        public void TappingASuggestionOrHoldingTheMapPinsTheAddress()
        {
            var (_, output) = Run(Parkview, "type AddressQuery Acacia", "row AutoCompleteList 1");
            var screen = Screen(output);
            Assert.Contains("SearchBar AddressQuery: \"7 Acacia Lane, Parkview, Johannesburg, 2193\"", screen);
            Assert.Contains("Map Map: -26.1625,28.031", screen);

            (_, output) = Run(Parkview, "hold Map -25.7549 28.2449");
            screen = Screen(output);
            Assert.Contains("SearchBar AddressQuery: \"3 Baobab Crescent, Pretoria\"", screen);
            Assert.Contains("Map Map: -25.7549,28.2449", screen);
        }

        [Fact]
        public void SaveOpensAddressConfirmationWithTheAddressAndQuoteOnlyOnceAnAddressIsSet()
        {
            // Save with no address set stays on the map page.
            var (phone, output) = Run(Parkview, "tap Save");
            Assert.IsType<MapPage>(phone.TopPage);

            (phone, _) = Run(Parkview, "type AddressQuery Acacia Road", "search AddressQuery", "tap Save");
            var confirmation = Assert.IsType<AddressConfirmationPageViewModel>(phone.TopPage.BindingContext);
            Assert.Equal("A1", confirmation.AddressDetails.DocId);
            Assert.NotNull(confirmation.Quote);
        }

        [Fact]
        public void ASingleMatchThatCannotBePlacedResetsTheTextAndPin()
        {
            // An address the server lists but cannot place: its geocode answer has no geometry.
            var broken = System.Text.Json.Nodes.JsonNode.Parse("{\"docid\":\"BROKEN\",\"formatted_address\":\"1 Broken Row\",\"types\":[],\"address_components\":[]}");
            // The address goes into the shared Backend data. The finally block removes it even
            // when an assertion fails, so other tests never see it.
            Backend.Data.Addresses.Add(broken);
            try
            {
                var (_, output) = Run(Parkview, "type AddressQuery Broken Row", "search AddressQuery");
                Assert.DoesNotContain("ALERT", output);
                // A match that cannot be placed clears the text and sets the pin to 0,0 without
                // any alert.
                Assert.Contains("SearchBar AddressQuery: \"\"", Screen(output));
                Assert.Contains("Map Map: 0,0", Screen(output));
            }
            finally
            {
                Backend.Data.Addresses.Remove(broken);
            }
        }
    }
}
