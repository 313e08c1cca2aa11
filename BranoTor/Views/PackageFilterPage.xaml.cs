/*
 * Loads the page's XAML; Prism attaches PackageFilterPageViewModel through navigation.
 */
namespace BranoTor.Views
{
    public partial class PackageFilterPage : BaseContentPage
    {
        public PackageFilterPage()
        {
            InitializeComponent();
        }
    }
}
