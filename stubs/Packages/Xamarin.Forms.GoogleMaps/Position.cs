// Stand-in for Xamarin.Forms.GoogleMaps (not served): a map position in degrees.
namespace Xamarin.Forms.GoogleMaps
{
    public readonly record struct Position(double Latitude, double Longitude);
}
