// Stand-in for Mono.Android's Android.Widget and Android.Text: text views, buttons, images, layouts,
// lists with adapters (rows are created through the adapter as on a phone), radio groups and toasts.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using StandIn.Droid;

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }

        public IEnumerable<char> Text { get; }

        public int Start { get; }

        public int BeforeCount { get; }

        public int AfterCount { get; }
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context) { }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual string Text
        {
            get => text;
            set
            {
                var old = text;
                text = value ?? "";
                // Only a changed text raises TextChanged here; Android's setText notifies its
                // watchers even when the new text is the same as the old.
                if (old != text)
                    TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(text, 0, old.Length, text.Length));
            }
        }

        public string Hint { get; set; }

        public Color CurrentTextColor { get; private set; } = Color.Black;

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

        public void SetText(string value) => Text = value;

        public void SetText(int resid) => Text = AppResources.StringOf(resid);

        public void SetTextColor(Color color) => CurrentTextColor = color;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int SelectionStart { get; private set; }

        public void SetSelection(int index)
        {
            if (index < 0 || index > Text.Length)
                throw new Java.Lang.IndexOutOfBoundsException("setSelection " + index + " out of bounds of length " + Text.Length);
            SelectionStart = index;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class CompoundButton : Button
    {
        bool isChecked;

        public CompoundButton(Context context) : base(context) { }

        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                if (value && ParentGroup is RadioGroup group)
                    group.Checked(this);
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public override bool PerformClick()
        {
            // A disabled button ignores the click and returns false here; Android's performClick
            // toggles the button and calls the click listener even when it is disabled.
            if (!Enabled)
                return false;
            Checked = this is RadioButton || !Checked;
            base.PerformClick();
            return true;
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }

            public bool IsChecked { get; }
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }

        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Drawable Drawable { get; private set; }

        public ScaleType GetScaleType() => scaleType;

        ScaleType scaleType = ScaleType.FitCenter;

        public void SetScaleType(ScaleType scaleType) => this.scaleType = scaleType;

        public void SetImageResource(int resId) => Drawable = resId == 0 ? null : Drawable.FromResource(resId);

        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;

        public void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(bm);

        // An image loaded from a uri or url (image loaders call this when the picture has arrived).
        public void SetImageURI(Android.Net.Uri uri) => Drawable = uri == null ? null : new Drawable { Source = uri.ToString() };

        public sealed class ScaleType : Java.Lang.Object
        {
            readonly string name;

            ScaleType(string name) { this.name = name; }

            public static ScaleType FitXy { get; } = new ScaleType("FitXy");

            public static ScaleType FitCenter { get; } = new ScaleType("FitCenter");

            public static ScaleType CenterCrop { get; } = new ScaleType("CenterCrop");

            public static ScaleType CenterInside { get; } = new ScaleType("CenterInside");

            public static ScaleType Center { get; } = new ScaleType("Center");

            public override string ToString() => name;
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }

        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Orientation Orientation { get; set; }
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }

        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }

        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RadioGroup : LinearLayout
    {
        IOnCheckedChangeListener listener;

        public RadioGroup(Context context) : base(context) { }

        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int CheckedRadioButtonId { get; private set; } = -1;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => this.listener = listener;

        public void Check(int id)
        {
            // Only an id whose view is a RadioButton has an effect here; on Android, Check(-1)
            // clears the group, and an id with no matching view is still recorded as checked.
            if (FindViewById(id) is RadioButton button)
                button.Checked = true;
        }

        // A radio button of the group was checked: the others are unchecked and the listener is told.
        internal void Checked(CompoundButton button)
        {
            // Every CompoundButton child is unchecked here, while Android's RadioGroup manages
            // only its RadioButton children.
            foreach (var other in Children.OfType<CompoundButton>().Where(b => b != button))
                other.Checked = false;
            if (CheckedRadioButtonId == button.Id)
                return;
            CheckedRadioButtonId = button.Id;
            // Both the listener and the event are told here; in Xamarin.Android they share one
            // listener, so setting one replaces the other.
            listener?.OnCheckedChanged(this, button.Id);
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(button.Id));
        }

        public interface IOnCheckedChangeListener : IJavaObject
        {
            void OnCheckedChanged(RadioGroup group, int checkedId);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }

            public int CheckedId { get; }
        }
    }

    public interface IAdapter : IJavaObject
    {
        int Count { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        internal event Action Changed;

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object;
    }

    // Rows from a layout resource whose first TextView (or the view itself) shows each item's text.
    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly List<T> items;

        public ArrayAdapter(Context context, int resource) : this(context, resource, new List<T>()) { }

        public ArrayAdapter(Context context, int resource, IList<T> objects)
        {
            Context = context;
            Resource = resource;
            items = objects.ToList();
        }

        public Context Context { get; }

        internal int Resource { get; }

        public override int Count => items.Count;

        public override T this[int position] => items[position];

        public override long GetItemId(int position) => position;

        public void Add(T item) { items.Add(item); NotifyDataSetChanged(); }

        public void Clear() { items.Clear(); NotifyDataSetChanged(); }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(Context).Inflate(Resource, parent, false);
            // Android throws when the inflated row is not itself a TextView; here the first
            // TextView inside the row is used instead.
            var text = view as TextView ?? Phone.Descendants(view).OfType<TextView>().FirstOrDefault();
            if (text != null)
                text.Text = Convert.ToString(items[position]);
            return view;
        }
    }

    public class AdapterView : ViewGroup
    {
        public AdapterView(Context context) : base(context) { }

        public AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        // A tap on a row.
        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null)
                return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }

            public AdapterView Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }
    }

    // A list whose rows the adapter creates (all of them: this screen has no height limit).
    public class ListView : AdapterView
    {
        IListAdapter adapter;

        public ListView(Context context) : base(context) { }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public IListAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter is BaseAdapter old)
                    old.Changed -= Refresh;
                adapter = value;
                if (adapter is BaseAdapter b)
                    b.Changed += Refresh;
                Refresh();
            }
        }

        void Refresh()
        {
            RemoveAllViews();
            if (adapter == null)
                return;
            // A null convertView is passed for every row, so adapters never get a recycled view as
            // they do on Android.
            for (int i = 0; i < adapter.Count; i++)
                AddView(adapter.GetView(i, null, this));
        }

        /// <summary>
        /// Does nothing here; Android selects that position and scrolls to it.
        /// </summary>
        public void SetSelection(int position) { }
    }

    public class Toast : Java.Lang.Object
    {
        string text;

        public Toast(Context context) { }

        public ToastLength Duration { get; set; }

        public View View { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { text = text, Duration = duration };

        public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, AppResources.StringOf(resId), duration);

        public void SetText(string s) => text = s;

        public void Show()
        {
            // The duration is ignored, and text from MakeText wins over a view set later; Android
            // would show that view instead.
            var shown = text ?? string.Join(" ", Phone.Descendants(View).OfType<TextView>().Select(t => t.Text));
            Phone.Toast(shown);
        }
    }
}

namespace Java.Lang
{
    public class IndexOutOfBoundsException : RuntimeException
    {
        public IndexOutOfBoundsException(string message) : base(message) { }
    }
}
