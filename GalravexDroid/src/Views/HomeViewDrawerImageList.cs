/*
 * Plain holders for the home screen's drawer rows: a header row with name, email and image
 * resource id, and a plain row with label and image resource id. Values are set in the constructor
 * and read back through the get methods.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Galravex.Droid.Views
{
    /// <summary>
    /// The image is kept as a drawable resource id, not a loaded image.
    /// </summary>
    public class DrawerHeaderItem
    {
        string ItemName;
        string Email;
        int imgResID;

        public DrawerHeaderItem(string itemName, string email, int imgResID)
        {
            ItemName = itemName;
            Email = email;
            this.imgResID = imgResID;
        }

        public string getItemEmail()
        {
            return Email;
        }

        public void setItemEmail(string email)
        {
            Email = email;
        }

        public string getItemName()
        {
            return ItemName;
        }

        public void setItemName(string itemName)
        {
            ItemName = itemName;
        }

        public int getImgResID()
        {
            return imgResID;
        }

        public void setImgResID(int imgResID)
        {
            this.imgResID = imgResID;
        }
    }

    /// <summary>
    /// Its place in the drawer list, not its contents, decides which menu action runs.
    /// </summary>
    public class DrawerItem
    {
        string ItemName;
        int imgResID;

        public DrawerItem(string itemName, int imgResID)
        {
            ItemName = itemName;
            this.imgResID = imgResID;
        }

        public string getItemName()
        {
            return ItemName;
        }

        public void setItemName(string itemName)
        {
            ItemName = itemName;
        }

        public int getImgResID()
        {
            return imgResID;
        }

        public void setImgResID(int imgResID)
        {
            this.imgResID = imgResID;
        }
    }
}
