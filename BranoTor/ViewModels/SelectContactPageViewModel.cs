/*
 * Lists the contacts found for the chosen account and opens ClientDetailsPage either for a tapped
 * contact in Mode.Existing or for a new contact in Mode.New, passing the cart and
 * "SelectContactPage" as RootPage. TouchCount keeps repeated taps on a contact from navigating
 * twice and is cleared when the page is shown again.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using BranoTor.Enums;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.Data;

namespace BranoTor.ViewModels
{
    public class SelectContactPageViewModel : ViewModelBase
    {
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

        List<Contact> _contacts;
        /// <summary>
        /// Comes from the "Contact" parameter as List&lt;Contact&gt;; any other type there leaves
        /// it null.
        /// </summary>
        public List<Contact> Contacts
        {
            get { return _contacts; }
            set
            {
                if (Equals(_contacts, value))
                    return;
                _contacts = value;
                OnPropertyChanged();
            }
        }

        DelegateCommand<Contact> _selectContactItem;
        public DelegateCommand<Contact> SelectContactItem =>
            _selectContactItem ?? (_selectContactItem = new DelegateCommand<Contact>(async (Contact contact) =>
            {
                TouchCount++;
                // Only the first tap navigates; later taps raise TouchCount without effect until
                // OnNavigatedTo clears it.
                if (TouchCount <= 1)
                {
                    NavigationParameters parameters = new NavigationParameters
                    {
                        { "Cart", Cart },
                        { "Contact", contact },
                        { "Mode", Mode.Existing },
                        { "RootPage", "SelectContactPage" }
                    };
                    await _navigationService.NavigateAsync("ClientDetailsPage", parameters);
                }
            }, CanExecute));

        DelegateCommand _createNewContact;
        public DelegateCommand CreateNewContact =>
            _createNewContact ?? (_createNewContact = new DelegateCommand((async () =>
            {
                // The new contact starts with the account number and id that AccountItemTapped
                // stored on Cart.Quote.Account.
                Contact contact = new Contact
                {
                    AccountNumber = Cart.Quote.Account.AccountNumber,
                    AccountId = Cart.Quote.Account.AccountId
                };
                NavigationParameters parameters = new NavigationParameters
                {
                    { "Cart", Cart },
                    { "Contact", contact },
                    { "Mode", Mode.New },
                    { "RootPage", "SelectContactPage" }
                };
                await _navigationService.NavigateAsync("ClientDetailsPage", parameters);
            }), CanExecute));

        public SelectContactPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ISharedPreferenceHelper sharedPreferenceHelper) : base(navigationService, pageDialogService, sharedPreferenceHelper)
        {
            Title = "Select Contact";
        }
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // Parameters that are missing leave the earlier values in place.
            if (parameters.ContainsKey("Cart"))
            {
                Cart = parameters["Cart"] as Cart;
            }
            if (parameters.ContainsKey("Contact"))
            {
                Contacts = parameters["Contact"] as List<Contact>;
            }
        }
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // Clears the tap guard when the page reappears, such as after returning from
            // ClientDetailsPage.
            TouchCount = 0;
        }
    }
}
