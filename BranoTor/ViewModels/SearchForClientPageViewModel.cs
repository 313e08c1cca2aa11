/*
 * Finds customer accounts by the entered ID or passport number and moves the cart's quote on to
 * contact selection. SearchAccountTapped lists matches with the highest AccountType first, offers
 * to create a new client when none come back, and shows an alert on failure. AccountItemTapped
 * checks the tapped account, looks up its detail and contacts through ReturnAccountContacts,
 * stores the account and detail on Cart.Quote, and opens SelectContactPage with the cart and
 * contacts. The AccountDetail property carries the looked-up detail from ReturnAccountContacts
 * back to AccountItemTapped.
 */
using HttpService;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BranoTor.Enums;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.Data;
using BranoTor.Models.Helpers.Interfaces;
using BranoTor.Models.Request;
using BranoTor.Services.Constants;
using BranoTor.Services.Interfaces;

namespace BranoTor.ViewModels
{
    public class SearchForClientPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Serves all three lookups: accounts, account detail and contacts, each sent with the API
        /// key from GetApiKey.
        /// </summary>
        readonly IAccountService _accountService;
        /// <summary>
        /// Used only to derive gender and date of birth from a 13-character ID number in
        /// HandleNoAccountResponse.
        /// </summary>
        readonly IValidationHelper _validationHelper;

        Cart _cart;
        public Cart Cart
        {
            get { return _cart; }
            set
            {
                if (Equals(_cart, value))
                    return;
                _cart = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The search term; sent with SearchType "account", and reused as the new contact's
        /// IdNumber when no account is found.
        /// </summary>
        string _IdPassportNumber;
        public string IdPassportNumber
        {
            get { return _IdPassportNumber; }
            set
            {
                if (string.Equals(_IdPassportNumber, value))
                    return;
                _IdPassportNumber = value;
                OnPropertyChanged();
            }
        }

        List<Account> _accounts;
        /// <summary>
        /// Null means the service returned nothing and shows the system alert; an empty list
        /// triggers the new-account offer.
        /// </summary>
        public List<Account> Accounts
        {
            get { return _accounts; }
            set
            {
                if (Equals(_accounts, value))
                    return;
                _accounts = value;
                OnPropertyChanged();
            }
        }

        AccountDetail _accountDetail;
        /// <summary>
        /// Written by ReturnAccountContacts from the first detail result and read straight after by
        /// AccountItemTapped. A lookup with no results leaves the value from an earlier tap in
        /// place.
        /// </summary>
        public AccountDetail AccountDetail
        {
            get { return _accountDetail; }
            set
            {
                if (Equals(_accountDetail, value))
                    return;
                _accountDetail = value;
                OnPropertyChanged();
            }
        }

        DelegateCommand _searchAccountTapped;
        public DelegateCommand SearchAccountTapped =>
            _searchAccountTapped ?? (_searchAccountTapped = new DelegateCommand(async () =>
            {
                try
                {
                    try
                    {
                        StartLoader("Searching Accounts...");

                        Accounts = await SearchForAccount(IdPassportNumber);
                        if (Accounts != null && Accounts.Any())
                        {
                            // LINQ's ordering is stable, so accounts with the same AccountType
                            // keep the service's order.
                            Accounts = Accounts.OrderByDescending(x => x.AccountType).ToList();
                        }
                        // A non-empty list is simply shown; these two checks handle the empty and
                        // the null result.
                        if (Accounts != null && Accounts.Count == 0)
                        {
                            await HandleNoAccountResponse(IdPassportNumber);
                        }
                        else if (Accounts == null)
                        {
                            await _pageDialogService.DisplayAlertAsync("Error", "Could not search for accounts. The system may be down or there may be an issue with the internet connection.", "Ok");
                        }
                    }
                    catch (HttpServiceException e)
                    {
                        string message = ServiceConstants.HandleErrorCode(e.StatusCode);
                        await _pageDialogService.DisplayAlertAsync("Error", message, "Ok");
                    }
                    catch (Exception)
                    {
                        // Any other exception gets the message HandleErrorCode gives for
                        // HttpStatusCode.Ambiguous.
                        string message = ServiceConstants.HandleErrorCode(HttpStatusCode.Ambiguous);
                        await _pageDialogService.DisplayAlertAsync("Error", message, "Ok");
                    }
                }
                finally
                {
                    // Ends the loader after every outcome, including after any prompt or
                    // navigation from HandleNoAccountResponse.
                    EndLoader();
                }
            }, CanExecute));

        DelegateCommand<Account> _accountItemTapped;
        public DelegateCommand<Account> AccountItemTapped =>
            _accountItemTapped ?? (_accountItemTapped = new DelegateCommand<Account>(async (Account account) =>
            {
                try
                {
                    // TouchCount blocks repeat taps until OnNavigatedTo, or a tap that ends in an
                    // error alert, resets it to zero. Taps during a tap in progress are still
                    // counted but do nothing.
                    TouchCount++;
                    if (TouchCount <= 1)
                    {
                        StartLoader("Fetching Customer...");
                        // ReturnAccountContacts runs CheckAccountStatus first, so a sponsored
                        // account's ArgumentException lands in the first catch, which shows its
                        // own message. The quote's address DocId is sent as the detail lookup's
                        // physical address name.
                        List<Contact> contacts = await ReturnAccountContacts(account, Cart.Quote.Address.DocId);

                        if (Cart != null && Cart.Quote != null)
                        {
                            Cart.Quote.Account = account;
                            // The contacts carry the account detail's number; with no contacts it
                            // comes from the detail itself, and with no detail loaded this throws,
                            // which shows the generic error.
                            Cart.Quote.Account.AccountNumber = contacts.FirstOrDefault()?.AccountNumber ?? AccountDetail.AccountNumber;
                            Cart.Quote.Account.AccountDetail = AccountDetail;
                        }

                        // The contacts go as a List<Contact> under "Contact", which
                        // SelectContactPage reads back with that type.
                        NavigationParameters parameters = new NavigationParameters { { "Cart", Cart }, { "Contact", contacts } };
                        await _navigationService.NavigateAsync("SelectContactPage", parameters);
                    }
                }
                catch (ArgumentException e)
                {
                    // Each catch clears TouchCount so the same tap can be retried after the alert.
                    TouchCount = 0;
                    await _pageDialogService.DisplayAlertAsync("Error", e.Message, "Ok");
                }
                catch (HttpServiceException e)
                {
                    TouchCount = 0;
                    string message = ServiceConstants.HandleErrorCode(e.StatusCode);
                    await _pageDialogService.DisplayAlertAsync("Error", message, "Ok");
                }
                catch (Exception)
                {
                    TouchCount = 0;
                    string message = ServiceConstants.HandleErrorCode(HttpStatusCode.Ambiguous);
                    await _pageDialogService.DisplayAlertAsync("Error", message, "Ok");
                }
                finally
                {
                    EndLoader();
                }
            }, CanExecute));

        public SearchForClientPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ISharedPreferenceHelper sharedPreferenceHelper, IAccountService accountService, IValidationHelper validationHelper) : base(navigationService, pageDialogService, sharedPreferenceHelper)
        {
            _accountService = accountService;
            _validationHelper = validationHelper;
            Title = "Account Search";
        }
        /// <summary>
        /// Sends the input as the search term of an "account" search; the service's list, possibly
        /// null or empty, is returned as it is.
        /// </summary>
        public async Task<List<Account>> SearchForAccount(string IdentificationNumber)
        {
            string apiPassword = GetApiKey();
            GetAccountRequest account = new GetAccountRequest
            {
                SearchType = "account",
                SearchTerm = IdentificationNumber
            };
            return await _accountService.GetAccounts(account, apiPassword);
        }
        /// <summary>
        /// Asks for the contacts whose reporting account is the given id; ReturnAccountContacts
        /// passes the detail's AccountId.
        /// </summary>
        public async Task<List<Contact>> SearchForCustomerContacts(string accountId)
        {
            string apiPassword = GetApiKey();
            GetContactsRequest contacts = new GetContactsRequest
            {
                ReportingAccountId = accountId
            };
            return await _accountService.GetContacts(contacts, apiPassword);
        }
        /// <summary>
        /// ReturnAccountContacts fills these from the account: AccountId as the account number,
        /// IdNumber as the registration number, and the quote address DocId as the physical address
        /// name.
        /// </summary>
        public async Task<List<AccountDetail>> GetAccountDetail(string name, string accountNumber, string registrationNumber, string addressPhysicalName)
        {
            string apiPassword = GetApiKey();
            GetAccountDetailRequest request = new GetAccountDetailRequest
            {
                Name = name,
                AccountNumber = accountNumber,
                RegistrationNumber = registrationNumber,
                AddressPhysicalName = addressPhysicalName
            };
            return await _accountService.GetAccountDetail(request, apiPassword);
        }
        /// <summary>
        /// A sponsored account throws and stops the tap before any lookup; a non-current account
        /// only warns.
        /// </summary>
        public void CheckAccountStatus(Account account)
        {
            if (account.IsKAccount)
            {
                throw new ArgumentException("This is a sponsored account. You cannot add fibre to this account.");
            }
            else if (account.IsNotCurrent)
            {
                // The alert is discarded, not awaited, so the lookups carry on while the warning
                // is shown.
                _ = _pageDialogService.DisplayAlertAsync("Warning", "Please note: If you continue, the sales order will be rejected by fastrack. This is due to the account sub status not being set to current.", "Ok");
            }
        }
        /// <summary>
        /// Returns an empty list when no account detail is found, in which case no contacts are
        /// requested. Only the first detail result is used.
        /// </summary>
        public async Task<List<Contact>> ReturnAccountContacts(Account account, string addressPhysicalName)
        {
            List<Contact> contacts = new List<Contact>();
            CheckAccountStatus(account);

            var accountDetails = await GetAccountDetail(account.Name, account.AccountId, account.IdNumber, addressPhysicalName);
            if (accountDetails != null && accountDetails.Any())
            {
                AccountDetail accountDetail = accountDetails[0];

                SetLoaderText("Fetching Contacts...");
                AccountDetail = accountDetail;
                contacts = await SearchForCustomerContacts(accountDetail.AccountId);
                // Every contact gets the detail's AccountNumber, which AccountItemTapped takes
                // from the first contact.
                contacts.ForEach(contactItem =>
                {
                    contactItem.AccountNumber = accountDetail.AccountNumber;
                });
            }

            return contacts;
        }
        /// <summary>
        /// Choosing No leaves the user on the search page with nothing changed.
        /// </summary>
        public async Task HandleNoAccountResponse(string IdNumber)
        {
            var selectedOption = await _pageDialogService.DisplayAlertAsync("No account found.", "Would you like to create a new account?", "Yes", "No");
            if (selectedOption)
            {
                var contact = new Contact { IdNumber = IdNumber, IdType = "Passport" };
                // A value of 13 characters after trimming, such as " 1234567890123 ", is treated
                // as an ID number with gender and birth date filled in; anything else stays a
                // passport. IdNumber itself keeps the untrimmed text.
                if (contact.IdNumber.Trim().Length == 13)
                {
                    contact.IdType = "ID Number";
                    contact.Gender = _validationHelper.GetGenderFromId(contact.IdNumber);
                    contact.DateOfBirth = _validationHelper.GetDateOfBirthFromId(contact.IdNumber);
                }
                // The cart, the prefilled contact and "SearchForClientPage" as RootPage go to
                // ClientDetailsPage; no Mode is passed.
                NavigationParameters parameters = new NavigationParameters { { "Cart", Cart }, { "Contact", contact }, { "RootPage", "SearchForClientPage" } };
                await _navigationService.NavigateAsync("ClientDetailsPage", parameters);
            }
        }
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // Only the cart is read; without it Cart keeps its previous value.
            if (parameters.ContainsKey("Cart"))
            {
                Cart = parameters["Cart"] as Cart;
            }
        }
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // Clears the tap guard each time the page is shown, such as on return from
            // SelectContactPage.
            TouchCount = 0;
        }
    }
}
