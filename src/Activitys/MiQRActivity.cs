/*
 * Renders the user's own QR code: the stored phone, name and ID number are joined with a fixed
 * bank label, separated by hyphens, and ZXing draws the result as a 500x500 bitmap. The screen
 * uses the same inactivity scheme as the key screen. A 3-minute timer shows an inactivity dialog
 * and, when OnPause has set globalVar.blCloseSession, arms a 30-second timer that returns to
 * login. OnResume starts the inactivity timer and OnDestroy disposes both timers.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using ZXing.Common;
using ZXing;
using ZXing.Mobile;
using System.Timers;
using Android.Views;
using DralaLix.Droid.Class;

namespace DralaLix.Droid.Activitys
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]

    public class MiQRActivity : Activity 
    {
        private Timer tmInactividad = new Timer();

        ImageView imvMiQR;
        private Timer tmTimerBackground = new Timer();
        bool blEstaBackground;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);

            base.OnCreate(savedInstanceState);

            // The timer has not been started yet. OnResume gives it its first Start, after the
            // interval and handler below are set.
            tmInactividad.Stop();

            SetContentView(Resource.Layout.activity_miQR);

            imvMiQR = FindViewById<ImageView>(Resource.Id.imgMiQrShow);

            tmInactividad.Interval = 180000;
            tmInactividad.Elapsed += tmInactividad_Elapsed;

            tmTimerBackground.Interval = 30000;
            tmTimerBackground.Elapsed += tmTimerBackground_Elapsed;

            // The ZXing.Mobile BarcodeWriter returns an Android Bitmap directly, with Width and
            // Height given in pixels.
            BarcodeWriter barcode = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new EncodingOptions
                {
                    Width = 500,
                    Height = 500
                }
            };

            string bancoAfiliado = "0000 Entidad Ejemplo";

            // Example: a phone "P", a name "N" and an ID "C" produce "P-N-C-" followed by the bank
            // label.
            string datoQR = globalVar.tlfCelularAfili + "-" + globalVar.nombAfili + "-" + globalVar.cedulaAfili + "-" + bancoAfiliado;

            Android.Graphics.Bitmap bitImage = barcode.Write(datoQR);

            imvMiQR.SetImageBitmap(bitImage);
        }

        /// <summary>
        /// Runs 30 seconds after an inactivity tick that found the app paused. It returns to login
        /// and finishes this screen.
        /// </summary>
        void tmTimerBackground_Elapsed(object sender, ElapsedEventArgs e)
        {
            tmTimerBackground.Stop();

            var backIntent = new Intent();
            backIntent.SetClass(this, typeof(LoginActivity));
            blEstaBackground = false;
            this.StartActivity(backIntent);
            this.Finish();
        }


        /// <summary>
        /// Every 3 minutes this handler arms the logout timer if the app is paused, then replaces
        /// any fragment tagged "dialog" with an inactivity dialog. CommitAllowingStateLoss is used
        /// because the state may already be saved.
        /// </summary>
        void tmInactividad_Elapsed(object sender, ElapsedEventArgs e)
        {
            tmInactividad.Stop();

            if (globalVar.blCloseSession)
            {
                tmTimerBackground.Start();
            }

            RunOnUiThread(() =>
            {
                var ft = FragmentManager.BeginTransaction();
                var prev = FragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    ft.Remove(prev);
                }

                ft.AddToBackStack(null);

                // Create and show the dialog.
                DialogFragmentInactividad newFragment = DialogFragmentInactividad.NewInstance(null);
                ft.Add(newFragment, "dialog");
                ft.CommitAllowingStateLoss();
            });

            // Restarting keeps the inactivity check repeating while the screen exists.
            tmInactividad.Start();
        }

        /// <summary>
        /// base.OnBackPressed finishes this screen, and the summary screen is started in front.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();

            var backIntent = new Intent();
            backIntent.SetClass(this, typeof(ResumenActivity));
            this.StartActivity(backIntent);
        }

        /// <summary>
        /// Setting blCloseSession lets the next inactivity tick arm the background logout timer.
        /// </summary>
        protected override void OnPause()
        {
            blEstaBackground = true;
            globalVar.blCloseSession = true;

            base.OnPause();
        }

        protected override void OnResume()
        {
            tmInactividad.Start();
            blEstaBackground = false;

            globalVar.blCloseSession = false;

            base.OnResume();

        }

        /// <summary>
        /// Both timers are disposed so that neither can fire into a destroyed activity.
        /// </summary>
        protected override void OnDestroy()
        {
            tmInactividad.Stop();
            tmInactividad.Dispose();
            tmTimerBackground.Stop();
            tmTimerBackground.Dispose();

            base.OnDestroy();
        }
    }
}
