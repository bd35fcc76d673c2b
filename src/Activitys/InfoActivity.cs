/*
 * Shows a bundled PDF asset in a PDFView on a portrait, untitled screen, with a HUD shown while
 * Load is called. Any exception is shown as a short toast with its message, and Back returns to
 * the login screen.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidHUD;
using Com.Joanzapata.Pdfview;

namespace DralaLix.Droid.Activitys
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]

    public class InfoActivity : Activity
    {
        private TextView tvTitulo;
        private PDFView PdfViewObject;

        protected override void OnResume()
        {
            base.OnResume();

        }

        protected override void OnPause()
        {
            base.OnPause();

        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Window setup, layout inflation and loading all sit inside the try, so any failure
            // among them ends in the toast.
            try
            {
                
                RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);

                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.activity_info);
                tvTitulo = FindViewById<TextView>(Resource.Id.textViewTitulo);

                PdfViewObject = FindViewById<PDFView>(Resource.Id.pdfView1);

                AndroidHUD.AndHUD.Shared.Show(this, "Descargando archivo\nPor favor espere ..", -1, AndroidHUD.MaskType.Clear);

                PdfViewObject.FromAsset("informacion_datos01.pdf").Load();

                // The HUD is dismissed as soon as Load returns, still inside OnCreate.
                AndroidHUD.AndHUD.Shared.Dismiss();

            }
            catch(System.Exception EX)
            {
                string error = EX.Message;
                Toast.MakeText(this, error, ToastLength.Short).Show();

            }
        }

        /// <summary>
        /// base.OnBackPressed finishes this screen, and the login screen is then started in front.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();

            var backIntent = new Intent();
            backIntent.SetClass(this, typeof(LoginActivity));
            this.StartActivity(backIntent);
            this.Finish();
        }
    }
}
