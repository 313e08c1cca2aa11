/*
 * Holds the text for alert titles, button captions, confirmation questions and error messages.
 */
namespace BranoTor.Constants
{
    public static class PageDialogConstants
    {
        /// <summary>
        /// These one-word values are title or button captions; the names are upper case but the
        /// values are in normal case, so OK holds "Ok".
        /// </summary>
        public const string WARNING = "Warning";

        public const string ERROR = "Error";

        public const string OK = "Ok";

        public const string CONTINUE = "Continue";

        public const string CANCEL = "Cancel";

        public const string YES = "Yes";

        public const string NO = "No";

        public const string INFORMATION = "Information";

        /// <summary>
        /// QUOTE_NAV_TITLE is worded as a question, with QUOTE_NAV_SUBMIT and QUOTE_NAV_REVIEW as
        /// its two answers.
        /// </summary>
        public const string QUOTE_NAV_TITLE = "Would you like to?";

        public const string QUOTE_NAV_SUBMIT = "Submit your quote";

        public const string QUOTE_NAV_REVIEW = "Review your quote";

        public const string CREATE_NEW_ACCOUNT_TITLE = "Would you like to create a new account?";

        public const string NO_ACCOUNT_FOUND = "No account found.";

        public const string COULD_NOT_SEARCH_FOR_ACCOUNTS = "Could not search for accounts. The system may be down or there may be an issue with the internet connection.";

        public const string ARE_YOU_SURE = "Are you sure you would like to delete this quote?";

        public const string UNAUTHORIZED = "Unauthorized";

        public const string INVALID_CREDENTIALS = "Invalid credentials";

        public const string ARE_YOU_SURE_LOGOUT = "Are you sure you would like to logout?";

        public const string FINDING_LOCATION = "Finding Location...";

        /// <summary>
        /// ARE_YOU_SURE_SUBMIT_TITLE is a short heading; ARE_YOU_SURE_SUBMIT is the long body
        /// warning that the quote cannot be changed after submission.
        /// </summary>
        public const string ARE_YOU_SURE_SUBMIT_TITLE = "Quote Submission";

        public const string ARE_YOU_SURE_SUBMIT = "Please note that you are about to submit your quote. You will not be able to make any changes to the created quote after this point in the process";

        /// <summary>
        /// NO_COVERAGE is a short heading, while NO_PACKAGES_FOUND, despite its name, tells the
        /// user the selected address lacks fibre coverage.
        /// </summary>
        public const string NO_COVERAGE = "Insufficient Coverage";

        public const string NO_PACKAGES_FOUND = "The address selected does not have fibre coverage. Please check another address for fibre coverage";

        public const string PACKAGE_DATA_ERROR = "There was an error retrieving packages. No data loaded";

        public const string FILL_IN_ADDRESS = "Please fill in missing address fields";

        public const string FAST_TRACK_CHECK = "Please note: If you continue, the sales order will be rejected by fastrack. This is due to the account sub status not being set to current.";

        public const string CAMERA_NOT_SUPPORTED = "Camera failed to initialised or is not supported";
    }
}
