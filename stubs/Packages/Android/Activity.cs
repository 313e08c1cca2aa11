// Stand-in for the Android host (Android.App.Activity, Android.OS.Bundle), which cannot run here: the
// Device creates the activity and calls Create, which runs OnCreate as the host would.
namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.App
{
    public class Activity
    {
        public void Create(Android.OS.Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }
    }
}
