/*
 * Shows the launcher theme for a fixed two seconds, then starts `MainActivity`; `NoHistory` keeps
 * this screen off the back stack.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;

namespace DralaLix.Droid.Activitys
{
    [Activity(Theme = "@style/Theme.MyAppTheme", MainLauncher = true, NoHistory = true, Exported = true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            //Agrega pausa antes de iniciar Activity principal
            System.Threading.Thread.Sleep(2000);
            // The sleep blocks the UI thread, so nothing else on this screen runs during the
            // pause.
            base.StartActivity(typeof(MainActivity));
        }
    }
}
