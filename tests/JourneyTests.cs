/*
 * Walks the sales journey from an address through packages, filters, add-ons, VoIP and the interim
 * offer to the cart. Each test runs fresh phones driven by script lines such as "type", "tap",
 * "row", "pick", "toggle" and "slide". Results are checked on the printed output, the final screen
 * and the top page's view model. Shared prefixes are extended with Then, so every script starts
 * from a known point in the journey.
 */
using System.Linq;
using BranoTor.Models.Data;
using BranoTor.ViewModels;
using BranoTor.Views;
using Xunit;
using static Tests.Phones;

namespace Tests
{
    public class JourneyTests
    {
        /// <summary>
        /// From the start to the package list of a complete address in an active area.
        /// </summary>
        static readonly string[] ToParkviewPackages = { "type AddressQuery Acacia Road", "search AddressQuery", "tap Save", "tap Continue" };

        /// <summary>
        /// On to the add-ons of the 24 month 50Mbps Mirirex package (no interim offer).
        /// </summary>
        static readonly string[] ToAddOns = ToParkviewPackages.Concat(new[] { "row Packages 1" }).ToArray();

        /// <summary>
        /// On to the VoIP types after choosing the cordless handset.
        /// </summary>
        static readonly string[] ToVoipTypes = ToAddOns.Concat(new[] { "tap Voip", "row Phones 0" }).ToArray();

        /// <summary>
        /// Returns a new array, leaving the static prefixes unchanged.
        /// </summary>
        static string[] Then(string[] start, params string[] lines) => start.Concat(lines).ToArray();

        static T ViewModel<T>(PhoneDevice.Phone phone) => Assert.IsType<T>(phone.TopPage.BindingContext);

        [Fact]
        public void AddressConfirmationOpensMissingFieldsAndNamesThemUntilFilled()
        {
            // For an address with missing fields, each Continue names the next empty field until
            // both suburb and postal code are typed. Each "yes" dismisses an alert, and the
            // package page then holds the typed suburb.
            var (phone, output) = Run(Parkview, "type AddressQuery Baobab", "search AddressQuery", "tap Save", "yes",
                "tap Continue", "yes", "type Suburb Hatfield", "tap Continue", "yes", "type PostalCode 0083", "tap Continue");
            Assert.Contains("ALERT Information: Please fill in missing address fields [Ok]", output);
            Assert.Contains("BoxEntry City: \"Pretoria\" [disabled]", output);
            Assert.Contains("ALERT Error: Fill in suburb [OK]", output);
            Assert.Contains("ALERT Error: Fill in postal code [OK]", output);
            Assert.Equal("Hatfield", ViewModel<PackagePageViewModel>(phone).Quote.Address.Suburb);

            (_, output) = Run(Parkview, "type AddressQuery Karoo", "search AddressQuery", "tap Save", "tap Continue", "yes");
            Assert.Contains("ALERT Insufficient Coverage: The address selected does not have fibre coverage. Please check another address for fibre coverage [Ok]", output);
        }

        [Fact]
        public void ThePageLoaderShowsItsTextOverThePageWhileItIsBusy()
        {
            BindableAbsoluteLottieLoader.BindableLoader loader = null;
            (bool, string)? seen = null;
            // The callback records the loader's state while the script runs. The test expects it
            // to have seen loading on with the fetch text, and loading off once the run ends.
            var reader = new ScriptReader(new[] { "type AddressQuery Karoo", "search AddressQuery", "tap Save", "tap Continue", "yes" }, "yes", () =>
            {
                // The page is reached through Application.Current because the phone only exists
                // after Run returns, so the callback cannot use it.
                var page = (Xamarin.Forms.ContentPage)Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last();
                loader = (BindableAbsoluteLottieLoader.BindableLoader)page.Content;
                seen = (loader.IsLoading, loader.LoadingText);
            });
            Run(Backend.Url, reader, Parkview);
            Assert.Equal((true, "Fetching Packages..."), seen);
            Assert.False(loader.IsLoading);
        }

        [Fact]
        public void PackagesAreSortedAndFilteredThroughTheFilterPage()
        {
            var (phone, output) = Run(Parkview, ToParkviewPackages);
            Assert.Equal(new[] { "MX-20-24", "MX-50-24", "MX-100-24", "MX-50-12", "LW-25-24" },
                ViewModel<PackagePageViewModel>(phone).FilteredPackages.Select(package => package.Id));

            (phone, output) = Run(Parkview, Then(ToParkviewPackages, "tap Filter", "toggle ContractTerms.1", "slide General.2 800", "tap Apply"));
            Assert.Contains("  [1] Linkwave | off", output);
            Assert.Contains("  [2] Price | 0 of 999", output);
            Assert.Contains("ListView Packages: 1 rows", Screen(output));
            Assert.Contains("[0] Mirirex | 50Mbps / 500GB | 12 Months | R749.00 | Active", Screen(output));

            (_, output) = Run(Parkview, Then(ToParkviewPackages, "tap Filter", "toggle Providers.1", "tap Apply", "tap Filter", "tap Close"));
            Assert.Contains("ListView Packages: 5 rows", Screen(output));
        }

        [Fact]
        public void TappingAPackageOpensItsAddOnsWithItsContractTerm()
        {
            // Row 3 is the 12-month package, so the add-ons take its contract term, its matching
            // phone and its LTE price of 149.
            var (phone, _) = Run(Parkview, Then(ToParkviewPackages, "row Packages 3"));
            var addOns = ViewModel<AddOnPageViewModel>(phone);
            Assert.Equal("12 Months", addOns.Cart.Quote.SelectedContractTerm);
            Assert.Equal("MX-50-12", addOns.Cart.Package.Id);
            Assert.Equal(new[] { "PH-C-12" }, addOns.Cart.VoipAddOn.Phones.Select(phone => phone.Id));
            Assert.Equal(149m, addOns.Cart.LteAddOn.Price);
        }

        [Fact]
        public void AddOnsToggleAndTheUpsQuantityIsBoundedConfirmedAndCancelled()
        {
            // Tapping ShowMax twice leaves it unselected. Four AddUps taps end at 3, so the
            // quantity is capped. The later decrease is undone by CancelUps.
            var (phone, output) = Run(Parkview, Then(ToAddOns, "tap Lte", "tap ShowMax", "tap ShowMax",
                "tap Ups", "tap AddUps", "tap AddUps", "tap AddUps", "tap AddUps", "tap ConfirmUps",
                "tap Ups", "tap DecreaseUps", "tap CancelUps"));
            var screen = Screen(output);
            Assert.Contains("StackLayout Lte: [x] | LTE As A Backup | R129.00", screen);
            Assert.Contains("StackLayout ShowMax: [ ] | Showmax | R99.00", screen);
            Assert.Contains("StackLayout Ups: [x] | UPS | R1500.00", screen);
            Assert.Contains("Label UpsQuantity: 3 [hidden]", screen);
            Assert.Equal(3, ViewModel<AddOnPageViewModel>(phone).Cart.UpsAddOn.AddOnQuantity.Quantity);

            (phone, output) = Run(Parkview, Then(ToAddOns, "tap Ups", "tap AddUps", "tap DecreaseUps", "tap DecreaseUps", "tap ConfirmUps"));
            Assert.Contains("Label UpsQuantity: 0 [hidden]", Screen(output));
            Assert.False(ViewModel<AddOnPageViewModel>(phone).Cart.UpsAddOn.IsSelected);
        }

        [Fact]
        public void ContinueFromAddOnsOffersTheInterimPackageOnlyWhenThereIsOne()
        {
            // The row 1 package has no interim offer, so Continue goes straight to the quote page;
            // the row 4 package shows the interim page first.
            var (phone, _) = Run(Parkview, Then(ToAddOns, "tap Continue"));
            Assert.IsType<QuotePage>(phone.TopPage);

            (phone, _) = Run(Parkview, Then(ToParkviewPackages, "row Packages 4", "tap Continue"));
            Assert.IsType<InterimPackagePage>(phone.TopPage);
        }

        [Fact]
        public void VoipIsChosenInAModalJourneyAndAcceptedIntoTheAddOns()
        {
            var (phone, output) = Run(Parkview, Then(ToVoipTypes, "row Types 0", "pick Package 1", "pick AreaCode 2", "type Lines 2", "tap Save", "tap Accept"));
            Assert.Contains("[0] Geographic Number | R0.00", output);
            // Only the text after the VoIP heading is searched, so earlier screens mentioning the
            // contract term do not count.
            Assert.DoesNotContain("12 Months", output.Substring(output.IndexOf("== VoIP Configuration ==")));
            Assert.Contains("Label Price: R298.00", output);
            var voip = ViewModel<AddOnPageViewModel>(phone).Cart.VoipAddOn;
            Assert.True(voip.IsSelected);
            Assert.Equal(("021", 2, "VP-GEO-250"), (voip.SelectedLAC, voip.SelectedVoipType.SelectedVoipLines, voip.SelectedVoipType.SelectedVoipPackage.Id));
            Assert.Equal((45m, 298m), (voip.VoipPhonePrice, voip.TotalVoipPackagePrice));
            // Accept closes the whole modal journey, leaving the modal stack empty.
            Assert.Empty(phone.App.PageNavigation.ModalStack);

            (phone, output) = Run(Parkview, Then(ToVoipTypes, "row Types 1", "type Lines 3", "tap Save", "tap Cancel"));
            Assert.Contains("Label Price: R207.00", output);
            Assert.IsType<AddOnPage>(phone.TopPage);
            Assert.False(ViewModel<AddOnPageViewModel>(phone).Cart.VoipAddOn.IsSelected);

            (phone, _) = Run(Parkview, Then(ToAddOns, "tap Voip", "tap Close"));
            Assert.IsType<AddOnPage>(phone.TopPage);
            Assert.False(ViewModel<AddOnPageViewModel>(phone).Cart.VoipAddOn.IsSelected);
        }

        [Fact]
        public void PortInChecksItsAccountAndNumbers()
        {
            // The first Save alerts the empty first account number. The second Save alerts the
            // invalid second number 0195551234. After that number is corrected, Save and Accept go
            // through.
            var (phone, output) = Run(Parkview, Then(ToVoipTypes, "row Types 2", "pick HasAccount 0", "type Lines 2", "tap Save", "yes",
                "type AccountNumber A-77", "type PortInNumber 0115551234", "type AccountNumberSecond A-78", "type PortInNumberSecond 0195551234", "tap Save", "yes",
                "type PortInNumberSecond 0125551234", "tap Save", "tap Accept"));
            Assert.Contains("StackLayout SecondAccount: ", output);
            Assert.Contains("ALERT Error: Account number 1 is empty [Ok]", output);
            Assert.Contains("ALERT Error: Port-In number 2 number is not valid [Ok]", output);
            var voip = ViewModel<AddOnPageViewModel>(phone).Cart.VoipAddOn;
            Assert.True(voip.IsSelected && voip.HasAccount);
            // Local numbers are stored in international form: 0115551234 becomes +27115551234.
            Assert.Equal(("+27115551234", "+27125551234"), (voip.PortInNumber, voip.PortInNumberSecond));
            // The expected total is written as 25 plus 89 for each of the two lines, which is 203.
            Assert.Equal(25m + 89m * 2, voip.TotalVoipPackagePrice);
        }

        [Fact]
        public void TheInterimPackageIsAddedOrDeclinedOnTheWayToTheCart()
        {
            // Adding the interim package raises the monthly total from R549.00 to R848.00, a
            // difference of R299.00.
            var toInterim = Then(ToParkviewPackages, "row Packages 4", "tap Continue");
            var (phone, output) = Run(Parkview, Then(toInterim, "tap Add"));
            Assert.True(ViewModel<QuotePageViewModel>(phone).Cart.InterimPackage.IsSelected);
            Assert.Contains("Label Monthly: Monthly: R848.00", Screen(output));

            (phone, output) = Run(Parkview, Then(toInterim, "tap NoThanks"));
            Assert.False(ViewModel<QuotePageViewModel>(phone).Cart.InterimPackage.IsSelected);
            Assert.Contains("Label Monthly: Monthly: R549.00", Screen(output));
        }

        [Fact]
        public void TheCartTotalsTheSelectedAddOnsAndGoesOnToClientSearch()
        {
            // UPS is raised twice from 0 to a quantity of 2, which at R1500.00 each gives the
            // R3000.00 once-off. The cancelled VoIP and the unchosen ShowMax are hidden.
            var (phone, output) = Run(Parkview, Then(ToAddOns, "tap Lte", "tap Ups", "tap AddUps", "tap AddUps", "tap ConfirmUps",
                "tap Voip", "row Phones 1", "row Types 0", "tap Save", "tap Cancel", "tap Continue"));
            var screen = Screen(output);
            Assert.Contains("Label CartName: Mirirex: 24 Months", screen);
            Assert.Contains("StackLayout Voip:  [hidden]", screen);
            Assert.Contains("StackLayout ShowMax:  [hidden]", screen);
            Assert.Contains("Label Monthly: Monthly: R828.00", screen);
            Assert.Contains("Label OnceOff: Once-off: R3000.00", screen);

            // Two Continues from the add-ons pass the cart and reach client search.
            phone = Run(Parkview, Then(ToAddOns, "tap Continue", "tap Continue")).Phone;
            Assert.IsType<SearchForClientPage>(phone.TopPage);
        }
    }
}
