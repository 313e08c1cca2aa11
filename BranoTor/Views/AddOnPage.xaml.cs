/*
 * Loads the page's XAML; Prism attaches AddOnPageViewModel through navigation.
 */
namespace BranoTor.Views
{
    public partial class AddOnPage : BaseContentPage
    {
        public AddOnPage()
        {
            InitializeComponent();
        }
    }
}
