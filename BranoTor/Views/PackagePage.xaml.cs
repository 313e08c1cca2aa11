/*
 * Loads the page's XAML; Prism attaches PackagePageViewModel through navigation.
 */
namespace BranoTor.Views
{
    public partial class PackagePage : BaseContentPage
    {
        public PackagePage()
        {
            InitializeComponent();
        }
    }
}
