/*
 * Supplies SQLite connections for the IDbService contract, all pointing at one database file in
 * the app's personal folder.
 */
using System;
using System.IO;
using SQLite;
using BranoTor.Helpers.Interfaces;

namespace BranoTor.Android.Helpers.SQLite
{
    public class DbService : IDbService
    {
        public SQLiteAsyncConnection GetConnection()
        {
            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var path = Path.Combine(documentsPath, "BranoTor.db3");  // -- Don't forget to also change Xamarin.Android default_file_provider paths
            // Each call opens a new async connection. DateTime values are stored as ticks, so
            // every connection to this file must use the same setting to read dates correctly.
            return new SQLiteAsyncConnection(path, storeDateTimeAsTicks: true);          
        }
    }
}
