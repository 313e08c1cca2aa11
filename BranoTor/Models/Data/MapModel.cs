/*
 * Pairs a map search text, empty by default, with the chosen map Position.
 */
using Xamarin.Forms.GoogleMaps;

namespace BranoTor.Models.Data
{
    public class MapModel
    {
        public string AddressQuery { get; set; } = "";

        public Position SelectedLocation { get; set; }
    }
}
