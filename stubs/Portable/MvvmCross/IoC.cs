// Stand-in for MvvmCross core: the Mvx static entry point and its IoC container (constructor injection).
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Navigation;

namespace MvvmCross
{
    public static class Mvx
    {
        static IMvxIoCProvider _ioCProvider;
        static readonly object Gate = new object();

        // Created on first use with the services MvvmCross itself provides (log, navigation).
        public static IMvxIoCProvider IoCProvider
        {
            // In MvvmCross the setup creates the container, and Mvx.IoCProvider is null before
            // that. Here the first read builds one, so code that runs before any setup can still
            // resolve the log and navigation.
            get
            {
                lock (Gate)
                {
                    if (_ioCProvider == null)
                    {
                        var provider = new MvxIoCProvider();
                        provider.RegisterSingleton<IMvxLog>(new MvxDebugLog());
                        provider.LazyConstructAndRegisterSingleton<IMvxNavigationService, MvxNavigationService>();
                        _ioCProvider = provider;
                    }
                    return _ioCProvider;
                }
            }
            set { lock (Gate) _ioCProvider = value; }
        }

        public static T Resolve<T>() where T : class => IoCProvider.Resolve<T>();
    }
}

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class;
        void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class;
        void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom;
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        bool CanResolve<T>() where T : class;
        bool CanResolve(Type type);
        T IoCConstruct<T>() where T : class;
        object IoCConstruct(Type type);
    }

    public class MvxIoCProvider : IMvxIoCProvider
    {
        readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();

        void Register(Type type, Func<object> resolver)
        {
            lock (_resolvers) _resolvers[type] = resolver;
        }

        // Creates on the first resolve; a creation that throws is tried again on the next.
        static Func<object> Once(Func<object> create)
        {
            object value = null;
            var gate = new object();
            return () => { lock (gate) return value ??= create(); };
        }

        public void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
            => Register(typeof(TInterface), () => instance);

        public void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
            => Register(typeof(TInterface), Once(() => constructor()));

        public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom
            => Register(typeof(TFrom), () => IoCConstruct(typeof(TTo)));

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => Register(typeof(TInterface), Once(() => IoCConstruct(typeof(TType))));

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        /// <summary>
        /// Throws InvalidOperationException where MvvmCross throws MvxIoCResolveException, so
        /// handlers that catch that type will not see failures here.
        /// </summary>
        public object Resolve(Type type)
        {
            Func<object> resolver;
            lock (_resolvers)
                if (!_resolvers.TryGetValue(type, out resolver))
                    throw new InvalidOperationException("Failed to resolve type " + type.FullName);
            return resolver();
        }

        public bool CanResolve<T>() where T : class => CanResolve(typeof(T));

        public bool CanResolve(Type type)
        {
            lock (_resolvers) return _resolvers.ContainsKey(type);
        }

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

        // Uses the public constructor with the most parameters that can all be resolved.
        public object IoCConstruct(Type type)
        {
            foreach (var ctor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var parameters = ctor.GetParameters();
                if (parameters.All(p => CanResolve(p.ParameterType)))
                    return ctor.Invoke(parameters.Select(p => Resolve(p.ParameterType)).ToArray());
            }
            throw new InvalidOperationException("Failed to construct type " + type.FullName + ": no constructor whose parameters can be resolved");
        }
    }
}
