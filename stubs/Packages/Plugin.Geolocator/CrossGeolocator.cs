// Stand-in for Plugin.Geolocator (not served): the phone's GPS. The Device gives it the location it was
// started with; without one, geolocation is unavailable.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public interface IGeolocator
    {
        bool IsGeolocationAvailable { get; }

        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
    }
}

namespace Plugin.Geolocator
{
    public class Geolocator : IGeolocator
    {
        readonly Position _location;

        public Geolocator(Position location)
        {
            _location = location;
        }

        public bool IsGeolocationAvailable => _location != null;

        /// <summary>
        /// Unlike the plugin, this stub ignores timeout, token and includeHeading.
        /// </summary>
        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            if (_location == null)
                throw new InvalidOperationException("Geolocation is not available.");
            return Task.FromResult(_location);
        }
    }

    public static class CrossGeolocator
    {
        public static bool IsSupported => true;

        /// <summary>
        /// Settable here; the plugin's Current is read-only and returns the platform
        /// implementation.
        /// </summary>
        public static IGeolocator Current { get; set; } = new Geolocator(null);
    }
}
