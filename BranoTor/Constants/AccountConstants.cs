/*
 * Holds the single string constant "account" under the name Account.
 */
namespace BranoTor.Constants
{
    public static class AccountConstants
    {
        public const string Account = "account";
    }
}
