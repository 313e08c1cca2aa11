/*
 * Wraps a single Location holding a latitude and longitude pair.
 */
namespace BranoTor.Models.Data
{
    public class Geometry
    {
        public Location Location { get; set; }
    }
}
