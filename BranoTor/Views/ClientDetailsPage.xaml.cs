/*
 * Loads the page's XAML; Prism attaches ClientDetailsPageViewModel through navigation.
 */
namespace BranoTor.Views
{
    public partial class ClientDetailsPage : BaseContentPage
    {
        public ClientDetailsPage()
        {
            InitializeComponent();
        }
    }
}
