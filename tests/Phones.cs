using System;
using System.Collections.Generic;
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

        /// <summary>
        /// Lines that run a hook just before a given line is read.
        /// </summary>
        public class ScriptReader : TextReader
        {
            readonly Queue<string> _lines;
            readonly string _trigger;
            readonly Action _hook;

            public ScriptReader(IEnumerable<string> lines, string trigger, Action hook)
            {
                _lines = new Queue<string>(lines);
                _trigger = trigger;
                _hook = hook;
            }

            public override string ReadLine()
            {
                if (_lines.Count == 0)
                    return null;
                if (_lines.Peek() == _trigger)
                    _hook();
                return _lines.Dequeue();
            }
        }

        public static (Phone Phone, string Output) Run(GpsPosition location, params string[] lines) =>
            Run(Backend.Url, new StringReader(string.Join("\n", lines)), location);

        public static (Phone Phone, string Output) Run(string baseUrl, TextReader input, GpsPosition location, string camera = null)
        {
            Environment.SetEnvironmentVariable("BRANOTOR_BASEURL", baseUrl);
            var output = new StringWriter();
            var phone = new Phone(input, output, location, camera);
            phone.Run();
            return (phone, output.ToString());
        }

        /// <summary>
        /// The app's folder (the user's documents folder here) is a fresh temporary one for the test run.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void UseATemporaryHome()
        {
            var home = Path.Combine(Path.GetTempPath(), "branotor-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
        }

        /// <summary>
        /// The last screen printed.
        /// </summary>
        public static string Screen(string output) => output.Substring(output.LastIndexOf("== ", StringComparison.Ordinal));
    }
}
