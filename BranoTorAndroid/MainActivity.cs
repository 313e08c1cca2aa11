using Android.App;
using Android.OS;
using BranoTor.Android.Services;
using Xamarin.Forms.Platform.Android;

namespace BranoTor.Android
{
    /// <summary>
    /// The activity the Android host starts: it initialises the plug-ins and Forms, then loads the app
    /// with this head's registrations.
    /// </summary>
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            BranoTorAndroidInitializer.Init(savedInstanceState, this);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            global::BindableAbsoluteLottieLoader.BindableAbsoluteLottieLoader.Init();
            LoadApplication(new App(new AndroidInitializer()));
        }
    }
}
