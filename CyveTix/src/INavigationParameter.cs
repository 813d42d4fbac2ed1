/*
 * Declares settable members for passing an untyped object, an integer and a geolocator position
 * together.
 */
namespace CyveTix
{
    public interface INavigationParameter
    {
        object Parameter { get; set; }

        int Position { get; set; }

        Plugin.Geolocator.Abstractions.Position currentUserPosition { get; set; }
    }
}
