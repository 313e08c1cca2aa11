/*
 * Holds a latitude and a longitude as two plain double properties.
 */
namespace BranoTor.Models.Data
{
    public class Location
    {
        public double Lat { set; get; }
        public double Lng { set; get; }
    }
}
