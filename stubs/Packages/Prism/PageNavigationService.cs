// Stand-in for Prism (not served): navigation by registered page names. "A/B" pushes both;
// "NavigationPage/X" wraps X in a NavigationPage; a leading "/" replaces the main page; inside a
// NavigationPage a name is pushed onto it; useModalNavigation pushes or pops modally. The arriving page's
// view model gets OnNavigatingTo before it shows and OnNavigatedTo after; the page left gets
// OnNavigatedFrom. GoBackAsync hands its parameters to the page it returns to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public class PageNavigationService : INavigationService
    {
        readonly Application _application;
        readonly Container _container;
        readonly List<Page> _modalStack = new List<Page>();

        public PageNavigationService(Application application, Container container)
        {
            _application = application;
            _container = container;
        }

        /// <summary>
        /// The page the user sees: the current page of the topmost modal, else of the main page.
        /// </summary>
        public Page TopPage => Visible(TopLevel);

        public IReadOnlyList<Page> ModalStack => _modalStack;

        Page TopLevel => _modalStack.Count > 0 ? _modalStack[_modalStack.Count - 1] : _application.MainPage;

        static Page Visible(Page page) => page is NavigationPage navigationPage ? navigationPage.CurrentPage : page;

        public async Task NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            parameters = parameters ?? new NavigationParameters();
            var from = _application.MainPage == null ? null : TopPage;
            var absolute = name.StartsWith("/", StringComparison.Ordinal) || _application.MainPage == null;
            var arriving = new List<Page>();
            NavigationPage container = null;

            foreach (var segment in name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var page = _container.CreatePage(segment);
                if (!(page is NavigationPage))
                {
                    arriving.Add(page);
                    Notify<INavigatingAware>(page, aware => aware.OnNavigatingTo(parameters));
                }

                if (container != null)
                    await container.PushAsync(page, false);
                else if (absolute)
                {
                    _modalStack.Clear();
                    _application.MainPage = page;
                }
                else if (page is NavigationPage || useModalNavigation == true || !(TopLevel is NavigationPage))
                    _modalStack.Add(page);
                else
                    await ((NavigationPage)TopLevel).PushAsync(page, false);

                container = page as NavigationPage ?? container;
                absolute = false;
            }

            if (from != null)
                Notify<INavigatedAware>(from, aware => aware.OnNavigatedFrom(parameters));
            foreach (var page in arriving)
                Notify<INavigatedAware>(page, aware => aware.OnNavigatedTo(parameters));
        }

        public async Task GoBackAsync(NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            parameters = parameters ?? new NavigationParameters();
            var from = TopPage;
            if (useModalNavigation != true && TopLevel is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Count > 1)
                await navigationPage.PopAsync(false);
            else if (_modalStack.Count > 0)
                _modalStack.RemoveAt(_modalStack.Count - 1);
            else
                return;

            var to = TopPage;
            Notify<INavigatedAware>(from, aware => aware.OnNavigatedFrom(parameters));
            Notify<INavigatingAware>(to, aware => aware.OnNavigatingTo(parameters));
            Notify<INavigatedAware>(to, aware => aware.OnNavigatedTo(parameters));
        }

        static void Notify<T>(Page page, Action<T> action) where T : class
        {
            if (page?.BindingContext is T aware)
                action(aware);
        }
    }
}
