/*
 * Exposes an empty Init method; calling it performs no work.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BindableAbsoluteLottieLoader
{
    public static class BindableAbsoluteLottieLoader
    {
        public static void Init()
        {
        }
    }
}
