/*
 * Prepares the Android platform for the shared Xamarin.Forms app. Init fixes the current culture
 * to invariant, then starts the Google Maps, cached-image, current-activity and Lottie libraries
 * with the launching activity and its saved state. Register gives the Prism container its
 * Android-only service bindings.
 */
using System.Globalization;
using Android.App;
using Android.OS;
using Plugin.CurrentActivity;
using Prism;
using Prism.Ioc;
using BranoTor.Android.Helpers.SQLite;
using BranoTor.Android.Services;
using BranoTor.Helpers.Interfaces;
using BranoTor.Services;
using Xamarin.Forms;

namespace BranoTor.Android
{
    public static class BranoTorAndroidInitializer
    {
        public static void Init(Bundle savedInstanceState, Activity activity)
        {
            // Needed to allow the period character in resx localizations
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

            Xamarin.FormsGoogleMaps.Init(activity, savedInstanceState);
            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(enableFastRenderer: true);
            CrossCurrentActivity.Current.Init(activity, savedInstanceState);
            Lottie.Forms.Droid.AnimationViewRenderer.Init();
        }

        public static void Register(IContainerRegistry containerRegistry)
        {
            // Shared code asking for IDbService receives the Android DbService, which places its
            // database file in this platform's personal folder.
            containerRegistry.Register<IDbService, DbService>();
        }
    }
}
