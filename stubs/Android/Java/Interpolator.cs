// Stand-in for Android.Views.Animations.IInterpolator (Mono.Android): only used as a type by the binding.
using Android.Runtime;

namespace Android.Views.Animations
{
    public interface IInterpolator : IJavaObject
    {
    }
}
