/*
 * Fills each drawer row from a list holding both header and item objects, using one row layout for
 * both and showing only the section that fits the object.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Galravex.Droid.Views;

namespace Galravex.Droid.Adapters
{
    /// <summary>
    /// Rows of the home screen's drawer: a DrawerHeaderItem shows the header part of the row layout
    /// (image, name and e-mail), a DrawerItem its label part (icon and label).
    /// </summary>
    public class CustomDrawerAdapter : ArrayAdapter<object>
    {
        readonly Context _context;
        readonly int _layoutResourceId;

        public CustomDrawerAdapter(Context context, int layoutResourceId, List<object> items) : base(context, layoutResourceId, items)
        {
            _context = context;
            _layoutResourceId = layoutResourceId;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Rows are recycled, so both sections' visibility is set on every call; otherwise a
            // row last used for the other kind would keep showing the wrong section.
            var view = convertView ?? LayoutInflater.From(_context).Inflate(_layoutResourceId, parent, false);
            var headerLayout = view.FindViewById<LinearLayout>(Resource.Id.drawerHeaderLayout);
            var itemLayout = view.FindViewById<LinearLayout>(Resource.Id.drawerItemLayout);
            var item = this[position];
            if (item is DrawerHeaderItem header)
            {
                headerLayout.Visibility = ViewStates.Visible;
                itemLayout.Visibility = ViewStates.Gone;
                view.FindViewById<ImageView>(Resource.Id.drawerHeaderImage).SetImageResource(header.getImgResID());
                view.FindViewById<TextView>(Resource.Id.drawerHeaderName).Text = header.getItemName();
                view.FindViewById<TextView>(Resource.Id.drawerHeaderEmail).Text = header.getItemEmail();
            }
            else
            {
                // Every object that is not a DrawerHeaderItem is cast to DrawerItem, so the list
                // may hold only those two types; any other type throws InvalidCastException.
                var drawerItem = (DrawerItem)item;
                headerLayout.Visibility = ViewStates.Gone;
                itemLayout.Visibility = ViewStates.Visible;
                view.FindViewById<ImageView>(Resource.Id.drawerItemIcon).SetImageResource(drawerItem.getImgResID());
                view.FindViewById<TextView>(Resource.Id.drawerItemName).Text = drawerItem.getItemName();
            }
            return view;
        }
    }
}
