/*
 * Holds the string "token" as the TOKEN constant.
 */
namespace BranoTor.Helpers
{
    public static class AppConstants
    {
        public const string TOKEN = "token";
    }
}
