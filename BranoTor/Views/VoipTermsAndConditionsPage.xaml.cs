/*
 * Loads the page's XAML; Prism attaches VoipTermsAndConditionsPageViewModel through navigation.
 */
namespace BranoTor.Views
{
    public partial class VoipTermsAndConditionsPage : BaseContentPage
    {
        public VoipTermsAndConditionsPage()
        {
            InitializeComponent();
        }
    }
}
