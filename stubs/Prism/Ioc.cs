// Stand-in for Prism.Core's container abstractions (Prism, Prism.Ioc).
using System;

namespace Prism
{
    public interface IActiveAware
    {
        bool IsActive { get; set; }
        event EventHandler IsActiveChanged;
    }

    public interface IPlatformInitializer
    {
        void RegisterTypes(Ioc.IContainerRegistry containerRegistry);
    }
}

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);
        object Resolve(Type type, string name);
        object Resolve(Type type, params (Type Type, object Instance)[] parameters);
    }

    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance(Type type, object instance);
        IContainerRegistry RegisterSingleton(Type from, Type to);
        IContainerRegistry Register(Type from, Type to);
        IContainerRegistry Register(Type from, Type to, string name);
        bool IsRegistered(Type type);
    }

    public interface IContainerExtension : IContainerProvider, IContainerRegistry
    {
        void FinalizeExtension();
    }

    public static class ContainerExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));
        public static T Resolve<T>(this IContainerProvider provider, string name) => (T)provider.Resolve(typeof(T), name);
        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
            => registry.Register(typeof(TFrom), typeof(TTo));
        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
            => registry.RegisterSingleton(typeof(TFrom), typeof(TTo));
        public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry registry)
            => registry.RegisterSingleton(typeof(T), typeof(T));
        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry registry, T instance)
            => registry.RegisterInstance(typeof(T), instance);
    }
}
