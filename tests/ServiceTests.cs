/*
 * Runs the geo, feasibility, account and quote services through a real HttpClientService, with
 * settings from Backend.Preferences(), and checks both found and not-found answers. The service
 * properties build a fresh service on each access, all sharing one HTTP client. Every call passes
 * the same key, so the last test can show that leaving it out is refused. Account, contact and
 * quote tests write data and then read it back, comparing against what they wrote rather than
 * fixed ids.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BranoTor.Models.Data;
using BranoTor.Models.Request;
using BranoTor.Services.Implementations;
using HttpService;
using Xunit;

namespace Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// Sent with every request; the unauthorized test passes null in its place.
        /// </summary>
        const string Key = "test-key";
        readonly IHttpService _http = new HttpClientService();

        /// <summary>
        /// Properties, not fields: each access builds a new service, so no service state carries
        /// between calls.
        /// </summary>
        GeoService Geo => new GeoService(_http, Backend.Preferences());
        AccountService Accounts => new AccountService(_http, Backend.Preferences());
        QuoteService Quotes => new QuoteService(_http, Backend.Preferences());

        [Fact]
        public async Task AddressesAreSuggestedGeocodedByIdAndReverseGeocoded()
        {
            var suggestions = await Geo.GetAutoComplete(new AutoCompleteRequest { Query = "acacia" }, Key);
            Assert.Equal(new[] { "A1", "A2" }, suggestions.AutoComplete.Select(item => item.DocId));
            // A query with no match yields an empty AutoComplete list rather than null.
            Assert.Empty((await Geo.GetAutoComplete(new AutoCompleteRequest { Query = "nowhere" }, Key)).AutoComplete);

            var address = await Geo.GetAddressFromNad(new AddressFromNadRequest { NadAddress = "A3" }, Key);
            Assert.Equal(("45", "Jacaranda Street", "Hatfield", "Pretoria", "Gauteng", "0028", -25.748),
                (address.StreetNumber, address.Street, address.Suburb, address.Town, address.Province, address.PostalCodeBox, address.Latitude));
            // An unknown id gives null rather than an empty address.
            Assert.Null(await Geo.GetAddressFromNad(new AddressFromNadRequest { NadAddress = "missing" }, Key));

            // Reverse lookup returns the nearest address, here A2 with street postal code 2193.
            var nearest = await Geo.GetAddressFromCoordinates(new AddressFromCoordinatesRequest { Latitude = -26.1626, Longitude = 28.0309 }, Key);
            Assert.Equal(("A2", "2193"), (nearest.DocId, nearest.PostalCodeStreet));
        }

        [Fact]
        public async Task PackagesComeFromTheAreaHoldingThePoint()
        {
            var feasibility = new FeasibilityService(_http, Backend.Preferences());
            // The point falls inside an area whose status is Awaiting Fibre, and that status is
            // set on the response and on every package.
            var inside = await feasibility.GetPackages(new FeasibilityRequest { Latitude = -25.748, Longitude = 28.237, FilterCategory = "Mirirex Fibre" }, Key);
            Assert.Equal("Awaiting Fibre", inside.FibreStatus);
            Assert.Equal(new[] { "MX-20-24", "MX-50-12" }, inside.Packages.Select(package => package.Id));
            Assert.All(inside.Packages, package => Assert.Equal("Awaiting Fibre", package.FibreStatus));
            // Add-ons arrive in this order, so index 3 below is Voip, which carries four types.
            Assert.Equal(new[] { "LTE As A Backup", "Showmax", "UPS", "Voip" }, inside.AddOns.Select(addOn => addOn.Name));
            Assert.Equal(4, inside.AddOns[3].Types.Count);
            // The provider text keeps its double space exactly as returned.
            Assert.Equal("Mirirex  Fibre", inside.InterimPackages.Single().FibreProvider);

            // A point outside every area yields an empty package list, not null.
            var outside = await feasibility.GetPackages(new FeasibilityRequest { Latitude = -28.4478, Longitude = 21.2561 }, Key);
            Assert.Empty(outside.Packages);
        }

        [Fact]
        public async Task AccountsAreSearchedDetailedCreatedAndUpdated()
        {
            var found = await Accounts.GetAccounts(new GetAccountRequest { SearchType = "account", SearchTerm = "8001015009087" }, Key);
            Assert.Equal(new[] { "1-1001", "1-1002" }, found.Select(account => account.AccountId));
            // The second match is a non-current account, and results keep the order returned.
            Assert.Equal("NOT CURRENT", found[1].AccountType);
            Assert.Empty(await Accounts.GetAccounts(new GetAccountRequest { SearchType = "account", SearchTerm = "0000000000000" }, Key));

            var detail = await Accounts.GetAccountDetail(new GetAccountDetailRequest { Name = "Thabo Nkosi", AccountNumber = "1-1001", RegistrationNumber = "8001015009087" }, Key);
            Assert.Equal(("SRV1001", "BIL1001"), (detail.Single().ServiceAccountNumber, detail.Single().BillingAccountNumber));

            var request = new CreateOrUpdateAccountRequest { Name = "Sipho Dube", RegistrationNumber = "9203150123082", AddressPhysicalName = "A1" };
            var created = await Accounts.CreateOrUpdateAccount(request, Key);
            Assert.NotNull(created.AccountId);
            // Resending the same request with only the name changed updates the existing account:
            // its id and service account number stay the same.
            request.Name = "Sipho M Dube";
            var updated = await Accounts.CreateOrUpdateAccount(request, Key);
            Assert.Equal((created.AccountId, created.ServiceAccountNumber), (updated.AccountId, updated.ServiceAccountNumber));
            // A search without SearchType still finds the account by registration number and shows
            // the new name.
            Assert.Equal("Sipho M Dube", (await Accounts.GetAccounts(new GetAccountRequest { SearchTerm = "9203150123082" }, Key)).Single().Name);
        }

        [Fact]
        public async Task ContactsAreListedAndCreated()
        {
            var contact = (await Accounts.GetContacts(new GetContactsRequest { ReportingAccountId = "1-1002" }, Key)).Single();
            Assert.Equal(("Lerato", "Mrs", "9203150123082"), (contact.FirstName, contact.Title, contact.IdNumber));
            // DateOfBirth arrives already parsed as a DateTime.
            Assert.Equal(new System.DateTime(1992, 3, 15), contact.DateOfBirth);

            var created = await Accounts.CreateOrUpdateContact(new CreateOrUpdateContactRequest { AccountId = "1-1002", FirstName = "Ayanda", LastName = "Nkosi" }, Key);
            Assert.Equal("1-1002", created.AccountId);
            var contacts = await Accounts.GetContacts(new GetContactsRequest { ReportingAccountId = "1-1002" }, Key);
            // The new contact's id is the one listed under the account afterwards.
            Assert.Equal(created.ContactId, contacts.Single(item => item.FirstName == "Ayanda").ContactId);
        }

        [Fact]
        public async Task AQuoteIsQueuedAndItsTaskPolled()
        {
            var quote = new Quote { ContactNumber = "CN1001" };
            // Only the package is passed; null add-ons add no items, so item 0 is the package id.
            quote.IncludeAllAddOns(null, null, null, null, new Package { Id = "MX-20-24" }, null);
            var taskId = await Quotes.CreateQuote(quote, Key);

            var polled = await Quotes.PollForQuote(taskId, Key);
            Assert.StartsWith("Q-", polled.QuoteNumber);
            Assert.StartsWith("SO-", polled.OrderNumber);
            // The stored task keeps the quote as sent, with its JSON item key written in lower
            // case as value.
            Assert.Equal("MX-20-24", (string)Backend.Data.Tasks[taskId]["Quote"]["Items"][0]["value"]);

            // An unknown task id gives a result with null numbers instead of an exception.
            var unknown = await Quotes.PollForQuote("T-missing", Key);
            Assert.Null(unknown.QuoteNumber);
            Assert.Null(unknown.OrderNumber);
        }

        [Fact]
        public async Task ARequestWithoutTheApiKeyIsUnauthorized()
        {
            var refused = await Assert.ThrowsAsync<HttpServiceException>(() => Geo.GetAutoComplete(new AutoCompleteRequest { Query = "acacia" }, null));
            // A missing key is answered with HTTP 401, surfaced as an HttpServiceException
            // carrying that status code.
            Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
        }
    }
}
