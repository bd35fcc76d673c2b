// Stand-in of Xamarin.Essentials' Android build: platform set-up, device info and the phone's location.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.StandIn;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>
        /// Both methods do nothing here, while Xamarin.Essentials keeps the activity and completes
        /// pending permission requests through them.
        /// </summary>
        public static void Init(Activity activity, Android.OS.Bundle bundle) { }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string nombre;

        DevicePlatform(string nombre) { this.nombre = nombre; }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public bool Equals(DevicePlatform other) => nombre == other.nombre;

        public override bool Equals(object obj) => obj is DevicePlatform p && Equals(p);

        public override int GetHashCode() => nombre?.GetHashCode() ?? 0;

        public override string ToString() => nombre;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public enum GeolocationAccuracy
    {
        Default = 0,
        Lowest = 1,
        Low = 2,
        Medium = 3,
        High = 4,
        Best = 5,
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy) { DesiredAccuracy = accuracy; }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>The phone's location, when the app declares a location permission.</summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            var proceso = AppProcess.Actual;
            if (Application.Context.CheckSelfPermission("android.permission.ACCESS_FINE_LOCATION") != Permission.Granted
                && Application.Context.CheckSelfPermission("android.permission.ACCESS_COARSE_LOCATION") != Permission.Granted)
            {
                return Task.FromException<Location>(new PermissionException("Location permission was not granted"));
            }
            return Task.FromResult(new Location(proceso.Phone.Latitud, proceso.Phone.Longitud));
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message) { }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message) { }
    }
}
