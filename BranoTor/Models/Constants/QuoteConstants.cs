/*
 * Holds exact field names for quote lines, which mix spaces, hyphens and casing and so must match
 * character for character, plus the three quote status values Pending, Complete and Failed.
 */
namespace BranoTor.Models.Constants
{
    public static class QuoteConstants
    {
        public const string SCPackage = "SCPackage";

        public const string SCFTTHUPS = "SC FTTH UPS";

        public const string SCFTTHUPSQty = "SC FTTH UPS Qty";

        public const string SCVoip = "SCVoip";

        public const string SCVoIPPackage = "SCVoIPPackage";

        public const string SCVoIPQty = "SCVoIPQty";

        public const string SCLacCode = "SCLacCode";

        public const string SCVoIPPhoneType = "SCVoIPPhoneType";

        /// <summary>
        /// The value ends in 1, unlike the constant name.
        /// </summary>
        public const string SCVoIPPhoneNumber = "SCVoIPPhoneNumber1";

        public const string SCLTEBackupPackage = "SC LTEBackupPackage";

        public const string ShowMax = "ShowMax";

        /// <summary>
        /// The value is "SCLTEInterimPackageCode", not "Interim".
        /// </summary>
        public const string Interim = "SCLTEInterimPackageCode";

        /// <summary>
        /// Port-In account and telephone numbers come as numbered pairs, One and Two.
        /// </summary>
        public const string PortInDonorAccountNumberOne = "Port-In Donor Account Number 1";

        public const string PortInDonorAccountNumberTwo = "Port-In Donor Account Number 2";

        public const string PortInTelephoneNumberOne = "Port-In Telephone Number 1";

        public const string PortInTelephoneNumberTwo = "Port-In Telephone Number 2";

        public const string Pending = "Pending";

        public const string Complete = "Complete";

        public const string Failed = "Failed";
    }
}
