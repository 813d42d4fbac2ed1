/*
 * Implements IInternalStorage by writing a string or boolean value under a key into the app's
 * default shared preferences. Each call opens its own editor and saves that single change.
 */
using Android.Content;
using Android.Preferences;
using Android.App;
using CyveTix.Interfaces;

namespace Galravex.Droid.Helpers
{
	class InternalStorageManager : IInternalStorage
	{
		public void SaveValueForKey(string key, string val)
		{
			var prefs = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
			var editor = prefs.Edit();
			editor.PutString(key, val);
			editor.Commit();
			editor.Apply();
		}

		public void SaveValueForKey(string key, bool val)
		{
			var prefs = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
			var editor = prefs.Edit();
            editor.PutBoolean(key, val);
			editor.Commit();
			editor.Apply();
		}
	}
}
