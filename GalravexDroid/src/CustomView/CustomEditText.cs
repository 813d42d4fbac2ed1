using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Galravex.Droid.CustomView
{
    /// <summary>
    /// The phone book's search box; inflated from the layout by its class name.
    /// </summary>
    public class CustomEditText : EditText
    {
        public CustomEditText(Context context) : base(context)
        {
        }

        public CustomEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
