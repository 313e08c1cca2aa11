using Prism;
using Prism.Ioc;

namespace BranoTor.Android.Services
{
    /// <summary>
    /// Hands the Android-side registrations to the app's container.
    /// </summary>
    public class AndroidInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            BranoTorAndroidInitializer.Register(containerRegistry);
        }
    }
}
