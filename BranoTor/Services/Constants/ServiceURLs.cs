/*
 * Holds the backend service paths as string constants. Each service has one base path, and the
 * endpoint suffixes listed below it go with that base. All paths are relative and carry no host,
 * so callers must supply one.
 */
namespace BranoTor.Services.Constants
{
    public static class ServiceURLs
    {
        #region Base URLs

        /// <summary>
        /// Every base path starts and ends with a slash. Most endpoints have no leading slash, so
        /// plain concatenation gives one separator, for example "/authenticationservice/api/v1/"
        /// plus "login/".
        /// </summary>
        public const string AuthenticationURL = "/authenticationservice/api/v1/";
        public const string VoogleURL = "/voogleservice/api/v1/";
        public const string AccountContactURL = "/accountservice/api/v1/";
        public const string FeasibilityURL = "/salestoolkitservice/fibre/";
        public const string GeoURL = "/diagrambuilderwsold/api/v1/";
        public const string QuoteURL = "/queue/salestoolkitservice/api/v1/";

        #endregion Base URLs

        #region Endpoints
        #region Authorization

        public const string AuthenticationEndpoint = "login/";

        #endregion


        #region Voogle

        public const string VoogleEndpoint = "voogle/";

        #endregion

        #region Account

        public const string AccountEndpoint = "account/customer/";

        #endregion

        #region Contact

        public const string ContactEndpoint = "account/contact/";
        public const string ContactLoadEndpoint = "account/contactload/";

        #endregion

        #region Feasibility

        /// <summary>
        /// This is the only endpoint that starts with a slash.
        /// </summary>
        public const string FeasibilityEndpoint = "/smart-configurator-mobile-munus/packages";

        #endregion

        #region Quote

        public const string QuoteEndpoint = "quote/";
        public const string TaskEndpoint = "task/";

        #endregion

        #region Geo

        /// <summary>
        /// Unlike the other two Geo endpoints, this one ends without a trailing slash.
        /// </summary>
        public const string AutoCompleteEndpoint = "geo/autocomplete";
        public const string GeoCodeNadEndpoint = "geo/geocodenad/";
        public const string GeoCodeEndpoint = "geo/geocode/";

        #endregion
        #endregion Endpoints
    }
}
