/*
 * Shows the signed-in user's payment limits for person and merchant payments, read from
 * `globalVar`, and lets the user move to the balance-query or summary screens or open an exit
 * dialog. Both limit sections start collapsed, and their header labels work as an accordion, so at
 * most one section is open at a time. `tmInactividad` counts three minutes from `OnResume` and
 * shows an inactivity dialog when it expires. If `OnPause` has set `globalVar.blCloseSession` when
 * that happens, `tmTimerBackground` is also started, and 30 seconds later it sends the user to the
 * login screen and closes this screen.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DralaLix.Droid.Class;
using DralaLix.Droid.Repositories;
using System.Timers;
using Xamarin.Essentials;
using Android.Graphics.Drawables;
using Android.Content.Res;
using Android.Telephony;

namespace DralaLix.Droid.Activitys
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]
    public class LimitesActivity : Activity, View.IOnTouchListener
    {
        formatMonto instanceFormtMonto = new formatMonto();
        formatoTlf instanceFormtTlf = new formatoTlf();
        resetUTF8 instanceResetUTF8 = new resetUTF8();
        formatFecha instanceFormatFecha = new formatFecha();
        estadoSesion instanceEstadoSesion = new estadoSesion();

        private  TextView tvNombAfili ;
        private  TextView tvUltimoAcceso ;
        private  TextView tvNroTlfAfili ;
        private  TextView tvMontoMaxTrans;
        private  TextView tvMontoMaxDia ;
        private TextView tvNroTransDia ;
        private TextView tvMontoMaxTransComer ;
        private TextView tvMontoMaxDiaComer ;
        private TextView tvNroTransDiaComer ;

        private ImageView imvPago;
        private ImageView imvConsulta;
        private ImageView imvSalir;
        
        private string strNroTlfCel;
        private string strFormtCell;
        private string strMontoDisp;
        private string strUltDigitCta;
        private int intNumTransDia;
        private int intNumTransDiaComer;
        private bool blEstaBackground;

        /// <summary>
        /// Rows 04 to 06 make up the person-payment section and rows 07 to 09 the merchant section;
        /// each group is shown or hidden together by its header label's click handler.
        /// </summary>
        private TableRow tbRow04Per;
        private TableRow tbRow05Per;
        private TableRow tbRow06Per;
        private TableRow tbRow07Comer;
        private TableRow tbRow08Comer;
        private TableRow tbRow09Comer;
        private TextView tvPagoPersonaLimit;
        private TextView tvPagoComercoLimit;
        /// <summary>
        /// `System.Timers.Timer` raises `Elapsed` on a thread-pool thread, which is why the
        /// inactivity handler wraps its fragment work in `RunOnUiThread`.
        /// </summary>
        private Timer tmInactividad = new Timer();
        private Timer tmTimerBackground = new Timer();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // `RequestFeature` has to run before `SetContentView`; Android throws if a window
            // feature is requested after content has been added.
            Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Resume_layout);
            tmInactividad.Stop();

            tvNombAfili = FindViewById<TextView>(Resource.Id.tvNombAfiliado);
            tvUltimoAcceso = FindViewById<TextView>(Resource.Id.tvUltAcceso);
            tvNroTlfAfili = FindViewById<TextView>(Resource.Id.tvNroTlfCel);
            tvMontoMaxTrans = FindViewById<TextView>(Resource.Id.tvMontoMaxTrans);
            tvMontoMaxDia = FindViewById<TextView>(Resource.Id.tvMontoMaxDia);
            tvNroTransDia = FindViewById<TextView>(Resource.Id.tvNroTransDia);
            tvMontoMaxTransComer = FindViewById<TextView>(Resource.Id.tvMontoMaxTransComer);
            tvMontoMaxDiaComer = FindViewById<TextView>(Resource.Id.tvMontoMaxDiaComer);
            tvNroTransDiaComer = FindViewById<TextView>(Resource.Id.tvNroTransDiaComer);

            imvPago = FindViewById<ImageView>(Resource.Id.imvPago);
            imvConsulta = FindViewById<ImageView>(Resource.Id.imvConsulta);
            imvSalir = FindViewById<ImageView>(Resource.Id.imvSalir);

            tbRow04Per = FindViewById<TableRow>(Resource.Id.tbRow04Per);
            tbRow05Per = FindViewById<TableRow>(Resource.Id.tbRow05Per);
            tbRow06Per = FindViewById<TableRow>(Resource.Id.tbRow06Per);
            tbRow07Comer = FindViewById<TableRow>(Resource.Id.tbRow07Comer);
            tbRow08Comer = FindViewById<TableRow>(Resource.Id.tbRow08Comer);
            tbRow09Comer = FindViewById<TableRow>(Resource.Id.tbRow09Comer);
            tvPagoPersonaLimit = FindViewById<TextView>(Resource.Id.tvPagoPersonaLimit);
            tvPagoComercoLimit = FindViewById<TextView>(Resource.Id.tvPagoComercoLimit);

            // These three drawables are shared by both header click handlers: the logo always goes
            // at the start, and the plus or minus icon at the end shows whether the section is
            // collapsed or expanded.
            Android.Graphics.Drawables.Drawable imgMELDAVIA = this.Resources.GetDrawable(Resource.Drawable.logoMELDAVIA);
            Android.Graphics.Drawables.Drawable imgSuma = this.Resources.GetDrawable(Resource.Drawable.mas);
            Android.Graphics.Drawables.Drawable imgResta = this.Resources.GetDrawable(Resource.Drawable.menos);

            // Both sections begin hidden, so the first click on either header always takes the
            // expand branch.
            tbRow04Per.Visibility = ViewStates.Gone;
            tbRow05Per.Visibility = ViewStates.Gone;
            tbRow06Per.Visibility = ViewStates.Gone;
            tbRow07Comer.Visibility = ViewStates.Gone;
            tbRow08Comer.Visibility = ViewStates.Gone;
            tbRow09Comer.Visibility = ViewStates.Gone;
            
            // The label's text from the layout is kept as a prefix, and the visit date is appended
            // after a single space.
            string strUltAccFrom = tvUltimoAcceso.Text;

            // A null or empty `ultVisita` means no earlier visit is recorded, so the current time
            // is formatted and shown instead.
            if (globalVar.ultVisita == "" || globalVar.ultVisita == null)
            {
                DateTime dtFechAct = DateTime.Now;
                string FormatedFecha = instanceFormatFecha.fomatFechaVisita(Convert.ToString(dtFechAct));
                tvUltimoAcceso.Text = strUltAccFrom + " " + FormatedFecha;
            }
            else
            {
                tvUltimoAcceso.Text = strUltAccFrom + " " + globalVar.ultVisita;
            }

            // 180000 ms is three minutes; the timer is only configured here and is started in
            // `OnResume`.
            tmInactividad.Interval = 180000;
            tmInactividad.Elapsed += tmInactividad_Elapsed;

            // 30000 ms is 30 seconds; this timer is started only by the inactivity handler, and
            // only while the session flag is set.
            tmTimerBackground.Interval = 30000;
            tmTimerBackground.Elapsed += tmTimerBackground_Elapsed;

            // Touches on these two images restart the inactivity countdown, and because `OnTouch`
            // returns false their `Click` handlers still run.
            imvPago.SetOnTouchListener(this);
            imvConsulta.SetOnTouchListener(this);

            tvNombAfili.Text = globalVar.nombAfili;
            strNroTlfCel = globalVar.tlfCelularFormatAfili;
            // The stored number passes through two formatting helpers in turn, and the second one
            // receives the first one's output.
            string strCelDe58 = instanceFormtTlf.de58A04(strNroTlfCel);
            strFormtCell = instanceFormtTlf.enAPP(strCelDe58);
            tvNroTlfAfili.Text = strFormtCell;
            tvMontoMaxTrans.Text = globalVar.montoMaxTransAfili; 
            tvMontoMaxDia.Text = globalVar.montoMaxDiaAfili;
            // `Convert.ToInt32` turns null into 0 but throws `FormatException` on non-numeric
            // text, which would abort `OnCreate`; the round trip shows the value normalised, so
            // "007" is displayed as "7".
            intNumTransDia = Convert.ToInt32(globalVar.transMaxDia);
            tvNroTransDia.Text = Convert.ToString(intNumTransDia);
            tvMontoMaxTransComer.Text = globalVar.montoMaxTransAfiliP2C;
            tvMontoMaxDiaComer.Text = globalVar.montoMaxDiaAfiliP2C;
            intNumTransDiaComer = Convert.ToInt32(globalVar.transMaxDiaP2C);
            tvNroTransDiaComer.Text = Convert.ToString(intNumTransDiaComer);

            //Evento clic en la imagen de consulta
            imvConsulta.Click += delegate (object a, EventArgs d)
            {
                // Each navigation handler checks connectivity first, and when offline it shows a
                // long toast and leaves the user on this screen.
                if (!IsOnline())
                {
                    Toast.MakeText(this, "Disculpe no posee conexión a internet, verifique y vuelva a intentarlo", ToastLength.Long).Show();
                }
                else
                {
                    try
                    {
                        strMontoDisp = globalVar.montoDispoAfili;
                        double doubleMontoDisp = Convert.ToDouble(strMontoDisp);
                        
                        strUltDigitCta = globalVar.nroCuentaAfili;
                        // Keeps only the last four characters, so "ABCD1234" becomes "1234"; a
                        // value shorter than four characters, or null, throws and is handled by
                        // the catch.
                        strUltDigitCta = strUltDigitCta.Substring(strUltDigitCta.Length - 4);

                        // The timer is stopped before leaving so it cannot raise a dialog
                        // afterwards, and `Finish` removes this screen from the back stack.
                        tmInactividad.Stop();
                        blEstaBackground = false;
                        Intent intent = new Intent();
                        intent.PutExtra("varNumCuenta", strUltDigitCta);
                        intent.PutExtra("varNombreCliente", globalVar.nombAfili);
                        // The amount goes from double to string, is formatted by
                        // `Formatear_Monto`, and is then prefixed with `preFijoMonto`.
                        intent.PutExtra("varMontoDisp", globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto((Convert.ToString(doubleMontoDisp))));
                        intent.SetClass(this, typeof(ConsultaActivity));
                        this.StartActivity(intent);
                        Finish();
                    }
                    catch (Exception ex)
                    {
                        string ers = ex.Message;
                        // Any failure while preparing the extras only shows a toast; the user
                        // stays here and the inactivity timer keeps running.
                        Toast.MakeText(this, "Error en carga de datos, por favor intente nuevamente", ToastLength.Long).Show();
                    }
                }
            };

            //Evento clic en la imagen de pago
            imvPago.Click += delegate (object a, EventArgs d)
            {
                if (!IsOnline())
                {
                    Toast.MakeText(this, "Disculpe no posee conexión a internet, verifique y vuelva a intentarlo", ToastLength.Long).Show();
                }
                else
                {
                    tmInactividad.Stop();
                    blEstaBackground = false;
                    Intent intent = new Intent();
                    intent.SetClass(this, typeof(ResumenActivity));
                    this.StartActivity(intent);
                    Finish();
                }
            };


            //Evento clic en la imagen de salida
            imvSalir.Click += delegate (object a, EventArgs d)
            {
                if (!IsOnline())
                {
                    Toast.MakeText(this, "Disculpe no posee conexión a internet, verifique y vuelva a intentarlo", ToastLength.Long).Show();
                }
                else
                {
                    // Removing any fragment already tagged "dialog" in the same transaction keeps
                    // just one dialog on screen, and `Show` commits the transaction.
                    FragmentTransaction ft = FragmentManager.BeginTransaction();
                    Fragment prev = FragmentManager.FindFragmentByTag("dialog");

                    if (prev != null)
                    {
                        ft.Remove(prev);
                    }

                    ft.AddToBackStack(null);
                    DialogFragmentMsj alert = DialogFragmentMsj.NewInstance(null);
                    alert.Show(ft, "dialog");
                }
            };

            //Evento clic en el nombre de pago a persona
            tvPagoPersonaLimit.Click += delegate (object a, EventArgs d)
            {
                // If the person rows are open, they collapse and the icon returns to plus;
                // otherwise they expand with a minus icon, and the merchant rows collapse with
                // their icon reset to plus.
                if (tbRow04Per.Visibility == ViewStates.Visible)
                {
                    tvPagoPersonaLimit.SetCompoundDrawablesRelativeWithIntrinsicBounds(imgMELDAVIA, null, imgSuma, null);
                    tbRow04Per.Visibility = ViewStates.Gone;
                    tbRow05Per.Visibility = ViewStates.Gone;
                    tbRow06Per.Visibility = ViewStates.Gone;
                }
                else
                {
                    tvPagoPersonaLimit.SetCompoundDrawablesRelativeWithIntrinsicBounds(imgMELDAVIA, null, imgResta, null);
                    tvPagoComercoLimit.SetCompoundDrawablesRelativeWithIntrinsicBounds(imgMELDAVIA, null, imgSuma, null);
                    tbRow04Per.Visibility = ViewStates.Visible;
                    tbRow05Per.Visibility = ViewStates.Visible;
                    tbRow06Per.Visibility = ViewStates.Visible;
                    tbRow07Comer.Visibility = ViewStates.Gone;
                    tbRow08Comer.Visibility = ViewStates.Gone;
                    tbRow09Comer.Visibility = ViewStates.Gone;
                    
                }
            };

            //Evento clic en el nombre de pago a comercio
            tvPagoComercoLimit.Click += delegate (object a, EventArgs d)
            {
                // Mirrors the person header: opening the merchant rows closes the person rows and
                // resets the person icon, which keeps at most one section open.
                if (tbRow07Comer.Visibility == ViewStates.Visible)
                {
                    tvPagoComercoLimit.SetCompoundDrawablesRelativeWithIntrinsicBounds(imgMELDAVIA, null, imgSuma, null);
                    tbRow07Comer.Visibility = ViewStates.Gone;
                    tbRow08Comer.Visibility = ViewStates.Gone;
                    tbRow09Comer.Visibility = ViewStates.Gone;
                }
                else
                {
                    tvPagoComercoLimit.SetCompoundDrawablesRelativeWithIntrinsicBounds(imgMELDAVIA, null, imgResta, null);
                    tvPagoPersonaLimit.SetCompoundDrawablesRelativeWithIntrinsicBounds(imgMELDAVIA, null, imgSuma, null);
                    tbRow07Comer.Visibility = ViewStates.Visible;
                    tbRow08Comer.Visibility = ViewStates.Visible;
                    tbRow09Comer.Visibility = ViewStates.Visible;
                    tbRow04Per.Visibility = ViewStates.Gone;
                    tbRow05Per.Visibility = ViewStates.Gone;
                    tbRow06Per.Visibility = ViewStates.Gone;

                }
            };
        }

        /// <summary>
        /// Runs on a thread-pool thread 30 seconds after the inactivity handler starts it; it stops
        /// both timers, opens the login screen and closes this one.
        /// </summary>
        private void tmTimerBackground_Elapsed(object sender, ElapsedEventArgs e)
        {
            tmTimerBackground.Stop();
            tmInactividad.Stop();
            blEstaBackground = false;
            Intent intent = new Intent();
            intent.SetClass(this, typeof(LoginActivity));
            blEstaBackground = false;
            this.StartActivity(intent);
            Finish();
        }

        protected override void OnPause()
        {
            // The inactivity handler reads this flag; while it is true, an inactivity expiry also
            // arms the 30-second return to login.
            blEstaBackground = true;
            globalVar.blCloseSession = true;
            base.OnPause();
        }

        protected override void OnResume()
        {
            // Restarts the three-minute countdown each time the screen becomes visible, and
            // clearing the flag means an expiry while in the foreground only shows the dialog.
            tmInactividad.Start();
            blEstaBackground = false;
            globalVar.blCloseSession = false;
            base.OnResume();
        }

        public bool OnTouch(View sender, MotionEvent e)
        {
            // A press or a release both count as activity, but the countdown restarts only when
            // the touched view did not already have focus; focus is requested at that point.
            switch (e.Action)
            {
                case MotionEventActions.Down:
                case MotionEventActions.Up:
                    var view = sender as View;
                    if (!view.HasFocus)
                    {
                        view.RequestFocus();
                        tmInactividad.Stop();
                        tmInactividad.Start();
                    }
                    break;
            }
            // Returning false leaves the event unconsumed, so the view still gets its click.
            return false;
        }

        public override void OnBackPressed()
        {
            // The base call finishes this screen by default, and the summary screen is then
            // started, so Back always leads there.
            base.OnBackPressed();
            Intent intent = new Intent();
            intent.SetClass(this, typeof(ResumenActivity));
            this.StartActivity(intent);
        }

        protected override void OnDestroy()
        {
            // Both timers are stopped and disposed so their handlers do not fire against a
            // destroyed screen.
            tmInactividad.Stop();
            tmInactividad.Dispose();
            tmTimerBackground.Stop();
            tmTimerBackground.Dispose();
            base.OnDestroy();
        }

        protected void tmInactividad_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped while the handler runs and restarted at its end, so each expiry
            // produces one dialog followed by a fresh three-minute countdown.
            tmInactividad.Stop();

            if (globalVar.blCloseSession == true)
            {
                tmTimerBackground.Start();
            }

            // Fragment transactions must run on the UI thread; `CommitAllowingStateLoss` allows
            // the commit even after the activity has saved its state, as happens while it is
            // paused.
            RunOnUiThread(() =>
            {
                FragmentTransaction ft = FragmentManager.BeginTransaction();
                Fragment prev = FragmentManager.FindFragmentByTag("dialog");

                if (prev != null)
                {
                    ft.Remove(prev);
                }

                ft.AddToBackStack(null);
                DialogFragmentInactividad alert = DialogFragmentInactividad.NewInstance(null);
                ft.Add(alert, "dialog");
                ft.CommitAllowingStateLoss();
            });
            tmInactividad.Start();
        }

        /// <summary>
        /// Returns true only when there is an active network and that network reports itself as
        /// connected.
        /// </summary>
        public bool IsOnline()
        {
            ConnectivityManager cm = (ConnectivityManager)GetSystemService(ConnectivityService);
            return cm.ActiveNetworkInfo != null && cm.ActiveNetworkInfo.IsConnected;
        }
    }

}
