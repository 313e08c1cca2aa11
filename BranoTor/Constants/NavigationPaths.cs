/*
 * Lists the root route and 20 page route names; every page route's value is identical to its
 * constant name.
 */
namespace BranoTor.Constants
{
    public static class NavigationPaths
    {
        /// <summary>
        /// The single slash is the only value that is not a page name.
        /// </summary>
        public const string NavigationRoot = "/";

        public const string LoginPage = "LoginPage";

        public const string DashboardPage = "DashboardPage";

        public const string AddressConfirmationPage = "AddressConfirmationPage";

        public const string MapPage = "MapPage";

        public const string PackageFilterPage = "PackageFilterPage";

        public const string PackagePage = "PackagePage";

        public const string AddOnPage = "AddOnPage";

        /// <summary>
        /// Because each value equals its name, renaming a constant without editing its value leaves
        /// the route text unchanged, so both must be edited together to keep them matching.
        /// </summary>
        public const string VoipGeographicNumberSettingsPage = "VoipGeographicNumberSettingsPage";

        public const string VoipNumberSelectionPage = "VoipNumberSelectionPage";

        public const string VoipNumberSettingsPage = "VoipNumberSettingsPage";

        public const string VoipPortInNumberSettingsPage = "VoipPortInNumberSettingsPage";

        public const string VoipProductSelectionPage = "VoipProductSelectionPage";

        public const string VoipTermsAndConditionsPage = "VoipTermsAndConditionsPage";

        public const string SearchForClientPage = "SearchForClientPage";

        public const string ClientDetailsPage = "ClientDetailsPage";

        public const string SelectContactPage = "SelectContactPage";

        public const string InterimPackagePage = "InterimPackagePage";

        public const string QuotePage = "QuotePage";

        public const string SalesOrderSubmittedPage = "SalesOrderSubmittedPage";

        public const string QuoteSummaryPage = "QuoteSummaryPage";
    }
}
