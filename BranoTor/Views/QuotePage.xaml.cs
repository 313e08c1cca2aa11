/*
 * Loads the page's XAML; Prism attaches QuotePageViewModel through navigation.
 */
namespace BranoTor.Views
{
    public partial class QuotePage : BaseContentPage
    {
        public QuotePage()
        {
            InitializeComponent();
        }
    }
}
