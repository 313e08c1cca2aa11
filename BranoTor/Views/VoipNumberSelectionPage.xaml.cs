/*
 * Loads the page's XAML; Prism attaches VoipNumberSelectionPageViewModel through navigation.
 */
namespace BranoTor.Views
{
    public partial class VoipNumberSelectionPage : BaseContentPage
    {
        public VoipNumberSelectionPage()
        {
            InitializeComponent();
        }
    }
}
