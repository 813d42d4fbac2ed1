/*
 * Declares storing a value under a string key, overloaded so both string and bool values are
 * accepted.
 */
namespace CyveTix.Interfaces
{
    public interface IInternalStorage
    {
        void SaveValueForKey(string key, string val);
        void SaveValueForKey(string key, bool val);
    }
}
