/*
 * Loads the page's XAML; Prism attaches SalesOrderSubmittedPageViewModel through navigation.
 */
namespace BranoTor.Views
{
    public partial class SalesOrderSubmittedPage : BaseContentPage
    {
        public SalesOrderSubmittedPage()
        {
            InitializeComponent();
        }
    }
}
