/*
 * Backs the geographic-number VoIP settings page. It receives the shared Cart through navigation,
 * lists the selected VoIP type's packages and the sorted LAC values, and keeps a running price of
 * package price times line count. OnNavigatingTo seeds the first package, one line and the first
 * LAC, and marks the cart's VoIP mode as Geographic. The save command copies these choices into
 * Cart.VoipAddOn and passes the same Cart on to the terms and conditions page.
 */
using System.Collections.Generic;
using System.Linq;
using BranoTor.Constants;
using BranoTor.Models.Data;
using BranoTor.Helpers.Interfaces;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace BranoTor.ViewModels
{
    public class VoipGeographicNumberSettingsPageViewModel: ViewModelBase
    {
        public VoipGeographicNumberSettingsPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ISharedPreferenceHelper sharedPreferenceHelper) 
            : base(navigationService, pageDialogService, sharedPreferenceHelper)
        {
            Title = "VoIP Configuration";

            // The values are sorted with the default string ordering and copied into an array
            // once, so LacList[0] is always the first value in that order.
            LacList =
                    VoipConstants.GetLacList()
                        .OrderBy(lacItem => lacItem)
                        .ToArray();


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

        private List<AddOnPackage> _voipAddOnPackages;
        public List<AddOnPackage> VoipAddOnPackages
        {
            get => _voipAddOnPackages;
            set
            {
                if (Equals(_voipAddOnPackages, value))
                    return;
                SetProperty(ref _voipAddOnPackages, value);
            }
        }

        private AddOnPackage _selectedAddOnPackage;
        public AddOnPackage SelectedAddOnPackage
        {
            get => _selectedAddOnPackage;
            set
            {
                if (Equals(_selectedAddOnPackage, value))
                    return;
                SetProperty(ref _selectedAddOnPackage, value);
                // The price follows the package using the current line count; while the line count
                // is still 0 this gives 0.
                VoipSettingsPrice = GetSettingsPrice(_selectedAddOnPackage, SelectedVoipLines);
            }
        }


        private decimal _voipSettingsPrice;
        public decimal VoipSettingsPrice {
            get => _voipSettingsPrice;
            set
            {
                if (decimal.Equals(_voipSettingsPrice, value))
                    return;
                SetProperty(ref _voipSettingsPrice, value);
            }
        }

        private int _selectedVoipLines;
        public int SelectedVoipLines 
        {
            get => _selectedVoipLines;
            set
            {
                if (_selectedVoipLines == value)
                    return;
                SetProperty(ref _selectedVoipLines, value);
                // Recomputes the price with the new line count: a package priced 120 with 3 lines
                // gives 360. With no package selected the price is 0.
                VoipSettingsPrice = GetSettingsPrice(SelectedAddOnPackage, value);
            }
        }

        private string[] _lacList;

        public string[] LacList
        {
            get => _lacList;
            set
            {
                if (Equals(_lacList, value))
                    return;
                SetProperty(ref _lacList, value);
            }
        }


        private string _selectedLac;

        public string SelectedLac
        {
            get => _selectedLac;
            set
            {
                if (string.Equals(_selectedLac, value, System.StringComparison.Ordinal))
                    return;
                SetProperty(ref _selectedLac, value);
            }
        }

        /// <summary>
        /// A null package gives 0 whatever the count. Otherwise the price is scaled by the count
        /// with no bounds check, so 0 lines gives 0.
        /// </summary>
        public decimal GetSettingsPrice(AddOnPackage voipPackage, int numbersRequired)
        {
            if (voipPackage != null)
            {
                return voipPackage.Price * numbersRequired;
            }
            else
            {
                return decimal.Zero;
            }
        }

        private DelegateCommand _saveVoipGeographicNumberSettings;
		public DelegateCommand SaveVoipGeographicNumberSettings =>
			_saveVoipGeographicNumberSettings ?? (_saveVoipGeographicNumberSettings = new DelegateCommand(async () =>
			{
                // Choices are written back only when the cart has a selected VoIP type. Otherwise
                // navigation still happens, with the cart unchanged or null.
                if(Cart!=null&&Cart.VoipAddOn!=null&&Cart.VoipAddOn.SelectedVoipType!=null)
                {
                    Cart.VoipAddOn.SelectedVoipType.SelectedVoipLines = SelectedVoipLines;
                    Cart.VoipAddOn.SelectedVoipType.SelectedVoipPackage = SelectedAddOnPackage;
                    Cart.VoipAddOn.SelectedLAC = SelectedLac;
                }

                var parameters = new NavigationParameters
                {
                    { "Cart", Cart }
                };

                await _navigationService.NavigateAsync(nameof(Views.VoipTermsAndConditionsPage), parameters);
			}, CanExecute));


        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // A missing key keeps the current Cart, while a value that is not a Cart sets it to
            // null through the as cast.
            if (parameters.ContainsKey("Cart"))
            {
                Cart = parameters["Cart"] as Cart;
            }

            // The page is seeded only when the selected type has at least one package and LacList
            // is not empty. Otherwise the previous selections and the VoIP mode stay as they were.
            if (Cart != null && Cart.VoipAddOn != null && Cart.VoipAddOn.SelectedVoipType != null && Cart.VoipAddOn.SelectedVoipType.Packages != null && Cart.VoipAddOn.SelectedVoipType.Packages.Any() && LacList.Any())
            {
                VoipAddOnPackages = Cart.VoipAddOn.SelectedVoipType.Packages;
                //To ensure the viewmodel is properly set up in the view , we must invoke the on property changed event subscribers in the following
                //order pass 1)VoipAddOnPackages 2)SelectedAddOnPackage 3)SelectedLines
                SelectedAddOnPackage = Cart.VoipAddOn.SelectedVoipType.Packages[0];
                // Trace with Packages[0] priced 120: setting the package first gives 120 × 0 = 0
                // while lines are still 0, then setting lines to 1 gives 120. If lines were
                // already 1 from an earlier visit, this assignment changes nothing and the package
                // setter alone gives 120.
                SelectedVoipLines = 1;

                SelectedLac = LacList[0];

                Cart.VoipAddOn.VoipMode = Models.Enums.VoipMode.Geographic;
            }
        }
    }
}
