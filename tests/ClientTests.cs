/*
 * Drives the client search, contact and quote journey by scripting taps and typing on a simulated
 * phone. Each test then checks the printed output, the top page's view model, the shared backend's
 * SalesData and the local quote store. Scripts are built by extending shared step lists with Then.
 * Failure paths start a separate server whose ScriptReader callback stops it, so the shared
 * Backend keeps running for the other tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using BranoTor.Android.Helpers.SQLite;
using BranoTor.Enums;
using BranoTor.Helpers.Implementations;
using BranoTor.Models.Data;
using BranoTor.Models.DatabaseModels;
using BranoTor.Services.Implementations;
using BranoTor.ViewModels;
using BranoTor.Views;
using HttpService;
using SalesBackend;
using Xunit;
using static Tests.Phones;

namespace Tests
{
    public class ClientTests
    {
        /// <summary>
        /// Picks the address, chooses the package in row 1 and ticks LTE on the add-ons. The last
        /// two Continues pass the add-ons and the cart, so the script ends on the client search
        /// page.
        /// </summary>
        static readonly string[] ToClientSearch =
        {
            "type AddressQuery Acacia Road", "search AddressQuery", "tap Save", "tap Continue", "row Packages 1", "tap Lte", "tap Continue", "tap Continue"
        };

        /// <summary>
        /// Searches an ID that has several accounts and opens row 1; the tests below expect this to
        /// land on that account's contact selection page.
        /// </summary>
        static readonly string[] ToThabosContacts = Then(ToClientSearch, "type IdPassportNumber 8001015009087", "tap Search", "row Accounts 1");

        /// <summary>
        /// Returns a new array, so the static prefixes are never changed by a test.
        /// </summary>
        static string[] Then(string[] start, params string[] lines) => start.Concat(lines).ToArray();

        /// <summary>
        /// Fails the test unless the top page's BindingContext is a T, and returns it typed.
        /// </summary>
        static T ViewModel<T>(PhoneDevice.Phone phone) => Assert.IsType<T>(phone.TopPage.BindingContext);

        /// <summary>
        /// Writes fixed bytes decoded from base64 to a .png in the temp folder and returns the
        /// path. The Guid gives every call its own file.
        /// </summary>
        static string CameraImage()
        {
            var path = Path.Combine(Path.GetTempPath(), "camera-" + Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            return path;
        }

        [Fact]
        public void SearchListsAccountsInTheViewModelsOrderAndAFailedSearchAlerts()
        {
            // The bracketed row indices fix the order in which the accounts are listed, not just
            // that both appear.
            var (phone, output) = Run(Parkview, Then(ToClientSearch, "type IdPassportNumber 8001015009087", "tap Search"));
            Assert.Contains("[0] Thabo Nkosi Trading | 1-1002 | NOT CURRENT | Active", output);
            Assert.Contains("[1] Thabo Nkosi | 1-1001 | CURRENT | Active", output);

            // A private server on its own port can be stopped without taking down the shared
            // Backend.
            var server = SalesBackendServer.Create(new[] { "--Port", "0" }, out _);
            server.StartAsync().GetAwaiter().GetResult();
            // The callback stops the private server, and the expected error alert shows the search
            // failed against it. The trailing "yes" dismisses that alert.
            var reader = new ScriptReader(Then(ToClientSearch, "type IdPassportNumber 8001015009087", "tap Search", "yes"), "tap Search",
                () => Task.Run(() => server.StopAsync()).GetAwaiter().GetResult());
            (_, output) = Run(server.Urls.First(), reader, Parkview);
            Assert.Contains("ALERT Error: An unexpected error occured. Please try again [Ok]", output);
        }

        [Fact]
        public void NoAccountFoundOffersANewClientFromTheIdOrPassport()
        {
            // An ID with no account brings up the Yes/No alert, and "yes" opens client details
            // prefilled from the ID.
            var (phone, output) = Run(Parkview, Then(ToClientSearch, "type IdPassportNumber 9912245800088", "tap Search", "yes"));
            Assert.Contains("ALERT No account found.: Would you like to create a new account? [Yes/No]", output);
            var details = ViewModel<ClientDetailsPageViewModel>(phone);
            // The expected birth date matches the ID's leading digits 991224.
            Assert.Equal(("ID Number", "Male", new DateTime(1999, 12, 24), "SearchForClientPage"),
                (details.Contact.IdType, details.Contact.Gender, details.Contact.DateOfBirth, details.RootPage));

            (phone, _) = Run(Parkview, Then(ToClientSearch, "type IdPassportNumber X998877", "tap Search", "yes"));
            // An input starting with a letter is expected to be taken as a passport, not an ID
            // number.
            Assert.Equal("Passport", ViewModel<ClientDetailsPageViewModel>(phone).Contact.IdType);

            (phone, _) = Run(Parkview, Then(ToClientSearch, "type IdPassportNumber X998877", "tap Search", "no"));
            // Answering "no" keeps the user on the search page.
            Assert.IsType<SearchForClientPage>(phone.TopPage);
        }

        [Fact]
        public void AnAccountTapLoadsItsContactsRefusingSponsoredAndWarningNonCurrentAccounts()
        {
            var (phone, output) = Run(Parkview, ToThabosContacts);
            Assert.Contains("[0] Thabo Nkosi | 8001015009087 | ", Screen(output));
            // Opening an account copies its service account number into the cart's quote.
            Assert.Equal("SRV1001", ViewModel<SelectContactPageViewModel>(phone).Cart.Quote.Account.AccountDetail.ServiceAccountNumber);

            (phone, output) = Run(Parkview, Then(ToClientSearch, "type IdPassportNumber 8001015009087", "tap Search", "row Accounts 0", "yes"));
            Assert.Contains("ALERT Warning: Please note: If you continue, the sales order will be rejected by fastrack.", output);
            Assert.Contains("[0] Lerato Nkosi", Screen(output));

            (phone, output) = Run(Parkview, Then(ToClientSearch, "type IdPassportNumber P1234567", "tap Search", "row Accounts 0", "yes",
                "type IdPassportNumber 8001015009087", "tap Search", "row Accounts 1"));
            Assert.Contains("ALERT Error: This is a sponsored account. You cannot add fibre to this account. [Ok]", output);
            Assert.Contains("[0] Thabo Nkosi | 8001015009087 | ", Screen(output));
            Assert.IsType<SelectContactPage>(phone.TopPage);

            (phone, output) = Run(Parkview, Then(ToClientSearch, "type IdPassportNumber P7654321", "tap Search", "row Accounts 0"));
            Assert.Contains("ListView Contacts: 0 rows", Screen(output));
            Assert.Equal("ACC3001", ViewModel<SelectContactPageViewModel>(phone).Cart.Quote.Account.AccountNumber);
        }

        [Fact]
        public void AContactOpensLockedOrANewOneOpensEmptyForTheAccount()
        {
            // An existing contact opens in Mode.Existing with its ID shown in green (#FF008000)
            // and its fields disabled.
            var (phone, output) = Run(Parkview, Then(ToThabosContacts, "row Contacts 0"));
            Assert.Contains("BoxEntry IdNumber: \"8001015009087\" (#FF008000) [disabled]", Screen(output));
            Assert.Contains("BoxPicker Gender: Male of [Male, Female] [disabled]", Screen(output));
            Assert.Equal(Mode.Existing, ViewModel<ClientDetailsPageViewModel>(phone).Mode);

            (phone, output) = Run(Parkview, Then(ToThabosContacts, "tap CreateNew"));
            var contact = ViewModel<ClientDetailsPageViewModel>(phone).Contact;
            Assert.Equal(("1-1001", null), (contact.AccountId, contact.FirstName));
            Assert.Contains("BoxEntry IdNumber: \"\" (#FFFF0000)", Screen(output));
            Assert.DoesNotContain("BoxEntry IdNumber: \"\" (#FFFF0000) [disabled]", Screen(output));
        }

        [Fact]
        public void ClientDetailsCheckTheIdAndEachField()
        {
            // The two IDs differ only in the last digit. The first is rejected; the second is
            // accepted and fills and locks Gender and the birth date. Continue then stops at the
            // first failing field, Title, and later at the malformed email. Switching IdType at
            // the end unlocks the fields again.
            var (phone, output) = Run(Parkview, Then(ToThabosContacts, "tap CreateNew", "type IdNumber 9203150123083", "tap Continue", "yes",
                "type IdNumber 9203150123082", "tap Continue", "yes", "pick Title 0", "type FirstName Lerato", "type LastName Nkosi",
                "type Mobile 0721234567", "type Email lerato@", "tap Continue", "yes", "pick IdType 1", "pick Gender 0"));
            // Assertions on output cover every step, so they can check the earlier locked state
            // even though the final screen shows the fields unlocked.
            Assert.Contains("ALERT Error: ID Number is invalid [Ok]", output);
            Assert.Contains("BoxEntry IdNumber: \"9203150123082\" (#FF008000)", output);
            Assert.Contains("BoxPicker Gender: Female of [Male, Female] [disabled]", output);
            Assert.Contains("DatePicker BirthDate: 1992-03-15 [disabled]", output);
            Assert.Contains("ALERT Error: Please fill in Title [Ok]", output);
            Assert.Contains("ALERT Error: Email address is not valid [Ok]", output);
            var screen = Screen(output);
            Assert.Contains("BoxPicker Gender: Male of [Male, Female]\n", screen);
            Assert.Contains("BoxPicker Country: (none) of", screen);
            Assert.DoesNotContain("[disabled]", screen);
        }

        [Fact]
        public void PhotosComeFromTheCameraOrTheCameraAlertShows()
        {
            // With a camera image path given to Run, each TakePhoto tap adds a tile.
            var (phone, output) = Run(Backend.Url, new StringReader(string.Join("\n", Then(ToThabosContacts, "row Contacts 0", "tap TakePhoto", "tap TakePhoto"))), Parkview, CameraImage());
            Assert.Contains("ImageGrid Photos: 2 tiles: image-sc-", Screen(output));

            (_, output) = Run(Parkview, Then(ToThabosContacts, "row Contacts 0", "tap TakePhoto", "yes"));
            Assert.Contains("ALERT Error: Camera failed to initialised or is not supported [Ok]", output);
            Assert.Contains("ImageGrid Photos: 0 tiles", Screen(output));
        }

        [Fact]
        public void ANewClientIsCreatedOnTheServerAndTheQuoteSubmittedAndStored()
        {
            // The script creates a new client with a photo and goes on to submit the quote; the
            // "yes" and "no" lines answer the alerts on the way.
            var lines = Then(ToClientSearch, "type IdPassportNumber 8505055800080", "tap Search", "yes", "pick Title 0", "type FirstName Sizwe",
                "type LastName Mokoena", "type Mobile 0731234567", "type Email sizwe@example.com", "tap TakePhoto", "tap Continue",
                "tap Continue", "no", "tap Continue", "yes");
            var (phone, output) = Run(Backend.Url, new StringReader(string.Join("\n", lines)), Parkview, CameraImage());

            // The account is found directly in the server's SalesData by the ID field. Its mobile
            // is expected in international form: 0731234567 becomes +27731234567.
            var account = Backend.Data.Accounts.Single(item => (string)item["Attribute05"] == "8505055800080");
            Assert.Equal("Sizwe Mokoena", (string)account["SystemObjectName"]);
            Assert.Equal("+27731234567", (string)account["contacts"][0]["CellularPhone"]);
            Assert.Contains("== Cart ==", output);
            Assert.Contains("ALERT Quote Submission:", output);
            Assert.IsType<SalesOrderSubmittedPage>(phone.TopPage);

            // The submitted quote was also saved locally under the user "agent". Its TaskId is the
            // key of the task the server recorded.
            var stored = new QuoteDbHelper(new DbService()).GetAllQuotesByUsername("agent").GetAwaiter().GetResult()
                .Single(quote => quote.ClientName == "Sizwe Mokoena");
            // The posted quote must carry the new account's service number, the LTE backup item
            // and the photo as an attachment.
            var posted = Backend.Data.Tasks[stored.TaskId]["Quote"];
            Assert.Equal((string)account["detail"]["ServiceAccountNumber"], (string)posted["ServiceCustomerNumber"]);
            Assert.Contains("SC LTEBackupPackage", posted["Items"].ToJsonString());
            // Attachments is a JSON string nested inside the JSON, so it is parsed a second time
            // before the first photo is read.
            var attachment = JsonNode.Parse((string)posted["Attachments"])[0];
            Assert.Equal("png", (string)attachment["extension"]);
            Assert.StartsWith("image-sc-", (string)attachment["filename"]);

            (phone, _) = Run(Parkview, Then(ToThabosContacts, "row Contacts 0", "tap Continue", "tap Continue", "yes", "tap Done"));
            Assert.IsType<MapPage>(phone.TopPage);

            // The submission is made to a private server that the callback stops, so it fails. The
            // view model must not be left busy afterwards.
            var server = SalesBackendServer.Create(new[] { "--Port", "0" }, out _);
            server.StartAsync().GetAwaiter().GetResult();
            var unreachable = new ScriptReader(Then(ToThabosContacts, "row Contacts 0", "tap Continue", "tap Continue", "yes"), "yes",
                () => Task.Run(() => server.StopAsync()).GetAwaiter().GetResult());
            (phone, output) = Run(server.Urls.First(), unreachable, Parkview);
            Assert.Contains("ALERT Error: An unexpected error occured. Please try again [Ok]", output);
            Assert.False(ViewModel<QuotePageViewModel>(phone).IsBusy);
        }

        [Fact]
        public async Task TheQuoteStoreKeepsQuotesPerUserAndItsTaskIsPolled()
        {
            var store = new QuoteDbHelper(new DbService());
            // The table is created before any save or read.
            Assert.True(await store.CreateQuoteTableAsync());
            var cart = new Cart { Package = new Package { Name = "20Mbps / 200GB" }, Quote = new Quote() };
            // The TaskId comes from a real CreateQuote call to the shared server, so the later
            // PollForQuote has a task to find.
            var mine = new DatabaseQuote(cart, "store-user") { TaskId = await new QuoteService(new HttpClientService(), Backend.Preferences()).CreateQuote(cart.Quote, "key") };
            Assert.True(await store.SaveQuote(mine));
            // A quote for a second user checks that lookup by username filters the rows.
            Assert.True(await store.SaveQuote(new DatabaseQuote(cart, "someone-else")));

            Assert.Equal(new[] { mine.Id }, (await store.GetAllQuotesByUsername("store-user")).Select(quote => quote.Id));
            var read = await store.GetQuote(mine.Id);
            // A newly saved quote reads back as Pending, with the package name taken from the
            // cart.
            Assert.Equal(("store-user", "Pending", "20Mbps / 200GB"), (read.Username, read.Status, read.PackageName));

            var polled = await new QuoteService(new HttpClientService(), Backend.Preferences()).PollForQuote(read.TaskId, "key");
            // A poll result with a QuoteNumber counts as Complete, anything else as Failed. The
            // test expects Complete.
            read.Status = polled.QuoteNumber != null ? "Complete" : "Failed";
            Assert.True(await store.UpdateQuoteStatus(read));
            Assert.Equal("Complete", (await store.GetQuote(mine.Id)).Status);

            // After deletion GetQuote returns null, while the other user's quote is still listed.
            Assert.True(await store.DeleteQuote(read));
            Assert.Null(await store.GetQuote(mine.Id));
            Assert.Contains((await store.GetAllQuotes()).Select(quote => quote.Username), name => name == "someone-else");
        }
    }
}
