namespace CyveTix
{
    /// <summary>
    /// What one view model hands to the next; a single instance is shared by all.
    /// </summary>
    public class NavigationParameter : INavigationParameter
    {
        public object Parameter { get; set; }

        public int Position { get; set; }

        public Plugin.Geolocator.Abstractions.Position currentUserPosition { get; set; }
    }
}
