/*
 * Lets the user pick a VoIP type for the shared Cart. OnNavigatingTo keeps only the cart's VoIP
 * types whose contract term matches the quote's selected term. Tapping a type stores it on
 * Cart.VoipAddOn and navigates to the path VoipConstants returns for that type's name. TouchCount,
 * inherited from the base, lets only the first tap navigate until the page is shown again.
 */
using System.Collections.Generic;
using System.Linq;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.Data;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using BranoTor.Constants;

namespace BranoTor.ViewModels
{
    public class VoipNumberSelectionPageViewModel : ViewModelBase
    {
        public VoipNumberSelectionPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ISharedPreferenceHelper sharedPreferenceHelper)
            : base(navigationService, pageDialogService, sharedPreferenceHelper)
        {
            Title = "VoIP Configuration";
        }

        private Cart _cart;
        public Cart Cart
        {
            get => _cart;
            set
            {
                if (Equals(_cart, value))
                    return;
                SetProperty(ref _cart, value);
            }
        }

        private List<VoipType> _voipAddOnTypes;
        public List<VoipType> VoipAddOnTypes
        {
            get => _voipAddOnTypes;
            set
            {
                if (Equals(_voipAddOnTypes, value))
                    return;
                SetProperty(ref _voipAddOnTypes, value);
            }
        }
        


        private DelegateCommand<VoipType> _voipTypeTapped;
        public DelegateCommand<VoipType> VoipTypeTapped =>
            _voipTypeTapped ?? (_voipTypeTapped = new DelegateCommand<VoipType>(async (voipType) =>
            {
                // Every tap is counted, but only the first one since the last OnNavigatedTo passes
                // the check, so repeated taps during a slow navigation open just one page.
                TouchCount++;
                if (TouchCount <= 1)
                {
                    if (Cart != null && Cart.VoipAddOn != null)
                    {
                        Cart.VoipAddOn.SelectedVoipType = voipType;
                    }

                    var parameters = new NavigationParameters
                    {
                        { "Cart", Cart}
                    };

                    var path = VoipConstants.VoipTypePath(voipType.Name);

                    await _navigationService.NavigateAsync(path, parameters);
                }
                

            }, CanExecute));



        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("Cart"))
            {
                Cart = parameters["Cart"] as Cart;
            }

            if (Cart != null && Cart.VoipAddOn != null && Cart.VoipAddOn.Types != null)
            {
                // Each type's ContractTerm is compared with the quote's SelectedContractTerm using
                // ==. If no type matches, the result is an empty list rather than null.
                VoipAddOnTypes = Cart.VoipAddOn.Types.Where(voipTypeItem => voipTypeItem.ContractTerm == Cart.Quote.SelectedContractTerm).ToList();
            }
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // Reopens the tap gate whenever this page becomes visible again, for example on
            // returning from the page a tap opened.
            TouchCount = 0;
        }
    }
}
