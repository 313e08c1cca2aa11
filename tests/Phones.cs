using System;
using System.IO;
using PhoneDevice;
using GpsPosition = Plugin.Geolocator.Abstractions.Position;

namespace Tests
{
    /// <summary>
    /// Runs the app on the Device with the given input lines, against the test process's SalesBackend.
    /// </summary>
    public static class Phones
    {
        public static readonly GpsPosition Parkview = new GpsPosition(-26.1615, 28.0300);

        public static (Phone Phone, string Output) Run(GpsPosition location, params string[] lines)
        {
            Environment.SetEnvironmentVariable("BRANOTOR_BASEURL", Backend.Url);
            var output = new StringWriter();
            var phone = new Phone(new StringReader(string.Join("\n", lines)), output, location);
            phone.Run();
            return (phone, output.ToString());
        }

        /// <summary>
        /// The last screen printed.
        /// </summary>
        public static string Screen(string output) => output.Substring(output.LastIndexOf("== ", StringComparison.Ordinal));
    }
}
