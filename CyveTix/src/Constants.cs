namespace CyveTix
{
    public static class Constants
    {
        /// <summary>
        /// File (in the app's storage) holding the signed-in member as JSON.
        /// </summary>
        public static string CachedLoginViewModelPath()
        {
            return "CachedLoginViewModel.json";
        }

        /// <summary>
        /// File (in the app's storage) holding the last universities answer as JSON.
        /// </summary>
        public static string CachedUniversitiesViewModelPath()
        {
            return "CachedUniversitiesViewModel.json";
        }
    }
}
