// Stand-in for Plugin.Geolocator, a device: the position it reports is the setting GEOLOCATOR_POSITION ("lat,long");
// a lookup whose timeout is zero or less times out.
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface IGeolocator
    {
        Task<Position> GetPositionAsync(TimeSpan? timeout = null);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new Geolocator();

        private class Geolocator : IGeolocator
        {
            public Task<Position> GetPositionAsync(TimeSpan? timeout = null)
            {
                // A lookup with no time to get a fix times out at once, as on the device.
                if (timeout <= TimeSpan.Zero) return Task.FromCanceled<Position>(new CancellationToken(true));
                string[] latLong = (Environment.GetEnvironmentVariable("GEOLOCATOR_POSITION") ?? "0,0").Split(',');
                return Task.FromResult(new Position
                {
                    Latitude = double.Parse(latLong[0], CultureInfo.InvariantCulture),
                    Longitude = double.Parse(latLong[1], CultureInfo.InvariantCulture)
                });
            }
        }
    }
}
