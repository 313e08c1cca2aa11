/*
 * Loads the page's XAML; Prism attaches SearchForClientPageViewModel through navigation.
 */
namespace BranoTor.Views
{
    public partial class SearchForClientPage : BaseContentPage
    {
        public SearchForClientPage()
        {
            InitializeComponent();
        }
    }
}
