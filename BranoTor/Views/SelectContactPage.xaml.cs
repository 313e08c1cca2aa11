/*
 * Loads the page's XAML; Prism attaches SelectContactPageViewModel through navigation.
 */
namespace BranoTor.Views
{
    public partial class SelectContactPage : BaseContentPage
    {
        public SelectContactPage()
        {
            InitializeComponent();
        }
    }
}
