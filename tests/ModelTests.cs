/*
 * Builds small in-memory carts, quotes, add-on lists and package lists, then checks the rules that
 * model and view-model code applies to them. These rules cover how monthly and once-off totals are
 * summed, which quote items a selection produces, and which quote fields reach JSON. They also
 * cover how identity numbers are checked and read, how add-ons are picked and narrowed by contract
 * term, and how packages are sorted, filtered and given filter limits. Catalogue supplies fixed
 * prices and ids, so each expected total or item can be traced by hand. Each test builds its own
 * objects, so tests share no state except the read-only Packages list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BranoTor.Models.Constants;
using BranoTor.Models.Data;
using BranoTor.Models.Enums;
using BranoTor.Models.Helper.Implementations;
using BranoTor.Models.Helpers;
using BranoTor.Models.Helpers.Implementations;
using BranoTor.ViewModels;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every price and id here feeds the expected numbers in the tests below, so changing one means
    /// redoing those sums.
    /// </summary>
    static class Catalogue
    {
        public static AddOn AddOn(string name, params AddOnPackage[] packages) => new AddOn { Name = name, Packages = packages.ToList() };

        /// <summary>
        /// Contract term defaults to 24 Months, which the AddOnHelper test relies on when narrowing
        /// by term; max becomes MaxAmount, later read back as the UPS limit.
        /// </summary>
        public static AddOnPackage Package(string id, decimal price, string term = "24 Months", int max = 0) =>
            new AddOnPackage { Id = id, Price = price, ContractTerm = term, MaxAmount = max };

        /// <summary>
        /// With complete false the VoIP type has no selected package, and the total test expects
        /// the whole VoIP charge, phone and type included, to drop out; with true the package price
        /// of 100 counts once for each of the two selected lines.
        /// </summary>
        public static VoipAddOn Voip(bool complete)
        {
            var type = new VoipType { Id = "VT1", Name = "Geographic Number", Price = 10, SelectedVoipLines = 2 };
            if (complete)
                type.SelectedVoipPackage = Package("VP1", 100);
            return new VoipAddOn(new QuantityHelper(), AddOn("Voip"))
            {
                IsSelected = true,
                SelectedPhone = new VoipPhone { Id = "PH1", Price = 50 },
                SelectedVoipType = type,
                VoipMode = VoipMode.Geographic,
                SelectedLAC = "011"
            };
        }

        public static Cart Cart(bool voipComplete)
        {
            // UPS carries a maximum of 3 and a quantity of 2, so its once-off cost is 1500 x 2 =
            // 3000 and its quote quantity item reads 2.
            var ups = new UpsAddOn(new QuantityHelper(), AddOn("UPS", Package("U1", 1500, max: 3))) { IsSelected = true, AddOnId = "U1" };
            ups.AddOnQuantity.Quantity = 2;
            // ShowMax is built unselected so tests can check it reaches neither totals nor quote
            // items, while LTE (99) and the interim package (300) are selected monthly extras.
            return new Cart
            {
                Package = new Package { Id = "P1", Price = 700 },
                VoipAddOn = Voip(voipComplete),
                LteAddOn = new LteAddOn(AddOn("LTE As A Backup", Package("L1", 99))) { IsSelected = true, AddOnId = "L1" },
                ShowMaxAddOn = new ShowMaxAddOn(AddOn("Showmax", Package("S1", 49))) { IsSelected = false, AddOnId = "S1" },
                UpsAddOn = ups,
                InterimPackage = new InterimPackage { ProductId = "I1", Name = "LTE Interim", Price = 300, IsSelected = true }
            };
        }
    }

    public class CartAndQuoteTests
    {
        [Fact]
        public void MonthlyTotalCountsVoipOnlyWhenComplete()
        {
            // package 700 + LTE 99 + interim 300 + VoIP (phone 50 + type 10 + 2 lines x 100)
            Assert.Equal(1359m, Catalogue.Cart(voipComplete: true).TotalMonthlyCost());
            // Without a VoIP package the sum is 700 + 99 + 300 = 1099, so all 260 of VoIP charges
            // are left out, not just the line charges; UPS never counts here because it is
            // once-off.
            Assert.Equal(1099m, Catalogue.Cart(voipComplete: false).TotalMonthlyCost());
        }

        [Fact]
        public void OnceOffTotalIsUpsPriceTimesQuantityWhenSelected()
        {
            var cart = Catalogue.Cart(true);
            Assert.Equal(3000m, cart.TotalOnceOffCost());
            // Deselecting UPS must zero the once-off total even though its quantity is still 2.
            cart.UpsAddOn.IsSelected = false;
            Assert.Equal(0m, cart.TotalOnceOffCost());
        }

        [Fact]
        public void IncludeAllAddOnsAddsAnItemForEachSelectedAddOnOnly()
        {
            var cart = Catalogue.Cart(true);
            var quote = new Quote();
            quote.IncludeAllAddOns(cart.VoipAddOn, cart.UpsAddOn, cart.LteAddOn, cart.ShowMaxAddOn, cart.Package, cart.InterimPackage);
            // The same selection is included a second time to show items are replaced, not
            // appended: the count stays at 10 rather than 20.
            quote.IncludeAllAddOns(cart.VoipAddOn, cart.UpsAddOn, cart.LteAddOn, cart.ShowMaxAddOn, cart.Package, cart.InterimPackage);

            var items = quote.Items.ToDictionary(item => item.Name, item => item.Value);
            // Ten items: the package, five VoIP items, two UPS items, one LTE item and one interim
            // item; unselected ShowMax adds none.
            Assert.Equal(10, quote.Items.Count);
            Assert.Equal("P1", items[QuoteConstants.SCPackage]);
            Assert.Equal("VT1", items[QuoteConstants.SCVoip]);
            Assert.Equal("VP1", items[QuoteConstants.SCVoIPPackage]);
            Assert.Equal("2", items[QuoteConstants.SCVoIPQty]);
            Assert.Equal("PH1", items[QuoteConstants.SCVoIPPhoneType]);
            Assert.Equal("011", items[QuoteConstants.SCLacCode]);
            Assert.Equal("U1", items[QuoteConstants.SCFTTHUPS]);
            Assert.Equal("2", items[QuoteConstants.SCFTTHUPSQty]);
            Assert.Equal("L1", items[QuoteConstants.SCLTEBackupPackage]);
            Assert.Equal("I1", items[QuoteConstants.Interim]);
            Assert.False(items.ContainsKey(QuoteConstants.ShowMax));

            cart.VoipAddOn.IsSelected = cart.UpsAddOn.IsSelected = cart.LteAddOn.IsSelected = cart.InterimPackage.IsSelected = false;
            quote.IncludeAllAddOns(cart.VoipAddOn, cart.UpsAddOn, cart.LteAddOn, cart.ShowMaxAddOn, cart.Package, cart.InterimPackage);
            // Once every add-on is deselected only the package item remains, so the package goes
            // in whatever the add-ons' state, and add-on items from the earlier call are gone.
            Assert.Equal(new[] { QuoteConstants.SCPackage }, quote.Items.Select(item => item.Name));
        }

        [Fact]
        public void PortInItemsCarryTheAccountAndNumberPairs()
        {
            var voip = Catalogue.Voip(true);
            // Port-in mode swaps the LAC code item for donor account and number items; with both
            // pairs filled, items for the second account and the first number appear.
            voip.VoipMode = VoipMode.PortIn;
            voip.HasAccount = true;
            voip.AccountNumber = "A1"; voip.PortInNumber = "0115551234";
            voip.AccountNumberSecond = "A2"; voip.PortInNumberSecond = "0125551234";
            // Items are built from the fields set above, so this call comes after all of them.
            voip.AddItemToAddOnItems();

            var names = voip.AddOnItems.Select(item => item.Name).ToList();
            Assert.Contains(QuoteConstants.PortInDonorAccountNumberTwo, names);
            Assert.Contains(QuoteConstants.PortInTelephoneNumberOne, names);
            Assert.DoesNotContain(QuoteConstants.SCLacCode, names);
        }

        [Fact]
        public void LocalOnlyQuoteFieldsStayOutOfTheJson()
        {
            // Address and SelectedContractTerm must stay out of the serialized quote, checked by
            // property name and by the term's value, while ContactNumber is written.
            var json = JsonConvert.SerializeObject(new Quote { Address = new Address(), SelectedContractTerm = "24 Months", ContactNumber = "C1" });
            Assert.DoesNotContain("Address", json);
            Assert.DoesNotContain("24 Months", json);
            Assert.Contains("C1", json);
        }
    }

    public class ValidationAndHelperTests
    {
        /// <summary>
        /// xUnit creates a new instance of the test class for each test, so this helper carries
        /// nothing between tests.
        /// </summary>
        readonly ValidationHelper _validation = new ValidationHelper();

        [Fact]
        public void IdNumberValidation()
        {
            // Each failing case changes one thing from the valid number: its final digit, its
            // month digits, its length, or an added space, which is rejected even though it brings
            // the length back to 13.
            Assert.True(_validation.IsValidIdNumber("8001015009087"));
            Assert.False(_validation.IsValidIdNumber("8001015009088"));   // checksum
            Assert.False(_validation.IsValidIdNumber("8013015009085"));   // month 13
            Assert.False(_validation.IsValidIdNumber("800101500908"));    // length
            Assert.False(_validation.IsValidIdNumber("800101500908 "));   // trailing space
            Assert.False(_validation.IsValidIdNumber(""));
        }

        [Fact]
        public void GenderAndBirthDateComeFromTheId()
        {
            Assert.Equal("Male", _validation.GetGenderFromId("8001015009087"));
            Assert.Equal("Female", _validation.GetGenderFromId("9203150123082"));
            // Birth date is read from the first six digits as year, month and day: 920315 gives
            // 1992-03-15, and 450615 gives 1945 rather than 2045.
            Assert.Equal(new DateTime(1992, 3, 15), _validation.GetDateOfBirthFromId("9203150123082"));
            Assert.Equal(new DateTime(1945, 6, 15), _validation.GetDateOfBirthFromId("4506155009089"));
        }

        [Fact]
        public void AddOnHelperPicksByNameAndNarrowsByContractTerm()
        {
            var voip = new AddOn
            {
                Name = "Voip",
                Phones = new List<VoipPhone> { new VoipPhone { Id = "12", ContractTerm = "12 Months" }, new VoipPhone { Id = "24", ContractTerm = "24 Months" } }
            };
            var addOns = new List<AddOn>
            {
                Catalogue.AddOn("LTE As A Backup", Catalogue.Package("L12", 99, "12 Months"), Catalogue.Package("L24", 89, "24 Months")),
                Catalogue.AddOn("Showmax", Catalogue.Package("S1", 49)),
                Catalogue.AddOn("UPS", Catalogue.Package("U1", 1500, max: 3)),
                voip
            };
            var helper = new AddOnHelper();

            // Only packages whose ContractTerm matches are kept, and the add-on's Price follows
            // the kept package: 89 for 24 Months instead of the 12-month 99.
            var lte = helper.GetLteAddOn(addOns, "24 Months");
            Assert.Equal(new[] { "L24" }, lte.Packages.Select(package => package.Id));
            Assert.Equal(89m, lte.Price);
            Assert.Equal(new[] { "L12" }, helper.GetLteAddOn(addOns, "12 Months").Packages.Select(package => package.Id));
            // VoIP narrows its Phones list by the same contract-term rule.
            Assert.Equal(new[] { "24" }, helper.GetVoipAddOn(addOns, "24 Months").Phones.Select(phone => phone.Id));
            Assert.Equal(49m, helper.GetShowMaxAddOn(addOns).Price);
            // UPS MaxAmount is taken from its package's max of 3.
            Assert.Equal(3, helper.GetUpsAddOn(addOns).MaxAmount);
            // Name matching is case-sensitive: an add-on named showmax is not found, so null comes
            // back.
            Assert.Null(helper.GetShowMaxAddOn(new List<AddOn> { Catalogue.AddOn("showmax") }));
        }

        class Dated
        {
            /// <summary>
            /// Newtonsoft passes the extra attribute argument to the converter's constructor, so
            /// this property reads and writes month-first dates.
            /// </summary>
            [JsonConverter(typeof(CustomDateConverter), "MM/dd/yyyy")]
            public DateTime Date { get; set; }
        }

        [Fact]
        public void CustomDateConverterReadsItsFormatAndFallsBackToMinValue()
        {
            Assert.Equal(new DateTime(1990, 12, 31), JsonConvert.DeserializeObject<Dated>("{\"Date\":\"12/31/1990\"}").Date);
            // A day-first string does not fit the format, since 31 is not a month, and the
            // converter yields DateTime.MinValue instead of throwing.
            Assert.Equal(DateTime.MinValue, JsonConvert.DeserializeObject<Dated>("{\"Date\":\"31/12/1990\"}").Date);
            // Writing uses the same format, so a value survives a write and a read unchanged.
            var written = JsonConvert.SerializeObject(new Dated { Date = new DateTime(1990, 12, 31) });
            Assert.Equal("{\"Date\":\"12/31/1990\"}", written);
            Assert.Equal(new DateTime(1990, 12, 31), JsonConvert.DeserializeObject<Dated>(written).Date);
        }
    }

    public class PackageRuleTests
    {
        /// <summary>
        /// Name doubles as Id; status, term and data type default to Active, 24 Months and Uncapped
        /// unless a case needs otherwise.
        /// </summary>
        static Package Package(string provider, string name, decimal price, string status = "Active", string term = "24 Months", string dataType = "Uncapped") =>
            new Package { Id = name, ProviderName = provider, Name = name, Price = price, FibreStatus = status, ContractTerm = term, DataType = dataType };

        /// <summary>
        /// Three providers, two fibre statuses, two terms and one capped plan, with bandwidth and
        /// data cap given only inside the names, where the filter page reads them.
        /// </summary>
        static readonly List<Package> Packages = new List<Package>
        {
            Package("Zulunet", "10Mbps / 100GB", 300, dataType: "Capped"),
            Package("Linkwave", "50Mbps / 500GB", 600, "Awaiting Fibre"),
            Package("Mirirex", "100Mbps / 1000GB", 900, "Awaiting Fibre"),
            Package("Mirirex", "20Mbps / 200GB", 400),
            Package("Mirirex", "50Mbps / 400GB", 700, term: "12 Months"),
        };

        [Fact]
        public async Task SortFollowsProviderThenStatusPreferences()
        {
            // Expected order puts Mirirex first, Active before Awaiting Fibre within it, then
            // Linkwave, then Zulunet; the two Active Mirirex plans keep their input order of 20
            // then 50.
            var sorted = await new PackagePageViewModel(null, null, null).SortPackageList(Packages);
            Assert.Equal(new[] { "20Mbps / 200GB", "50Mbps / 400GB", "100Mbps / 1000GB", "50Mbps / 500GB", "10Mbps / 100GB" }, sorted.Select(p => p.Name));
        }

        [Fact]
        public async Task FiltersBuiltByTheFilterPageNarrowTheList()
        {
            // Providers appear in first-seen order, and the General group holds the maxima 100
            // from 100Mbps, 1000 from 1000GB and the top price 900.
            var filters = new PackageFilterPageViewModel(null, null, null).ReturnFilters(Packages);
            Assert.Equal(new[] { "Provider", "General", "Data Type", "Contract Term" }, filters.Select(group => group.GroupName));
            Assert.Equal(new[] { "Zulunet", "Linkwave", "Mirirex" }, filters[0].Select(filter => (string)filter.Title));
            Assert.Equal(new object[] { 100, 1000, 900 }, filters[1].Select(filter => (object)filter.Value));
            // Every slider starts at 0, and 0 acts as no limit: the unfiltered call below returns
            // all five packages.
            Assert.All(filters[1], filter => Assert.Equal(0, filter.SelectedValue));

            var page = new PackagePageViewModel(null, null, null);
            // Each group is cast through object to FilterGroup<object> for the page's filter
            // method; the references are the same, so values set through filters are seen through
            // groups.
            var groups = new ObservableCollection<FilterGroup<object>>(filters.Select(group => (FilterGroup<object>)(object)group));
            Assert.Equal(Packages, await page.SetFilteredPackages(Packages, groups));

            filters[0].Single(filter => filter.Title == "Mirirex").Value = true;
            filters[1].Single(filter => filter.Title == "Price").SelectedValue = 700;
            filters[1].Single(filter => filter.Title == "Bandwidth").SelectedValue = 49.9;
            // Mirirex only, price at most 700 and bandwidth at most 49.9: 100Mbps at 900 fails
            // both, 50Mbps at 700 fails bandwidth, leaving 20Mbps at 400.
            Assert.Equal(new[] { "20Mbps / 200GB" }, (await page.SetFilteredPackages(Packages, groups)).Select(p => p.Name));

            filters[3].Single(filter => filter.Title == "12 Months").Value = true;
            filters[1].Single(filter => filter.Title == "Bandwidth").SelectedValue = 50;
            // Adding 12 Months drops the 24-month 20Mbps plan, and a bandwidth limit of 50 admits
            // 50Mbps priced at exactly 700, so both limits are inclusive.
            Assert.Equal(new[] { "50Mbps / 400GB" }, (await page.SetFilteredPackages(Packages, groups)).Select(p => p.Name));
        }

        [Fact]
        public void FilterMaximaFallBackToZeroOnUnreadableNames()
        {
            var page = new PackageFilterPageViewModel(null, null, null);
            var odd = new List<Package> { Package("Mirirex", "Fibre Basic", 499.5m) };
            // A name with no Mbps or GB figure yields 0 for both maxima instead of an error, while
            // the price limit of 499.5 becomes the whole number 500.
            Assert.Equal(0, page.GetMaxBandwidth(odd));
            Assert.Equal(0, page.GetMaxDataCap(odd));
            Assert.Equal(500, page.ReturnFilters(odd)[1].Single(filter => filter.Title == "Price").Value);
        }

        [Fact]
        public void SanitizeNumberRewritesLocalNumbersOnly()
        {
            var page = new PackageFilterPageViewModel(null, null, null);
            // A leading 0 is swapped for +27; numbers already starting +27 or without a leading 0
            // come back unchanged, and null stays null.
            Assert.Equal("+27115551234", page.SanitizeNumber("0115551234"));
            Assert.Equal("+27115551234", page.SanitizeNumber("+27115551234"));
            Assert.Equal("115551234", page.SanitizeNumber("115551234"));
            Assert.Null(page.SanitizeNumber(null));
        }
    }
}
