/*
 * Holds a folder name, a file name prefix and a date format for image files.
 */
namespace BranoTor.Constants
{
    public static class FileConstants
    {
        public const string FileDirectory = "SmartConfigurator";
        public const string FileFormatName = "image-sc-";
        /// <summary>
        /// Gives 14 digits with no separators: two for day, two for month, four for year, then two
        /// each for hour, minute and second.
        /// </summary>
        public const string FileFormatDate = "ddMMyyyyHHmmss";
    }
}
