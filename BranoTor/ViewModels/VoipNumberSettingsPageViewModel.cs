/*
 * Backs the plain-number VoIP settings page. It takes the shared Cart from navigation, offers the
 * selected VoIP type's packages with a line count, and keeps VoipSettingsPrice equal to the
 * package price times the lines. OnNavigatingTo seeds the first package and one line and sets the
 * VoIP mode to Number. The save command writes the package and line choices onto the selected type
 * and forwards the Cart to the terms and conditions page.
 */
using System.Collections.Generic;
using System.Linq;
using BranoTor.Models.Data;
using BranoTor.Helpers.Interfaces;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace BranoTor.ViewModels
{
    public class VoipNumberSettingsPageViewModel : ViewModelBase
    {
        public VoipNumberSettingsPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ISharedPreferenceHelper sharedPreferenceHelper) 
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
                // Uses the line count already held, so a package priced 80 with 2 lines gives 160.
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
                // Uses the passed value, which equals the field just set; with no package selected
                // the price stays 0.
                VoipSettingsPrice = GetSettingsPrice(SelectedAddOnPackage, value);
            }
        }

        /// <summary>
        /// A null package gives zero; otherwise the result is price × count, for example 45.50 × 2
        /// = 91.00.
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

        private DelegateCommand _saveVoipNumberSettings;
		public DelegateCommand SaveVoipNumberSettings =>
			_saveVoipNumberSettings ?? (_saveVoipNumberSettings = new DelegateCommand(async () =>
			{
                // Selections are copied only when the chain down to SelectedVoipType exists;
                // navigation to the terms page happens either way.
                if(Cart!=null&&Cart.VoipAddOn!=null&&Cart.VoipAddOn.SelectedVoipType!=null)
                {
                    Cart.VoipAddOn.SelectedVoipType.SelectedVoipLines = SelectedVoipLines;
                    Cart.VoipAddOn.SelectedVoipType.SelectedVoipPackage = SelectedAddOnPackage;
                }
                var parameters = new NavigationParameters
                {
                    { "Cart", Cart }
                };

                await _navigationService.NavigateAsync(nameof(Views.VoipTermsAndConditionsPage), parameters);
			}, CanExecute));


        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("Cart"))
            {
                // Cart is replaced only when the key is present, and a value that is not a Cart
                // becomes null.
                Cart = parameters["Cart"] as Cart;
            }

            // Without at least one package on the selected type nothing is seeded, and VoipMode
            // keeps its previous value.
            if (Cart!=null && Cart.VoipAddOn != null && Cart.VoipAddOn.SelectedVoipType != null && Cart.VoipAddOn.SelectedVoipType.Packages != null && Cart.VoipAddOn.SelectedVoipType.Packages.Any())
            {
                VoipAddOnPackages = Cart.VoipAddOn.SelectedVoipType.Packages;
                //To ensure the viewmodel is properly set up in the view , we must invoke the on property changed event subscribers in the following
                //order pass 1)VoipAddOnPackages 2)SelectedAddOnPackage 3)SelectedLines
                SelectedAddOnPackage = Cart.VoipAddOn.SelectedVoipType.Packages[0];
                // On a first visit the package is set while lines are still 0, so its price is
                // first 0; this line then brings it to one package's price.
                SelectedVoipLines = 1;

                Cart.VoipAddOn.VoipMode = Models.Enums.VoipMode.Number;
            }
        }
    }
}
