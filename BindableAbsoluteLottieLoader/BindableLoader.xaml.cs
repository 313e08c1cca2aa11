/*
 * Provides a content view that hosts caller-supplied content alongside loader settings exposed as
 * bindable properties. The constructor builds the XAML layout and makes this control the binding
 * context of LoadingContainer, so elements there can bind to IsLoading, Animation and LoadingText.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BindableAbsoluteLottieLoader
{
    [ContentProperty(nameof(ContainerContent))]
    public partial class BindableLoader : ContentView
    {
        // Bindable properties
        public static readonly BindableProperty IsLoadingProperty =
            BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(BindableLoader), false, BindingMode.TwoWay);

        /// <summary>
        /// Like IsLoading above, this property and LoadingText have no change handler, so their
        /// values take effect only through bindings in the XAML.
        /// </summary>
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(string), typeof(BindableLoader), "Loader.json", BindingMode.TwoWay);

        public static readonly BindableProperty LoadingTextProperty =
            BindableProperty.Create(nameof(LoadingText), typeof(string), typeof(BindableLoader), "Loading...", BindingMode.TwoWay);

        // Properties
        public string Animation
        {
            set => SetValue(AnimationProperty, value);
            get => (string)GetValue(AnimationProperty);
        }

        public bool IsLoading
        {
            set => SetValue(IsLoadingProperty, value);
            get => (bool)GetValue(IsLoadingProperty);
        }

        public string LoadingText
        {
            set => SetValue(LoadingTextProperty, value);
            get => (string)GetValue(LoadingTextProperty);
        }

        public BindableLoader()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because that call creates LoadingContainer.
            LoadingContainer.BindingContext = this;
        }

        /// <summary>
        /// The ContentProperty attribute routes XAML child content here, and the value is stored
        /// only in LoaderContent.
        /// </summary>
        public View ContainerContent
        {
            get => LoaderContent.Content;
            set => LoaderContent.Content = value;
        }
    }
}
