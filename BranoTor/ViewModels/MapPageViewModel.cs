/*
 * Lets the user pick a location on a map and hands the resolved address on to a confirmation page.
 * Typing in the search text asks the geo service for autocomplete suggestions. A suggestion, a
 * single search hit or a long press on the map is then turned into a formatted address and a pin,
 * which sets AddressQuery and SelectedLocation. Each of those lookups overwrites the shared
 * AddressDetails, and SaveAddress sends whichever value it holds last, together with Quote.
 * Autocomplete calls share one CancellationTokenSource, so a reply that arrives after a newer
 * request has started is swapped for a "Cancelled" response. OnNavigatingTo sets the starting pin
 * from GPS, or from a fixed fallback when GPS gives no fix.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator;
using Prism;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models;
using BranoTor.Models.Data;
using BranoTor.Models.Request;
using BranoTor.Models.Response;
using BranoTor.Services.Constants;
using BranoTor.Services.Interfaces;
using Xamarin.Forms.GoogleMaps;
using Position = Xamarin.Forms.GoogleMaps.Position;

namespace BranoTor.ViewModels
{
    public class MapPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Does every geo lookup here (autocomplete, address from Nad, address from coordinates),
        /// each time with GetApiKey().
        /// </summary>
        private readonly IGeoService _geoService;

        /// <summary>
        /// Sets AddressQuery to "" and AutoCompleteList to an empty list so bindings start
        /// non-null; the list setter also sets AutoCompleteListHeight to 0.
        /// </summary>
        public MapPageViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService, ISharedPreferenceHelper sharedPreferenceHelper,
            IGeoService geoService) :
            base(navigationService, pageDialogService, sharedPreferenceHelper)
        {
            _geoService = geoService;
            Title = "Select Location";
            AddressQuery = "";
            AutoCompleteList = new ObservableCollection<AutoComplete>();
            Quote = new Quote();
        }

        /// <summary>
        /// oldValue is the previous text and AddressQuery the current text. If the change is not a
        /// single-character edit, the result is an empty list, which clears the suggestions. For
        /// example, going from "Main" to "Main " calls the service, but pasting "Main Street" over
        /// "Main" (a difference of 7) does not.
        /// </summary>
        public async Task<ObservableCollection<AutoComplete>> ReturnAddressAutoCompleteResultsAsync(string oldValue)
        {
            var autoCompleteResult = new ObservableCollection<AutoComplete>();
            try
            {
                // Get AutoComplete List
                if (ShouldCallAutoComplete(oldValue, AddressQuery))
                {
                    // Send to geo api
                    var model = await GetAutoComplete(AddressQuery);

                    // A null model (service failure) or a null list (including the "Cancelled"
                    // response from GetAutoComplete) gives null, and AddressQueryTextChanged then
                    // keeps the current suggestions.
                    if (model != null && model.AutoComplete != null)
                        autoCompleteResult = new ObservableCollection<AutoComplete>(model.AutoComplete);
                    else
                        autoCompleteResult = null;
                }

                return autoCompleteResult;
            }
            catch (Exception e)
            {
                // On error the alert is shown and the empty list is returned, which clears the
                // suggestions.
                await _pageDialogService.DisplayAlertAsync("Error", e.Message,
                    "OK");
                return autoCompleteResult;
            }
        }

        /// <summary>
        /// Resolves the chosen suggestion's DocId through SetAddress. If autoCompleteItem is null,
        /// reading DocId throws; the catch shows that as an alert and leaves the list as it was.
        /// </summary>
        public async Task PinLocationOnMapOnListClickAsync(AutoComplete autoCompleteItem)
        {
            try
            {
                // Get Address Set
                var mapModel = await SetAddress(autoCompleteItem.DocId);

                if (mapModel != null)
                {
                    // SetAddress returns a MapModel with a null AddressQuery when the formatted
                    // address is blank; that case is treated the same as a failed lookup.
                    if (mapModel.AddressQuery == null)
                    {
                        AddressQuery = "";
                        // default(Position) is latitude 0, longitude 0.
                        SelectedLocation = default(Position);
                    }
                    else
                    {
                        AddressQuery = mapModel.AddressQuery;
                        SelectedLocation = mapModel.SelectedLocation;
                    }
                }
                else
                {
                    AddressQuery = "";
                    SelectedLocation = default(Position);
                }

                // Clearing the suggestions after pinning hides the list, and the setter brings its
                // height to 0.
                AutoCompleteList = new ObservableCollection<AutoComplete>();
            }
            catch (Exception e)
            {
                await _pageDialogService.DisplayAlertAsync("Error", e.Message,
                    "OK");
            }
        }

        /// <summary>
        /// The cast runs outside the try, so a non-Position argument throws here and reaches the
        /// generic catch in MapLongTouchGesture. The pin is still placed at the touched point when
        /// the reverse lookup fails.
        /// </summary>
        public async Task PinLocationOnMapOnLongTouchGestureAsync(object position)
        {
            // Convert object to position
            var touchPosition = (Position) position;

            try
            {
                // Create request model
                var addressFromCoordinatesRequest = new AddressFromCoordinatesRequest
                {
                    Latitude = touchPosition.Latitude,
                    Longitude = touchPosition.Longitude
                };

                // Make geo call
                AddressDetails = await _geoService.GetAddressFromCoordinates(addressFromCoordinatesRequest,
                    GetApiKey());
            }
            catch (Exception)
            {
                // A null AddressDetails makes SendGeoCodeResponseToConfirmationAsync do nothing,
                // so saving after a failed long-press lookup does not navigate.
                AddressDetails = null;
            }

            // Add GPS location to map
            SelectedLocation = new Position(touchPosition.Latitude, touchPosition.Longitude);

            // Get address
            if (AddressDetails != null)
            {
                if (AddressDetails.FormattedAddress == null)
                    AddressQuery = "";
                else
                    AddressQuery = AddressDetails.FormattedAddress;
            }
            else
            {
                AddressQuery = "";
            }
        }

        /// <summary>
        /// Runs when search is pressed. A single hit is pinned at once and an empty list is
        /// returned. Several hits are returned for the user to choose from. No hits, or a null
        /// model, returns an empty list.
        /// </summary>
        public async Task<ObservableCollection<AutoComplete>> ReturnLocationOrAddressAutoCompleteAsync()
        {
            try
            {
                // Get Results for AutoComplete List

                // Make geo code call
                var model = await GetAutoComplete(AddressQuery);

                if (model != null && model.AutoComplete != null && model.AutoComplete.Any())
                {
                    // A single hit is resolved straight away, the same way a tapped suggestion is,
                    // so the user does not have to pick it.
                    if (model.AutoComplete.Count == 1)
                    {
                        // This pinning also replaces AddressDetails, which is what SaveAddress
                        // sends on. A failed lookup (null) resets the text and pin, as picking a
                        // suggestion does.
                        var mapModel = await SetAddress(model.AutoComplete[0].DocId);
                        AddressQuery = mapModel == null ? "" : mapModel.AddressQuery;
                        SelectedLocation = mapModel == null ? default(Position) : mapModel.SelectedLocation;

                        return new ObservableCollection<AutoComplete>();
                    }

                    if (model.AutoComplete.Count > 1)
                        return new ObservableCollection<AutoComplete>(model.AutoComplete);
                }
                else if (model != null && !string.IsNullOrWhiteSpace(model.Status))
                {
                    // Any model that has no results but a non-blank Status reaches this alert.
                    // That includes the "Cancelled" response from GetAutoComplete, so a search
                    // superseded by a newer request also shows it.
                    await _pageDialogService.DisplayAlertAsync("Error",
                        "Please note that the location could not be found. Please use the pin in order to set desired location",
                        "OK");
                }

                return new ObservableCollection<AutoComplete>();
            }
            catch (Exception e)
            {
                await _pageDialogService.DisplayAlertAsync("Error", e.Message,
                    "OK");
                // SearchPressed assigns this null to AutoCompleteList, whose setter then skips the
                // height update, so the previous height stays.
                return null;
            }
        }

        /// <summary>
        /// Navigates only when AddressDetails is set; otherwise it silently does nothing. The
        /// confirmation page receives the keys "AddressDetails" and "Quote".
        /// </summary>
        public async Task SendGeoCodeResponseToConfirmationAsync()
        {
            try
            {
                // Navigate to AddressConfirmation
                if (AddressDetails != null)
                {
                    var navigationParams = new NavigationParameters
                    {
                        {"AddressDetails", AddressDetails},
                        {"Quote", Quote}
                    };
                    await _navigationService.NavigateAsync("AddressConfirmationPage",
                        navigationParams);
                }
            }
            catch (Exception e)
            {
                await _pageDialogService.DisplayAlertAsync("Error", e.Message,
                    "OK");
            }
        }

        /// <summary>
        /// Resolves in two steps. GetAddressFromNad gives coordinates, and those are
        /// reverse-geocoded by GetAddressFromCoordinates, whose result replaces the shared
        /// AddressDetails. Any exception returns null, including a null response being
        /// dereferenced. If the first call throws, AddressDetails keeps its earlier value; if the
        /// second returns null, AddressDetails becomes null before the throw.
        /// </summary>
        public async Task<MapModel> SetAddress(string addressNAD)
        {
            var mapResult = new MapModel();

            try
            {
                // Return Address From Nad
                var addressFromNad = new AddressFromNadRequest
                {
                    NadAddress = addressNAD
                };

                // Get Address From Nad
                var addressFromNadResponse = await _geoService.GetAddressFromNad(addressFromNad, GetApiKey());

                // Get Address From GPS Location
                var addressFromCoordinates = new AddressFromCoordinatesRequest
                {
                    Latitude = addressFromNadResponse.Latitude,
                    Longitude = addressFromNadResponse.Longitude
                };

                // The pin later uses the coordinates from this reverse lookup, not the ones from
                // the Nad response.
                var addressFromCoords = await _geoService.GetAddressFromCoordinates(addressFromCoordinates,
                    GetApiKey());

                // Get All Propeties Returned to Create and Display AddressDetails
                AddressDetails = addressFromCoords;

                // Normalise
                if (AddressDetails.PostalCodeBox != null && AddressDetails.PostalCodeStreet == null)
                    AddressDetails.PostalCodeStreet = AddressDetails.PostalCodeBox;

                // Runs after the first check, so when only Box was set it is false by now. It
                // covers the Street-only case, leaving both codes filled whenever either one was.
                if (AddressDetails.PostalCodeBox == null && AddressDetails.PostalCodeStreet != null)
                    AddressDetails.PostalCodeBox = AddressDetails.PostalCodeStreet;
            }
            catch (Exception)
            {
                return null;
            }

            // Get Address Formatted from Coords
            if (AddressDetails != null)
            {
                // AddressDetails has already been replaced at this point. A blank formatted
                // address therefore clears the text and pin in the callers, yet still leaves
                // details that SaveAddress can send.
                if (string.IsNullOrWhiteSpace(AddressDetails.FormattedAddress))
                    return mapResult;

                mapResult.AddressQuery = AddressDetails.FormattedAddress;
                mapResult.SelectedLocation = new Position(AddressDetails.Latitude, AddressDetails.Longitude);
                return mapResult;
            }

            return mapResult;
        }

        /// <summary>
        /// The token is not passed to the service, so an earlier HTTP call still runs to
        /// completion. Cancelling only marks it, so that when it finishes it returns "Cancelled"
        /// instead of results that are out of date. For example, typing "ab" and then "abc" cancels
        /// the "ab" source when the "abc" call starts.
        /// </summary>
        public async Task<AutoCompleteHttpResponse> GetAutoComplete(string query)
        {
            // Cancel the previous task, if any
            _cancellationTokenSource?.Cancel();
            try
            {
                // Prepare the new CancellationTokenSource
                var internalToken = _cancellationTokenSource = new CancellationTokenSource();

                var autoComplete = new AutoCompleteRequest
                {
                    Query = query
                };

                var model = await _geoService.GetAutoComplete(autoComplete, GetApiKey());

                if (!internalToken.IsCancellationRequested) return model;

                // A newer request superseded this one
                return new AutoCompleteHttpResponse
                {
                    Status = "Cancelled",
                    AutoComplete = null
                };
            }
            catch (Exception)
            {
                // Any service failure becomes null. Callers treat null as "keep the current list"
                // or "return empty".
                return null;
            }
        }

        /// <summary>
        /// Allows 50 per row, capped at 250. For example, 3 rows give 150, 7 rows give 250 rather
        /// than 350, and 0 rows give 0.
        /// </summary>
        public double GetAutoCompleteHeight(int count)
        {
            var height = count * 50;
            if (height > 250)
                height = 250;
            return height;
        }

        /// <summary>
        /// True only when the lengths differ by exactly one. "abc" to "abcd" gives true; "abc" to
        /// "a", "abc" to "abd", or either value null gives false.
        /// </summary>
        public bool ShouldCallAutoComplete(string oldValue, string newValue)
        {
            if (newValue != null && oldValue != null)
            {
                var changeDiff = Math.Abs(newValue.Length - oldValue.Length);
                if (changeDiff == 1) return true;
            }

            return false;
        }

        public bool IsLocationAvailable()
        {
            // Checks plugin support first, because CrossGeolocator.Current is only read once
            // support is confirmed.
            if (!CrossGeolocator.IsSupported)
                return false;
            return CrossGeolocator.Current.IsGeolocationAvailable;
        }

        public async Task<Plugin.Geolocator.Abstractions.Position> GetGpsLocation()
        {
            // Waits up to 10 seconds for a fix. Timeouts and denials throw to the caller, and
            // OnNavigatingTo swallows them.
            return await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(10));
        }

        #region Overrides

        /// <summary>
        /// Centres the map on the device position when it is available. Otherwise the map starts at
        /// a fixed fallback position, and the alert appears only when geolocation is unsupported or
        /// unavailable; a fix that times out or is refused gives the default location.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            // Because this is async void, navigation does not wait for the fix; SelectedLocation
            // changes once the fix or fallback is known.
            if (IsLocationAvailable())
            {
                Plugin.Geolocator.Abstractions.Position position = null;
                try
                {
                    position = await GetGpsLocation();
                }
                catch (Exception)
                {
                }

                if (position != null)
                {
                    // Move Camera to GPS Position
                    SelectedLocation = new Position(position.Latitude, position.Longitude);
                }
                else
                {
                    // If GPS Position is null then move to a default location
                    SelectedLocation = new Position(-25.9684000, 28.1216681);
                }
            }
            else
            {
                // GPS is not working
                await _pageDialogService.DisplayAlertAsync("GPS Connectivity", "GPS location could not be found.",
                    "OK");
                // This fallback differs from the one used when a fix fails or times out.
                SelectedLocation = new Position(-26.2341, 23.4678);
            }
        }

        #endregion         

        /// <summary>
        /// Set only in the constructor here and passed unchanged to AddressConfirmationPage.
        /// </summary>
        private Quote _quote;

        public Quote Quote
        {
            get => _quote;
            set
            {
                if (Equals(_quote, value))
                    return;
                _quote = value;
                OnPropertyChanged();
            }
        }

        private string _addressQuery;

        public string AddressQuery
        {
            get => _addressQuery;
            set
            {
                // Ordinal comparison, so a change only in letter case still raises a property
                // change.
                if (string.Equals(_addressQuery, value, StringComparison.Ordinal))
                    return;
                _addressQuery = value;
                OnPropertyChanged();
            }
        }

        private double _autoCompleteListHeight;

        public double AutoCompleteListHeight
        {
            get => _autoCompleteListHeight;
            set
            {
                if (_autoCompleteListHeight == value) return;
                _autoCompleteListHeight = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set by GPS start-up, by picking a suggestion, by a single search hit and by a long
        /// press; whichever runs last decides the pin.
        /// </summary>
        private Position _selectedLocation;

        public Position SelectedLocation
        {
            get => _selectedLocation;
            set
            {
                if (_selectedLocation == value) return;
                _selectedLocation = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Shared result of the latest address lookup; it is read by
        /// SendGeoCodeResponseToConfirmationAsync.
        /// </summary>
        private Address _addressDetails;

        public Address AddressDetails
        {
            get => _addressDetails;
            set
            {
                if (Equals(_addressDetails, value))
                    return;
                _addressDetails = value;
                OnPropertyChanged();
            }
        }

        private Task _taskResult;

        public Task TaskResult
        {
            get => _taskResult;
            set
            {
                if (Equals(_taskResult, value))
                    return;
                _taskResult = value;
                OnPropertyChanged();
            }
        }

        private ObservableCollection<AutoComplete> _autoCompleteList;

        public ObservableCollection<AutoComplete> AutoCompleteList
        {
            get => _autoCompleteList;
            set
            {
                // The change notification is raised before the height is recomputed. A null list
                // skips the height step, so the height keeps its previous value.
                if (Equals(_autoCompleteList, value)) return;
                _autoCompleteList = value;
                OnPropertyChanged(); 

                if (AutoCompleteList != null)
                    AutoCompleteListHeight = GetAutoCompleteHeight(AutoCompleteList.Count);
            }
        }

        /// <summary>
        /// Holds the source for the latest autocomplete request; GetAutoComplete cancels and
        /// replaces it on each call.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        #region Commands

        // AddressQueryTextChanged
        private DelegateCommand<string> _addressQueryTextChanged;

        /// <summary>
        /// The command parameter is the previous text, which is passed to
        /// ReturnAddressAutoCompleteResultsAsync as oldValue. A null result leaves the current
        /// suggestions in place.
        /// </summary>
        public DelegateCommand<string> AddressQueryTextChanged =>
            _addressQueryTextChanged ?? (_addressQueryTextChanged = new DelegateCommand<string>(
                async oldValue =>
                {
                    try
                    {
                        var returnedValues = await ReturnAddressAutoCompleteResultsAsync(oldValue);
                        if (returnedValues != null)
                            AutoCompleteList = returnedValues;
                    }
                    catch (HttpService.HttpServiceException me)
                    {
                        // Turns the HTTP status into the message shown to the user.
                        var message = ServiceConstants.HandleErrorCode(me.StatusCode);
                        await _pageDialogService.DisplayAlertAsync("Error", message,
                            "Ok");
                    }
                    catch (Exception)
                    {
                        // Any other failure is mapped through HttpStatusCode.Ambiguous to get a
                        // generic message.
                        var message = ServiceConstants.HandleErrorCode(HttpStatusCode.Ambiguous);
                        await _pageDialogService.DisplayAlertAsync("Error", message,
                            "Ok");
                    }
                    finally
                    {
                        EndLoader();
                    }
                }));

        // AutoCompleteItemSelected
        private DelegateCommand<AutoComplete> _autoCompleteItemSelected;

        /// <summary>
        /// Guarded by CanExecute. It shows "Finding Location..." until finally ends the loader,
        /// whether or not the lookup succeeds.
        /// </summary>
        public DelegateCommand<AutoComplete> AutoCompleteItemSelected =>
            _autoCompleteItemSelected ?? (_autoCompleteItemSelected = new DelegateCommand<AutoComplete>(
                async autoCompleteItem =>
                {
                    try
                    {
                        StartLoader("Finding Location...");

                        await PinLocationOnMapOnListClickAsync(autoCompleteItem);
                    }
                    catch (HttpService.HttpServiceException me)
                    {
                        var message = ServiceConstants.HandleErrorCode(me.StatusCode);
                        await _pageDialogService.DisplayAlertAsync("Error", message,
                            "Ok");
                    }
                    catch (Exception)
                    {
                        var message = ServiceConstants.HandleErrorCode(HttpStatusCode.Ambiguous);
                        await _pageDialogService.DisplayAlertAsync("Error", message,
                            "Ok");
                    }
                    finally
                    {
                        EndLoader();
                    }
                },
                CanExecute));

        // MapLongTouchGesture
        private DelegateCommand<object> _mapLongTouchGesture;

        /// <summary>
        /// The parameter is expected to be a Position. Anything else fails the cast and ends up in
        /// the generic catch below.
        /// </summary>
        public DelegateCommand<object> MapLongTouchGesture =>
            _mapLongTouchGesture ?? (_mapLongTouchGesture = new DelegateCommand<object>(
                async position =>
                {
                    try
                    {
                        StartLoader("Finding Location...");

                        await PinLocationOnMapOnLongTouchGestureAsync(position);
                    }
                    catch (HttpService.HttpServiceException me)
                    {
                        var message = ServiceConstants.HandleErrorCode(me.StatusCode);
                        await _pageDialogService.DisplayAlertAsync("Error", message,
                            "Ok");
                    }
                    catch (Exception)
                    {
                        var message = ServiceConstants.HandleErrorCode(HttpStatusCode.Ambiguous);
                        await _pageDialogService.DisplayAlertAsync("Error", message,
                            "Ok");
                    }
                    finally
                    {
                        EndLoader();
                    }
                }));

        // SearchPressed
        private DelegateCommand _searchPressed;

        public DelegateCommand SearchPressed =>
            _searchPressed ?? (_searchPressed = new DelegateCommand(
                async () =>
                {
                    try
                    {
                        // Assigned directly, so the null returned after an error clears the list
                        // binding.
                        AutoCompleteList = await ReturnLocationOrAddressAutoCompleteAsync();
                    }
                    catch (HttpService.HttpServiceException me)
                    {
                        var message = ServiceConstants.HandleErrorCode(me.StatusCode);
                        await _pageDialogService.DisplayAlertAsync("Error", message,
                            "Ok");
                    }
                    catch (Exception)
                    {
                        var message = ServiceConstants.HandleErrorCode(HttpStatusCode.Ambiguous);
                        await _pageDialogService.DisplayAlertAsync("Error", message,
                            "Ok");
                    }
                    finally
                    {
                        EndLoader();
                    }
                }));

        // SaveAddress
        private DelegateCommand _saveAddress;

        /// <summary>
        /// Guarded by CanExecute. It only navigates when an earlier lookup has left AddressDetails
        /// set.
        /// </summary>
        public DelegateCommand SaveAddress =>
            _saveAddress ?? (_saveAddress = new DelegateCommand(
                async () =>
                {
                    try
                    {
                        await SendGeoCodeResponseToConfirmationAsync();
                    }
                    catch (HttpService.HttpServiceException me)
                    {
                        var message = ServiceConstants.HandleErrorCode(me.StatusCode);
                        await _pageDialogService.DisplayAlertAsync("Error", message,
                            "Ok");
                    }
                    finally
                    {
                        EndLoader();
                    }
                },
                CanExecute));

        #endregion
    }
}
