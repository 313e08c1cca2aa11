/*
 * Wraps the Lottie AnimationView so that a loading flag and an animation file name can be set
 * through bindable properties. Changing IsLoading switches looping, auto-play and playing on or
 * off together. Changing LottieAnimation passes the file name to the inherited Animation property.
 */
using Lottie.Forms;
using Xamarin.Forms;

namespace BindableAbsoluteLottieLoader
{
    public class BindableAnimationViewControl : AnimationView
    {
        // Properties
        public static readonly BindableProperty IsLoadingProperty =
            BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(BindableAnimationViewControl), false,
                BindingMode.TwoWay, propertyChanged: IsLoadingPropertyChanged);

        /// <summary>
        /// Defaults to Loader.json, and two-way mode lets bindings read changes back from the
        /// control.
        /// </summary>
        public static readonly BindableProperty LottieAnimationProperty =
            BindableProperty.Create(nameof(LottieAnimation), typeof(string), typeof(BindableAnimationViewControl),
                "Loader.json", BindingMode.TwoWay, propertyChanged: AnimationPropertyChanged);

        // The change handler never runs for the default file, so it is copied here.
        public BindableAnimationViewControl()
        {
            Animation = LottieAnimation;
        }

        // Event Handler
        private static void IsLoadingPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var animation = (BindableAnimationViewControl)bindable;
            // When true, this sets Loop, IsPlaying and AutoPlay to true and then calls Play; when
            // false, it sets the same three to false and calls no stop method.
            if (animation.IsLoading)
            {
                animation.Loop = animation.IsLoading;
                animation.IsPlaying = animation.IsLoading;
                animation.AutoPlay = animation.IsLoading;
                animation.Play();
            }
            else
            {
                animation.AutoPlay = animation.IsLoading;
                animation.IsPlaying = animation.IsLoading;
                animation.Loop = animation.IsLoading;
            }
        }

        private static void AnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var animation = (BindableAnimationViewControl)bindable;
            // Reads the new value back through the property, so oldValue and newValue are not used
            // here.
            animation.Animation = animation.LottieAnimation;
        }

        public bool IsLoading
        {
            set => SetValue(IsLoadingProperty, value);
            get => (bool)GetValue(IsLoadingProperty);
        }

        public string LottieAnimation
        {
            set => SetValue(LottieAnimationProperty, value);
            get => (string)GetValue(LottieAnimationProperty);
        }
    }
}
