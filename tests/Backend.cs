/*
 * Starts one SalesBackend server per test process on first use and hands out its URL, its
 * SalesData and preference helpers that point at it. Every test class shares this one server and
 * its data.
 */
using System;
using System.Linq;
using BranoTor.Helpers.Implementations;
using BranoTor.Helpers.Interfaces;
using SalesBackend;

namespace Tests
{
    /// <summary>
    /// SalesBackend started once in the test process on a free loopback port.
    /// </summary>
    public static class Backend
    {
        /// <summary>
        /// Lazy runs the factory only once, even when tests read Url or Data at the same time.
        /// Anything a test adds to Data therefore stays visible to later tests unless the test
        /// removes it.
        /// </summary>
        static readonly Lazy<(string Url, SalesData Data)> Server = new Lazy<(string, SalesData)>(() =>
        {
            // Port 0 lets the operating system pick the port, so the real address is only known
            // from app.Urls after StartAsync has returned.
            var app = SalesBackendServer.Create(new[] { "--Port", "0" }, out var data);
            app.StartAsync().GetAwaiter().GetResult();
            return (app.Urls.First(), data);
        });

        public static string Url => Server.Value.Url;

        public static SalesData Data => Server.Value.Data;

        /// <summary>
        /// Each call returns a new helper with this server's Url set under "baseurl". Tests pass it
        /// to QuoteService.
        /// </summary>
        public static ISharedPreferenceHelper Preferences()
        {
            var preferences = new SharedPreferenceHelper();
            preferences.SetObj(Url, "baseurl");
            return preferences;
        }
    }
}
