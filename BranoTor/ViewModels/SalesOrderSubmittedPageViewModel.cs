/*
 * Shows the page reached after a quote is submitted; ReturnToDashboard navigates to the page name
 * stored under "returnpage" in shared preferences.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using BranoTor.Helpers.Interfaces;

namespace BranoTor.ViewModels
{
    public class SalesOrderSubmittedPageViewModel : ViewModelBase
    {
        DelegateCommand _returnToDashboard;
        /// <summary>
        /// The command is built on first read and the same instance is returned afterwards.
        /// </summary>
        public DelegateCommand ReturnToDashboard =>
            _returnToDashboard ?? (_returnToDashboard = new DelegateCommand(async () =>
            {
                string returnPage = _sharedPreferenceHelper.GetObj<string>("returnpage");
                await _navigationService.NavigateAsync(returnPage);
            }, CanExecute));

        public SalesOrderSubmittedPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ISharedPreferenceHelper sharedPreferenceHelper) : base(navigationService, pageDialogService, sharedPreferenceHelper)
        {
            Title = "Sales Order Submitted";
        }
    }
}
