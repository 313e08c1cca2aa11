/*
 * Backs the VoIP port-in settings page, where the user picks a package and one or two lines and,
 * if they already hold an account, enters account and port-in numbers for each line. The line
 * count drives both the price and HasTwoAccounts, which is true only for exactly two lines. On
 * save, ValidateInput checks the fields and rewrites port-in numbers to +27 form through
 * SanitizeNumber. A failed check is shown as an alert instead of navigating; otherwise all values
 * are copied into Cart.VoipAddOn and the Cart goes to the terms and conditions page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BranoTor.Models.Data;
using BranoTor.Helpers.Interfaces;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace BranoTor.ViewModels
{
    public class VoipPortInNumberSettingsPageViewModel : ViewModelBase
    {
        public VoipPortInNumberSettingsPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ISharedPreferenceHelper sharedPreferenceHelper) 
            : base(navigationService, pageDialogService, sharedPreferenceHelper)
        {
            Title = "VoIP Configuration";
            // HasAccount holds the literal strings "Yes" or "No". Only an exact, case-sensitive
            // "Yes" turns on validation and sets the cart's HasAccount flag.
            HasAccount = "No";
            // HasTwoAccounts is already false at this point, so this assignment raises no change.
            HasTwoAccounts = false;
        }

        private string _hasAccount;

        public string HasAccount
        {
            get { return _hasAccount; }
            set
            {
                if (string.Equals(_hasAccount, value, System.StringComparison.Ordinal))
                    return;
                SetProperty(ref _hasAccount, value);
            }
        }

        private bool _hasTwoAccounts;

        public bool HasTwoAccounts
        {
            get { return _hasTwoAccounts; }
            set
            {
                if (_hasTwoAccounts == value)
                    return;
                SetProperty(ref _hasTwoAccounts, value);
            }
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


        private string _accountNumber;

        public string AccountNumber
        {
            get => _accountNumber;
            set
            {
                if (string.Equals(_accountNumber, value, System.StringComparison.Ordinal))
                    return;
                SetProperty(ref _accountNumber, value);
            }
        }


        private string _portInNumber;

        public string PortInNumber
        {
            get => _portInNumber;
            set
            {
                if (string.Equals(_portInNumber, value, System.StringComparison.Ordinal))
                    return;
                SetProperty(ref _portInNumber, value);
            }
        }


        private string _accountNumberSecond;

        public string AccountNumberSecond
        {
            get => _accountNumberSecond;
            set
            {
                if (string.Equals(_accountNumberSecond, value, System.StringComparison.Ordinal))
                    return;
                SetProperty(ref _accountNumberSecond, value);
            }
        }


        private string _portInNumberSecond;

        public string PortInNumberSecond
        {
            get => _portInNumberSecond;
            set
            {
                if (string.Equals(_portInNumberSecond, value, System.StringComparison.Ordinal))
                    return;

                SetProperty(ref _portInNumberSecond, value);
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

                // Exactly 2 lines sets HasTwoAccounts; 1, 3 or any other count clears it.
                if (_selectedVoipLines == 2)
                {
                    HasTwoAccounts = true;
                }
                else
                {
                    HasTwoAccounts = false;
                }

                // The price is recomputed after HasTwoAccounts, using the new count: a package
                // priced 60 with 2 lines gives 120.
                VoipSettingsPrice = GetSettingsPrice(SelectedAddOnPackage, value);
            }
        }

        /// <summary>
        /// Returns zero when no package is chosen, otherwise the package price scaled by the count.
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

        private DelegateCommand _saveVoipPortInNumberSettings;
		public DelegateCommand SaveVoipPortInNumberSettings =>
			_saveVoipPortInNumberSettings ?? (_saveVoipPortInNumberSettings = new DelegateCommand(async () =>
			{
                // ValidateInput signals failure by throwing, so a failed check skips the cart
                // update and the navigation below and lands in the catch.
                try
                {
                    //Validate
                    ValidateInput();
                    
                    if (Cart != null && Cart.VoipAddOn != null && Cart.VoipAddOn.SelectedVoipType != null)
                    {
                        Cart.VoipAddOn.SelectedVoipType.SelectedVoipLines = SelectedVoipLines;
                        Cart.VoipAddOn.SelectedVoipType.SelectedVoipPackage = SelectedAddOnPackage;
                        Cart.VoipAddOn.AccountNumber = AccountNumber;
                        Cart.VoipAddOn.PortInNumber = PortInNumber;
                        Cart.VoipAddOn.AccountNumberSecond = AccountNumberSecond;
                        Cart.VoipAddOn.PortInNumberSecond = PortInNumberSecond;
                        // Stored as a bool only on save: "Yes" gives true and anything else gives
                        // false.
                        Cart.VoipAddOn.HasAccount = HasAccount == "Yes";
                    }

                    var parameters = new NavigationParameters
                    {
                        { "Cart", Cart }
                    };

                    await _navigationService.NavigateAsync(nameof(Views.VoipTermsAndConditionsPage), parameters);

                }
                catch (Exception exc)
                { 
                    // Shows the exception's message, so the user sees the ArgumentException texts
                    // from the validators. Errors thrown by NavigateAsync are reported the same
                    // way.
                    await _pageDialogService.DisplayAlertAsync("Error", exc.Message, "Ok");
                }
			}, CanExecute));

        /// <summary>
        /// Checks run only when HasAccount is "Yes" and the line count is 1 or 2. With "No", or any
        /// other line count, the input passes unchecked.
        /// </summary>
        public void ValidateInput()
        {
            if (this.SelectedVoipLines == 1 && this.HasAccount == "Yes")
            {
                ValidateOneVoipLine();
            }

            if (this.SelectedVoipLines == 2 && this.HasAccount == "Yes")
            {
                ValidateTwoVoipLines();
            }
        }

        public void ValidateOneVoipLine()
        {
            if (string.IsNullOrEmpty(this.AccountNumber))
            {
                throw new ArgumentException("Account number 1 is empty");
            }

            if (string.IsNullOrEmpty(this.PortInNumber))
            {
                throw new ArgumentException("Port-In number 1 is empty");
            }

            // Accepts either '0' followed by a digit 1-5, a digit 0-7 and seven digits, or "+27"
            // followed by the same nine-digit pattern, with nothing before or after.
            const string regex = @"^[0]{1}[1-5]{1}[0-7]{1}[0-9]{7}$|^[+]{1}[2]{1}[7]{1}[1-5]{1}[0-7]{1}[0-9]{7}$";

            // As on the two-line path, the number is converted to +27 form before it is matched.
            this.PortInNumber = SanitizeNumber(this.PortInNumber);

            // Tests the rewritten number: "0123456789" is first turned into "+27123456789", which
            // matches the second branch. A 9-character or non-digit entry fails and throws.
            if (!Regex.Match(this.PortInNumber,regex).Success)
            {
                throw new ArgumentException("Port-In number 1 number is not valid");
            }

        }

        public void ValidateTwoVoipLines()
        {
            if (string.IsNullOrEmpty(this.AccountNumber))
            {
                throw new ArgumentException("Account number 1 is empty");
            }

            if (string.IsNullOrEmpty(this.PortInNumber))
            {
                throw new ArgumentException("Port-In number 1 is empty");
            }

            // The first number is rewritten before the second pair is checked, so if a second
            // field is empty the first is already in +27 form when the error appears.
            this.PortInNumber = SanitizeNumber(this.PortInNumber);

            if (string.IsNullOrEmpty(this.AccountNumberSecond))
            {
                throw new ArgumentException("Account number  is empty");
            }

            if (string.IsNullOrEmpty(this.PortInNumberSecond))
            {
                throw new ArgumentException("Port-In number 2 is empty");
            }

            this.PortInNumberSecond = SanitizeNumber(this.PortInNumberSecond);

            const string regex = @"^[0]{1}[1-5]{1}[0-7]{1}[0-9]{7}$|^[+]{1}[2]{1}[7]{1}[1-5]{1}[0-7]{1}[0-9]{7}$";

            // Both numbers are matched only after both have been sanitized and all four fields
            // found non-empty, so the first failing check decides the message.
            if (!Regex.Match(this.PortInNumber, regex).Success)
            {
                throw new ArgumentException("Port-In number 1 number is not valid");
            }

            if (!Regex.Match(this.PortInNumberSecond, regex).Success)
            {
                throw new ArgumentException("Port-In number 2 number is not valid");
            }
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("Cart"))
            {
                // A missing key keeps the current Cart, and a value of another type becomes null
                // through the as cast.
                Cart = parameters["Cart"] as Cart;
            }

            if (Cart != null && Cart.VoipAddOn != null && Cart.VoipAddOn.SelectedVoipType != null && Cart.VoipAddOn.SelectedVoipType.Packages != null && Cart.VoipAddOn.SelectedVoipType.Packages.Any())
            {
                VoipAddOnPackages = Cart.VoipAddOn.SelectedVoipType.Packages;

                // Here lines are set before the package. With no package yet, the price stays 0
                // and HasTwoAccounts becomes false; then setting Packages[0] gives its price × 1.
                SelectedVoipLines = 1;
                SelectedAddOnPackage = Cart.VoipAddOn.SelectedVoipType.Packages[0];

                // Only reached when the selected type has at least one package; otherwise VoipMode
                // and all selections keep their earlier values.
                Cart.VoipAddOn.VoipMode = Models.Enums.VoipMode.PortIn;
            }
        }
    }
}
