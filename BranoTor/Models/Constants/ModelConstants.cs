/*
 * Holds account status and gender strings; AccountCurrent and both genders repeat values found in
 * ImagePaths and GenderConstants.
 */
namespace BranoTor.Models.Constants
{
    public static class ModelConstants
    {
        public const string AccountCurrent = "CURRENT";

        public const string AccountActive = "Active";

        public const string Male = "Male";

        public const string Female = "Female";
    }
}
