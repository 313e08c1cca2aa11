// Stand-in for Prism (not served): the application base. It makes the container, registers the
// navigation and dialog services, runs the platform's and the app's registrations, then OnInitialized.
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    public abstract class PrismApplication : Application
    {
        protected PrismApplication(IPlatformInitializer initializer = null)
        {
            Container = new Container();
            PageNavigation = new PageNavigationService(this, Container);
            NavigationService = PageNavigation;
            Container.RegisterInstance<INavigationService>(PageNavigation);
            Container.RegisterInstance<IPageDialogService>(new PageDialogService(this));
            initializer?.RegisterTypes(Container);
            RegisterTypes(Container);
            OnInitialized();
        }

        public Container Container { get; }

        /// <summary>
        /// The pages as the host shows them.
        /// </summary>
        public PageNavigationService PageNavigation { get; }

        protected INavigationService NavigationService { get; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
