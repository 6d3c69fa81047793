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
        object Resolve(Type type, params (Type Type, object Instance)[] parameters);
    }

    public interface IContainerRegistry
    {
        IContainerRegistry RegisterSingleton(Type from, Type to);
        IContainerRegistry Register(Type from, Type to);
    }

    public interface IContainerExtension : IContainerProvider, IContainerRegistry { }

    public static class ContainerExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));
        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
            => registry.RegisterSingleton(typeof(TFrom), typeof(TTo));
    }
}
