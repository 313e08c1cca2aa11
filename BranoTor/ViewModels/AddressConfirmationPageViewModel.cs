/*
 * Drives an address confirmation screen: it receives an address and a quote through navigation,
 * flags empty address fields for the user to fill in, and on the continue command looks up
 * packages for the address coordinates. Per-field IsValid and IsEnabled flags are shared state:
 * CheckAddressItems sets them from the incoming address, their public setters let bindings change
 * them, and Validate reads the IsValid flags before any lookup. The continue command validates,
 * attaches the address to the quote, calls the feasibility service through
 * GetPackagesFromAddressAsync, and then either navigates to the package page with the results or
 * shows an alert. OnNavigatingTo has to supply AddressDetails and Quote before the command runs;
 * otherwise the command dereferences null and falls into its general error alert.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.Data;
using BranoTor.Models.Request;
using BranoTor.Services.Constants;
using BranoTor.Services.Interfaces;

namespace BranoTor.ViewModels
{
    /// <summary>
    /// All bool flags start false, so every field counts as invalid until something sets its
    /// IsValid flag to true.
    /// </summary>
    public class AddressConfirmationPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Performs the package lookup; it is used only inside GetPackagesFromAddressAsync.
        /// </summary>
        private readonly IFeasibilityService _packageService;
        #region Properties
        private Quote quote;
        /// <summary>
        /// Filled from the "Quote" navigation parameter and forwarded to the package page with the
        /// address attached.
        /// </summary>
        public Quote Quote
        {
            get { return quote; }
            set
            {
                if (Equals(quote, value))
                {
                    return;
                }

                quote = value;
                OnPropertyChanged();
            }
        }

        private Address _addressDetails;

        /// <summary>
        /// The address under confirmation; its Latitude and Longitude feed the feasibility request,
        /// and its text fields are checked for blanks on arrival.
        /// </summary>
        public Address AddressDetails
        {
            get { return _addressDetails; }
            set
            {
                if (Equals(_addressDetails, value))
                {
                    return;
                }

                _addressDetails = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The IsValid flags gate Validate, and the IsEnabled flags mark fields that arrived empty;
        /// the equality guards mean a repeated assignment raises no change notification.
        /// </summary>
        private bool _isValidStreetNo;

        public bool IsValidStreetNo
        {
            get { return _isValidStreetNo; }
            set
            {
                if (_isValidStreetNo == value)
                {
                    return;
                }

                _isValidStreetNo = value;
                OnPropertyChanged();
            }
        }

        private bool _isValidStreetName;

        public bool IsValidStreetName
        {
            get { return _isValidStreetName; }
            set
            {
                if (_isValidStreetName == value)
                {
                    return;
                }

                _isValidStreetName = value;
                OnPropertyChanged();
            }
        }

        private bool _isValidSuburb;

        public bool IsValidSuburb
        {
            get { return _isValidSuburb; }
            set
            {
                if (_isValidSuburb == value)
                {
                    return;
                }

                _isValidSuburb = value;
                OnPropertyChanged();
            }
        }

        private bool _isValidCity;

        public bool IsValidCity
        {
            get { return _isValidCity; }
            set
            {
                if (_isValidCity == value)
                {
                    return;
                }

                _isValidCity = value;
                OnPropertyChanged();
            }
        }

        private bool _isValidProvince;

        public bool IsValidProvince
        {
            get { return _isValidProvince; }
            set
            {
                if (_isValidProvince == value)
                {
                    return;
                }

                _isValidProvince = value;
                OnPropertyChanged();
            }
        }

        private bool _isValidPostalCode;

        public bool IsValidPostalCode
        {
            get { return _isValidPostalCode; }
            set
            {
                if (_isValidPostalCode == value)
                {
                    return;
                }

                _isValidPostalCode = value;
                OnPropertyChanged();
            }
        }

        private bool _isEnabledStreetNo;

        public bool IsEnabledStreetNo
        {
            get { return _isEnabledStreetNo; }
            set
            {
                if (_isEnabledStreetNo == value)
                {
                    return;
                }

                _isEnabledStreetNo = value;
                OnPropertyChanged();
            }
        }


        private bool _isEnabledStreetName;

        public bool IsEnabledStreetName
        {
            get { return _isEnabledStreetName; }
            set
            {
                if (_isEnabledStreetName == value)
                {
                    return;
                }

                _isEnabledStreetName = value;
                OnPropertyChanged();
            }
        }

        private bool _isEnabledSuburb;

        public bool IsEnabledSuburb
        {
            get { return _isEnabledSuburb; }
            set
            {
                if (_isEnabledSuburb == value)
                {
                    return;
                }

                _isEnabledSuburb = value;
                OnPropertyChanged();
            }
        }

        private bool _isEnabledCity;

        public bool IsEnabledCity
        {
            get { return _isEnabledCity; }
            set
            {
                if (_isEnabledCity == value)
                {
                    return;
                }

                _isEnabledCity = value;
                OnPropertyChanged();
            }
        }

        private bool _isEnabledProvince;

        public bool IsEnabledProvince
        {
            get { return _isEnabledProvince; }
            set
            {
                if (_isEnabledProvince == value)
                {
                    return;
                }

                _isEnabledProvince = value;
                OnPropertyChanged();
            }
        }

        private bool _isEnabledPostalCode;

        public bool IsEnabledPostalCode
        {
            get { return _isEnabledPostalCode; }
            set
            {
                if (_isEnabledPostalCode == value)
                {
                    return;
                }

                _isEnabledPostalCode = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Commands

        DelegateCommand _continueWithQuote;

        /// <summary>
        /// Validation and every lookup outcome end here: an ArgumentException from Validate becomes
        /// an alert with its message, any other error the general error alert, and EndLoader in
        /// finally always runs, even when Validate throws before StartLoader.
        /// </summary>
        public DelegateCommand ContinueWithQuote => new DelegateCommand(async () =>
            {
                try
                {
                    // Runs before StartLoader, so a missing field produces only its message alert
                    // and no loader.
                    Validate();

                    StartLoader("Fetching Packages...");

                    // Only the coordinates are sent together with a fixed category string; the
                    // text fields checked by Validate are not part of the request.
                    FeasibilityRequest request = new FeasibilityRequest()
                    {
                        Latitude = AddressDetails.Latitude,
                        Longitude = AddressDetails.Longitude,
                        FilterCategory = "Mirirex Fibre"
                    };



                    // The address is attached to the quote before the lookup, so the quote carries
                    // it even if the lookup fails or finds no coverage.
                    Quote.Address = AddressDetails;
                    var response = await GetPackagesFromAddressAsync(request, GetApiKey());
                    // A null response, or one without a Packages list, is treated as a failed
                    // lookup; an empty list means the lookup worked but the address has no
                    // coverage.
                    if (response != null && response.Packages != null)
                    {
                        if ((response.Packages.Any()))
                        {

                            // The package page reads these four keys; AddOns and Interim are
                            // passed as received, even when they are null.
                            NavigationParameters parameters = new NavigationParameters();
                            parameters.Add("Quote", Quote);
                            parameters.Add("Packages", response.Packages);
                            parameters.Add("AddOns", response.AddOns);
                            parameters.Add("Interim", response.InterimPackages);
                            await _navigationService.NavigateAsync("PackagePage", parameters);
                        }
                        else
                        {
                            await _pageDialogService.DisplayAlertAsync("Insufficient Coverage", "The address selected does not have fibre coverage. Please check another address for fibre coverage", "Ok");
                        }
                    }
                    else
                    {
                        await _pageDialogService.DisplayAlertAsync("Error", "There was an error retrieving packages. No data loaded", "Ok");
                    }


                }
                catch (ArgumentException ae)
                {
                    await _pageDialogService.DisplayAlertAsync("Error", ae.Message, "OK");
                }
                catch (Exception)
                {
                    // Any other failure, such as a null AddressDetails or Quote, is shown with the
                    // text ServiceConstants gives for HttpStatusCode.Ambiguous.
                    await _pageDialogService.DisplayAlertAsync("Error", ServiceConstants.HandleErrorCode(HttpStatusCode.Ambiguous), "OK");
                }


                finally
                {
                    EndLoader();
                }
            }, CanExecute);



        #endregion

        /// <summary>
        /// Dialog, navigation and preference services go to the base class; only the feasibility
        /// service is kept here.
        /// </summary>
        public AddressConfirmationPageViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService, IFeasibilityService packageService, ISharedPreferenceHelper sharedPreferenceHelper) : base(navigationService,
                pageDialogService, sharedPreferenceHelper)
        {
            _packageService = packageService;

            Title = "Address Confirmation";
        }

        /// <summary>
        /// Never throws from the service call: any exception is swallowed and the freshly built
        /// default response is returned, so callers see failures only through the contents of the
        /// result.
        /// </summary>
        public async Task<BranoTor.Models.Response.FeasibilityResponse> GetPackagesFromAddressAsync(FeasibilityRequest request, string apiKey)
        {
            var packageResponse = new BranoTor.Models.Response.FeasibilityResponse();
            try
            {
                // If the service returns null, that null replaces the default and reaches the
                // caller, which tests for it.
                packageResponse = await _packageService.GetPackages(request, apiKey);

            }
            catch (Exception)
            {
            }
            return packageResponse;
        }

        /// <summary>
        /// Checks the flags in a fixed order and throws on the first false one, so only one message
        /// is shown at a time; for example, with street name and city both invalid the user sees
        /// only "Fill in street name".
        /// </summary>
        public override void Validate()
        {
            if (!IsValidStreetNo)
            {
                throw new ArgumentException("Fill in street number");
            }
            if (!IsValidStreetName)
            {
                throw new ArgumentException("Fill in street name");
            }
            if (!IsValidSuburb)
            {
                throw new ArgumentException("Fill in suburb");
            }
            if (!IsValidCity)
            {
                throw new ArgumentException("Fill in city");
            }
            if (!IsValidProvince)
            {
                throw new ArgumentException("Fill in province");
            }
            if (!IsValidPostalCode)
            {
                throw new ArgumentException("Fill in postal code");
            }
        }

        /// <summary>
        /// Inspects five address fields and, for each one that is null or empty, enables its input
        /// and marks it invalid. For example, an address with an empty Street and every other field
        /// filled sets IsEnabledStreetName to true and IsValidStreetName to false, and the method
        /// returns false.
        /// </summary>
        public bool CheckAddressItems(Address addressDetails)
        {
            // Street number is not examined, so IsEnabledStreetNo and IsValidStreetNo keep
            // whatever values they already hold.
            if (string.IsNullOrEmpty(addressDetails.Street))
            {
                IsEnabledStreetName = true;
                // Flags are only ever raised to enabled and lowered to invalid here; filled fields
                // leave their existing flags untouched.
                IsValidStreetName = !IsEnabledStreetName;
            }
            if (string.IsNullOrEmpty(addressDetails.Suburb))
            {
                IsEnabledSuburb = true;
                IsValidSuburb = !IsEnabledSuburb;
            }
            if (string.IsNullOrEmpty(addressDetails.Town))
            {
                IsEnabledCity = true;
                IsValidCity = !IsEnabledCity;
            }
            if (string.IsNullOrEmpty(addressDetails.Province))
            {
                IsEnabledProvince = true;
                IsValidProvince = !IsEnabledProvince;
            }
            if (string.IsNullOrEmpty(addressDetails.PostalCodeBox))
            {
                IsEnabledPostalCode = true;
                IsValidPostalCode = !IsEnabledPostalCode;
            }

            // True only when none of the five fields is enabled. Because no enabled flag is reset
            // here, a field found empty on an earlier call keeps this returning false on later
            // calls for the same view model.
            return !IsEnabledStreetName && !IsEnabledSuburb && !IsEnabledCity && !IsEnabledProvince &&
                   !IsEnabledPostalCode;
        }
        /// <summary>
        /// Declared async void, so the alert runs without the navigation waiting for it, and an
        /// exception thrown here is not returned to the caller.
        /// </summary>
        public async override void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("AddressDetails"))
            {
                // The as cast yields null for a value of another type, and the null check below
                // then skips the field check.
                AddressDetails = parameters["AddressDetails"] as Address;
            }
            if (parameters.ContainsKey("Quote"))
            {
                Quote = parameters["Quote"] as Quote;
            }
            if (AddressDetails != null)
            {
                // A single alert covers every missing field; the enabled inputs show the user
                // which ones to fill in.
                if (!CheckAddressItems(AddressDetails))
                {
                    await _pageDialogService.DisplayAlertAsync("Information", "Please fill in missing address fields", "Ok");
                }
            }
        }
    }
}
