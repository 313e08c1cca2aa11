/*
 * Supplies the progress texts shown while work runs; every value ends in three dots.
 */
namespace BranoTor.Constants
{
    public static class LoaderConstants
    {
        /// <summary>
        /// Code refers to the constant name, so changing a value changes only the displayed
        /// wording.
        /// </summary>
        public const string FetchingPackages = "Fetching Packages...";

        public const string SearchingAccounts = "Searching Accounts...";

        public const string FetchingCustomer = "Fetching Customer...";

        public const string FetchingContacts = "Fetching Contacts...";

        public const string ProcessingQuote = "Processing Quote...";

        public const string CheckingQuotes = "Checking Quotes...";

        public const string LoggingIn = "Logging In...";

        public const string CreatingContact = "Creating Contact...";

        public const string UpdatingContact = "Updating Contact...";

        public const string CreatingAccount = "Creating Account...";

        public const string UpdatingAccount = "Updating Account...";

        public const string CreatingQuote = "Creating Quote...";

        /// <summary>
        /// PleaseWait is the only text here not tied to a named task.
        /// </summary>
        public const string PleaseWait = "Please Wait...";

        public const string FinalisingQuote = "Finalizing quote submission...";
    }
}
