/*
 * Drives the dynamic-key screen. A tap on generate checks connectivity, asks the session service
 * whether the stored login hash is still valid, and only then requests a new key for the stored
 * phone and ID number; the key is shown with its characters spaced apart. Three
 * System.Timers.Timer instances follow the screen's lifecycle. A 10-second reconnect timer hides
 * the reconnecting dialog, and a 3-minute inactivity timer shows an inactivity dialog; when the
 * app is paused, that timer also arms a 30-second background timer that returns to login. OnPause
 * and OnResume toggle the shared globalVar.blCloseSession flag that the inactivity handler reads,
 * and OnDestroy stops and disposes all three timers.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using DralaLix.Droid.Class;
using DralaLix.Droid.Models;
using DralaLix.Droid.Utils;
using System;
using System.Linq;
using System.Threading.Tasks;

using System.Timers;
using Android.Net;
using System.Net;

namespace DralaLix.Droid.Activitys
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]
    public class GeneradorClaveActivity : Activity
    {
        /// <summary>
        /// resultClaveDinamica fills these three fields from the deserialized key response. Only
        /// claveDinOUT is displayed.
        /// </summary>
        private string claveDinOUT = "";
        private string codResOUT = "";
        private string descripCodOUT = "";
        private bool blSinInternet = true;

        /// <summary>
        /// Elapsed handlers of these timers run on thread pool threads, which is why the dialog
        /// work inside them is wrapped in RunOnUiThread.
        /// </summary>
        private Timer tmReconectando = new Timer();
        private Timer tmInactividad = new Timer();
        Button bttGenerar;
        EditText etClaveShow;
        ImageView imvResumen;
        ImageView imvSalir;

         ProgressDialog _progressReconectando;

        private estadoSesion instanceEstadoSesion = new estadoSesion();
        private CreateUUID createUUID = new CreateUUID();
        private Timer tmTimerBackground = new Timer();

        /// <summary>
        /// Set to true in OnPause and back to false in OnResume; the timer handlers also reset it
        /// when they leave for login.
        /// </summary>
        bool blEstaBackground;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);

            base.OnCreate(savedInstanceState);

            // The timer has never been started at this point. Its first Start happens in OnResume,
            // after the interval and handler below are in place.
            tmInactividad.Stop();

            SetContentView(Resource.Layout.activity_generadorClaveLayout);

            // Intervals are in milliseconds: 10000 is 10 seconds, 180000 is 3 minutes and 30000 is
            // 30 seconds.
            tmReconectando.Interval = 10000;
            tmReconectando.Elapsed += tmReconectando_Elapsed;

            tmInactividad.Interval = 180000;
            tmInactividad.Elapsed += tmInactividad_Elapsed;

            tmTimerBackground.Interval = 30000;
            tmTimerBackground.Elapsed += tmTimerBackground_Elapsed;

            bttGenerar   = FindViewById<Button>(Resource.Id.bttGenerar);
            etClaveShow  = FindViewById<EditText>(Resource.Id.etClaveShow);
            imvResumen   = FindViewById<ImageView>(Resource.Id.imgBackResumen);
            imvSalir     = FindViewById<ImageView>(Resource.Id.ivSalirMenu);

            // A DnsRefreshTimeout of 0 stops System.Net from keeping resolved host addresses
            // between requests.
            System.Net.ServicePointManager.DnsRefreshTimeout = 0;

            etClaveShow.Enabled = false;

            bttGenerar.Click += async (a, d) =>
            {
                // While offline, Stop followed by Start restarts the 10-second countdown. The
                // progress dialog is then hidden 10 seconds after the latest offline tap.
                if (!IsOnline())
                {
                    tmReconectando.Stop();
                    tmReconectando.Start();
                    _progressReconectando = ProgressDialog.Show(this, "", "Reconectando...");
                }
                else
                {
                    // Each request gets a random IdStatusSession and a fresh UUID, and HashSession
                    // ties the check to the hash stored at login.
                    var statusSessionRequest = new DralaLix.Droid.Models.StatusSessionRequest()
                    {
                        IdStatusSession = createUUID.GetRandomNumber(1, 21474836),
                        HashSession = globalVar.hashIdLogin,
                        UUIDref = createUUID.BuildUUID()
                    };

                    Boolean blResult = await instanceEstadoSesion.resultEstadoSesionAPI(statusSessionRequest);

                    // A true result means the session still belongs to this device. The inactivity
                    // countdown restarts, since a tap counts as activity, and the old key is
                    // cleared before the new request.
                    if (blResult)
                    {
                        try
                        {
                            tmInactividad.Stop();
                            tmInactividad.Start();

                            etClaveShow.Text = "";
                            // The returned task is not awaited here. resultClaveDinamica writes
                            // the key into the box later, once the service answers.
                            solicitudClaveAsync(globalVar.tlfCelularAfili, globalVar.cedulaAfili);
                        }
                        catch (System.Exception EX)
                        {
                            string msj = EX.Message;
                        }
                    }
                    else if (!blResult)
                    {
                        // A false result means the session is active elsewhere: both timers are
                        // stopped and the user is sent back to login while this screen finishes.
                        Toast.MakeText(this, "Sesión se encuentra activa en otro dispositivo, la aplicación se cerrara.", ToastLength.Long).Show();
                        tmInactividad.Stop();
                        tmTimerBackground.Stop();
                        blEstaBackground = false;

                        var backIntent = new Intent();
                        backIntent.SetClass(this, typeof(LoginActivity));
                        StartActivity(backIntent);
                        Finish();

                    }
                }
            };

            // Opening the summary screen finishes this one, so coming back later creates a new
            // instance with new timers.
            imvResumen.Click += (a, d) =>
            {
                var backIntent = new Intent();

                backIntent.SetClass(this, typeof(ResumenActivity));

                this.StartActivity(backIntent);

                this.Finish();
            };

            imvSalir.Click += (a, d) =>
            {
                if (!IsOnline())
                {
                    tmReconectando.Stop();
                    tmReconectando.Start();
                    _progressReconectando = ProgressDialog.Show(this, "", "Reconectando...");
                }
                else
                {
                    // Any fragment already tagged "dialog", such as an inactivity dialog, is
                    // removed in the same transaction so only one dialog with that tag remains.
                    var ft = FragmentManager.BeginTransaction();

                    var prev = FragmentManager.FindFragmentByTag("dialog");
                    if (prev != null)
                    {
                        ft.Remove(prev);
                    }

                    ft.AddToBackStack(null);

                    DialogFragmentMsj newFragment = DialogFragmentMsj.NewInstance(null);
                    // DialogFragment.Show adds the fragment to the given transaction and commits
                    // it, so no separate Commit is needed.
                    newFragment.Show(ft, "dialog");
                }
            };
        }

        /// <summary>
        /// base.OnBackPressed finishes this activity, and the summary screen is then started in
        /// front.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();

            var backIntent = new Intent();
            backIntent.SetClass(this, typeof(ResumenActivity));
            this.StartActivity(backIntent);
        }

        /// <summary>
        /// Runs 30 seconds after an inactivity tick that found the app paused. It sends the user to
        /// login and finishes this screen.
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
        /// Runs every 3 minutes unless a generate tap restarts the countdown. If OnPause has set
        /// blCloseSession, it arms the 30-second logout timer. Either way, an inactivity dialog
        /// replaces any fragment tagged "dialog". CommitAllowingStateLoss is used because this can
        /// run after OnPause has saved state, and a plain Commit throws then.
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

            // Restarting here makes the inactivity check repeat every 3 minutes for as long as the
            // screen exists.
            tmInactividad.Start();


        }

        /// <summary>
        /// ActiveNetworkInfo is null when there is no network at all, and IsConnected rules out a
        /// network that is still connecting.
        /// </summary>
        public bool IsOnline()
        {
            ConnectivityManager cm = (ConnectivityManager)GetSystemService(Context.ConnectivityService);
            return cm.ActiveNetworkInfo != null && cm.ActiveNetworkInfo.IsConnected;
        }

        /// <summary>
        /// Stopping first makes the reconnect timer fire only once per offline tap.
        /// </summary>
        protected void tmReconectando_Elapsed(object sender, ElapsedEventArgs e)
        {
            tmReconectando.Stop();
            // The dialog is hidden on the UI thread; _progressReconectando is the dialog from
            // the most recent tap.
            RunOnUiThread(() => _progressReconectando.Hide());
        }

        #region Invocación de Proceso Generar Clave ASYNC

        /// <summary>
        /// Builds the key request from the passed phone and ID number plus a random id and a fresh
        /// UUID. The raw response string goes to resultClaveDinamica.
        /// </summary>
        private async Task solicitudClaveAsync(string celularAfili, string cedulaAfili)
        {      
            var clavedinResult = new claveDinResult();

            DynamicKey body = new DynamicKey()
            {
                IdDynamicKey = createUUID.GetRandomNumber(1, 21474836),
                IdUserTo = cedulaAfili,
                CellUserTo = celularAfili,
                UUIDref = createUUID.BuildUUID()
            };

            string claveResult = await clavedinResult.getClavedinResultAPI(body);

            resultClaveDinamica(claveResult);
        }

        /// <summary>
        /// Example: a key field of "123456" is shown as "1 2 3 4 5 6", because string.Join puts a
        /// space between the characters. A parse failure, or a null field reaching Trim, is caught
        /// before the box is updated.
        /// </summary>
        internal void resultClaveDinamica(string value)
        {
            try
            {
                var desClaveResp = Newtonsoft.Json.JsonConvert.DeserializeObject<fromIBSclaveDin>(value);

                claveDinOUT = desClaveResp.ibsClaveResp;
                codResOUT = desClaveResp.ibsCodResp;
                descripCodOUT = desClaveResp.ibsDescripResp.Trim();

                string newString = string.Join(" ", claveDinOUT.ToCharArray());

                etClaveShow.TextSize = 20;
                etClaveShow.Text = newString;
            }
            catch (System.Exception EX)
            {
                string msj = EX.Message;
            }
        }
        #endregion

        /// <summary>
        /// Setting blCloseSession here is what lets the next inactivity tick arm the background
        /// logout timer.
        /// </summary>
        protected override void OnPause()
        {
            blEstaBackground = true;
            globalVar.blCloseSession = true;

            base.OnPause();
        }

        /// <summary>
        /// This is the inactivity timer's first start as well, since OnCreate leaves it stopped.
        /// Clearing blCloseSession means that an inactivity tick while the screen is visible only
        /// shows the dialog.
        /// </summary>
        protected override void OnResume()
        {
            tmInactividad.Start();
            blEstaBackground = false;

            globalVar.blCloseSession = false;

            base.OnResume();
        }

        /// <summary>
        /// The three timers are stopped and disposed so their Elapsed handlers do not run against a
        /// destroyed activity.
        /// </summary>
        protected override void OnDestroy()
        {
            tmInactividad.Stop();
            tmInactividad.Dispose();
            tmTimerBackground.Stop();
            tmTimerBackground.Dispose();
            tmReconectando.Stop();
            tmReconectando.Dispose();

            base.OnDestroy();
        }
    }
}
