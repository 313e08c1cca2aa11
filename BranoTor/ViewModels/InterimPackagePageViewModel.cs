/*
 * Backs the page that offers an optional interim package during quoting. The page receives the
 * cart by navigation, and either button marks the cart's interim package as selected or not before
 * going on to QuotePage with the same cart. Each command is created once, on first read, and
 * cached in its field. Both use the base class CanExecute.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.Data;

namespace BranoTor.ViewModels
{
	public class InterimPackagePageViewModel : ViewModelBase
	{
		private Cart _cart;
		private DelegateCommand _noThanksInterimAccessTapped;
		private DelegateCommand _addInterimAccessTapped;

		public Cart Cart
		{
			get => _cart;
			set
			{
				if (Equals(_cart, value))
					return;
				_cart = value;
				OnPropertyChanged();
			}
		}

		#region -----Commands -----			
		public DelegateCommand NoThanksInterimAccessTapped
		{
			get
			{
				return _noThanksInterimAccessTapped ?? (_noThanksInterimAccessTapped = new DelegateCommand(async () =>
							{
								// When the cart or its interim package is missing, the flag is
								// skipped, but navigation still passes the cart on.
								if (Cart != null && Cart.InterimPackage != null) Cart.InterimPackage.IsSelected = false;
								NavigationParameters navigationParameters = new NavigationParameters
								{
									{ "Cart", Cart }
								};
								await _navigationService.NavigateAsync("QuotePage", navigationParameters);

							}, () => CanExecute()));
			}
		}
		public DelegateCommand AddInterimAccessTapped
		{
			get
			{
				return _addInterimAccessTapped ?? (_addInterimAccessTapped = new DelegateCommand(async () =>
							   {
								   // Mirrors NoThanksInterimAccessTapped; the only difference is
								   // that IsSelected becomes true.
								   if (Cart != null && Cart.InterimPackage != null) Cart.InterimPackage.IsSelected = true;
								   NavigationParameters navigationParameters = new NavigationParameters
								   {
									   { "Cart", Cart }
								   };
								await _navigationService.NavigateAsync("QuotePage", navigationParameters);

							   }, () => CanExecute()));
			}
		}
		#endregion
		#region -----Constructors -----
		public InterimPackagePageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ISharedPreferenceHelper sharedPreferenceHelper)
									: base(navigationService, pageDialogService, sharedPreferenceHelper)
		{
			Title = "Add an Interim Package";
		}
		#endregion
		#region -----Overrides -----
		public override void OnNavigatingTo(NavigationParameters parameters)
		{
			if (parameters.ContainsKey("Cart"))
				Cart = parameters["Cart"] as Cart;
		}
		#endregion
	}
}
