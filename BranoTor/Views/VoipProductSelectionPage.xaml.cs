/*
 * Loads the page's XAML; Prism attaches VoipProductSelectionPageViewModel through navigation.
 */
namespace BranoTor.Views
{
    public partial class VoipProductSelectionPage : BaseContentPage
    {
        public VoipProductSelectionPage()
        {
            InitializeComponent();
        }
    }
}
