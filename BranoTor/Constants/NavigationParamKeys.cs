/*
 * Lists string keys for navigation parameters; all 19 values differ, so no two keys collide in one
 * parameter set.
 */
namespace BranoTor.Constants
{
    public static class NavigationParamKeys
    {
        public const string AddressDetails = "AddressDetails";
        public const string Packages = "Packages";
        public const string Package = "Package";
        public const string AddOns = "AddOns";
        public const string Interim = "Interim";
        public const string Back = "Back";
        public const string VoipAddOn = "VoipAddOn";
        /// <summary>
        /// The key text is "AddOnPackage", not "SelectedPackage", so a reader of this parameter
        /// must use the constant and not its name.
        /// </summary>
        public const string SelectedPackage = "AddOnPackage";
        public const string Quote = "Quote";
        public const string Cart = "Cart";
        public const string PackagesFilter = "PackagesFilter";
        public const string Contact = "Contact";
        public const string Account = "Account";
        public const string Mode = "Mode";
        public const string FinalQuote = "FinalQuote";
        public const string RootPage = "RootPage";
        public const string Username = "Username";
        public const string DatabaseQuote = "DatabaseQuote";
        public const string Media = "Media";
    }
}
