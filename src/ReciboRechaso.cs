/*
 * Shows the receipt of a rejected mobile payment and enforces the session's idle rules while it is
 * open. OnCreate reads the payment details from the Intent extras, formats them into the TextViews
 * and wires four image buttons: two move to other screens, one opens the exit dialog and one
 * shares a screenshot saved to DCIM. Two timers run the idle logic. tmInactividad, started in
 * OnResume, shows DialogFragmentInactividad every three minutes. If OnPause has set
 * globalVar.blCloseSession by then, it also starts tmTimerBackground, which after thirty seconds
 * opens LoginActivity and finishes this screen.
 */
using System;
using System.IO;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.IO;
using Java.Lang;
using DralaLix.Droid;
using DralaLix.Droid.Class;
using System.Collections.Generic;
using System.Linq;
using String = System.String;
using Android.Content.PM;
using Stream = System.IO.Stream;
using File = Java.IO.File;

namespace DralaLix.Droid
{
    /// <summary>
    /// Portrait only, and Exported = false, so only this app can start it.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]
    public class ReciboRechaso : Activity, View.IOnTouchListener
    {
        private TextView tvTituloCedBenef;

        private TextView tvNombAfili;
        private TextView tvMotivo;
        private TextView tvCelBenef;
        private TextView tvBenef;
        private TextView tvBancoTrans;
        private TextView tvFechaServer;
        private TextView tvMontoTrans;
        private TextView tvCedulaBenef;
        private TextView tvConcepto;
        private ImageView imvPago;
        private ImageView imvConsulta;
        private ImageView imvSalir;
        private ImageView imvCompartir;
        private Bitmap btResultError;
        private formatMonto instanceFormatMonto = new formatMonto();
        private formatFecha instanceFormatFecha = new formatFecha();
        private estadoSesion instanceEstadoSesion = new estadoSesion();
        /// <summary>
        /// Three-minute idle timer; started by OnResume, restarted by OnTouch and by its own
        /// Elapsed handler.
        /// </summary>
        private Timer tmInactividad = new Timer();
        /// <summary>
        /// Set true in OnPause, and false in OnResume and when the background timer fires.
        /// </summary>
        private bool blEstaBackground;
        private resetUTF8 instanceResetUTF8 = new resetUTF8();
        private resetISO88591 instanceResetISO88591 = new resetISO88591();
        /// <summary>
        /// Thirty-second countdown to LoginActivity, started only from tmInactividad_Elapsed while
        /// blCloseSession is true.
        /// </summary>
        private Timer tmTimerBackground = new Timer();

        /// <summary>
        /// Request code for RequestPermission; OnRequestPermissionsResult ignores results that
        /// carry any other code.
        /// </summary>
        const int PERMISSION_REQUEST_CODE_CAMERA_USAGE = 4500;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            StrictMode.VmPolicy.Builder builder = new StrictMode.VmPolicy.Builder();
            StrictMode.SetVmPolicy(builder.Build());
            // RequestFeature must come before SetContentView, or Android throws.
            Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ReciboRechaso);
            tmInactividad.Stop();
            // Camera and storage are asked for up front because the share button writes a PNG into
            // the public DCIM folder.
            RequestPermission();

            tvNombAfili = (TextView)FindViewById(Resource.Id.tvNombreAfiliadoReciboSolicitudRechaso);
            tvMotivo = (TextView)FindViewById(Resource.Id.tvMotivo);
            tvCelBenef = (TextView)FindViewById(Resource.Id.tvCelRecRehaso);
            tvBenef = (TextView)FindViewById(Resource.Id.tvBenefRecRehaso);
            tvBancoTrans = (TextView)FindViewById(Resource.Id.tvBancoTransRechaso);
            tvFechaServer = (TextView)FindViewById(Resource.Id.tvTituloFechaRecRechaso);
            tvMontoTrans = (TextView)FindViewById(Resource.Id.tvMontoTransRechaso);
            tvCedulaBenef = (TextView)FindViewById(Resource.Id.tvCedulaRecRechaso);
            tvConcepto = (TextView)FindViewById(Resource.Id.tvConceptoRechaso);
            imvPago = (ImageView)FindViewById(Resource.Id.imvPago);
            imvConsulta = (ImageView)FindViewById(Resource.Id.imvConsulta);
            imvSalir = (ImageView)FindViewById(Resource.Id.imvSalir);
            tvTituloCedBenef = (TextView)FindViewById(Resource.Id.tvTituloCedRecRehaso);
            imvCompartir = (ImageView)FindViewById(Resource.Id.imvCompartirRechaso);

            // 180000 ms = 3 minutes; the timer is only configured here and first started in
            // OnResume.
            tmInactividad.Interval = 180000; // TTL 3 minuto
            tmInactividad.Elapsed += tmInactividad_Elapsed;

            // 30000 ms = 30 seconds of grace after an idle tick that found the app paused.
            tmTimerBackground.Interval = 30000; // TTL 30 segundos
            tmTimerBackground.Elapsed += tmTimerBackground_Elapsed;

            // 0 selects the cédula label and 1 the RIF label; any other value keeps the layout's
            // own text.
            if (globalVar.tipoTransaccion == 0)
            {
                tvTituloCedBenef.Text = "Cédula del Beneficiario";
            }
            else if (globalVar.tipoTransaccion == 1)
            {
                tvTituloCedBenef.Text = "RIF del Beneficiario";
            }

            // Declared outside the try so the catch can still show every value read before the
            // failure; anything not yet read stays empty.
            string ibsCelBenef = "";
            string ibsBenef = "";
            string banco = "";
            string ibsPagoFechaServer = "";
            string monto = "";
            string motivo = "";
            string textMotivo = "";

            tvNombAfili.Text = globalVar.nombAfili;

            try
            {
                ibsCelBenef = Intent.GetStringExtra("ibsCelBenef");
                tvCelBenef.Text = ibsCelBenef;

                ibsBenef = Intent.GetStringExtra("ibsBenef");
                // The name goes through resetISO88591, so letters outside Latin-1 come out as '?',
                // and a null extra throws and lands in the catch.
                string ibsBenefAuxFinal = instanceResetISO88591.formatISO88591(ibsBenef);
                tvBenef.Text = ibsBenefAuxFinal;

                banco = Intent.GetStringExtra("banco");
                tvBancoTrans.Text = banco;

                ibsPagoFechaServer = Intent.GetStringExtra("ibsPagoFechaServer");
                // formatFecha rewrites the server date for display; the catch shows the raw value
                // instead.
                tvFechaServer.Text = instanceFormatFecha.fomatFechaVisita(ibsPagoFechaServer);

                monto = Intent.GetStringExtra("ibsMonto");
                // Formatear_Monto may throw; the catch then tries it once more and falls back to
                // the unformatted text.
                monto = instanceFormatMonto.Formatear_Monto(monto);
                tvMontoTrans.Text = monto;

                motivo = Intent.GetStringExtra("ibsMotivo");
                // With a tipoTransaccion other than 0 or 1, the reason text stays empty.
                if (globalVar.tipoTransaccion == 0)
                {
                    textMotivo = motivo;
                }
                else if (globalVar.tipoTransaccion == 1)
                {
                    // For a RIF payment the reason text is adapted: "cédula" becomes "RIF" and
                    // "incorrecta" becomes "incorrecto", e.g. "cédula incorrecta" turns into "RIF
                    // incorrecto". Replace is case-sensitive, so "Cédula" is left alone, and a
                    // null reason throws here.
                    var motivoAux = motivo.Replace("cédula", "RIF");
                    textMotivo = motivoAux.Replace("incorrecta", "incorrecto");
                }

                // The beneficiary id is shown as received, without the ISO-8859-1 pass.
                tvCedulaBenef.Text = Intent.GetStringExtra("ibsCedBenef");

                tvMotivo.Text = instanceResetISO88591.formatISO88591(textMotivo);

                string conceptoAux = Intent.GetStringExtra("concepto");
                string conceptoAuxFinal = instanceResetISO88591.formatISO88591(conceptoAux);
                tvConcepto.Text = conceptoAuxFinal;
            }
            catch
            {
                // Fallback path: the views get the raw strings gathered so far, without the
                // Latin-1 pass; tvConcepto is not touched and keeps whatever it had.
                tvCelBenef.Text = ibsCelBenef;
                tvBenef.Text = ibsBenef;
                tvBancoTrans.Text = banco;
                tvFechaServer.Text = ibsPagoFechaServer;
                // Formatting can throw again here; the amount is then shown as it is.
                try
                {
                    monto = instanceFormatMonto.Formatear_Monto(monto);
                }
                catch { }
                tvMontoTrans.Text = monto;
                tvMotivo.Text = textMotivo;
                // Read again from the Intent because the id was never kept in a local.
                tvCedulaBenef.Text = Intent.GetStringExtra("ibsCedBenef");
            }

            // Offline taps do nothing; online, the idle timer stops before leaving, and Finish
            // drops the receipt from the back stack.
            imvPago.Click += (object sender, EventArgs e) =>
            {
                if (IsOnline())
                {
                    tmInactividad.Stop();
                    var intent = new Intent();
                    intent.SetClass(this, typeof(ResumenActivity));
                    StartActivity(intent);
                    Finish();
                }
            };

            imvConsulta.Click += (object sender, EventArgs e) =>
            {
                if (IsOnline())
                {
                    tmInactividad.Stop();
                    var intent = new Intent();
                    intent.SetClass(this, typeof(ConsultaActivity));
                    StartActivity(intent);
                    Finish();
                }
            };

            imvSalir.Click += (object sender, EventArgs e) =>
            {
                if (IsOnline())
                {
                    // Any fragment tagged "dialog", such as an open idle popup, is removed in the
                    // same transaction so only one dialog shows; AddToBackStack lets Back undo it.
                    FragmentTransaction transaction = FragmentManager.BeginTransaction();
                    Android.App.Fragment prev = FragmentManager.FindFragmentByTag("dialog");
                    if (prev != null)
                    {
                        transaction.Remove(prev);
                    }
                    transaction.AddToBackStack(null);

                    DialogFragmentMsj exitDialog = DialogFragmentMsj.NewInstance(null);
                    // Show adds the fragment under the same tag and commits the transaction.
                    exitDialog.Show(transaction, "dialog");
                }
            };

            imvCompartir.Click += (object sender, EventArgs e) =>
            {
                // The four buttons are hidden so the screenshot shows only the receipt; OnResume
                // makes them visible again, e.g. after the share chooser closes.
                imvCompartir.Visibility = ViewStates.Invisible;
                imvSalir.Visibility = ViewStates.Invisible;
                imvConsulta.Visibility = ViewStates.Invisible;
                imvPago.Visibility = ViewStates.Invisible;
                takeScreenShotAndShare();

            };


        }
        /// <summary>
        /// Asks only for the permissions still missing; any exception is swallowed so OnCreate goes
        /// on.
        /// </summary>
        private void RequestPermission()
        {
            try
            {
                if ((this.CheckSelfPermission(Android.Manifest.Permission.Camera) == Permission.Granted) && (this.CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted))
                    return;

                List<string> listPermissionsNeeded = new List<string>();
                if (this.CheckSelfPermission(Android.Manifest.Permission.Camera) != Permission.Granted)
                {
                    listPermissionsNeeded.Add(Android.Manifest.Permission.Camera);
                }
                if (this.CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted)
                {
                    listPermissionsNeeded.Add(Android.Manifest.Permission.WriteExternalStorage);
                }

                this.RequestPermissions(listPermissionsNeeded.ToArray(), PERMISSION_REQUEST_CODE_CAMERA_USAGE);

            }
            catch (System.Exception ex)
            {
                var msg = ex.Message;

            }

        }

        /// <summary>
        /// The loop returns at the first denial, and nothing else is done either way; the request
        /// is not repeated here.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults)
        {

            if (requestCode == PERMISSION_REQUEST_CODE_CAMERA_USAGE)
            {

                for (int i = 0; i < permissions.Length; i++)
                {
                    if (grantResults[i] != Permission.Granted)
                        return;
                }
            }

        }
        /// <summary>
        /// Captures the window, saves it as a PNG in DCIM and passes the file path to
        /// SharedImageSocialNetworksAlternative; any failure along the way ends in a toast.
        /// </summary>
        public void takeScreenShotAndShare()
        {
            try
            {
                File file = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim);
                string path = file.ToString();
                var rootView = Window.DecorView.RootView;
                rootView.DrawingCacheEnabled = true;
                // CreateBitmap copies the cached drawing, so later changes to the cache do not
                // alter the screenshot.
                var screenShot = Bitmap.CreateBitmap(rootView.GetDrawingCache(true));
                // Named after System.Environment.TickCount, in milliseconds since boot, e.g.
                // 734512.png. A second share in the same millisecond reuses the name:
                // CreateNewFile returns false and the stream overwrites the file.
                var imgFile = new File(path, $"{System.Environment.TickCount}.png");
                MemoryStream outStr = new MemoryStream();
                var quality = 100;
                DirectoryInfo dirInfo = new DirectoryInfo(path);

                if (!dirInfo.Exists)
                {
                    dirInfo.CreateSubdirectory(path);
                }
                imgFile.CreateNewFile();
                FileOutputStream fos = new FileOutputStream(imgFile);
                // PNG is lossless, so the quality of 100 is ignored by the encoder; the whole
                // image is buffered in memory before one write to the file.
                screenShot.Compress(Bitmap.CompressFormat.Png, quality, outStr);
                fos.Write(outStr.ToArray());
                fos.Close();



                // Both texts are non-empty, which SharedImageSocialNetworksAlternative requires
                // before it shares.
                SharedImageSocialNetworksAlternative("Recibo APP - Pago Móvil MELDAVIA", " Datos Recibo:", imgFile.ToString());

            }
            catch (System.Exception ex)
            {
                var _message = ex.Message;
                Toast.MakeText(this, "Error en el proceso de compartir impresión de pantalla", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Same capture and save as takeScreenShotAndShare, but the file goes to
        /// SharedImageEmailAlternative.
        /// </summary>
        public void takeScreenShotAndShareEmail()
        {
            try
            {
                File file = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim);
                var path = file.ToString();
                var rootView = Window.DecorView.RootView;
                rootView.DrawingCacheEnabled = true;
                var screenShot = Bitmap.CreateBitmap(rootView.GetDrawingCache(true));
                var imgFile = new File(path, System.Environment.TickCount + ".png");
                MemoryStream outStr = new MemoryStream();
                var quality = 100;
                DirectoryInfo dirInfo = new DirectoryInfo(path);

                if (!dirInfo.Exists)
                {
                    dirInfo.CreateSubdirectory(path);
                }
                imgFile.CreateNewFile();
                FileOutputStream fos = new FileOutputStream(imgFile);
                screenShot.Compress(Bitmap.CompressFormat.Png, quality, outStr);
                fos.Write(outStr.ToArray());
                fos.Close();

                SharedImageEmailAlternative(imgFile);
            }
            catch (System.Exception ex)
            {
                var _message = ex.Message;
                Toast.MakeText(this, "Error en el proceso de anexar impresión de pantalla", ToastLength.Long).Show();
            }
        }
        /// <summary>
        /// Sends a fixed support address, subject and body with the file attached. Without a
        /// chooser, StartActivity throws when no app handles the intent, and the catch shows a
        /// toast.
        /// </summary>
        public void SharedImageEmailAlternative(File pathFile)
        {
            try
            {
                var intent = new Intent(Intent.ActionSend);
                intent.SetType("text/plain");
                intent.PutExtra(Android.Content.Intent.ExtraEmail, new String[] { "soporte@correo.example" });
                intent.PutExtra(Android.Content.Intent.ExtraSubject, "Factura rechazo de Pago Móvil");
                intent.PutExtra(Android.Content.Intent.ExtraText, "Datos de la transacción");
                Android.Net.Uri uri = Android.Net.Uri.FromFile(pathFile);
                intent.PutExtra(Android.Content.Intent.ExtraStream, uri);

                StartActivity(intent);
            }
            catch (System.Exception ex)
            {
                var _message = ex.Message;
                Toast.MakeText(this, "Error en el proceso de compartir impresión de pantalla", ToastLength.Long).Show();
            }
        }
        /// <summary>
        /// Returns silently when the title or content is null or empty; otherwise it opens a
        /// chooser for an image share.
        /// </summary>
        public void SharedImageSocialNetworksAlternative(string title, string content, string path)
        {
            try
            {
                if (string.IsNullOrEmpty(title) || string.IsNullOrEmpty(content))
                {
                    return;
                }

                Android.Net.Uri uri = Android.Net.Uri.Parse("file://" + path);

                Intent share = new Intent();
                share.SetAction(Intent.ActionSend);
                share.SetType("image/*");
                share.PutExtra(Intent.ExtraSubject, title);
                share.PutExtra(Intent.ExtraText, content);
                share.PutExtra(Intent.ExtraStream, uri);
                // Lets the chosen app read the Uri.
                share.AddFlags(ActivityFlags.GrantReadUriPermission);
                StartActivity(Intent.CreateChooser(share, title));
            }
            catch (System.Exception ex)
            {
                var _message = ex.Message;
                Toast.MakeText(this, "Error en el proceso de compartir impresión de pantalla", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Runs on a timer thread; stopping first keeps the switch to login to a single run.
        /// </summary>
        private void tmTimerBackground_Elapsed(object sender, ElapsedEventArgs e)
        {
            tmTimerBackground.Stop();

            var intent = new Intent();
            intent.SetClass(this, typeof(LoginActivity));
            blEstaBackground = false;
            StartActivity(intent);
            Finish();
        }

        protected override void OnPause()
        {
            // While blCloseSession is true, the next idle tick also starts the thirty-second
            // background timer.
            blEstaBackground = true;
            globalVar.blCloseSession = true;
            base.OnPause();
        }

        protected override void OnResume()
        {
            // Each resume starts the idle timer again and clears both flags, so coming back before
            // the next idle tick means no background countdown starts.
            tmInactividad.Start();
            blEstaBackground = false;
            globalVar.blCloseSession = false;

            // Restores the buttons hidden by the share button.
            imvCompartir.Visibility = ViewStates.Visible;
            imvSalir.Visibility = ViewStates.Visible;
            imvConsulta.Visibility = ViewStates.Visible;
            imvPago.Visibility = ViewStates.Visible;
            base.OnResume();
        }

        /// <summary>
        /// Stops both timers, so neither fires on the finished screen.
        /// </summary>
        protected override void OnDestroy()
        {
            tmInactividad.Stop();
            tmInactividad.Dispose();
            tmTimerBackground.Stop();
            tmTimerBackground.Dispose();
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            // The base call finishes this screen, and then ResumenActivity is opened in its place.
            base.OnBackPressed();
            var intent = new Intent();
            intent.SetClass(this, typeof(ResumenActivity));
            StartActivity(intent);
        }

        /// <summary>
        /// Only a Down or Up on a view without focus counts: the view takes focus and the idle
        /// timer is stopped and started, which restarts the full three minutes. Returning false
        /// leaves the touch to the view.
        /// </summary>
        public bool OnTouch(View sender, MotionEvent e)
        {
            var action = e.Action;
            switch (action)
            {
                case MotionEventActions.Down:
                case MotionEventActions.Up:
                    var view = sender;
                    if (!view.HasFocus)
                    {
                        view.RequestFocus();
                        tmInactividad.Stop();
                        tmInactividad.Start();
                    }
                    break;

            }
            return false;
        }

        /// <summary>
        /// Runs on a timer thread and opens the login dialog again on the UI thread, then restarts
        /// the timer.
        /// </summary>
        protected void tmInactividad_Elapsed(object sender, ElapsedEventArgs e)
        {
            tmInactividad.Stop();
            // Example: if the app is paused at the tick, the popup still appears and LoginActivity
            // opens 30 s later, about 210 s after the timer last started.
            if (globalVar.blCloseSession == true)
            {
                tmTimerBackground.Start();
            }

            RunOnUiThread(() =>
            {
                // Removing any fragment tagged "dialog" keeps repeated ticks from stacking popups.
                Android.App.FragmentTransaction transaction = FragmentManager.BeginTransaction();
                Fragment prev = FragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    transaction.Remove(prev);
                }
                transaction.AddToBackStack(null);

                DialogFragmentInactividad loginDialog = DialogFragmentInactividad.NewInstance(null);
                transaction.Add(loginDialog, "dialog");
                // CommitAllowingStateLoss is used because the tick may come after the activity has
                // saved its state, where Commit would throw.
                transaction.CommitAllowingStateLoss();
            });
            // Restarted right away, so while the screen stays open a new popup follows every three
            // minutes.
            tmInactividad.Start();
        }

        public bool IsOnline()
        {
            var cm = (ConnectivityManager)GetSystemService(Context.ConnectivityService);
            var activeNetwork = cm.ActiveNetworkInfo;
            // No active network gives null, which counts as offline.
            return (activeNetwork != null) && activeNetwork.IsConnected;
        }

        /// <summary>
        /// Static helper: copies the root view's drawing cache and turns the cache off again.
        /// </summary>
        public static Bitmap TakeScreenShot(View view)
        {
            var rootView = view.RootView;
            rootView.DrawingCacheEnabled = true;
            var screenShot = Bitmap.CreateBitmap(rootView.DrawingCache);
            rootView.DrawingCacheEnabled = false;

            return screenShot;
        }

        /// <summary>
        /// Makes sure MyFolderImgP2P_C exists, writes the bitmap as a full-quality JPEG under a
        /// GUID name in the external storage root and returns the file; on any exception it logs
        /// and returns null.
        /// </summary>
        public static File StoreScreenShot(Bitmap picture)
        {
            var storagePath = Android.OS.Environment.ExternalStorageDirectory + Java.IO.File.Separator + "MyFolderImgP2P_C";
            var fileName = Android.OS.Environment.ExternalStorageDirectory + Java.IO.File.Separator + Guid.NewGuid() + ".jpeg";

            try
            {
                if (!Directory.Exists(storagePath))
                {
                    Directory.CreateDirectory(storagePath);
                }
                var imgFile = new File(fileName);

                // The using block disposes the stream even if Compress throws.
                using (var fs = new FileStream(fileName, FileMode.OpenOrCreate))
                {
                    picture.Compress(Bitmap.CompressFormat.Jpeg, 100, fs);
                    fs.Flush();
                    fs.Close();

                    return imgFile;
                }

            }
            catch (UnauthorizedAccessException ex)
            {
                Android.Util.Log.Error(Android.Util.LogPriority.Error.ToString(), "-------------------" + ex.Message.ToString());
                return null;
            }
            catch (System.Exception ex)
            {
                Android.Util.Log.Error(Android.Util.LogPriority.Error.ToString(), "-------------------" + ex.Message.ToString());
                return null;
            }
        }

        /// <summary>
        /// Sends the file to one app package through a chooser; a missing app shows a toast instead
        /// of crashing.
        /// </summary>
        public static void ShareImage(File file, Activity activity, string appToSend, string subject, string message)
        {


            Android.Net.Uri uri = Android.Net.Uri.FromFile(file);

            var intent = new Intent(Android.Content.Intent.ActionSendMultiple);
            intent.SetPackage(appToSend);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            intent.PutExtra(Android.Content.Intent.ExtraSubject, subject);
            intent.PutExtra(Android.Content.Intent.ExtraText, message);
            intent.PutExtra(Android.Content.Intent.ExtraStream, uri);
            intent.SetType("image/*");
            try
            {
                activity.StartActivity(Intent.CreateChooser(intent, "Compartir Screenshot"));
            }
            catch (ActivityNotFoundException)
            {
                Toast.MakeText(activity.ApplicationContext, "Aplicacin no habilitada", ToastLength.Long).Show();
            }

        }




    }
}
