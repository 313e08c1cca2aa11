/*
 * Loads the page's XAML; Prism attaches VoipPortInNumberSettingsPageViewModel through navigation.
 */
namespace BranoTor.Views
{
    public partial class VoipPortInNumberSettingsPage : BaseContentPage
    {
        public VoipPortInNumberSettingsPage()
        {
            InitializeComponent();
        }
    }
}
