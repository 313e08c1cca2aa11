// Stand-in for Lottie.Forms (the animation package is not served): AnimationView holds the animation file
// name and its playback flags; Play() starts playback. Nothing is rendered.
using Xamarin.Forms;

namespace Lottie.Forms
{
    public class AnimationView : View
    {
        public string Animation { get; set; }

        public bool Loop { get; set; }

        public bool AutoPlay { get; set; }

        public bool IsPlaying { get; set; }

        public void Play()
        {
            IsPlaying = true;
        }
    }
}

namespace Lottie.Forms.Droid
{
    public static class AnimationViewRenderer
    {
        public static void Init()
        {
        }
    }
}
