// Stand-in for MvvmCross 4.x portable core (MvvmCross.Core assembly): application and app start, view models
// with navigation through the view dispatcher, the default view-model loader (constructor injection, Init
// fed by parameter name, Start), commands, presentation hints, the view dispatcher/presenter contracts and
// the bootstrap runner. Written from the project's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();
    }

    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }

    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize() { }

        /// <summary>Non-abstract classes of the app's assembly with a public constructor, internal ones too.</summary>
        protected IEnumerable<Type> CreatableTypes()
            => GetType().Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.GetConstructors().Length > 0);

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
            => Mvx.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TViewModel>());
    }

    public class MvxAppStart<TViewModel> : MvxNavigatingObject, IMvxAppStart where TViewModel : IMvxViewModel
    {
        /// <summary>
        /// The hint becomes the first view model's navigation parameters here, whereas MvvmCross's
        /// default app start ignores a hint and only traces that it did so.
        /// </summary>
        public void Start(object hint = null) => ShowViewModel<TViewModel>(hint);
    }

    public abstract class MvxNotifyPropertyChanged : MvxMainThreadDispatchingObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            RaisePropertyChanged(((MemberExpression)body).Member.Name);
        }

        /// <summary>Raised on the main thread, as MvvmCross does by default.</summary>
        public void RaisePropertyChanged(string propertyName)
        {
            var args = new PropertyChangedEventArgs(propertyName);
            InvokeOnMainThread(() => PropertyChanged?.Invoke(this, args));
        }
    }

    public abstract class MvxNavigatingObject : MvxNotifyPropertyChanged
    {
        protected IMvxViewDispatcher ViewDispatcher => Mvx.TryResolve<IMvxViewDispatcher>(out var dispatcher) ? dispatcher : null;

        protected bool ShowViewModel<TViewModel>(object parameterValuesObject = null) where TViewModel : IMvxViewModel
            => ShowViewModel(typeof(TViewModel), parameterValuesObject);

        /// <summary>The simple public properties of parameterValuesObject travel by name as strings.</summary>
        protected bool ShowViewModel(Type viewModelType, object parameterValuesObject = null)
        {
            var dispatcher = ViewDispatcher;
            return dispatcher != null
                && dispatcher.ShowViewModel(new MvxViewModelRequest(viewModelType, MvxSimpleValues.ToDictionary(parameterValuesObject)));
        }

        protected bool ChangePresentation(MvxPresentationHint hint)
        {
            var dispatcher = ViewDispatcher;
            return dispatcher != null && dispatcher.ChangePresentation(hint);
        }
    }

    public interface IMvxViewModel
    {
        void Start();
    }

    public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel
    {
        public virtual void Start() { }

        protected bool Close(IMvxViewModel viewModel) => ChangePresentation(new MvxClosePresentationHint(viewModel));
    }

    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, IDictionary<string, string> parameterValues = null)
        {
            ViewModelType = viewModelType;
            ParameterValues = parameterValues ?? new Dictionary<string, string>();
        }

        public Type ViewModelType { get; set; }
        public IDictionary<string, string> ParameterValues { get; set; }

        public static MvxViewModelRequest GetDefaultRequest(Type viewModelType) => new MvxViewModelRequest(viewModelType);
    }

    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState);
    }

    /// <summary>
    /// Builds the view model by constructor injection, calls every public Init (simple parameters by exact
    /// name from the request, absent ones default; a single complex parameter gets a new object whose
    /// settable simple properties are filled by name), then Start.
    /// </summary>
    public class MvxDefaultViewModelLoader : IMvxViewModelLoader
    {
        /// <summary>
        /// This stub ignores savedState, whereas MvvmCross passes a non-null saved bundle to the
        /// view model's ReloadState before calling Start.
        /// </summary>
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState)
        {
            var viewModel = (IMvxViewModel)Mvx.IocConstruct(request.ViewModelType);
            var values = request.ParameterValues ?? new Dictionary<string, string>();
            foreach (var init in viewModel.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == "Init"))
                init.Invoke(viewModel, BindingFlags.DoNotWrapExceptions, null, InitArguments(init.GetParameters(), values), null);
            viewModel.Start();
            return viewModel;
        }

        private static object[] InitArguments(ParameterInfo[] parameters, IDictionary<string, string> values)
        {
            if (parameters.Length == 1 && !MvxSimpleValues.IsSimple(parameters[0].ParameterType))
                return new[] { MvxSimpleValues.Fill(parameters[0].ParameterType, values) };
            // null for an absent value-type argument is passed as its default by reflection
            return parameters.Select(p => values.TryGetValue(p.Name, out var text) ? MvxSimpleValues.Parse(text, p.ParameterType) : null).ToArray();
        }
    }

    internal static class MvxSimpleValues
    {
        public static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(string) || type.IsPrimitive || type.IsEnum || type == typeof(Guid) || type == typeof(decimal);
        }

        public static object Parse(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(Guid)) return Guid.Parse(text);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static IEnumerable<PropertyInfo> SimpleProperties(Type type)
            => type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType));

        /// <summary>The non-null simple public properties of source, as invariant strings.</summary>
        public static IDictionary<string, string> ToDictionary(object source)
        {
            if (source == null || source is IDictionary<string, string>)
                return (IDictionary<string, string>)source;
            var values = new Dictionary<string, string>();
            foreach (var property in SimpleProperties(source.GetType()).Where(p => p.CanRead))
            {
                var value = property.GetValue(source);
                if (value != null)
                    values[property.Name] = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            return values;
        }

        public static object Fill(Type type, IDictionary<string, string> values)
        {
            var target = Activator.CreateInstance(type);
            foreach (var property in SimpleProperties(type).Where(p => p.GetSetMethod() != null))
                if (values.TryGetValue(property.Name, out var text))
                    property.SetValue(target, Parse(text, property.PropertyType));
            return target;
        }
    }

    public interface IMvxCommand : ICommand
    {
        void Execute();
    }

    public class MvxCommand : IMvxCommand
    {
        private readonly Action _execute;

        public MvxCommand(Action execute) { _execute = execute; }

        /// <summary>
        /// This stub has no RaiseCanExecuteChanged, so the event is never raised and CanExecute is
        /// always true. MvvmCross's command can take a can-execute check and raise this event.
        /// </summary>
        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => _execute();
        public void Execute() => _execute();
    }

    public class MvxCommand<T> : IMvxCommand
    {
        private readonly Action<T> _execute;

        public MvxCommand(Action<T> execute) { _execute = execute; }

        /// <summary>
        /// As in the non-generic stub command, nothing raises this event and CanExecute ignores its
        /// argument.
        /// </summary>
        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => _execute(parameter == null ? default(T) : (T)parameter);
        public void Execute() => Execute(null);
    }

    public class MvxPresentationHint
    {
    }

    public class MvxClosePresentationHint : MvxPresentationHint
    {
        public MvxClosePresentationHint(IMvxViewModel viewModelToClose) { ViewModelToClose = viewModelToClose; }

        public IMvxViewModel ViewModelToClose { get; }
    }
}

namespace MvvmCross.Core.Views
{
    using MvvmCross.Core.ViewModels;

    public interface IMvxViewDispatcher : IMvxMainThreadDispatcher
    {
        bool ShowViewModel(MvxViewModelRequest request);
        bool ChangePresentation(MvxPresentationHint hint);
    }

    public interface IMvxViewPresenter
    {
        void Show(MvxViewModelRequest request);
        void ChangePresentation(MvxPresentationHint hint);
    }
}

namespace MvvmCross.Core.Platform
{
    /// <summary>Runs every IMvxBootstrapAction class of an assembly (the app head's plug-in bootstraps).</summary>
    public class MvxBootstrapRunner
    {
        public virtual void Run(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(t => typeof(IMvxBootstrapAction).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract))
                ((IMvxBootstrapAction)Activator.CreateInstance(type)).Run();
        }
    }
}
