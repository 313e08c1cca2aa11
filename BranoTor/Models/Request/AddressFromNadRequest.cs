/*
 * Holds the NAD address string that GeoService appends to the geocode URL.
 */
namespace BranoTor.Models.Request
{
    public class AddressFromNadRequest
    {
        public string NadAddress { get; set; }
    }
}
