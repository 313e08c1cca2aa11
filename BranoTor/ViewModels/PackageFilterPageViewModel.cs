/*
 * Backs a filter page for packages. On arrival it takes the package list and any filter set from
 * the navigation parameters, and builds filters from the packages when no filters exist yet.
 * Provider, data type and contract term become on/off switch filters. Bandwidth, data cap and
 * price become slider filters, with maxima parsed from package names and prices. ApplyFilter sends
 * the filter set back with the packages, add-ons, interim packages and quote it received, while
 * CloseModal sends back an empty set.
 */
using HttpService.Models.Comms;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.Data;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BranoTor.ViewModels
{
    public class PackageFilterPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Groups mix switch filters, whose Value is a bool, with slider filters, whose Value is an
        /// int maximum, so the element type is dynamic.
        /// </summary>
        private ObservableCollection<FilterGroup<dynamic>> _packageFilterGroup;
        private List<Package> _packages;
        private Quote _quote;
        private List<AddOn> _addOns;
        private List<InterimPackage> _interimPackages;

        public ObservableCollection<FilterGroup<dynamic>> PackageFilterGroup
        {
            get => _packageFilterGroup;
            set
            {
                // Equals on these reference types compares identity, so assigning the same
                // collection again raises no change notification, even after its contents changed.
                if (Equals(_packageFilterGroup, value))
                {
                    return;
                }

                _packageFilterGroup = value;
                OnPropertyChanged(nameof(PackageFilterGroup));
            }
        }

        public List<Package> Packages
        {
            get => _packages;
            set
            {
                if (Equals(_packages, value))
                {
                    return;
                }

                _packages = value;
                OnPropertyChanged(nameof(Packages));
            }
        }

        public Quote Quote
        {
            get => _quote;
            set
            {
                if (Equals(_quote, value))
                {
                    return;
                }

                _quote = value;
                OnPropertyChanged(nameof(Quote));
            }
        }

        public List<AddOn> AddOns
        {
            get => _addOns;
            set
            {
                if (Equals(_addOns, value))
                {
                    return;
                }

                _addOns = value;
                OnPropertyChanged(nameof(AddOns));
            }
        }

        public List<InterimPackage> InterimPackages
        {
            get => _interimPackages;
            set
            {
                if (Equals(_interimPackages, value))
                {
                    return;
                }

                _interimPackages = value;
                OnPropertyChanged(nameof(InterimPackages));
            }
        }

        /// <summary>
        /// The getter builds a new command each time it is read, and both commands use the base
        /// class CanExecute.
        /// </summary>
        public DelegateCommand CloseModal => new DelegateCommand(async () =>
        {
            // A new empty set is sent back under "PackagesFilter" so the previous screen drops its
            // filters, and the set this page held is left as it was.
            PackageFilterGroup = new ObservableCollection<FilterGroup<dynamic>>();

            var parameters = new NavigationParameters
            {
                { "PackagesFilter", PackageFilterGroup }
            };

            await _navigationService.GoBackAsync(parameters);
        }, CanExecute);

        public DelegateCommand ApplyFilter => new DelegateCommand(async () =>
        {
            // The same package, add-on, interim and quote objects received in OnNavigatingTo go
            // back next to the current filter selections.
            var parameters = new NavigationParameters
            {
                { "PackagesFilter", PackageFilterGroup }, { "Packages", Packages },
                { "AddOns", AddOns }, { "Interim", InterimPackages }, { "Quote", Quote }
            };

            await _navigationService.GoBackAsync(parameters);
        }, CanExecute);

        public PackageFilterPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            ISharedPreferenceHelper sharedPreferenceHelper) : base(navigationService, pageDialogService,
            sharedPreferenceHelper)
        {
            Title = "Filter";
            // Starting with an empty set lets the Any() check in OnNavigatingTo build filters on
            // the first arrival that brings packages but no filter set.
            PackageFilterGroup = new ObservableCollection<FilterGroup<dynamic>>();
        }

        public ObservableCollection<FilterGroup<dynamic>> ReturnFilters(List<Package> packages)
        {
            // Groups are added in a fixed order: Provider, General sliders, Data Type, Contract
            // Term. Distinct keeps first-seen order, so switch titles follow the package list. An
            // empty list gives three empty switch groups and sliders with maximum 0.
            var filterGroups = new ObservableCollection<FilterGroup<dynamic>>();

            var distinctProviderNames = packages.Select(packageItem => packageItem.ProviderName).Distinct().ToArray();

            var distinctDataTypes = packages.Select(packageItem => packageItem.DataType).Distinct().ToArray();

            var distinctContractTerms = packages.Select(packageItem => packageItem.ContractTerm).Distinct().ToArray();

            var maxBandwidth = GetMaxBandwidth(packages);
            var maxDataCap = GetMaxDataCap(packages);
            var maxPrice = GetMaxPrice(packages);

            filterGroups.Add(CreateSwitchFilterList("Provider", distinctProviderNames));
            // Convert.ToInt32 rounds the decimal price to the nearest integer, ties to even, so a
            // top price of 299.99 gives a slider maximum of 300.
            filterGroups.Add(CreateSliderFilterList("General", maxBandwidth, Convert.ToInt32(maxPrice), maxDataCap));
            filterGroups.Add(CreateSwitchFilterList("Data Type", distinctDataTypes));
            filterGroups.Add(CreateSwitchFilterList("Contract Term", distinctContractTerms));
            return filterGroups;
        }

        public FilterGroup<dynamic> CreateSwitchFilterList(string title, string[] titleArray)
        {
            var filterGroup = new FilterGroup<dynamic>(title);
            // Every switch starts off (false), so a fresh group selects nothing. Duplicate titles
            // would each get a switch, which is why ReturnFilters passes Distinct values.
            titleArray.ForEach(filterItem => filterGroup.Add(new Filter<dynamic>
            {
                Title = filterItem,
                Value = false
            }));


            return filterGroup;
        }

        public FilterGroup<dynamic> CreateSliderFilterList(string title, int maxBandwidth, int maxPrice, int maxDataCap)
        {
            return new FilterGroup<dynamic>(title)
            {
                CreateSliderFilter("Bandwidth", maxBandwidth),
                CreateSliderFilter("Data Cap", maxDataCap),
                CreateSliderFilter("Price", maxPrice)
            };
        }

        public Filter<dynamic> CreateSliderFilter(string title, int maxValue)
        {
            // Value holds the slider's upper bound and SelectedValue its position, starting at 0.
            return new Filter<dynamic>
            {
                Title = title,
                Value = maxValue,
                SelectedValue = 0
            };
        }

        public int GetMaxBandwidth(List<Package> packages)
        {
            try
            {
                var maxBandwidth = 0;
                packages.ForEach(packageItem =>
                {
                    // Bandwidth is the leading number of the package name up to "Mbps", e.g.
                    // "100Mbps / 200GB" gives 100. Convert.ToInt16 caps it at 32767, and a name
                    // without "Mbps" adds nothing.
                    var speedEnd = packageItem.Name.IndexOf("Mbps", StringComparison.OrdinalIgnoreCase);
                    if (speedEnd < 0)
                        return;
                    // A leading part that is not a number, or is above 32767, throws here, and the
                    // outer catch then returns 0 for the whole list, not just for that package.
                    var value = Convert.ToInt16(packageItem.Name.Substring(0, speedEnd));

                    maxBandwidth = value > maxBandwidth
                        ? value
                        : maxBandwidth;
                });

                return maxBandwidth;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        public int GetMaxDataCap(List<Package> packages)
        {
            try
            {
                var maxDataCap = 0;
                packages.ForEach(packageItem =>
                {
                    // Example: "100Mbps / 200GB" splits into "100Mbps " and " 200GB", and the
                    // trimmed second part gives "200" and value 200. A name without "/" is
                    // skipped.
                    var dataCap = packageItem.Name.Split('/');
                    // Errors inside this block are swallowed per package, so the remaining
                    // packages are still scanned. A throw from Split itself reaches the outer
                    // catch and yields 0.
                    try
                    {
                        if (dataCap != null && dataCap.Length >= 2)
                        {
                            var dataCapText = dataCap[1].Trim();

                            // Contains is case-sensitive while IndexOf ignores case, so only names
                            // with upper-case GB reach the parse. A failed TryParse leaves value
                            // at 0, which never raises the maximum.
                            if (dataCapText.Contains("GB"))
                            {
                                int.TryParse(dataCapText.Substring(0, dataCapText.IndexOf("GB", StringComparison.InvariantCultureIgnoreCase)), out var value);

                                maxDataCap = value > maxDataCap
                                    ? value
                                    : maxDataCap;
                            }
                        }

                    }
                    catch (Exception exception)
                    {
                        // ignored
                    }
                });

                return maxDataCap;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        public decimal GetMaxPrice(List<Package> packages)
        {
            try
            {
                // Starting from zero means an empty list, or one whose prices are all zero or
                // below, returns 0.
                var maxPrice = default(decimal);
                packages.ForEach(packageItem => { maxPrice = packageItem.Price > maxPrice ? packageItem.Price : maxPrice; });

                return maxPrice;
            }
            catch (Exception e)
            {
                return decimal.Zero;
            }
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // The filter set is read before Packages, so an incoming non-empty set is kept and
            // filters are rebuilt only when the set is empty.
            if (parameters.ContainsKey("PackagesFilter"))
            {
                // The instance held so far is emptied in place before the reference is swapped.
                // The direct cast throws if the value is not this collection type, unlike the as
                // casts below, which give null.
                PackageFilterGroup.Clear();
                PackageFilterGroup = (ObservableCollection<FilterGroup<dynamic>>)parameters["PackagesFilter"];
            }

            if (parameters.ContainsKey("Packages"))
            {
                Packages = parameters["Packages"] as List<Package>;

                // A null filter set, which a null PackagesFilter value produces, skips building.
                // So does a Packages value that is not a List<Package>.
                if (Packages != null && PackageFilterGroup != null && !PackageFilterGroup.Any())
                {
                    PackageFilterGroup = ReturnFilters(Packages);
                }
            }

            if (parameters.ContainsKey("Quote"))
            {
                Quote = parameters["Quote"] as Quote;
            }

            if (parameters.ContainsKey("AddOns"))
            {
                AddOns = parameters["AddOns"] as List<AddOn>;
            }

            if (parameters.ContainsKey("Interim"))
            {
                InterimPackages = parameters["Interim"] as List<InterimPackage>;
            }
        }
    }
}
