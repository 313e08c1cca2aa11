/*
 * Holds one geocoded address: a formatted line, coordinates and its separate parts, including
 * street and box postal codes and building details, with no JSON name mapping, so fields bind by
 * property name.
 */
namespace BranoTor.Models.Data
{
    public class Address
    {
        public string DocId { get; set; }
        public string SeoId { get; set; }
        public string FormattedAddress { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string StreetNumber { get; set; }
        public string Street { get; set; }
        public string Suburb { get; set; }
        public string Town { get; set; }
        public string Province { get; set; }
        public string Country { get; set; }
        public string PostalCodeStreet { get; set; }
        public string PostalCodeBox { get; set; }
        public string BuildingNumber { get; set; }
        public string BuildingName { get; set; }
    }
}
