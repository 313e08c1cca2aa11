/*
 * Loads the page's XAML; Prism attaches VoipGeographicNumberSettingsPageViewModel through
 * navigation.
 */
namespace BranoTor.Views
{
    public partial class VoipGeographicNumberSettingsPage : BaseContentPage
    {
        public VoipGeographicNumberSettingsPage()
        {
            InitializeComponent();
        }
    }
}
