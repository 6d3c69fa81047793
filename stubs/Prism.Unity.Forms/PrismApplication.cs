// Stand-in for Prism.Unity.Forms: PrismApplication and the container extension over Unity.
using System;
using System.Linq;
using Prism.Ioc;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;

namespace Prism.Unity
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication(IPlatformInitializer initializer = null) : base(initializer) { }

        protected override IContainerExtension CreateContainerExtension() => new UnityContainerExtension();
    }

    /// <summary>
    /// Only type-to-type registrations and resolves are offered; the library's extension also
    /// supports instance, named and factory registrations.
    /// </summary>
    public class UnityContainerExtension : IContainerExtension
    {
        public IUnityContainer Instance { get; } = new UnityContainer();

        public object Resolve(Type type) => Instance.Resolve(type);

        public object Resolve(Type type, params (Type Type, object Instance)[] parameters)
            => Instance.Resolve(type, parameters.Select(p => (ResolverOverride)new DependencyOverride(p.Type, p.Instance)).ToArray());

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            Instance.RegisterType(from, to, new ContainerControlledLifetimeManager());
            return this;
        }

        public IContainerRegistry Register(Type from, Type to)
        {
            Instance.RegisterType(from, to);
            return this;
        }
    }
}
