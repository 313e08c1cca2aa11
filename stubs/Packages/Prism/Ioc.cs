// Stand-in for Prism (not served): the container the app registers its types in, with constructor
// injection, and the platform initializer contract.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(Ioc.IContainerRegistry containerRegistry);
    }
}

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom;

        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        IContainerRegistry RegisterInstance<T>(T instance);

        /// <summary>
        /// Registers a page under its type name, with the view model made its binding context.
        /// </summary>
        IContainerRegistry RegisterForNavigation<TView, TViewModel>() where TView : Page;

        IContainerRegistry RegisterForNavigation<TView>() where TView : Page;
    }

    public class Container : IContainerRegistry
    {
        readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();
        readonly Dictionary<string, (Type View, Type ViewModel)> _pages = new Dictionary<string, (Type, Type)>();

        public IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom
        {
            _factories[typeof(TFrom)] = () => Create(typeof(TTo));
            return this;
        }

        public IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            var instance = new Lazy<object>(() => Create(typeof(TTo)));
            _factories[typeof(TFrom)] = () => instance.Value;
            return this;
        }

        public IContainerRegistry RegisterInstance<T>(T instance)
        {
            _factories[typeof(T)] = () => instance;
            return this;
        }

        public IContainerRegistry RegisterForNavigation<TView, TViewModel>() where TView : Page
        {
            _pages[typeof(TView).Name] = (typeof(TView), typeof(TViewModel));
            return this;
        }

        public IContainerRegistry RegisterForNavigation<TView>() where TView : Page
        {
            _pages[typeof(TView).Name] = (typeof(TView), null);
            return this;
        }

        public object Resolve(Type type)
        {
            if (_factories.TryGetValue(type, out var factory))
                return factory();
            if (type.IsAbstract || type.IsInterface)
                throw new InvalidOperationException($"Nothing is registered for {type.FullName}.");
            return Create(type);
        }

        /// <summary>
        /// The page registered under the name, with its view model as binding context.
        /// </summary>
        public Page CreatePage(string name)
        {
            if (!_pages.TryGetValue(name, out var registration))
                throw new InvalidOperationException($"No page is registered for navigation as '{name}'.");
            // Pages are built with their parameterless constructor here, not resolved through the
            // container as in Prism, so a page's own constructor parameters are not injected.
            var page = (Page)Activator.CreateInstance(registration.View);
            if (registration.ViewModel != null)
                page.BindingContext = Resolve(registration.ViewModel);
            return page;
        }

        object Create(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(item => item.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(parameter => Resolve(parameter.ParameterType)).ToArray());
        }
    }
}
