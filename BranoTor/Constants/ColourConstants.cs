/*
 * Keeps colour values as hex strings in #RRGGBB form, grouped by validation, fibre status and
 * quote status.
 */
namespace BranoTor.Constants
{
    public static class ColourConstants
    {
        public const string ValidationGreen = "#008000";
        public const string ValidationRed = "#FF0000";

        public const string FibreStatusActive = "#5cb85c";
        public const string FibreStatusInProgress = "#0275d8";
        public const string FibreStatusAwaitingFibre = "#f0ad4e";
        public const string FibreStatusDefault = "#000000";

        /// <summary>
        /// QuoteStatusComplete and QuoteStatusFailed repeat the ValidationGreen and ValidationRed
        /// values exactly.
        /// </summary>
        public const string QuoteStatusComplete = "#008000";
        public const string QuoteStatusPending = "#FF7400";
        public const string QuoteStatusFailed = "#FF0000";
        public const string QuoteStatusDefault = "#A137A5";

        public const string WhiteDefault = "#FFFFFF";
    }
}
