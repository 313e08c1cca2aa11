/*
 * Holds the Mbps unit label and three .NET date and time format strings.
 */
namespace BranoTor.Constants
{
    public static class StringLiteralsConstants
    {
        public const string MBPS = "Mbps";
        public const string DateFormat = "dd/MM/yyyy";
        public const string TimeFormat = "HH:mm";
        /// <summary>
        /// MMMM writes the full month name, which follows the current culture.
        /// </summary>
        public const string DateTimeFormat = "dd MMMM yyyy, HH:mm";
    }
}
