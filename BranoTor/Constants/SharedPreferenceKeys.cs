/*
 * Lists lower-case storage keys of the kind ISharedPreferenceHelper's SetObj and GetObj take as
 * their key argument.
 */
namespace BranoTor.Constants
{
    public static class SharedPreferenceKeys
    {
        public const string ApiKey = "apikey";
        public const string Username = "username";
        public const string BaseUrl = "baseurl";
        public const string ReturnPage = "returnpage";
        public const string LastRefresh = "lastrefresh";
        public const string NavigationPage = "navigationpage";
        public const string NavigationImage = "navigationimage";
    }
}
