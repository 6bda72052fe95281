// Stand-in for MvvmCross 4.x portable platform (MvvmCross.Platform assembly): the static Mvx IoC container
// with constructor injection, the CreatableTypes() registration extensions, trace, exceptions, main-thread
// dispatching and plug-in bootstrap. Written from the project's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Core.Views;
using MvvmCross.Platform.Exceptions;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Platform
{
    /// <summary>Service locator: every registration is a singleton (given, constructed now, or lazily).</summary>
    public static class Mvx
    {
        private static readonly Dictionary<Type, Func<object>> Registry = new Dictionary<Type, Func<object>>();

        /// <summary>Drops every registration (test setup, and each Android setup run).</summary>
        public static void Reset() { lock (Registry) Registry.Clear(); }

        private static void Register(Type serviceType, Func<object> getter) { lock (Registry) Registry[serviceType] = getter; }

        public static void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
            => Register(typeof(TInterface), () => instance);

        public static void ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => RegisterSingleton<TInterface>((TInterface)IocConstruct(typeof(TType)));

        public static void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => LazyConstructAndRegisterSingleton(typeof(TType), typeof(TInterface));

        /// <summary>One instance of implementationType, built on first use, shared by all serviceTypes.</summary>
        internal static void LazyConstructAndRegisterSingleton(Type implementationType, params Type[] serviceTypes)
        {
            var lazy = new Lazy<object>(() => IocConstruct(implementationType));
            foreach (var serviceType in serviceTypes)
                Register(serviceType, () => lazy.Value);
        }

        public static bool TryResolve<T>(out T resolved) where T : class
        {
            var found = TryResolve(typeof(T), out var value);
            resolved = value as T;
            return found;
        }

        private static bool TryResolve(Type type, out object resolved)
        {
            Func<object> getter;
            lock (Registry) Registry.TryGetValue(type, out getter);
            resolved = getter?.Invoke();
            return getter != null;
        }

        public static T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public static object Resolve(Type type)
        {
            if (TryResolve(type, out var resolved))
                return resolved;
            // This throws a plain MvxException. MvvmCross throws MvxIoCResolveException, a
            // subclass of it, so a catch aimed at that subclass never fires with this stub.
            throw new MvxException("Failed to resolve type " + type.FullName);
        }

        public static T GetSingleton<T>() where T : class => Resolve<T>();

        public static object GetSingleton(Type type) => Resolve(type);

        public static T IocConstruct<T>() where T : class => (T)IocConstruct(typeof(T));

        /// <summary>Uses the public constructor with the most parameters that all resolve.</summary>
        public static object IocConstruct(Type type)
        {
            foreach (var constructor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var parameters = constructor.GetParameters();
                var args = new object[parameters.Length];
                var i = 0;
                while (i < parameters.Length && TryResolve(parameters[i].ParameterType, out args[i]))
                    i++;
                if (i == parameters.Length)
                    return constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            throw new MvxException("Failed to construct " + type.FullName + ": no public constructor whose parameters all resolve");
        }

        public static void Trace(string format, params object[] args)
        {
            var message = args.Length == 0 ? format : string.Format(format, args);
            if (TryResolve<IMvxTrace>(out var trace))
                trace.Trace(MvxTraceLevel.Diagnostic, "mvx", message);
            else
                System.Diagnostics.Debug.WriteLine(message);
        }
    }
}

namespace MvvmCross.Platform.Exceptions
{
    public class MvxException : Exception
    {
        public MvxException(string message) : base(message) { }
    }
}

namespace MvvmCross.Platform.IoC
{
    public class ServiceTypeAndImplementationTypePair
    {
        public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
        {
            ServiceTypes = serviceTypes;
            ImplementationType = implementationType;
        }

        public List<Type> ServiceTypes { get; }
        public Type ImplementationType { get; }
    }

    public static class MvxTypeExtensions
    {
        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string postfix)
            => types.Where(t => t.Name.EndsWith(postfix, StringComparison.Ordinal));

        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
            => types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));

        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs)
                Mvx.LazyConstructAndRegisterSingleton(pair.ImplementationType, pair.ServiceTypes.ToArray());
        }
    }

    /// <summary>Only constructed (linker preservation); the container injects through constructors.</summary>
    public class MvxPropertyInjector
    {
    }
}

namespace MvvmCross.Platform.Platform
{
    public enum MvxTraceLevel { Diagnostic, Warning, Error }

    public interface IMvxTrace
    {
        void Trace(MvxTraceLevel level, string tag, string message);
    }

    public interface IMvxJsonConverter
    {
        string SerializeObject(object toSerialise);
        T DeserializeObject<T>(string inputText);
        object DeserializeObject(Type type, string inputText);
    }

    /// <summary>A step the platform setup runs once (plug-in loading).</summary>
    public interface IMvxBootstrapAction
    {
        void Run();
    }
}

namespace MvvmCross.Platform.Core
{
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action);
    }

    public abstract class MvxMainThreadDispatchingObject
    {
        /// <summary>The registered main-thread dispatcher, else the view dispatcher, else none.</summary>
        protected IMvxMainThreadDispatcher Dispatcher
            => Mvx.TryResolve<IMvxMainThreadDispatcher>(out var dispatcher) ? dispatcher
             : Mvx.TryResolve<IMvxViewDispatcher>(out var viewDispatcher) ? viewDispatcher : null;

        /// <summary>Runs inline when no dispatcher is registered.</summary>
        protected void InvokeOnMainThread(Action action)
        {
            // With no dispatcher registered, the action runs inline here. MvvmCross sends it only
            // through the dispatcher, so without one registered, PropertyChanged is never raised
            // there.
            var dispatcher = Dispatcher;
            if (dispatcher != null)
                dispatcher.RequestMainThreadAction(action);
            else
                action();
        }
    }
}

namespace MvvmCross.Platform.Plugins
{
    public interface IMvxPluginLoader
    {
        void EnsureLoaded();
    }

    /// <summary>A platform adaptation of a plug-in, e.g. MvvmCross.Plugins.Email.Droid.Plugin.</summary>
    public interface IMvxPlugin
    {
        void Load();
    }

    public class MvxPluginBootstrapAction<TLoader> : IMvxBootstrapAction where TLoader : IMvxPluginLoader, new()
    {
        public virtual void Run() => new TLoader().EnsureLoaded();
    }

    public static class MvxPluginManager
    {
        /// <summary>Loads "&lt;loader namespace&gt;.Droid.Plugin" from the loaded assemblies.</summary>
        public static void EnsurePlatformAdaptionLoaded<TLoader>() where TLoader : IMvxPluginLoader
        {
            var name = typeof(TLoader).Namespace + ".Droid.Plugin";
            var pluginType = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
                ?? throw new MvxException("Platform plug-in not found: " + name);
            ((IMvxPlugin)Activator.CreateInstance(pluginType)).Load();
        }
    }
}
