/*
 * Mixes account status strings, two colour hex values and two image file names.
 */
namespace BranoTor.Constants
{
    public static class ImagePaths
    {
        public const string SponsoredAccount = "SPONSORED";
        public const string NonCurrentAccount = "NOT CURRENT";
        public const string CurrentAccount = "CURRENT";

        /// <summary>
        /// These match ColourConstants.ValidationGreen and ValidationRed exactly.
        /// </summary>
        public const string AccountColourGreen = "#008000";
        public const string AccountColourRed = "#FF0000";

        public const string AddOnSelected = "addon_selected.png";
        public const string AddOnDeselected = "addon_deselected.png";
    }
}
