/*
 * Loads the page's XAML; Prism attaches AddressConfirmationPageViewModel through navigation.
 */
namespace BranoTor.Views
{
    public partial class AddressConfirmationPage : BaseContentPage
    {
        public AddressConfirmationPage()
        {
            InitializeComponent();
        }
    }
}
