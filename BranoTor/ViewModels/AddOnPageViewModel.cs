/*
 * Backs a page where add-ons are chosen for a cart that arrives through navigation parameters.
 * OnNavigatingTo either takes a returned Cart whole or fills the current Cart from Quote, Package,
 * AddOns and Interim parameters, using IAddOnHelper to pick the VoIP, LTE, ShowMax and UPS
 * add-ons. Selecting the UPS add-on opens a quantity editor: the increase and decrease commands
 * change a pending UpsQuantity, and only ConfirmAddOnQuantity writes that value into the cart,
 * while CancelAddOnQuantity restores it. ContinueWithQuoteAsync gives each selected add-on an id
 * and then moves on to the interim or quote page. TouchCount lets VoipSelected navigate once per
 * visit, and OnNavigatedTo resets it.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.Data;
using BranoTor.Models.Helpers.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace BranoTor.ViewModels
{
    public class AddOnPageViewModel : ViewModelBase
    {
        private readonly IAddOnHelper _addOnHelper;

        private DelegateCommand _addUpsQuantity;

        private DelegateCommand _decreaseUpsQuantity;

        private DelegateCommand _voipSelected;

        private DelegateCommand<AddOn> _addOnSelected;

        private DelegateCommand _continueWithQuoteAsync;

        private DelegateCommand _confirmAddOnQuantity;

        private DelegateCommand _cancelAddOnQuantity;

        #region Properties

        private Cart cart;
        /// <summary>
        /// Assigning the same Cart instance does nothing; a new instance raises change
        /// notifications for Cart and for the commands that read it.
        /// </summary>
        public Cart Cart
        {
            get { return cart; }
            set
            {
                if (Equals(cart, value))
                    return;
                cart = value;
                OnPropertyChanged(() => AddUpsQuantity);
                OnPropertyChanged(() => ConfirmAddOnQuantity);
                OnPropertyChanged(() => CancelAddOnQuantity);
                OnPropertyChanged(() => Cart);
            }
        }

        private int upsQuantity;
        /// <summary>
        /// This is the pending UPS quantity shown in the editor, and the cart keeps its own
        /// committed value until confirmation.
        /// </summary>
        public int UpsQuantity
        {
            get { return upsQuantity; }
            set
            {
                if (upsQuantity == value)
                    return;
                upsQuantity = value;
                OnPropertyChanged(() => AddUpsQuantity);
                OnPropertyChanged(() => DecreaseUpsQuantity);
                OnPropertyChanged(() => ConfirmAddOnQuantity);
                OnPropertyChanged(() => UpsQuantity);
            }
        }

        private bool upsQuantityIsVisible;
        public bool UpsQuantityIsVisible
        {
            get { return upsQuantityIsVisible; }
            set
            {
                if (upsQuantityIsVisible == value)
                    return;
                upsQuantityIsVisible = value;
                OnPropertyChanged(() => UpsQuantityIsVisible);
            }
        }

        public DelegateCommand AddUpsQuantity => _addUpsQuantity ?? (_addUpsQuantity = new DelegateCommand(() =>
        {
            // The quantity is capped at the UPS add-on's MaxAmount, so with MaxAmount 3 a tap at 3
            // leaves it at 3.
            if (UpsQuantity < Cart.UpsAddOn.MaxAmount)
                UpsQuantity++;
        }));

        public DelegateCommand DecreaseUpsQuantity => _decreaseUpsQuantity ?? (_decreaseUpsQuantity = new DelegateCommand(() =>
        {
            // The quantity has a floor of zero.
            if (UpsQuantity > 0)
                UpsQuantity--;
        }));

        public DelegateCommand VoipSelected => _voipSelected ?? (_voipSelected = new DelegateCommand(async () =>
        {
            // Only the first tap since the last OnNavigatedTo navigates, so repeated taps during a
            // pending navigation are ignored.
            TouchCount += 1;
            if (TouchCount <= 1)
            {
                var parameters = new NavigationParameters()
                {
                    { "Cart", Cart }
                };
                // The route is prefixed with the string stored under "navigationpage" in shared
                // preferences.
                await _navigationService.NavigateAsync($"{_sharedPreferenceHelper.GetObj<string>("navigationpage")}VoipProductSelectionPage", parameters, true);
            }
        }, CanExecute));

        public DelegateCommand<AddOn> AddOnSelected => _addOnSelected ?? (_addOnSelected = new DelegateCommand<AddOn>((addOn) =>
        {
            // This compares exact types, so only a UpsAddOn instance opens the quantity editor and
            // every other add-on toggles its selection.
            if (addOn.GetType() == typeof(UpsAddOn))
            {
                UpsQuantityIsVisible = true;
            }
            else
            {
                addOn.IsSelected = !addOn.IsSelected;
            }
        }));

        public DelegateCommand ContinueWithQuoteAsync => _continueWithQuoteAsync ?? (_continueWithQuoteAsync = new DelegateCommand(async () =>
        {
            // Each selected add-on takes the Id of its first package as its AddOnId before the
            // cart is passed on.
            if (Cart.LteAddOn.IsSelected)
                Cart.LteAddOn.AddOnId = Cart.LteAddOn.Packages.FirstOrDefault().Id;

            if (Cart.UpsAddOn.IsSelected)
                Cart.UpsAddOn.AddOnId = Cart.UpsAddOn.Packages.FirstOrDefault().Id;

            if (Cart.ShowMaxAddOn.IsSelected)
                Cart.ShowMaxAddOn.AddOnId = Cart.ShowMaxAddOn.Packages.FirstOrDefault().Id;

            // The interim page is used only when an interim package exists and has a name, and
            // otherwise the route is the quote page.
            var route = Cart.InterimPackage != null && Cart.InterimPackage.Name != null ? "InterimPackagePage" : "QuotePage";
 
            var parameters = new NavigationParameters()
            {
                { "Cart", Cart }
            };
            await _navigationService.NavigateAsync(route, parameters);

        }, CanExecute));

        public DelegateCommand ConfirmAddOnQuantity => _confirmAddOnQuantity ?? (_confirmAddOnQuantity = new DelegateCommand(() =>
        {
            // This commits the pending quantity, and the UPS add-on counts as selected only when
            // the quantity is above zero, so confirming 0 deselects it.
            Cart.UpsAddOn.AddOnQuantity.Quantity = UpsQuantity;
            UpsQuantityIsVisible = false;
            Cart.UpsAddOn.IsSelected = UpsQuantity > 0;
        }));

        public DelegateCommand CancelAddOnQuantity => _cancelAddOnQuantity ?? (_cancelAddOnQuantity = new DelegateCommand(() =>
        {
            // The pending value reverts to the last committed quantity, which discards any
            // increments made in the editor.
            UpsQuantity = Cart.UpsAddOn.AddOnQuantity.Quantity;
            UpsQuantityIsVisible = false;
        }));
        #endregion

        #region Constructor
        public AddOnPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ISharedPreferenceHelper sharedPreferenceHelper, IAddOnHelper addOnHelper) : base(navigationService, pageDialogService, sharedPreferenceHelper)
        {
            _addOnHelper = addOnHelper;
            Title = "Select Addons";

            // An empty cart is created up front so the first OnNavigatingTo can fill its
            // properties one parameter at a time.
            Cart = new Cart();
            UpsQuantity = 0;
            UpsQuantityIsVisible = false;
        }
        #endregion

        #region Methods

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // When returning with "Back", the passed cart replaces the current one, and the early
            // return skips the phone filtering below.
            if (parameters.ContainsKey("Back") && parameters.ContainsKey("Cart"))
            {
                Cart = parameters["Cart"] as Cart;
                return;
            }
            else
            {
                if (parameters.ContainsKey("Quote"))
                    Cart.Quote = parameters["Quote"] as Quote;

                if (parameters.ContainsKey("Package"))
                    Cart.Package = parameters["Package"] as Package;

                if (parameters.ContainsKey("AddOns"))
                {
                    var addOns = parameters["AddOns"] as List<AddOn>;
                    // The VoIP and LTE lookups use Cart.Quote.SelectedContractTerm, so Quote has
                    // to be set by this call or by an earlier one.
                    Cart.VoipAddOn = _addOnHelper.GetVoipAddOn(addOns, Cart.Quote.SelectedContractTerm);
                    Cart.LteAddOn = _addOnHelper.GetLteAddOn(addOns, Cart.Quote.SelectedContractTerm);
                    Cart.ShowMaxAddOn = _addOnHelper.GetShowMaxAddOn(addOns);
                    Cart.UpsAddOn = _addOnHelper.GetUpsAddOn(addOns);
                }

                if (parameters.ContainsKey("Interim"))
                    Cart.InterimPackage = parameters["Interim"] as InterimPackage;
            }

            if (Cart.VoipAddOn != null && Cart.VoipAddOn.Phones != null)
            {
                // Only phones whose ContractTerm matches the quote's selected term are kept.
                Cart.VoipAddOn.Phones = Cart.VoipAddOn.Phones.Where(packageItem => packageItem.ContractTerm == Cart.Quote.SelectedContractTerm).ToList();
            }
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // Resetting the counter lets VoipSelected navigate again after the page reappears.
            TouchCount = 0;
        }
        #endregion
    }
}
