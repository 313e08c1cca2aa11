using System.Collections.Generic;

namespace BranoTor.Constants
{
    /// <summary>
    /// Fibre statuses in the order packages are listed within a provider.
    /// </summary>
    public static class FibrePackageStatusConstants
    {
        public const string Active = "Active";
        public const string InProgress = "In Progress";
        public const string AwaitingFibre = "Awaiting Fibre";

        public static List<string> GetFibrePackageStatusPreferences()
        {
            return new List<string> { Active, InProgress, AwaitingFibre };
        }
    }
}
