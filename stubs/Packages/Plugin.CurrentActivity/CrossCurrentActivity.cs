// Stand-in for Plugin.CurrentActivity (not served): keeps the activity the app runs in.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public class CurrentActivity
    {
        public Activity Activity { get; private set; }

        public void Init(Activity activity, Bundle bundle)
        {
            Activity = activity;
        }
    }

    public static class CrossCurrentActivity
    {
        public static CurrentActivity Current { get; } = new CurrentActivity();
    }
}
