// Stand-in for Prism (not served): dialogs go through the main page's DisplayAlert, which the host
// answers.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Services
{
    public class PageDialogService : IPageDialogService
    {
        readonly Application _application;

        public PageDialogService(Application application)
        {
            _application = application;
        }

        public Task DisplayAlertAsync(string title, string message, string cancelButton)
        {
            return _application.MainPage.DisplayAlert(title, message, cancelButton);
        }

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
        {
            return _application.MainPage.DisplayAlert(title, message, acceptButton, cancelButton);
        }
    }
}
