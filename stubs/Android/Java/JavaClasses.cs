// Stand-in for the Java classes behind the JNI layer: the Android/AndroidX view classes and the Java library
// (.aar) that Com binds, each with its supertypes and what a new instance starts with.
using System.Collections.Generic;

namespace Android.Runtime
{
    static class JavaClasses
    {
        const string Pkg = "com/ixlevex/infinitecycleviewpager/";

        static readonly Dictionary<string, string[]> supertypes = new Dictionary<string, string[]>
        {
            ["android/view/View"] = new[] { "java/lang/Object" },
            ["android/view/ViewGroup"] = new[] { "android/view/View" },
            ["androidx/viewpager/widget/ViewPager"] = new[] { "android/view/ViewGroup" },
            [Pkg + "VerticalViewPager"] = new[] { "androidx/viewpager/widget/ViewPager" },
            [Pkg + "HorizontalInfiniteCycleViewPager"] = new[] { "androidx/viewpager/widget/ViewPager", Pkg + "ViewPageable" },
            [Pkg + "VerticalInfiniteCycleViewPager"] = new[] { Pkg + "VerticalViewPager", Pkg + "ViewPageable" },
        };

        // Whether an object of class `name` is an instance of `type` (the class itself, a superclass or an interface).
        public static bool IsA(string name, string type)
        {
            if (name == type || type == "java/lang/Object")
                return true;
            if (supertypes.TryGetValue(name, out var supers))
                foreach (var super in supers)
                    if (IsA(super, type))
                        return true;
            return false;
        }

        // The values a new object holds before any setter is called (keyed as its getters read them).
        public static IEnumerable<KeyValuePair<string, object>> InitialValues(string name)
        {
            if (IsA(name, Pkg + "VerticalViewPager"))
                yield return new KeyValuePair<string, object>("Vertical", true);
        }
    }
}
