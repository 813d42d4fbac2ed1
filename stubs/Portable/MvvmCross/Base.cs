// Stand-in for MvvmCross core: the main-thread dispatcher contract (MvvmCross.Base), the setup base (MvvmCross.Core),
// value converters (MvvmCross.Converters) and MvxVisibility (MvvmCross.UI).
using System;
using System.Globalization;

namespace MvvmCross.Base
{
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action, bool maskExceptions = true);
    }
}

namespace MvvmCross.Core
{
    // Platform setups derive from this; it has no behaviour of its own here.
    public abstract class MvxSetup { }
}

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Convert(value == null ? default(TFrom) : (TFrom)value, targetType, parameter, culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => ConvertBack(value == null ? default(TTo) : (TTo)value, targetType, parameter, culture);
    }
}

namespace MvvmCross.UI
{
    public enum MvxVisibility { Visible, Hidden, Collapsed }
}
