/*
 * Loads the page's XAML; Prism attaches MapPageViewModel through navigation.
 */
namespace BranoTor.Views
{
    public partial class MapPage : BaseContentPage
    {
        public MapPage()
        {
            InitializeComponent();
        }
    }
}
