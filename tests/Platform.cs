using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Controls and pages need the Forms platform; this starts it the way the Android head does.
    /// </summary>
    public static class Platform
    {
        public static void Init()
        {
            Xamarin.Forms.Forms.Init(new Android.App.Activity(), null);
        }
    }
}
