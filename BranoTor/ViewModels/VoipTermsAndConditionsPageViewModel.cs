/*
 * Shows the VoIP terms and conditions for the cart received on navigation. Accepting marks the
 * cart's VoIP add-on as selected and has it compute its phone and package prices. It then goes
 * back with the cart and a Back flag. Cancelling goes back with no parameters, so nothing on the
 * cart changes.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.Data;

namespace BranoTor.ViewModels
{
    public class VoipTermsAndConditionsPageViewModel : ViewModelBase
    {
        private Cart _cart;
        public Cart Cart
        {
            get { return _cart; }
            set
            {
                if(Equals(_cart, value))
                    return;

                _cart = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _acceptTermsAndConditionsTapped;
        public DelegateCommand AcceptTermsAndConditionsTapped =>
            _acceptTermsAndConditionsTapped ?? (_acceptTermsAndConditionsTapped =new DelegateCommand(
                async () =>
                {
                    // With no VoIP add-on, accepting does nothing and the page stays open.
                    if(Cart.VoipAddOn != null)
                    {
                        Cart.VoipAddOn.IsSelected = true;
                        // Prices are computed after IsSelected is set and before navigation, so
                        // the cart sent back already carries them.
                        Cart.VoipAddOn.SetVoipPhonePriceAndTotalVoipPackagePrice();

                        var navParams = new NavigationParameters();
                        navParams.Add("Back", true);
                        navParams.Add("Cart", Cart);
                        await _navigationService.GoBackAsync(navParams, true, true);
                    }
                },CanExecute));

        private DelegateCommand _cancelTermsAndConditions;
        public DelegateCommand CancelTermsAndConditions =>
            _cancelTermsAndConditions ?? (_cancelTermsAndConditions =new DelegateCommand(
                async () =>
                {
                    // Passes no parameters, so the previous page receives neither the cart nor a
                    // Back flag from a cancel.
                    await _navigationService.GoBackAsync(null, true, true);
                },CanExecute));

        public VoipTermsAndConditionsPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ISharedPreferenceHelper sharedPreferenceHelper)
            : base(navigationService, pageDialogService, sharedPreferenceHelper)
        {
            Title = "T's & C's";
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // With no Cart parameter, the Cart property keeps its previous value.
            if (parameters.ContainsKey("Cart"))
            {
                Cart = parameters["Cart"] as Cart;
            }
        }
    }
}
