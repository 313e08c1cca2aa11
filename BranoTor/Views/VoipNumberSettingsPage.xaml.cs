/*
 * Loads the page's XAML; Prism attaches VoipNumberSettingsPageViewModel through navigation.
 */
namespace BranoTor.Views
{
    public partial class VoipNumberSettingsPage : BaseContentPage
    {
        public VoipNumberSettingsPage()
        {
            InitializeComponent();
        }
    }
}
