/*
 * Holds the login service URL template with a {0} slot, using the emulator's host alias on Android
 * and localhost elsewhere.
 */
using Xamarin.Essentials;

namespace DralaLix.Droid.Utils
{
    public class Constants
    {
        public Constants() { }

  
        public static string RestUrlLogin = DeviceInfo.Platform == DevicePlatform.Android ?
            "http://10.0.2.2:5100/api/authservice/{0}" :
            "http://localhost:5100/api/authservice/{0}";
    }
}
