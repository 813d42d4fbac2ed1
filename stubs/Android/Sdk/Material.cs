// Stand-in for Material Components' TabLayout (Google.Android.Material.Tabs): a row of tabs whose custom
// views are inflated from layouts; the first tab added is selected, and a tap on a tab selects it.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using StandIn.Droid;

namespace Google.Android.Material.Tabs
{
    public class TabLayout : HorizontalScrollView
    {
        readonly List<Tab> tabs = new List<Tab>();
        Tab selected;

        public TabLayout(Context context) : base(context) { }

        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int TabCount => tabs.Count;

        public int SelectedTabPosition => selected?.Position ?? -1;

        public event EventHandler<TabSelectedEventArgs> TabSelected;

        public event EventHandler<TabUnselectedEventArgs> TabUnselected;

        public event EventHandler<TabReselectedEventArgs> TabReselected;

        public Tab NewTab() => new Tab(this);

        /// <summary>
        /// No check is made here that the tab came from this layout's NewTab. Material's TabLayout
        /// throws IllegalArgumentException when a tab belongs to a different layout.
        /// </summary>
        public void AddTab(Tab tab)
        {
            tab.Position = tabs.Count;
            tabs.Add(tab);
            AddView(tab.View);
            if (selected == null)
                tab.Select();
        }

        public Tab GetTabAt(int index) => index >= 0 && index < tabs.Count ? tabs[index] : null;

        void Select(Tab tab)
        {
            var previous = selected;
            if (previous == tab)
            {
                TabReselected?.Invoke(this, new TabReselectedEventArgs(tab));
                return;
            }
            selected = tab;
            if (previous != null)
                TabUnselected?.Invoke(this, new TabUnselectedEventArgs(previous));
            TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
        }

        public class Tab : Java.Lang.Object
        {
            readonly TabLayout parent;

            internal Tab(TabLayout parent)
            {
                this.parent = parent;
                View = new TabView(parent.Context, this);
            }

            public TabView View { get; }

            public View CustomView { get; private set; }

            public int Position { get; internal set; } = -1;

            public bool IsSelected => parent.selected == this;

            public Tab SetCustomView(int layoutResId) => SetCustomView(LayoutInflater.From(View.Context).Inflate(layoutResId, View, false));

            public Tab SetCustomView(View view)
            {
                View.RemoveAllViews();
                CustomView = view;
                // A null view leaves the tab view empty here. Material's tab would go back to
                // showing its own icon and text.
                if (view != null)
                    View.AddView(view);
                return this;
            }

            public void Select() => parent.Select(this);
        }

        // The tab on the screen: a tap selects its tab; the screen shows its position and texts.
        public sealed class TabView : LinearLayout, IDescribed
        {
            readonly Tab tab;

            internal TabView(Context context, Tab tab) : base(context) => this.tab = tab;

            public string Describe() => tab.Position + (tab.IsSelected ? " [selected]" : "") + string.Concat(Phone.Descendants(this).OfType<TextView>()
                .Where(t => t.Visibility == ViewStates.Visible && t.Text != "").Select(t => (t.Id > 0 ? "  #" + AppResources.IdName(t.Id) + " " : "  ") + "\"" + t.Text + "\""));

            public override bool PerformClick()
            {
                base.PerformClick();
                tab.Select();
                return true;
            }
        }

        public class TabSelectedEventArgs : EventArgs
        {
            public TabSelectedEventArgs(Tab tab) => Tab = tab;

            public Tab Tab { get; }
        }

        public class TabUnselectedEventArgs : EventArgs
        {
            public TabUnselectedEventArgs(Tab tab) => Tab = tab;

            public Tab Tab { get; }
        }

        public class TabReselectedEventArgs : EventArgs
        {
            public TabReselectedEventArgs(Tab tab) => Tab = tab;

            public Tab Tab { get; }
        }
    }
}
