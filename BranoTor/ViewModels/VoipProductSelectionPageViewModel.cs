/*
 * Lets the user pick a VoIP phone, then passes the cart on to number selection, or back to the
 * previous page when the journey is closed. OnNavigatingTo takes the Cart from the navigation
 * parameters and keeps only the phones whose contract term matches the quote's selected term.
 * OnNavigatedTo resets the tap counter that makes the selection command act only once.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using System.Linq;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.Data;

namespace BranoTor.ViewModels
{
    public class VoipProductSelectionPageViewModel : ViewModelBase
    {
        private Cart _cart;
        public Cart Cart
        {
            get { return _cart; }
            set
            {
                // An equal value skips the change notification, so setting the same cart again
                // does not refresh bindings.
                if(Equals(_cart, value))
                    return;

                _cart = value;
                OnPropertyChanged();
            }
        }
        private List<VoipPhone> _voipPhones;
        public List<VoipPhone> VoipPhones
        {
            get { return _voipPhones; }
            set
            {
                if(Equals(_voipPhones, value))
                    return;

                _voipPhones = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand<VoipPhone> _voipProductTapped;
        public DelegateCommand<VoipPhone> VoipProductTapped =>
            _voipProductTapped ?? (_voipProductTapped =new DelegateCommand<VoipPhone>(
                async (VoipPhone voipPhone) =>
                {
                    // TouchCount goes back to zero only in OnNavigatedTo, so taps after the first
                    // are ignored until the page is shown again. For example, a double tap gives
                    // counts 1 and 2, and only the first navigates.
                    TouchCount++;
                    if(TouchCount > 1)
                        return;

                    // Without a VoIP add-on the cart is passed on with no phone recorded.
                    if(Cart.VoipAddOn != null)
                    {
                        Cart.VoipAddOn.SelectedPhone = voipPhone;
                    }

                    var navParams = new NavigationParameters();
                    navParams.Add("Cart", Cart);

                    await _navigationService.NavigateAsync("VoipNumberSelectionPage", navParams);
                },CanExecute));

        private DelegateCommand _closeVoipJourney;
        public DelegateCommand CloseVoipJourney =>
            _closeVoipJourney ?? (_closeVoipJourney =new DelegateCommand(
                async () =>
                {
                    var navParams = new NavigationParameters();
                    navParams.Add("Cart", Cart);
                    // The cart goes back together with a Back flag set to true, the same
                    // parameters the terms page sends when accepting.
                    navParams.Add("Back", true);
                    await _navigationService.GoBackAsync(navParams, true, true);
                },CanExecute));

        public VoipProductSelectionPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ISharedPreferenceHelper sharedPreferenceHelper)
            : base(navigationService, pageDialogService, sharedPreferenceHelper)
        {
            Title = "VoIP Product";
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // With no Cart parameter, the cart from an earlier visit is kept. A Cart parameter of
            // another type sets it to null.
            if (parameters.ContainsKey("Cart"))
            {
                Cart = parameters["Cart"] as Cart;
            }

            // Phones are filtered only when both the VoIP add-on and the quote exist; otherwise
            // VoipPhones keeps its previous list. Example: phones with terms 24, 36 and 24 and a
            // SelectedContractTerm of 24 leave the two 24-term phones.
            if(Cart.VoipAddOn != null && Cart.Quote != null)
            {
                VoipPhones = Cart.VoipAddOn.Phones.Where((voipPhoneItem) =>
                {
                    return voipPhoneItem.ContractTerm == Cart.Quote.SelectedContractTerm;
                }).ToList();
            }
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            TouchCount = 0;
        }
    }
}
