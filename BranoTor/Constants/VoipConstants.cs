namespace BranoTor.Constants
{
    /// <summary>
    /// VoIP type names with the settings page of each, and the area codes a geographic number may
    /// take.
    /// </summary>
    public static class VoipConstants
    {
        public const string GeographicNumber = "Geographic Number";
        public const string NonGeographicNumber = "Non-Geographic Number";
        public const string PortInNumber = "Port-In Number";

        public static string[] GetLacList()
        {
            return new[] { "011", "012", "021", "031", "041", "051" };
        }

        /// <summary>
        /// Any type other than geographic or port-in is set up as a plain number.
        /// </summary>
        public static string VoipTypePath(string typeName)
        {
            switch (typeName)
            {
                case GeographicNumber:
                    return NavigationPaths.VoipGeographicNumberSettingsPage;
                case PortInNumber:
                    return NavigationPaths.VoipPortInNumberSettingsPage;
                default:
                    return NavigationPaths.VoipNumberSettingsPage;
            }
        }
    }
}
