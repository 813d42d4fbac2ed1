/*
 * Contract for reporting which item position in a group was clicked.
 */
using Android.Views;

namespace Galravex.Droid
{
    public interface OnGroupItemClick
    {
        void OnItemclick(int pos);
    }

}
