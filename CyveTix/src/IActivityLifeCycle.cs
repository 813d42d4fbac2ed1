/*
 * Declares two parameterless void callbacks that an implementing type must provide for callers to
 * invoke.
 */
namespace CyveTix
{
    public interface IActivityLifeCycle
    {
        void ViewDidLoad();

        void ViewWillAppear();
    }
}
