/*
 * MvvmCross value converters that turn bound values into Android view visibility. The bool
 * converters differ in what false means: Gone frees the view's space, while Invisible keeps it.
 * The Inverse variants swap the two outcomes. The null converter shows a view only for values that
 * are non-null and not an empty string. ConvertBack throws NotSupportedException in every
 * converter, so all of them are one-way.
 */
using System;
using MvvmCross.Converters;
using MvvmCross.ViewModels;
using MvvmCross.UI;
using Android.Views;
using System.Globalization;

namespace Galravex.Droid.Helpers
{
    public class BoolVisiblityConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The direct cast throws for a null or non-bool value, so the binding must supply a
            // real bool; the same holds for the other bool converters.
            bool result = (bool)value;
			return result ? ViewStates.Visible : ViewStates.Gone;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

	public class InverseBoolVisiblityConverter : IMvxValueConverter
    {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = (bool)value;
			return result ? ViewStates.Gone : ViewStates.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

	public class NullToVisiblityConverter : IMvxValueConverter
    {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Equals("") matches only an empty string, so other values such as 0 or false count as
            // present and give Visible.
            return value != null && !value.Equals("") ? ViewStates.Visible : ViewStates.Gone;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

	public class BoolHiddenConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = (bool)value;
            return result ? ViewStates.Visible : ViewStates.Invisible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

	public class InverseBoolHiddenConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = (bool)value;
            return result ? ViewStates.Invisible : ViewStates.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

	/// <summary>
	/// Unlike the others, this converter derives from MvxValueConverter&lt;bool, MvxVisibility&gt;
	/// and returns the cross-platform MvxVisibility, with true giving Collapsed.
	/// </summary>
	public class InverseVisibilityValueConverter : MvxValueConverter<bool, MvxVisibility>
    {
        protected override MvxVisibility Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return value ? MvxVisibility.Collapsed : MvxVisibility.Visible;
        }

    }
}
