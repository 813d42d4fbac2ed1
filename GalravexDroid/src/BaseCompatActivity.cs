using MvvmCross.Droid.Support.V7.AppCompat;

namespace Galravex.Droid
{
    /// <summary>
    /// The app's AppCompat activity for screens whose view model is given untyped; a subclass
    /// re-declares ViewModel with its own view model type (see MapView).
    /// </summary>
    public class BaseCompatActivity : MvxAppCompatActivity
    {
    }
}
