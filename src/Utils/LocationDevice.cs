/*
 * Requests the device location at medium accuracy, stores its latitude and longitude as text in
 * `globalVar.gpsLocation`, and returns the location. It returns null when no fix is available,
 * when the feature is unsupported, when permission is denied, or when any other error occurs.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Android.Content.Res;
using Android.Telephony;
using Android.Content;

namespace DralaLix.Droid.Utils
{
    public class LocationDevice
    {
        public async Task<Location> GetCurrentLocationAsync()
        {
            try
            {
                GeolocationRequest request = new GeolocationRequest(GeolocationAccuracy.Medium);

                Location location = await Geolocation.GetLocationAsync(request);
                // A null location skips the global update, so `gpsLocation` keeps its previous
                // text.
                if (location != null)
                {
                    // `string.Format` uses the current culture, so the decimal separator in the
                    // coordinates can vary.
                    globalVar.gpsLocation = string.Format("Latitude: {0}, Longitude: {1}", location.Latitude, location.Longitude);
                    return location;
                }
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Handle not supported on device exception

                string val = fnsEx.Message;

            }
            catch (PermissionException pEx)
            {
                // Handle permission exception
                string val = pEx.Message;
            }
            catch (Exception ex)
            {
                // Unable to get location
                string val = ex.Message;
            }

            return null;
        }
    }
}
