// Stand-in for MvvmCross data binding (MvvmCross.Binding.BindingContext: fluent binding sets; its Android
// part: binding contexts, MvxBind attributes of inflated layouts; MvvmCross.Converters' converter registry).
// A binding sets the target from the source path and follows the source's PropertyChanged; text fields and
// check boxes write back; a Click target runs the bound command.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Converters;
using MvvmCross.UI;

namespace MvvmCross.Converters
{
    public interface IMvxValueConverterRegistry
    {
        void AddOrOverwrite(string name, IMvxValueConverter converter);
    }

    public class MvxValueConverterRegistry : IMvxValueConverterRegistry
    {
        readonly Dictionary<string, IMvxValueConverter> converters = new Dictionary<string, IMvxValueConverter>(StringComparer.Ordinal);

        public void AddOrOverwrite(string name, IMvxValueConverter converter) { lock (converters) converters[name] = converter; }

        public IMvxValueConverter Find(string name) { lock (converters) return converters.TryGetValue(name, out var c) ? c : null; }

        // Registers each converter class of the assemblies by its name without "ValueConverter"/"Converter".
        public void Fill(IEnumerable<Assembly> assemblies)
        {
            foreach (var type in assemblies.Distinct().SelectMany(a => a.GetTypes()))
                if (typeof(IMvxValueConverter).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                    AddOrOverwrite(Regex.Replace(type.Name, "(Value)?Converter$", ""), (IMvxValueConverter)Activator.CreateInstance(type));
        }
    }
}

namespace MvvmCross.Binding
{
    public enum MvxBindingMode { Default, TwoWay, OneWay, OneTime, OneWayToSource }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }

        void ClearAllBindings();
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public class MvxBindingContext : IMvxBindingContext
    {
        readonly List<StandIn.Droid.Binding> bindings = new List<StandIn.Droid.Binding>();
        object dataContext;

        public MvxBindingContext() { }

        public MvxBindingContext(object dataContext) { this.dataContext = dataContext; }

        public object DataContext
        {
            get => dataContext;
            set
            {
                dataContext = value;
                foreach (var b in bindings.ToList())
                    b.SetSource(value);
            }
        }

        internal void Add(StandIn.Droid.Binding binding)
        {
            bindings.Add(binding);
            binding.SetSource(dataContext);
        }

        public void ClearAllBindings()
        {
            foreach (var b in bindings)
                b.SetSource(null);
            bindings.Clear();
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TOwner, TSource> CreateBindingSet<TOwner, TSource>(this TOwner owner) where TOwner : class, IMvxBindingContextOwner
        {
            return new MvxFluentBindingDescriptionSet<TOwner, TSource>(owner);
        }
    }

    public class MvxFluentBindingDescriptionSet<TOwner, TSource> where TOwner : class, IMvxBindingContextOwner
    {
        readonly TOwner owner;
        readonly List<StandIn.Droid.IBindingDescription> descriptions = new List<StandIn.Droid.IBindingDescription>();

        internal MvxFluentBindingDescriptionSet(TOwner owner) { this.owner = owner; }

        public MvxFluentBindingDescription<TTarget, TSource> Bind<TTarget>(TTarget target) where TTarget : class
        {
            var d = new MvxFluentBindingDescription<TTarget, TSource>(target);
            descriptions.Add(d);
            return d;
        }

        public void Apply()
        {
            var context = owner.BindingContext as MvxBindingContext ?? throw new InvalidOperationException("The owner has no binding context");
            foreach (var d in descriptions)
                context.Add(d.Create());
            descriptions.Clear();
        }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> : StandIn.Droid.IBindingDescription where TTarget : class
    {
        readonly TTarget target;
        string targetName, sourcePath;
        IMvxValueConverter converter;
        string converterName;
        object converterParameter;
        MvvmCross.Binding.MvxBindingMode mode;

        internal MvxFluentBindingDescription(TTarget target) { this.target = target; }

        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName) { targetName = targetPropertyName; return this; }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetProperty) => For(StandIn.Droid.Binding.PathOf(targetProperty));

        public MvxFluentBindingDescription<TTarget, TSource> To(string sourcePropertyPath) { sourcePath = sourcePropertyPath; return this; }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty) => To(StandIn.Droid.Binding.PathOf(sourceProperty));

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(IMvxValueConverter converter, object converterParameter = null)
        {
            this.converter = converter;
            this.converterParameter = converterParameter;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(string converterName, object converterParameter = null)
        {
            this.converterName = converterName;
            this.converterParameter = converterParameter;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> TwoWay() { mode = MvvmCross.Binding.MvxBindingMode.TwoWay; return this; }

        public MvxFluentBindingDescription<TTarget, TSource> OneWay() { mode = MvvmCross.Binding.MvxBindingMode.OneWay; return this; }

        public MvxFluentBindingDescription<TTarget, TSource> OneTime() { mode = MvvmCross.Binding.MvxBindingMode.OneTime; return this; }

        StandIn.Droid.Binding StandIn.Droid.IBindingDescription.Create()
        {
            return new StandIn.Droid.Binding(target, targetName ?? StandIn.Droid.Binding.DefaultTarget(target), sourcePath ?? "", converter ?? StandIn.Droid.Binding.Converter(converterName), converterParameter, mode);
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public interface IMvxLayoutInflaterHolder
    {
        LayoutInflater LayoutInflater { get; }
    }

    public interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        IMvxLayoutInflaterHolder LayoutInflaterHolder { get; set; }

        View BindingInflate(int resourceId, ViewGroup viewGroup);

        View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot);
    }

    public class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        readonly Context droidContext;

        public MvxAndroidBindingContext(Context droidContext, IMvxLayoutInflaterHolder layoutInflaterHolder, object source = null) : base(source)
        {
            this.droidContext = droidContext;
            LayoutInflaterHolder = layoutInflaterHolder;
        }

        public IMvxLayoutInflaterHolder LayoutInflaterHolder { get; set; }

        // Applies the MvxBind attribute of an inflated view to this context.
        internal Action<View, string> Binder => (view, text) =>
        {
            foreach (var b in StandIn.Droid.Binding.Parse(view, text))
                Add(b);
        };

        public View BindingInflate(int resourceId, ViewGroup viewGroup) => BindingInflate(resourceId, viewGroup, viewGroup != null);

        public View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            var context = droidContext ?? LayoutInflaterHolder?.LayoutInflater?.Context ?? StandIn.Droid.Phone.Foreground ?? global::Android.App.Application.Context;
            return new LayoutInflater(context, Binder).Inflate(resourceId, viewGroup, attachToRoot);
        }
    }

    public static class MvxAndroidBindingContextOwnerExtensions
    {
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup) => ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup);

        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup, bool attachToRoot) => ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup, attachToRoot);
    }
}

namespace StandIn.Droid
{
    internal interface IBindingDescription
    {
        Binding Create();
    }

    // One binding: target property <- source path (and back for two-way targets).
    internal sealed class Binding
    {
        readonly object target;
        readonly string targetName;
        readonly string[] path;
        readonly IMvxValueConverter converter;
        readonly object parameter;
        readonly MvvmCross.Binding.MvxBindingMode mode;
        readonly List<(INotifyPropertyChanged Source, PropertyChangedEventHandler Handler)> subscriptions = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        object source;
        ICommand command;
        bool hooked, updating;

        public Binding(object target, string targetName, string path, IMvxValueConverter converter, object parameter, MvvmCross.Binding.MvxBindingMode mode)
        {
            this.target = target;
            this.targetName = targetName;
            this.path = string.IsNullOrEmpty(path) || path == "." ? new string[0] : path.Split('.');
            this.converter = converter;
            this.parameter = parameter;
            this.mode = mode;
        }

        internal static string PathOf(LambdaExpression e)
        {
            var names = new List<string>();
            var body = e.Body is UnaryExpression u ? u.Operand : e.Body;
            for (var m = body as MemberExpression; m != null; m = m.Expression as MemberExpression)
                names.Insert(0, m.Member.Name);
            return string.Join(".", names);
        }

        internal static string DefaultTarget(object target) => target is TextView ? "Text" : target is ListView || target is AndroidX.RecyclerView.Widget.RecyclerView ? "ItemsSource" : "Text";

        // A converter registered under the name, or one of MvvmCross's visibility converters.
        internal static IMvxValueConverter Converter(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            var ioc = MvvmCross.Mvx.IoCProvider;
            var found = ioc.CanResolve<IMvxValueConverterRegistry>() ? (ioc.Resolve<IMvxValueConverterRegistry>() as MvxValueConverterRegistry)?.Find(name) : null;
            if (found != null)
                return found;
            if (name == "Visibility" || name == "InvertedVisibility")
                return new VisibilityConverter(name == "InvertedVisibility");
            throw new InvalidOperationException("No value converter named " + name);
        }

        sealed class VisibilityConverter : IMvxValueConverter
        {
            readonly bool inverted;

            public VisibilityConverter(bool inverted) { this.inverted = inverted; }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Anything non-null that is not a bool or a string counts as visible here, so an
                // int 0 shows the view. MvvmCross's visibility converters count an int as visible
                // only when it is above zero.
                var visible = value is bool b ? b : value is string s ? s.Length > 0 : value != null;
                return visible != inverted ? ViewStates.Visible : ViewStates.Gone;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
        }

        // "Text Name; Visibility IsBusy, Converter=Visibility; Click LoginCommand; Text Format(Name)".
        internal static IEnumerable<Binding> Parse(object target, string text)
        {
            // This splits on every ';' and ',' with no regard for quotes or parentheses, so a
            // quoted ConverterParameter or a call argument list that contains a comma is cut
            // apart. MvvmCross's binding parser keeps these whole. ConverterParameter also stays a
            // string here, whereas MvvmCross reads a number or bool as such.
            foreach (var part in text.Split(';').Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                var space = part.IndexOfAny(new[] { ' ', '\t' });
                var targetName = space < 0 ? part : part.Substring(0, space);
                var rest = space < 0 ? "" : part.Substring(space + 1).Trim();
                var pieces = rest.Split(',').Select(p => p.Trim()).ToList();
                var sourcePath = pieces.Count > 0 && !pieces[0].Contains("=") ? pieces[0] : "";
                string converterName = null;
                object parameter = null;
                var mode = MvvmCross.Binding.MvxBindingMode.Default;
                var call = Regex.Match(sourcePath, @"^(\w+)\((.*)\)$");
                if (call.Success)
                {
                    converterName = call.Groups[1].Value;
                    sourcePath = call.Groups[2].Value.Trim();
                }
                foreach (var kv in pieces.Where(p => p.Contains("=")))
                {
                    var key = kv.Substring(0, kv.IndexOf('=')).Trim();
                    var value = kv.Substring(kv.IndexOf('=') + 1).Trim().Trim('\'', '"');
                    if (key == "Converter") converterName = value;
                    else if (key == "ConverterParameter") parameter = value;
                    else if (key == "Mode") mode = (MvvmCross.Binding.MvxBindingMode)Enum.Parse(typeof(MvvmCross.Binding.MvxBindingMode), value);
                }
                yield return new Binding(target, targetName, sourcePath, Converter(converterName), parameter, mode);
            }
        }

        public void SetSource(object newSource)
        {
            foreach (var s in subscriptions)
                s.Source.PropertyChanged -= s.Handler;
            subscriptions.Clear();
            source = newSource;
            if (source == null)
                return;
            Subscribe();
            HookTarget();
            Push();
        }

        void Subscribe()
        {
            var obj = source;
            for (int i = 0; i < path.Length && obj != null; i++)
            {
                if (obj is INotifyPropertyChanged npc && mode != MvvmCross.Binding.MvxBindingMode.OneTime)
                {
                    var name = path[i];
                    PropertyChangedEventHandler h = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                            Phone.RunOnUiThread(() => { if (source != null) { SetSourceKeepingHooks(); } });
                    };
                    npc.PropertyChanged += h;
                    subscriptions.Add((npc, h));
                }
                obj = Read(obj, path[i]);
            }
        }

        void SetSourceKeepingHooks()
        {
            foreach (var s in subscriptions)
                s.Source.PropertyChanged -= s.Handler;
            subscriptions.Clear();
            Subscribe();
            Push();
        }

        static object Read(object obj, string name)
        {
            var p = obj.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance) ?? obj.GetType().GetProperties().FirstOrDefault(x => x.Name == name);
            if (p != null)
                return p.GetValue(obj);
            var f = obj.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
            if (f != null)
                return f.GetValue(obj);
            // A missing member throws here. MvvmCross instead logs a warning and leaves the
            // binding without a value.
            throw new InvalidOperationException("Binding: " + obj.GetType().Name + " has no property " + name);
        }

        object Value()
        {
            var obj = source;
            foreach (var name in path)
            {
                if (obj == null)
                    return null;
                obj = Read(obj, name);
            }
            return obj;
        }

        void Push()
        {
            // This runs in every mode, so OneWayToSource still sets the target from the source,
            // which MvvmCross does not do.
            var value = Value();
            var targetType = TargetProperty()?.PropertyType ?? typeof(object);
            if (converter != null)
                value = converter.Convert(value, targetType, parameter, CultureInfo.CurrentUICulture);
            updating = true;
            try { Apply(value); }
            finally { updating = false; }
        }

        PropertyInfo TargetProperty() => target.GetType().GetProperties().Where(p => p.Name == targetName).OrderBy(p => p.DeclaringType == target.GetType() ? 0 : 1).FirstOrDefault();

        void Apply(object value)
        {
            var view = target as View;
            switch (targetName)
            {
                case "Click" when view != null:
                    // This only stores the command. Unlike MvvmCross's click binding, the view's
                    // Enabled state does not follow CanExecute or CanExecuteChanged.
                    command = value as ICommand;
                    return;
                case "Visible" when view != null:
                case "Hidden" when view != null:
                    var on = value is bool b ? b : value != null;
                    view.Visibility = on == (targetName == "Visible") ? ViewStates.Visible : ViewStates.Gone;
                    return;
                case "Visibility" when view != null:
                    view.Visibility = value is ViewStates vs ? vs
                        : value is MvxVisibility mv ? (mv == MvxVisibility.Visible ? ViewStates.Visible : mv == MvxVisibility.Hidden ? ViewStates.Invisible : ViewStates.Gone)
                        : value is bool vb ? (vb ? ViewStates.Visible : ViewStates.Gone) : ViewStates.Visible;
                    return;
                case "Text" when target is TextView t:
                    t.Text = Convert.ToString(value, CultureInfo.CurrentCulture) ?? "";
                    return;
            }
            // A target with no such property throws here, whereas MvvmCross logs an error and
            // skips the binding.
            var p = TargetProperty() ?? throw new InvalidOperationException("Binding: " + target.GetType().Name + " has no bindable property " + targetName);
            p.SetValue(target, Fit(value, p.PropertyType));
        }

        static object Fit(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            var t = Nullable.GetUnderlyingType(type) ?? type;
            if (t == typeof(string))
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            if (t.IsEnum)
                return Enum.Parse(t, value.ToString(), true);
            return Convert.ChangeType(value, t, CultureInfo.CurrentCulture);
        }

        // Two-way targets (text fields, check boxes) write back to the source; a Click target runs the command.
        void HookTarget()
        {
            if (hooked)
                return;
            hooked = true;
            if (targetName == "Click" && target is View clickable)
            {
                clickable.Click += (s, e) =>
                {
                    if (command != null && command.CanExecute(null))
                        command.Execute(null);
                };
                return;
            }
            if (mode == MvvmCross.Binding.MvxBindingMode.OneWay || mode == MvvmCross.Binding.MvxBindingMode.OneTime)
                return;
            if (targetName == "Text" && target is EditText edit)
                edit.TextChanged += (s, e) => WriteBack(edit.Text);
            else if (targetName == "Checked" && target is CompoundButton check)
                check.CheckedChange += (s, e) => WriteBack(e.IsChecked);
        }

        void WriteBack(object value)
        {
            if (updating || source == null || path.Length == 0)
                return;
            var owner = source;
            for (int i = 0; i < path.Length - 1 && owner != null; i++)
                owner = Read(owner, path[i]);
            var p = owner?.GetType().GetProperty(path[path.Length - 1]);
            if (p == null || !p.CanWrite)
                return;
            if (converter != null)
                value = converter.ConvertBack(value, p.PropertyType, parameter, CultureInfo.CurrentUICulture);
            updating = true;
            try { p.SetValue(owner, Fit(value, p.PropertyType)); }
            finally { updating = false; }
        }
    }
}
