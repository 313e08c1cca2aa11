/*
 * Base view model for the pages. It keeps the injected navigation, dialog and shared-preference
 * services, raises change notifications for the title, busy and loader state, and offers helpers
 * the derived view models use. StartLoader and EndLoader change IsBusy and LoaderText together.
 * CanExecute returns the inverse of IsBusy, so commands built on it report they cannot run while
 * busy. The three navigation hooks and Validate are empty virtual methods that subclasses override
 * as needed.
 */
using System;
using BranoTor.Helpers.Interfaces;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace BranoTor.ViewModels
{
    public class ViewModelBase : BindableBase, INavigationAware, INavigatedAware, INavigatingAware
    {
        protected IPageDialogService _pageDialogService { get; }
        protected INavigationService _navigationService { get; }

        private ISharedPreferenceHelper _sharedPreferenceHelperInstance;
        protected ISharedPreferenceHelper _sharedPreferenceHelper 
        {
            get { return _sharedPreferenceHelperInstance; }
            private set 
            {
                // The explicit equality check means assigning the same helper instance again
                // raises no change notification.
                if (Equals(_sharedPreferenceHelperInstance, value))
                    return;
                SetProperty(ref _sharedPreferenceHelperInstance, value);
            }
        }

        /// <summary>
        /// Reads under the same "apikey" key that SetApiKey writes, so a key stored by SetApiKey is
        /// returned here. The helper's GetObj decides what comes back when nothing has been stored.
        /// </summary>
        public string GetApiKey()
        {
            return _sharedPreferenceHelper.GetObj<string>("apikey");
        }

        public bool SetApiKey(string apiKey)
        {
            return _sharedPreferenceHelper.SetObj(apiKey, "apikey");
        }

        public ViewModelBase(INavigationService navigationService, IPageDialogService pageDialogService, ISharedPreferenceHelper sharedPreferenceHelper)
        {
            _pageDialogService = pageDialogService;
            _navigationService = navigationService;
            _sharedPreferenceHelper = sharedPreferenceHelper;

            // Leaves the view model idle with LoaderText as an empty string rather than null.
            // IsBusy is already false at this point, so only LoaderText raises a change.
            EndLoader();
        }

        private string _title;
        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, System.StringComparison.Ordinal))
                    return;
                SetProperty(ref _title, value);
            }
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy == value)
                    return;
                SetProperty(ref _isBusy, value);
            }
        }

        private int _touchCount;
        public int TouchCount
        {
            get => _touchCount;
            set
            {
                if (_touchCount == value)
                    return;
                SetProperty(ref _touchCount, value);
            }
        }

        private string _loaderText;
        public string LoaderText
        {
            get => _loaderText;
            set
            {
                if (string.Equals(_loaderText, value, System.StringComparison.Ordinal))
                    return;
                SetProperty(ref _loaderText, value);
            }
        }

        public string Animation
        {
            get
            {
                // This is a constant, so it never needs a change notification.
                return "Loader.json";
            }
        }

        /// <summary>
        /// The text is set before IsBusy, so anything watching IsBusy already sees the new
        /// LoaderText.
        /// </summary>
        public void StartLoader(string loaderText)
        {
            SetLoaderText(loaderText);
            IsBusy = true;
        }

        public void EndLoader()
        {
            LoaderText = "";
            IsBusy = false;
        }

        public void SetLoaderText(string loaderText)
        {
            LoaderText = loaderText;
        }

        /// <summary>
        /// Derived view models pass this as the canExecute delegate of their commands; while IsBusy
        /// is true those commands report they cannot run.
        /// </summary>
        public bool CanExecute()
        {
            return !IsBusy;
        }

        public bool CanExecute(object input)
        {
            return !IsBusy;
        }

        /// <summary>
        /// Only a 10-character string whose first character is '0' is rewritten, with the leading
        /// zero replaced by "+27": "0123456789" becomes "+27123456789". Null, other lengths and
        /// strings not starting with '0' come back unchanged, and the characters are not checked to
        /// be digits.
        /// </summary>
        public string SanitizeNumber(string number)
        {
            if (number != null)
            {
                if (number.Length == 10 && number[0] == '0')
                {
                    return "+27" + number.Substring(1);
                }
            }

            return number;
        }

        public virtual void OnNavigatingTo(NavigationParameters parameters)
        {
            
        }

        public virtual void OnNavigatedTo(NavigationParameters parameters)
        {
            
        }

        public virtual void OnNavigatedFrom(NavigationParameters parameters)
        {
            
        }

        public virtual void Validate()
        {

        }
    }
}
