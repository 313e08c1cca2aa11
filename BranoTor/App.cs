/*
 * Starts the app by writing the bundled settings, with any environment overrides, into the shared
 * preferences, making sure the quotes table exists, and opening the map page inside a navigation
 * page. Prism calls RegisterTypes before OnInitialized. RegisterTypes decides which services are
 * shared and which are built anew on each resolve, and it names each page for navigation. The
 * settings and the table are in place before the first page and its view model are created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using HttpService;
using Newtonsoft.Json;
using Prism;
using Prism.Ioc;
using BranoTor.Helpers.Implementations;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.Helpers.Implementations;
using BranoTor.Models.Helpers.Interfaces;
using BranoTor.Services.Implementations;
using BranoTor.Services.Interfaces;
using BranoTor.ViewModels;
using BranoTor.Views;
using Xamarin.Forms;

namespace BranoTor
{
    /// <summary>
    /// The Prism application the platform head loads. It stores the settings the sign-in would have
    /// stored, then opens the address page inside a NavigationPage.
    /// </summary>
    public class App : PrismApplication
    {
        public App(IPlatformInitializer initializer) : base(initializer)
        {
        }

        protected override async void OnInitialized()
        {
            // The preference helper is registered as a singleton, so the instance StoreSettings
            // writes to is the one every later resolve gets.
            StoreSettings(Container.Resolve(typeof(ISharedPreferenceHelper)) as ISharedPreferenceHelper);
            // This is awaited before navigating, so the quotes table exists before any page can
            // read or write it.
            await ((IQuoteDbHelper)Container.Resolve(typeof(IQuoteDbHelper))).CreateQuoteTableAsync();
            // The path uses two keys registered below: a NavigationPage becomes the main page,
            // with MapPage as its root.
            await NavigationService.NavigateAsync("NavigationPage/MapPage");
        }

        /// <summary>
        /// Reads settings.json, shipped inside the app; an environment variable BRANOTOR_KEY (the key
        /// in capitals) overrides a value, so runs can point baseurl at the server's actual port.
        /// </summary>
        public static void StoreSettings(ISharedPreferenceHelper sharedPreferenceHelper)
        {
            // The resource name is the assembly's default namespace plus the file name. If the
            // file is not embedded, the stream is null and the StreamReader constructor throws
            // ArgumentNullException.
            using (var reader = new StreamReader(typeof(App).Assembly.GetManifestResourceStream("BranoTor.settings.json")))
            {
                var settings = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
                foreach (var setting in settings)
                {
                    // For example, key baseurl looks up BRANOTOR_BASEURL. If that variable is set,
                    // its value is stored under baseurl, otherwise the JSON value is; the stored
                    // key keeps its original case.
                    var value = Environment.GetEnvironmentVariable("BRANOTOR_" + setting.Key.ToUpperInvariant()) ?? setting.Value;
                    sharedPreferenceHelper.SetObj(value, setting.Key);
                }
            }
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Singletons give one instance for the app's lifetime, shared by every caller. Plain
            // Register is transient and gives a new instance on each resolve.
            containerRegistry.RegisterSingleton<ISharedPreferenceHelper, SharedPreferenceHelper>();
            containerRegistry.RegisterSingleton<IHttpService, HttpClientService>();
            containerRegistry.Register<IGeoService, GeoService>();
            containerRegistry.Register<IFeasibilityService, FeasibilityService>();
            containerRegistry.Register<IAccountService, AccountService>();
            containerRegistry.Register<IQuoteService, QuoteService>();
            containerRegistry.Register<IValidationHelper, ValidationHelper>();
            containerRegistry.Register<IAddOnHelper, AddOnHelper>();
            containerRegistry.Register<IQuoteDbHelper, QuoteDbHelper>();
            containerRegistry.Register<ICameraHelper, CameraHelper>();

            // Each page is registered under its class name, which is its key in navigation paths,
            // so renaming a page class changes its key. The second type is the view model Prism
            // binds to the page.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<MapPage, MapPageViewModel>();
            containerRegistry.RegisterForNavigation<AddressConfirmationPage, AddressConfirmationPageViewModel>();
            containerRegistry.RegisterForNavigation<PackagePage, PackagePageViewModel>();
            containerRegistry.RegisterForNavigation<PackageFilterPage, PackageFilterPageViewModel>();
            containerRegistry.RegisterForNavigation<AddOnPage, AddOnPageViewModel>();
            containerRegistry.RegisterForNavigation<VoipProductSelectionPage, VoipProductSelectionPageViewModel>();
            containerRegistry.RegisterForNavigation<VoipNumberSelectionPage, VoipNumberSelectionPageViewModel>();
            containerRegistry.RegisterForNavigation<VoipGeographicNumberSettingsPage, VoipGeographicNumberSettingsPageViewModel>();
            containerRegistry.RegisterForNavigation<VoipNumberSettingsPage, VoipNumberSettingsPageViewModel>();
            containerRegistry.RegisterForNavigation<VoipPortInNumberSettingsPage, VoipPortInNumberSettingsPageViewModel>();
            containerRegistry.RegisterForNavigation<VoipTermsAndConditionsPage, VoipTermsAndConditionsPageViewModel>();
            containerRegistry.RegisterForNavigation<InterimPackagePage, InterimPackagePageViewModel>();
            containerRegistry.RegisterForNavigation<QuotePage, QuotePageViewModel>();
            containerRegistry.RegisterForNavigation<SearchForClientPage, SearchForClientPageViewModel>();
            containerRegistry.RegisterForNavigation<SelectContactPage, SelectContactPageViewModel>();
            containerRegistry.RegisterForNavigation<ClientDetailsPage, ClientDetailsPageViewModel>();
            containerRegistry.RegisterForNavigation<SalesOrderSubmittedPage, SalesOrderSubmittedPageViewModel>();
        }
    }
}
