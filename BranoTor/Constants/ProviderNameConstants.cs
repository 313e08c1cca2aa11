using System.Collections.Generic;

namespace BranoTor.Constants
{
    /// <summary>
    /// Fibre providers in the order their packages are listed; providers not named here follow.
    /// </summary>
    public static class ProviderNameConstants
    {
        public const string Mirirex = "Mirirex";
        public const string Linkwave = "Linkwave";
        public const string Fibrefast = "Fibrefast";

        public static List<string> GetFibreProviderPreferences()
        {
            return new List<string> { Mirirex, Linkwave, Fibrefast };
        }
    }
}
