/*
 * Holds the state of a package-selection page, fills it from navigation parameters, and narrows
 * and orders the package list for display. On arrival, OnNavigatingTo copies packages, add-ons,
 * interim packages, the quote and filter groups into properties, then runs FilterPackages through
 * SetFilteredPackages and sorts the result with SortPackageList. FilterPackages chains the filters
 * in a fixed order. Each filter returns a new list and falls back to its input when nothing
 * matches. Tapping a package passes the chosen package and the shared quote on to the add-on page.
 * Tapping the filter button passes the full lists and current filter groups to the filter page.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BranoTor.Constants;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.Data;
using Xamarin.Forms.Internals;

namespace BranoTor.ViewModels
{
    public class PackagePageViewModel : ViewModelBase
    {
        private Quote _quote;
        /// <summary>
        /// The full list received through navigation; filtering always starts from this, so earlier
        /// filter results never compound.
        /// </summary>
        private List<Package> _packages;
        /// <summary>
        /// The bound display list, rebuilt on each arrival as the filtered and then sorted copy of
        /// Packages.
        /// </summary>
        private List<Package> _filteredPackages;
        private ObservableCollection<FilterGroup<object>> _packageFilterGroup;
        private Package _selectedPackage;
        private List<AddOn> _addOns;
        private List<InterimPackage> _interimPackages;
        /// <summary>
        /// The single interim entry forwarded when a package is tapped; it is chosen from
        /// InterimPackages on arrival and may be replaced on tap.
        /// </summary>
        private InterimPackage _interimPackage;

        public Quote Quote
        {
            get { return _quote; }
            set
            {
                // Skipping equal values avoids raising PropertyChanged again when the same quote
                // instance is reassigned; every property below follows this pattern.
                if (Equals(_quote, value))
                    return;

                _quote = value;
                OnPropertyChanged(nameof(Quote));
            }
        }

        public List<Package> Packages
        {
            get { return _packages; }
            set
            {
                if (Equals(_packages, value))
                    return;

                _packages = value;
                OnPropertyChanged(nameof(Packages));
            }
        }
        public List<Package> FilteredPackages
        {
            get { return _filteredPackages; }
            set
            {
                if (Equals(_filteredPackages, value))
                    return;

                _filteredPackages = value;
                OnPropertyChanged(nameof(FilteredPackages));
            }
        }

        public ObservableCollection<FilterGroup<object>> PackageFilterGroup
        {
            get { return _packageFilterGroup; }
            set
            {
                if (Equals(_packageFilterGroup, value))
                    return;

                _packageFilterGroup = value;
                OnPropertyChanged(nameof(PackageFilterGroup));
            }
        }

        public Package SelectedPackage
        {
            get { return _selectedPackage; }
            set
            {
                if (Equals(_selectedPackage, value))
                    return;

                _selectedPackage = value;
                OnPropertyChanged(nameof(SelectedPackage));
            }
        }

        public List<AddOn> AddOns
        {
            get { return _addOns; }
            set
            {
                if (Equals(_addOns, value))
                    return;

                _addOns = value;
                OnPropertyChanged(nameof(AddOns));
            }
        }
        public List<InterimPackage> InterimPackages
        {
            get { return _interimPackages; }
            set
            {
                if (Equals(_interimPackages, value))
                    return;

                _interimPackages = value;
                OnPropertyChanged(nameof(InterimPackages));
            }
        }
        public InterimPackage InterimPackage
        {
            get { return _interimPackage; }
            set
            {
                if (Equals(_interimPackage, value))
                    return;

                _interimPackage = value;
                OnPropertyChanged(nameof(InterimPackage));
            }
        }

        /// <summary>
        /// Because this is an expression-bodied property, each read builds a new command; the tap
        /// counter it checks lives on the view model, so the guard still holds across instances.
        /// </summary>
        public DelegateCommand<Package> PackageItemTapped => new DelegateCommand<Package>(async (package) =>
        {
            // Only the first tap navigates; later taps are ignored until OnNavigatedTo resets the
            // counter to 0. This keeps repeated quick taps from opening the add-on page more than
            // once.
            TouchCount++;
            if (TouchCount <= 1)
            {
                if (package != null)
                {
                    // The tapped package's term is written into the shared Quote before the quote
                    // is forwarded. A null package skips this and still navigates with a null
                    // "Package" entry.
                    Quote.SelectedContractTerm = package.ContractTerm;
                    // For one named provider with an active fibre status, the interim entry picked
                    // on arrival is replaced by a fresh empty InterimPackage before navigation.
                    if (package.ProviderName == "Mirirex" && package.FibreStatus.ToLowerInvariant() == "active")
                    {
                        InterimPackage = new InterimPackage();
                    }
                }

                var navigationparams = new NavigationParameters
                {
                    {"Package", package },
                    {"AddOns", AddOns },
                    {"Interim", InterimPackage },
                    {"Quote", Quote }
                };

                await _navigationService.NavigateAsync("AddOnPage", navigationparams);
            }
        }, CanExecute);

        public DelegateCommand FilterTapped => new DelegateCommand(async () =>
        {
            // The filter page gets the full unfiltered list and the whole interim list rather than
            // the single picked entry. This lets it send them back under the same keys that
            // OnNavigatingTo reads.
            var navigationparams = new NavigationParameters
            {
                {"Packages", Packages },
                {"PackagesFilter", PackageFilterGroup },
                {"AddOns", AddOns },
                {"Interim", InterimPackages },
                {"Quote", Quote }
            };

            await _navigationService.NavigateAsync("PackageFilterPage", navigationparams);
        });

        public PackagePageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
                ISharedPreferenceHelper preferenceHelper) : base(navigationService, pageDialogService, preferenceHelper)
        {
            Title = "Select a Package";
            // A fresh Quote and an empty filter group give tap handling and SetFilteredPackages
            // non-null values before any navigation parameters arrive; with the empty group,
            // filtering is skipped.
            Quote = new Quote();
            PackageFilterGroup = new ObservableCollection<FilterGroup<object>>();
        }

        /// <summary>
        /// Keeps packages whose named string property equals the title of any checked filter, read
        /// by reflection. This ORs the choices within one group. Example: with providers A and B
        /// checked and 5 packages (2 from A, 1 from B), 3 are returned.
        /// </summary>
        public async Task<List<Package>> FilterByItem(List<Package> packagesToFilter, List<Filter<object>> filterCriteria, string property)
        {
            var filteredPackages = new List<Package>();
            // Value holds the checkbox state and is cast straight to bool, so every filter item in
            // the group must carry a boolean Value.
            filterCriteria.Where(filterItem => (bool)filterItem.Value == true)
                .ToList()
                .ForEach(filterItem =>
                {
                    filteredPackages.AddRange(packagesToFilter.Where(packageItem => ((string)packageItem.GetType().GetProperty(property).GetValue(packageItem)).Equals(filterItem.Title)));
                });

            // When nothing is checked, or no package matches, the input is returned unchanged, so
            // this stage then has no effect on the chain.
            if (filteredPackages.Count == 0)
            {
                filteredPackages = packagesToFilter;
            }

            return await Task.FromResult(filteredPackages);
        }

        public async Task<List<Package>> FilterByBandwidth(List<Package> packagesToFilter, List<Filter<object>> filterCriteria)
        {
            var filteredPackages = new List<Package>();
            filterCriteria.Where(filterItem => filterItem.Title == "Bandwidth").ForEach(filterItem =>
            {
                packagesToFilter.ForEach(packageItem =>
                {
                    // Speed is the leading number before "Mbps" in the package name. Example:
                    // "50Mbps / 200GB" gives 50, which is kept against a slider value of 100.7
                    // because that truncates to 100.
                    var speed = Convert.ToInt16(packageItem.Name.Substring(0, packageItem.Name.IndexOf("Mbps", StringComparison.OrdinalIgnoreCase)));
                    var val = Convert.ToDecimal(filterItem.SelectedValue);
                    if (speed <= Math.Truncate(val))
                    {
                        filteredPackages.Add(packageItem);
                    }
                });
            });

            if (filteredPackages.Count == 0)
            {
                filteredPackages = packagesToFilter;
            }

            return await Task.FromResult(filteredPackages);
        }

        public async Task<List<Package>> FilterByDataCap(List<Package> packagesToFilter, List<Filter<object>> filterCriteria)
        {
            var filteredPackages = new List<Package>();
            filterCriteria.Where(filterItem => filterItem.Title == "Data Cap").ForEach(filterItem =>
            {
                packagesToFilter.ForEach(packageItem =>
                {
                    // The data cap is the text after the first '/'. Example: "50Mbps / 200GB"
                    // becomes "200GB" and then 200. Names without a second segment or without "GB"
                    // are not added.
                    var splitString = packageItem.Name.Split('/');
                    if (splitString != null && splitString.Length >= 2)
                    {
                        var dataCap = splitString[1].Trim();
                        if (dataCap.Contains("GB"))
                        {
                            // If the text before "GB" does not parse, val stays 0, so that package
                            // passes any non-negative cap.
                            int.TryParse(dataCap.Substring(0, dataCap.IndexOf("GB", StringComparison.InvariantCultureIgnoreCase)), out int val);
                            var filterVal = Convert.ToDecimal(filterItem.SelectedValue);
                            if (val <= Math.Truncate(filterVal))
                            {
                                filteredPackages.Add(packageItem);
                            }
                        }
                    }
                });
            });

            if (filteredPackages.Count == 0)
            {
                filteredPackages = packagesToFilter;
            }
            return await Task.FromResult(filteredPackages);
        }

        public async Task<List<Package>> FilterByPrice(List<Package> packagesToFilter, List<Filter<object>> filterCriteria)
        {
            var filteredPackages = new List<Package>();
            filterCriteria.Where(filterItem => filterItem.Title == "Price").ForEach(filterItem =>
            {
                packagesToFilter.ForEach(packageItem =>
                {
                    // Price is compared with the untruncated slider value, unlike bandwidth and
                    // data cap.
                    if (packageItem.Price <= Convert.ToDecimal(filterItem.SelectedValue))
                    {
                        filteredPackages.Add(packageItem);
                    }
                });
            });

            if (filteredPackages.Count == 0)
            {
                filteredPackages = packagesToFilter;
            }
            return await Task.FromResult(filteredPackages);
        }

        /// <summary>
        /// Orders packages first by the preferred provider order and then by the preferred fibre
        /// status order. OrderBy and ThenBy are stable, so ties keep their filtered order. A null
        /// list is returned as is.
        /// </summary>
        public async Task<List<Package>> SortPackageList(List<Package> packagesToFilter)
        {
            if (packagesToFilter != null)
            {
                // Providers that are not in the preference list are appended, so every provider
                // gets a real index. Example: preferences [A, B] with packages from C and A give
                // [A, B, C], so A sorts before C.
                var providerNamePreferences = await GetUnfilteredProviders(packagesToFilter, ProviderNameConstants.GetFibreProviderPreferences());
                // Status preferences are not extended, so a status missing from them gets index -1
                // and sorts ahead of listed statuses within the same provider.
                var statusPreferences = FibrePackageStatusConstants.GetFibrePackageStatusPreferences();

                return await Task.FromResult(packagesToFilter.OrderBy(x => providerNamePreferences.IndexOf(x.ProviderName))
                                                            .ThenBy(x => statusPreferences.IndexOf(x.FibreStatus)).ToList());
            }

            return await Task.FromResult(packagesToFilter);
        }

        public async Task<List<Package>> SetFilteredPackages(List<Package> packagesToFilter, ObservableCollection<FilterGroup<object>> filterGroup)
        {
            // Filtering runs only when both the list and the groups exist and at least one group
            // is present; otherwise the input list is returned unchanged.
            return packagesToFilter != null && filterGroup != null && filterGroup.Any() ? await FilterPackages(packagesToFilter, filterGroup) : packagesToFilter;
        }

        public async Task<List<string>> GetUnfilteredProviders(List<Package> packages, List<string> preferences)
        {
            // The copy keeps the constant preference list unmodified when unseen provider names
            // are appended.
            var completePreferences = new List<string>();
            completePreferences.AddRange(preferences);

            packages.ForEach(packageItem =>
            {
                if (!completePreferences.Contains(packageItem.ProviderName))
                {
                    completePreferences.Add(packageItem.ProviderName);
                }
            });

            return await Task.FromResult(completePreferences);
        }

        /// <summary>
        /// Applies the stages in order: provider, data type, contract term, then bandwidth, data
        /// cap and price from the "General" group. Each stage narrows the previous result. Any
        /// stage that would leave nothing is skipped through the filters' fallback. If either
        /// argument is null, an empty list is returned.
        /// </summary>
        public async Task<List<Package>> FilterPackages(List<Package> packages, ObservableCollection<FilterGroup<object>> packageFilterGroup)
        {
            List<Package> lstPackages = new List<Package>();
            if (packages != null && packageFilterGroup != null)
            {
                // Each filter builds a new list rather than changing its input, so the caller's
                // Packages list stays intact.
                lstPackages = packages;
                // The group is looked up by name, and its filter items are flattened into the list
                // each filter expects.
                lstPackages = await FilterByItem(lstPackages, packageFilterGroup
                                                                .FirstOrDefault(arg => arg.GroupName == "Provider")
                                                                .ToList(), "ProviderName");

                lstPackages = await FilterByItem(lstPackages, packageFilterGroup
                                                                .FirstOrDefault(arg => arg.GroupName == "Data Type")
                                                                .ToList(), "DataType");

                lstPackages = await FilterByItem(lstPackages, packageFilterGroup
                                                                .FirstOrDefault(arg => arg.GroupName == "Contract Term")
                                                                .ToList(), "ContractTerm");

                lstPackages = await FilterByBandwidth(lstPackages, packageFilterGroup
                                                                .FirstOrDefault(arg => arg.GroupName == "General")
                                                                .ToList());

                lstPackages = await FilterByDataCap(lstPackages, packageFilterGroup
                                                                .FirstOrDefault(arg => arg.GroupName == "General")
                                                                .ToList());

                lstPackages = await FilterByPrice(lstPackages, packageFilterGroup
                                                                .FirstOrDefault(arg => arg.GroupName == "General")
                                                                .ToList());
            }
            return lstPackages;
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("Packages"))
            {
                // The `as` casts leave a property null if a parameter has an unexpected type. A
                // key that is absent keeps the property's previous value instead.
                Packages = parameters["Packages"] as List<Package>;
            }

            if (parameters.ContainsKey("AddOns"))
            {
                AddOns = parameters["AddOns"] as List<AddOn>;
            }

            if (parameters.ContainsKey("Interim"))
            {
                InterimPackages = parameters["Interim"] as List<InterimPackage>;
                if (InterimPackages != null && InterimPackages.Any())
                {
                    // The interim list is narrowed to the entry whose provider string matches; if
                    // none matches, InterimPackage becomes null.
                    InterimPackage = InterimPackages.FirstOrDefault(interimPackageItem => interimPackageItem.FibreProvider == "Mirirex  Fibre");
                }
            }

            if (parameters.ContainsKey("Quote"))
            {
                Quote = parameters["Quote"] as Quote;
            }

            if (parameters.ContainsKey("PackagesFilter"))
            {
                PackageFilterGroup = parameters["PackagesFilter"] as ObservableCollection<FilterGroup<object>>;
            }

            // Filtering must come before sorting so the sort orders only the packages that stay
            // visible. FilteredPackages is set twice, so the view first receives the unsorted
            // result.
            FilteredPackages = await SetFilteredPackages(Packages, PackageFilterGroup);
            FilteredPackages = await SortPackageList(FilteredPackages);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // Re-enables package taps whenever this page is shown again, for example after
            // returning from the add-on page.
            TouchCount = 0;
        }
    }
}
