/*
 * Holds one compile-time string constant so every caller shares the same key literal.
 */
namespace CyveTix.Helpers
{
    public static class StringConstants
    {
        public const string NameKey = "Name_Key";
    }
}
