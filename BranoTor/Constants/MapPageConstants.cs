/*
 * Holds the single string "Cancelled" under the name Cancelled.
 */
namespace BranoTor.Constants
{
    public static class MapPageConstants
    {
        public const string Cancelled = "Cancelled";
    }
}
