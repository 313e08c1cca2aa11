/*
 * Latitude and longitude that GeoService writes into the geocode URL path.
 */
namespace BranoTor.Models.Request
{
    public class AddressFromCoordinatesRequest
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
