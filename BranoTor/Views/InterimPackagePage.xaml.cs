/*
 * Loads the page's XAML; Prism attaches InterimPackagePageViewModel through navigation.
 */
namespace BranoTor.Views
{
    public partial class InterimPackagePage : BaseContentPage
    {
        public InterimPackagePage()
        {
            InitializeComponent();
        }
    }
}
