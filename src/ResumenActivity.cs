/*
 * Builds the account summary screen shown after login. OnCreate copies the session values in
 * globalVar into the labels and into formatted globalVar fields that later screens read, then
 * wires each icon to another activity or to a dialog. Five System.Timers.Timer fields drive the
 * background work, and their Elapsed handlers run on pool threads, so any view work goes through
 * RunOnUiThread. tmListaFavoritos waits until the device is online and then loads the
 * frequent-payment list into globalVar.rafagaFavoritos, which the frequent-payment icon reads two
 * seconds after it is tapped. tmInactividad shows an inactivity dialog every three minutes. If the
 * screen is paused at that moment, tmTimerBackground sends the user to LoginActivity 30 seconds
 * later.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android;
using Android.Widget;
using Android.Telephony;
using Android.Content;
using System.Timers;
using Android.Provider;
using Java.IO;
using Xamarin.Essentials;
using Android.Views;
using ZXing.Mobile;
using Android.Graphics;
using ZXing.QrCode;
using ZXing;
using Newtonsoft.Json;
using DralaLix.Droid.Models;
using DralaLix.Droid.Class;
using System.Net.Http;
using System.Net.Http.Headers;
using Android.Util;
using DralaLix.Droid.Utils;
using DralaLix.Droid.Activitys;

namespace DralaLix.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]
    public class ResumenActivity : Activity, View.IOnTouchListener
    {
        /// <summary>
        /// Formatters that turn the raw globalVar strings into display text. Formatear_Monto always
        /// receives Convert.ToString of a double, so its input follows the current culture's number
        /// format.
        /// </summary>
        formatMonto instanceFormtMonto = new formatMonto();
        formatoTlf instanceFormtTlf = new formatoTlf();
        resetUTF8 instanceResetUTF8 = new resetUTF8();
        formatFecha instanceFormatFecha = new formatFecha();
        estadoSesion instanceEstadoSesion = new estadoSesion();

        /// <summary>
        /// Inactivity timer. Its Interval is set to 180000 ms (three minutes) in OnCreate. It is
        /// started in OnResume and restarted by OnTouch and by its own Elapsed handler.
        /// </summary>
        Timer tmInactividad = new Timer();
        /// <summary>
        /// Fires once a second until IsOnline succeeds, then stops itself and requests the
        /// frequent-payment list.
        /// </summary>
        Timer tmListaFavoritos = new Timer();
        /// <summary>
        /// Hides the "Reconectando..." progress dialog 10 s after an attempt made while offline.
        /// </summary>
        Timer tmReconectando = new Timer();
        /// <summary>
        /// Gives the favorites request 2 s before listaFavoritos reads globalVar.rafagaFavoritos.
        /// </summary>
        Timer tmTimerGetFavoritos = new Timer();
        /// <summary>
        /// Started only when inactivity expires while the screen is paused. After 30 s it replaces
        /// this screen with LoginActivity.
        /// </summary>
        Timer tmTimerBackground = new Timer();

        private CreateUUID createUUID = new CreateUUID();

        TextView tvNombAfili, tvNroCtaAfili, tvMontoDisp, tvTipoCta, tvUltimoAcceso;
        ImageView imvLimites, imvSalir, imvConsulta, imvPagoNuevo, imvPagoFrecu, imvPagoComercio, imvClaveDina;
        ProgressDialog _progressReconectando, _progressGetFavoritos;
        /// <summary>
        /// Starts true and is cleared the first time tmListaFavoritos finds a connection. Nothing
        /// sets it back to true.
        /// </summary>
        bool blSinInternet = true;

        string strNombCliente, strNroCtaAfili;
        /// <summary>
        /// dbMontoDisp is the amount shown here and forwarded to the payment and query screens.
        /// When it is 0 and P2C is active, it is replaced on screen by the P2C amount.
        /// </summary>
        double dbMontoDisp = 0.00, dbMontoDispP2C;
        /// <summary>
        /// blNoAfiliP2P is set when the main amount fails to parse. From then on it forces the
        /// per-transaction limit, the daily limit and the transaction count to zero.
        /// </summary>
        bool blNoAfiliP2P = false, blNoAfiliP2C = false;

        ImageView imvMiQR;
        View zxingOverlay;
        MobileBarcodeScanner scanner;

        /// <summary>
        /// async void because only the error path awaits the session-close call. When nothing
        /// throws, the whole method runs synchronously, and Android never waits for the returned
        /// task.
        /// </summary>
        [Obsolete]
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // RequestWindowFeature has to run before SetContentView, or Android throws.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            // The scanner library is initialised with the Application before the scanner instance
            // is created and stored.
            MobileBarcodeScanner.Initialize(Application);
            scanner = new MobileBarcodeScanner();

            // The paused flag is cleared and inactivity is stopped here. The timer only starts
            // counting in OnResume, after its interval and handler have been set further down.
            blEstaBackground = false;
            tmInactividad.Stop();

            Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            SetContentView(Resource.Layout.resumenLayout);

            try
            {
                tvNombAfili = FindViewById<TextView>(Resource.Id.tvNombAfili);
                tvNroCtaAfili = FindViewById<TextView>(Resource.Id.tvNroCtaAfili);
                tvMontoDisp = FindViewById<TextView>(Resource.Id.tvMontoDisp);

                imvLimites = FindViewById<ImageView>(Resource.Id.imvLimites);
                imvSalir = FindViewById<ImageView>(Resource.Id.imvSalir);
                imvPagoNuevo = FindViewById<ImageView>(Resource.Id.imvPagoNuevo);
                imvPagoFrecu = FindViewById<ImageView>(Resource.Id.imvPagoFrecu);
                imvPagoComercio = FindViewById<ImageView>(Resource.Id.imvPagoComercio);
                tvTipoCta = FindViewById<TextView>(Resource.Id.tvTipoCta);
                imvConsulta = FindViewById<ImageView>(Resource.Id.imvConsulta);
                tvUltimoAcceso = FindViewById<TextView>(Resource.Id.tvUltimoAcceso);
                imvClaveDina = FindViewById<ImageView>(Resource.Id.imvClaveDina);
                imvMiQR = FindViewById<ImageView>(Resource.Id.imvMiQR);

                // The label's layout text is kept as a prefix, and the visit date is appended
                // after a space.
                string strUltVisita = tvUltimoAcceso.Text;

                // A one-shot message. Clearing the flag after the toast keeps it from showing
                // again when the screen is recreated.
                if (globalVar.isMsjNoFiliado == true)
                {
                    Toast.MakeText(this, globalVar.msjNoAfiliado, ToastLength.Long).Show();
                    globalVar.isMsjNoFiliado = false;
                }

                // The reconnect dialog appears if any of the three catalog lists in globalVar is
                // missing.
                if ((globalVar.listaBancoP2P == null) || (globalVar.listaOperadCelular == null) || (globalVar.listaTipoCedula == null))
                {
                    // Stop then Start restarts the count. The timer is started before its Interval
                    // and handler are set below, and assigning Interval to a running
                    // System.Timers.Timer restarts its count with the new value.
                    tmReconectando.Stop();
                    tmReconectando.Start();
                    _progressReconectando = ProgressDialog.Show(this, "", "Reconectando...");
                }

                // With no stored last visit, the current time is used instead. Convert.ToString
                // formats the DateTime with the current culture before fomatFechaVisita reshapes
                // it.
                if (globalVar.ultVisita == "" || globalVar.ultVisita == null)
                {
                    string strFechaVisita;
                    DateTime dtFechaHora = System.DateTime.Now;
                    strFechaVisita = instanceFormatFecha.fomatFechaVisita(Convert.ToString(dtFechaHora));
                    tvUltimoAcceso.Text = strUltVisita + " " + strFechaVisita;
                }
                else
                {
                    tvUltimoAcceso.Text = strUltVisita + " " + globalVar.ultVisita;
                }

                // 180000 ms = 3 minutes of no touches on the watched icons before the inactivity
                // dialog appears.
                tmInactividad.Interval = 180000;
                tmInactividad.Elapsed += new ElapsedEventHandler(tmInactividad_Elapsed);

                tmListaFavoritos.Interval = 1000;
                tmListaFavoritos.Elapsed += new ElapsedEventHandler(tmListaFavoritos_Elapsed);
                tmListaFavoritos.Start();

                // 10000 ms: how long the reconnect progress dialog stays up.
                tmReconectando.Interval = 10000;
                tmReconectando.Elapsed += new ElapsedEventHandler(tmReconectando_Elapsed);

                // 2000 ms between tapping the frequent-payment icon and reading the favorites
                // list.
                tmTimerGetFavoritos.Interval = 2000;
                tmTimerGetFavoritos.Elapsed += new ElapsedEventHandler(tmTimerGetFavoritos_Elapsed);

                // 30000 ms: grace period between an inactivity timeout while paused and the return
                // to LoginActivity.
                tmTimerBackground.Interval = 30000;
                tmTimerBackground.Elapsed += new ElapsedEventHandler(tmTimerBackground_Elapsed);

                // Only these two icons report to OnTouch, so only touching them resets the
                // inactivity count.
                imvLimites.SetOnTouchListener(this);
                imvConsulta.SetOnTouchListener(this);

            }
            catch (Exception ex)
            {
                // Any exception while finding views or setting up timers ends the app. The session
                // is closed on the server, then every activity in the task is finished and the
                // process is killed. All three outcomes end the same way: the close call returning
                // true, returning false, or throwing.
                string strMsjErro = ex.Message;
                try
                {
                    bool res;
                    res = await CerrarSesionAccinAsync();
                    if (res == true)
                    {
                        FinishAffinity();
                        Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                    }
                    else
                    {
                        FinishAffinity();
                        Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                    }
                }
                catch (Exception exHome)
                {
                    string strMsjErroHome = exHome.Message;
                    FinishAffinity();
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                }
            }

            // Prefix shown in front of the last four account characters.
            string strVal = "...";

            // Each session value below follows the same pattern: a non-null varIN... value
            // overwrites the stored globalVar copy, and the stored copy is then used for display
            // or passed on.
            strNombCliente = globalVar.varINhomeBankNombCliente;
            if (strNombCliente != null)
            {
                globalVar.nombAfili = strNombCliente;
            }

            if (globalVar.nombAfili != null || globalVar.nombAfili != "")
            {
                strNombCliente = globalVar.nombAfili;
                tvNombAfili.Text = globalVar.nombAfili;
                // The welcome toast appears once per login, because the flag is cleared right
                // after it is shown.
                if (globalVar.bienvenida == true)
                {
                    Toast.MakeText(this, "Bienvenido(a), " + tvNombAfili.Text, ToastLength.Long).Show();
                    globalVar.bienvenida = false;
                }
            }
            else
            {
                tvNombAfili.Text = strNombCliente;
                if (globalVar.bienvenida == true)
                {
                    Toast.MakeText(this, "Bienvenido(a), " + tvNombAfili.Text, ToastLength.Long).Show();
                    globalVar.bienvenida = false;
                }
            }

            strNroCtaAfili = globalVar.varINibsCtaCliente;
            if (strNroCtaAfili != null)
            {
                globalVar.nroCuentaAfili = strNroCtaAfili;
            }

            String uvarINibsCtaCliente = globalVar.varINibsCtaCliente.Trim();
            String uvarINibsCtaClienteP2C = globalVar.varINibsCtaClienteP2C.Trim();

            // A non-blank main account becomes the stored account. When the main account is blank,
            // the P2C account is used if it is not blank. When both are blank, the stored value is
            // left as it was.
            if (uvarINibsCtaCliente != "")
            {
                globalVar.nroCuentaAfili = strNroCtaAfili;
            }
            else
            {
                if (uvarINibsCtaClienteP2C != "")
                {
                    globalVar.nroCuentaAfili = globalVar.varINibsCtaClienteP2C;
                }
            }

            String strUltDigitCta;
            if (globalVar.nroCuentaAfili != null && globalVar.nroCuentaAfili != "")
            {
                strUltDigitCta = globalVar.nroCuentaAfili;
                // Shows only the last four characters of the account. An account string shorter
                // than four characters is shown whole. For example,
                // "01020000001234567890" gives "...7890".
                strUltDigitCta = strUltDigitCta.Substring(Math.Max(0, strUltDigitCta.Length - 4));
                tvNroCtaAfili.Text = strVal + strUltDigitCta;
            }
            else
            {
                // This fallback shows the raw last four characters without the "..." prefix.
                strUltDigitCta = globalVar.varINibsCtaCliente;
                strUltDigitCta = strUltDigitCta.Substring(Math.Max(0, strUltDigitCta.Length - 4));
                tvNroCtaAfili.Text = strUltDigitCta;
            }

            string strMotoDisp = globalVar.varINibsMontoDisp;
            if (globalVar.montoDispoAfili != null || globalVar.montoDispoAfili != "")
            {
                strMotoDisp = globalVar.montoDispoAfili;
                try
                {
                    dbMontoDisp = Convert.ToDouble(strMotoDisp);
                    tvMontoDisp.Text = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoDisp));
                    globalVar.montoDispoAfiliFormat = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoDisp));
                }
                catch
                {
                    blNoAfiliP2P = true;
                    dbMontoDisp = 0.00;
                }
            }
            else
            {
                try
                {
                    dbMontoDisp = Convert.ToDouble(strMotoDisp);
                    tvMontoDisp.Text = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoDisp));
                    globalVar.montoDispoAfiliFormat = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoDisp));
                }
                catch
                {
                    blNoAfiliP2P = true;
                    dbMontoDisp = 0.00;
                }
            }

            // A pending P2C update forces the amount to 0, so the P2C branch below replaces the
            // shown amount. The flag is consumed here.
            if (globalVar.montoUpdateP2C == true)
            {
                dbMontoDisp = 0.00;
                globalVar.montoUpdateP2C = false;
            }

            string strMotoDispP2C = globalVar.varINibsMontoDispP2C;
            String newMotoDispP2C = strMotoDispP2C.Trim();

            // When varIsP2C is "0", the P2C amount is published as a formatted zero. Any other
            // value parses and formats the P2C string.
            if (globalVar.varIsP2C == "0")
            {
                globalVar.montoDispoAfiliFormatP2C = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(0));
            }
            else
            {
                strMotoDispP2C = globalVar.varINibsMontoDispP2C;
                dbMontoDispP2C = Convert.ToDouble(strMotoDispP2C);
                globalVar.montoDispoAfiliFormatP2C = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoDispP2C));
                // Example: the main amount fails to parse, so dbMontoDisp is 0, and the P2C amount
                // is "250". The label, globalVar.montoDispoAfili and its formatted copy then all
                // take 250 with preFijoMonto in front.
                if (dbMontoDisp == 0.00)
                {
                    tvMontoDisp.Text = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoDispP2C));

                    globalVar.montoDispoAfili = strMotoDispP2C;
                    globalVar.montoDispoAfiliFormat = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoDispP2C));
                }
            }

            string var_INibsTlfCelCliente = globalVar.varINibsTlfCelCliente;
            string strNroTlfCel = "";
            if (var_INibsTlfCelCliente != null)
            {
                globalVar.tlfCelularFormatAfili = var_INibsTlfCelCliente;
                globalVar.tlfCelularAfili = var_INibsTlfCelCliente;
            }
            if (globalVar.tlfCelularFormatAfili != null || globalVar.tlfCelularFormatAfili != "")
            {
                strNroTlfCel = globalVar.tlfCelularFormatAfili;
                // The stored number goes through de58A04 and then enAPP, and the result is kept in
                // globalVar.tlfCelularAfiliShow. strNroTlfCel keeps the unconverted value, which
                // is what the payment screens receive as TlfCelAfili.
                var textConvert = instanceFormtTlf.de58A04(strNroTlfCel);
                var_INibsTlfCelCliente = instanceFormtTlf.enAPP(textConvert);
                globalVar.tlfCelularAfiliShow = var_INibsTlfCelCliente;
            }
            else
            {
                strNroTlfCel = globalVar.tlfCelularFormatAfili;
                var textConvert = instanceFormtTlf.de58A04(strNroTlfCel);
                var_INibsTlfCelCliente = instanceFormtTlf.enAPP(textConvert);
            }

            string var_INibsMontoMaxTrans = globalVar.varINibsMontoMaxTrans;
            double dbMontoMaxTrans = 0;
            if (var_INibsMontoMaxTrans != null)
            {
                try
                {
                    // A failed main amount publishes the per-transaction limit as zero. A limit
                    // string that fails to parse also gives zero.
                    if (blNoAfiliP2P == true)
                    {
                        dbMontoMaxTrans = 0;
                    }
                    else
                    {
                        dbMontoMaxTrans = Convert.ToDouble(var_INibsMontoMaxTrans);
                    }
                }
                catch
                {
                    dbMontoMaxTrans = 0;
                }
                globalVar.montoMaxTransAfili = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoMaxTrans));
            }

            string strMontoMaxTransP2C = globalVar.varINibsMontoMaxTransP2C;
            String newstrMontoMaxTransP2C = strMontoMaxTransP2C.Trim();
            double dbMontoMaxTransP2C = 0;

            if (globalVar.varIsP2C == "0")
            {
                globalVar.montoMaxTransAfiliP2C = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(0));
            }
            else
            {
                dbMontoMaxTransP2C = Convert.ToDouble(newstrMontoMaxTransP2C);
                globalVar.montoMaxTransAfiliP2C = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoMaxTransP2C));
            }

            string var_INibsMontoMaxDiario = globalVar.varINibsMontoMaxDiario;
            double dbMontoMaxDiario = 0;
            if (var_INibsMontoMaxDiario != null)
            {
                try
                {
                    // The same rule applies to the daily limit.
                    if (blNoAfiliP2P == true)
                    {
                        dbMontoMaxDiario = 0;
                    }
                    else
                    {
                        dbMontoMaxDiario = Convert.ToDouble(var_INibsMontoMaxDiario);
                    }
                }
                catch
                {
                    dbMontoMaxDiario = 0;
                }
                globalVar.montoMaxDiaAfili = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoMaxDiario));
            }

            string strMontoMaxTransDiarioP2C = globalVar.varINibsMontoMaxDiarioP2C;
            String newstrMontoMaxTransDiarioP2C = strMontoMaxTransDiarioP2C.Trim();
            double dbMontoMaxTransDiarioP2C = 0;

            if (globalVar.varIsP2C == "0")
            {
                globalVar.montoMaxDiaAfiliP2C = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(0));
            }
            else
            {
                dbMontoMaxTransDiarioP2C = Convert.ToDouble(strMontoMaxTransDiarioP2C);
                globalVar.montoMaxDiaAfiliP2C = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoMaxTransDiarioP2C));
            }


            string var_INibsNumMaxTrans = globalVar.varINibsNumMaxTrans;
            int inNumMaxTrans = 0;
            // Convert.ToInt32 only checks the transaction count. globalVar.transMaxDia keeps the
            // original string, or "0" when the check fails or the user is not P2P-affiliated.
            if (var_INibsNumMaxTrans != null || var_INibsNumMaxTrans != "")
            {
                try
                {
                    if (blNoAfiliP2P == true)
                    {
                        inNumMaxTrans = 0;
                        globalVar.transMaxDia = "0";
                    }
                    else
                    {
                        inNumMaxTrans = Convert.ToInt32(var_INibsNumMaxTrans);
                        globalVar.transMaxDia = var_INibsNumMaxTrans;
                    }
                }
                catch
                {
                    globalVar.transMaxDia = "0";
                }
            }

            // The P2C count is read from globalVar and written back unchanged, unless P2C is off,
            // in which case it becomes "0".
            string transMaxDiaP2C = globalVar.transMaxDiaP2C;
            String newtransMaxDiaP2C = transMaxDiaP2C.Trim();

            if (globalVar.varIsP2C == "0")
            {
                globalVar.transMaxDiaP2C = "0";
            }
            else
            {
                globalVar.transMaxDiaP2C = transMaxDiaP2C;
            }

            // strCedAfili is the value PagoActivity receives as CedAfili.
            string strCedAfili = globalVar.varINibsCedAfili;
            if (strCedAfili != null)
            {
                globalVar.cedulaAfili = strCedAfili;
            }
            if (globalVar.cedulaAfili != null || globalVar.cedulaAfili != "")
            {
                strCedAfili = globalVar.cedulaAfili;
            }
            string varINibsDescProd = globalVar.varINibsDescProd;
            string varINibsDescProd01 = globalVar.varINibsDescProd01;
            if (varINibsDescProd != null)
            {
                globalVar.tipoCtaAfili = varINibsDescProd;
            }
            if (globalVar.tipoCtaAfili != null || globalVar.tipoCtaAfili != "null")
            {
                varINibsDescProd = globalVar.tipoCtaAfili;
                tvTipoCta.Text = "Cuenta " + varINibsDescProd;
            }
            else
            {
                tvTipoCta.Text = "Cuenta " + varINibsDescProd;
            }
            // This overwrites globalVar.tipoCtaAfili after the label has been set. Later screens
            // that read tipoCtaAfili therefore see varINibsDescProd01, not the type shown here.
            if (varINibsDescProd01 != null)
            {
                globalVar.tipoCtaAfili = varINibsDescProd01;
            }

            // Every network-bound icon checks IsOnline first. When offline, it restarts the
            // reconnect timer, shows the progress dialog for 10 s and does nothing else.
            imvLimites.Click += delegate
            {
                if (IsOnline() == false)
                {
                    tmReconectando.Stop();
                    tmReconectando.Start();
                    _progressReconectando = ProgressDialog.Show(this, "", "Reconectando...");
                    return;
                }
                try
                {
                    // Navigation steps shared by the icons: stop inactivity, clear the paused
                    // flag, open the next screen and finish this one, so back does not return
                    // here.
                    tmInactividad.Stop();
                    blEstaBackground = false;
                    Intent intent = new Intent();
                    intent.SetClass(this, typeof(Activitys.LimitesActivity));
                    this.StartActivity(intent);
                    this.Finish();
                }
                catch (Exception ex)
                {
                    string DmsjError = ex.Message;
                    Toast.MakeText(this, "Error en carga de datos, por favor intente nuevamente", ToastLength.Long).Show();
                }
            };

            imvSalir.Click += delegate
            {
                if (IsOnline() == false)
                {
                    tmReconectando.Stop();
                    tmReconectando.Start();
                    _progressReconectando = ProgressDialog.Show(this, "", "Reconectando...");
                    return;
                }
                // Any earlier fragment tagged "dialog" is removed in the same transaction, so only
                // one dialog shows. AddToBackStack lets back dismiss it.
                FragmentTransaction fragmentTx = FragmentManager.BeginTransaction();
                Fragment prev = FragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    fragmentTx.Remove(prev);
                }
                fragmentTx.AddToBackStack(null);

                DialogFragmentMsj alert = DialogFragmentMsj.NewInstance(null);

                alert.Show(fragmentTx, "dialog");
            };

            imvConsulta.Click += delegate
            {
                if (IsOnline() == false)
                {
                    tmReconectando.Stop();
                    tmReconectando.Start();
                    _progressReconectando = ProgressDialog.Show(this, "", "Reconectando...");
                    return;
                }
                try
                {
                    try
                    {
                        tmInactividad.Stop();
                        blEstaBackground = false;
                        Intent intent = new Intent();
                        // strUltDigitCta is the last-four string built above, captured by the
                        // lambda, not the full account number.
                        intent.PutExtra("varNumCuenta", strUltDigitCta);
                        intent.PutExtra("varNombreCliente", strNombCliente);
                        // The amount travels already formatted with preFijoMonto, in the same form
                        // the label shows.
                        intent.PutExtra("varMontoDisp", globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoDisp)));
                        intent.SetClass(this, typeof(ConsultaActivity));
                        this.StartActivity(intent);
                        this.Finish();
                    }
                    catch (Exception ex)
                    {
                        string DmsjError = ex.Message;
                        Toast.MakeText(this, "Error en carga de datos, por favor intente nuevamente", ToastLength.Long).Show();
                    }
                }
                catch (Exception ex01)
                {
                    string DmsjError = ex01.Message;
                    Toast.MakeText(this, "Error en carga de datos, por favor intente nuevamente", ToastLength.Long).Show();
                }
            };

            imvPagoNuevo.Click += delegate
            {
                if (IsOnline() == false)
                {
                    tmReconectando.Stop();
                    tmReconectando.Start();
                    _progressReconectando = ProgressDialog.Show(this, "", "Reconectando...");
                    return;
                }

                // codeDetectId chooses the action. "914" and "98" open PagoActivity as a new
                // payment (tipoTransaccion 0). "1022", "915" and "904" show a message through
                // CustomMessage. Any other value, null included, does nothing.
                switch (globalVar.codeDetectId)
                {
                    case "914":
                        {
                            tmInactividad.Stop();
                            blEstaBackground = false;
                            globalVar.strMontoViewPago = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoDisp));
                            globalVar.strNombClienteViewPago = strNombCliente;
                            globalVar.tipoTransaccion = 0; //Nuevo Pago

                            Intent intentPago = new Intent();
                            // The extras carry the full account, the unconverted phone number, the
                            // ID and the name. The formatted amount and the name also go through
                            // globalVar for the payment view.
                            intentPago.PutExtra("CtaAfili", strNroCtaAfili);
                            intentPago.PutExtra("TlfCelAfili", strNroTlfCel);
                            intentPago.PutExtra("CedAfili", strCedAfili);
                            intentPago.PutExtra("varNombAfili", strNombCliente);

                            intentPago.SetClass(this, typeof(PagoActivity));
                            this.StartActivity(intentPago);
                            this.Finish();
                            return;
                        }
                    case "1022":
                        {
                            globalVar.msgScreenOut = "Sus mecanismos de verificación han sido bloqueados , ingrese a la opción “Gestión de Autenticación / Desbloqueo del canal Internet Banking para su activación”.";
                            CustomMessage(globalVar.msgScreenOut);
                            return;
                        }
                    case "915": //sin afil
                        {
                            globalVar.msgScreenOut = "Ud. no se encuentra afiliado a ningún Mecanismo de Verificación, por favor, acceda a MELDAVIA en linea.";
                            CustomMessage(globalVar.msgScreenOut);
                            return;
                        }
                    case "904": //mv bloq
                        {
                            globalVar.msgScreenOut = "Sus mecanismos de verificación se encuentran bloqueados, ingrese a la opción “Gestión de Autenticación / Desbloqueo del canal Internet Banking para su activación”.";
                            CustomMessage(globalVar.msgScreenOut);
                            return;
                        }
                    case "98":
                        {
                            tmInactividad.Stop();
                            blEstaBackground = false;
                            globalVar.strMontoViewPago = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoDisp));
                            globalVar.strNombClienteViewPago = strNombCliente;
                            globalVar.tipoTransaccion = 0; //Nuevo Pago

                            Intent intentPago = new Intent(); 
                            intentPago.PutExtra("CtaAfili", strNroCtaAfili);
                            intentPago.PutExtra("TlfCelAfili", strNroTlfCel);
                            intentPago.PutExtra("CedAfili", strCedAfili);
                            intentPago.PutExtra("varNombAfili", strNombCliente);

                            intentPago.SetClass(this, typeof(PagoActivity));
                            this.StartActivity(intentPago);
                            this.Finish();
                            return;
                        }
                }
            };

            imvPagoFrecu.Click += delegate
            {
                if (IsOnline() == false)
                {
                    tmReconectando.Stop();
                    tmReconectando.Start();
                    _progressReconectando = ProgressDialog.Show(this, "", "Reconectando...");
                    return;
                }
                // Tapping does not fetch anything. It waits 2 s for the list tmListaFavoritos
                // already requested, and then listaFavoritos chooses between a toast and the
                // frequent-payment screen.
                tmTimerGetFavoritos.Stop();
                tmTimerGetFavoritos.Start();
                tmInactividad.Stop();
                blEstaBackground = false;
                _progressGetFavoritos = ProgressDialog.Show(this, "", "Obteniendo listado de favoritos...");
            };

            // Opens GeneradorClaveActivity without an IsOnline check. An exception here is caught
            // and no message is shown.
            imvClaveDina.Click += delegate
            {
                try
                {
                    tmInactividad.Stop();
                    blEstaBackground = false;
                    Intent intent = new Intent();
                    intent.SetClass(this, typeof(Activitys.GeneradorClaveActivity));
                    this.StartActivity(intent);
                    this.Finish();
                }
                catch (Exception ex)
                {
                    string DmsjError = ex.Message;
                }
            };

            imvPagoComercio.Click += delegate
            {
                if (IsOnline() == false)
                {
                    tmReconectando.Stop();
                    tmReconectando.Start();
                    _progressReconectando = ProgressDialog.Show(this, "", "Reconectando...");
                    return;
                }
                // Same code mapping as the new-payment icon, except that tipoTransaccion is 1.
                switch (globalVar.codeDetectId)
                {
                    case "914":
                        {
                            tmInactividad.Stop();
                            blEstaBackground = false;
                            globalVar.strMontoViewPago = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoDisp));
                            globalVar.strNombClienteViewPago = strNombCliente;
                            globalVar.tipoTransaccion = 1; //Pago Comercio

                            Intent intentPago = new Intent();
                            intentPago.PutExtra("CtaAfili", strNroCtaAfili);
                            intentPago.PutExtra("TlfCelAfili", strNroTlfCel);
                            intentPago.PutExtra("CedAfili", strCedAfili);
                            intentPago.PutExtra("varNombAfili", strNombCliente);

                            intentPago.SetClass(this, typeof(PagoActivity));
                            this.StartActivity(intentPago);
                            this.Finish();

                            return;
                        }
                    case "1022":
                        {
                            globalVar.msgScreenOut = "Sus mecanismos de verificación han sido bloqueados , ingrese a la opción “Gestión de Autenticación / Desbloqueo del canal Internet Banking para su activación”.";
                            CustomMessage(globalVar.msgScreenOut);
                            return;
                        }
                    case "915": //sin afil
                        {
                            globalVar.msgScreenOut = "Ud. no se encuentra afiliado a ningún Mecanismo de Verificación, por favor, acceda a MELDAVIA en linea.";
                            CustomMessage(globalVar.msgScreenOut);
                            return;
                        }
                    case "904": //mv bloq
                        {
                            globalVar.msgScreenOut = "Sus mecanismos de verificación se encuentran bloqueados, ingrese a la opción “Gestión de Autenticación / Desbloqueo del canal Internet Banking para su activación”.";
                            CustomMessage(globalVar.msgScreenOut);
                            return;
                        }
                    case "98":
                        {
                            tmInactividad.Stop();
                            blEstaBackground = false;
                            globalVar.strMontoViewPago = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoDisp));
                            globalVar.strNombClienteViewPago = strNombCliente;
                            globalVar.tipoTransaccion = 1; //Pago Comercio

                            Intent intentPago = new Intent();
                            intentPago.PutExtra("CtaAfili", strNroCtaAfili);
                            intentPago.PutExtra("TlfCelAfili", strNroTlfCel);
                            intentPago.PutExtra("CedAfili", strCedAfili);
                            intentPago.PutExtra("varNombAfili", strNombCliente);

                            intentPago.SetClass(this, typeof(PagoActivity));
                            this.StartActivity(intentPago);
                            this.Finish();

                            return;
                        }
                }
            };

            
            // Opens MiQRActivity without an IsOnline check.
            imvMiQR.Click += delegate
            {
                try
                {
                    tmInactividad.Stop();
                    blEstaBackground = false;
                    Intent intent = new Intent();
                    intent.SetClass(this, typeof(Activitys.MiQRActivity));
                    this.StartActivity(intent);
                    this.Finish();
                }
                catch (Exception ex)
                {
                    string DmsjError = ex.Message;
                    Toast.MakeText(this, "Error en carga de datos, por favor intente nuevamente", ToastLength.Long).Show();
                }
            };

            // When strLayoutTerminos is "1", TerminosActivity replaces this screen at once. This
            // happens after every handler above has been attached.
            if (globalVar.strLayoutTerminos == "1")
            {
                Intent intentTerminos = new Intent();
                intentTerminos.SetClass(this, typeof(Activitys.TerminosActivity));
                this.StartActivity(intentTerminos);
                this.Finish();
            }
        }

        /// <summary>
        /// Stores the text in globalVar.msgScreenOut and shows DialogFragmentMsj01, whose
        /// NewInstance receives null. It uses the same remove-then-add "dialog" transaction as the
        /// exit dialog.
        /// </summary>
        [Obsolete]
        void CustomMessage(String messageIN) {
            globalVar.msgScreenOut = messageIN;
            FragmentTransaction fragmentTx = FragmentManager.BeginTransaction();
            Fragment prev = FragmentManager.FindFragmentByTag("dialog");
            if (prev != null)
            {
                fragmentTx.Remove(prev);
            }
            fragmentTx.AddToBackStack(null);

            DialogFragmentMsj01 alert = DialogFragmentMsj01.NewInstance(null);

            alert.Show(fragmentTx, "dialog");
        }

        /// <summary>
        /// Builds a success text when the result has non-empty text, and a cancelled text for a
        /// null result or empty text. The toast goes through RunOnUiThread, so the method can be
        /// called from any thread.
        /// </summary>
        void HandleScanResult(ZXing.Result result)
        {
            string msg = "";

            if (result != null && !string.IsNullOrEmpty(result.Text))
                msg = "Lectura satisfactoria: " + result.Text;
            else
                msg = "Lectura cancelada!";

            RunOnUiThread(() => {
                Toast.MakeText(this, msg, ToastLength.Short).Show();
            });
        }

        /// <summary>
        /// True from OnPause until OnResume, or until a navigation handler clears it.
        /// </summary>
        bool blEstaBackground = false;
        /// <summary>
        /// Runs on a timer thread 30 s after inactivity expired while paused. It stops both timers
        /// and replaces this screen with LoginActivity.
        /// </summary>
        void tmTimerBackground_Elapsed(object sender, ElapsedEventArgs e)
        {
            tmTimerBackground.Stop();
            tmInactividad.Stop();
            blEstaBackground = false;
            Intent intent = new Intent();
            intent.SetClass(this, typeof(LoginActivity));
            blEstaBackground = false;
            this.StartActivity(intent);
            this.Finish();
        }

        /// <summary>
        /// The inactivity timer keeps running while paused, and blCloseSession tells its handler to
        /// start the background timer. Example: pausing right after a restart gives the inactivity
        /// dialog at 180 s and LoginActivity at 210 s.
        /// </summary>
        protected override void OnPause()
        {
            blEstaBackground = true;
            globalVar.blCloseSession = true;
            base.OnPause();
        }
        /// <summary>
        /// Start on a timer that is already running leaves its count unchanged, so resuming does
        /// not reset inactivity. The session flag is cleared so a later timeout only shows the
        /// dialog.
        /// </summary>
        protected override void OnResume()
        {
            tmInactividad.Start();
            blEstaBackground = false;
            globalVar.blCloseSession = false;
            base.OnResume();
        }

        /// <summary>
        /// Stops and disposes all five timers, so no Elapsed handler runs against a destroyed
        /// activity.
        /// </summary>
        protected override void OnDestroy()
        {
            tmInactividad.Stop();
            tmInactividad.Dispose();
            tmListaFavoritos.Stop();
            tmListaFavoritos.Dispose();
            tmReconectando.Stop();
            tmReconectando.Dispose();
            tmTimerGetFavoritos.Stop();
            tmTimerGetFavoritos.Dispose();
            tmTimerBackground.Stop();
            tmTimerBackground.Dispose();
            base.OnDestroy();
        }

        /// <summary>
        /// Back opens the same exit dialog as the exit icon instead of closing the screen. When
        /// offline, it only shows the reconnect dialog.
        /// </summary>
        public override void OnBackPressed()
        {
            if (IsOnline() == false)
            {
                tmReconectando.Stop();
                tmReconectando.Start();
                _progressReconectando = ProgressDialog.Show(this, "", "Reconectando...");
                return;
            }
            FragmentTransaction fragmentTx = FragmentManager.BeginTransaction();
            Fragment prev = FragmentManager.FindFragmentByTag("dialog");
            if (prev != null)
            {
                fragmentTx.Remove(prev);
            }
            fragmentTx.AddToBackStack(null);

            DialogFragmentMsj alert = DialogFragmentMsj.NewInstance(null);

            alert.Show(fragmentTx, "dialog");
        }

        /// <summary>
        /// Sends a close-session request with a random id, a new UUID and the login hash, and
        /// returns true once the call completes. An exception from the call reaches the caller,
        /// which ends the app either way.
        /// </summary>
        private async Task<bool> CerrarSesionAccinAsync()
        {
            estadoSesion instanceEstadoSesion = new estadoSesion();
            StatusSessionRequest statusSessionRequest = new StatusSessionRequest();
            statusSessionRequest.IdStatusSession = createUUID.GetRandomNumber(1, 21474836);
            statusSessionRequest.UUIDref = createUUID.BuildUUID();
            statusSessionRequest.HashSession = globalVar.hashIdLogin;
            await instanceEstadoSesion.CerrarSesionAPI(statusSessionRequest);
            return true;
        }

        /// <summary>
        /// Requests the frequent payments for the given ID and hands the raw response text to
        /// resultListaPagoFrecu. The timer handler starts it without await, so nothing waits for
        /// the result.
        /// </summary>
        private async Task getListaPagoFrecuWithAsyncTaskAsync(string cedulaAfili)
        {
            pagoFrecuResult pagoFrecuResult = new pagoFrecuResult();
            ListFrequentPay listFrequentPay = new ListFrequentPay();
            listFrequentPay.IdFrequentPay = createUUID.GetRandomNumber(1, 21474836);
            listFrequentPay.IdClient = cedulaAfili;
            listFrequentPay.UUIDref = createUUID.BuildUUID();
            resultListaPagoFrecu(await pagoFrecuResult.getPagosFrecuAPI(listFrequentPay));
        }

        /// <summary>
        /// Re-serialises the response through an untyped JToken. Valid JSON is stored as text, so
        /// an empty array stays "[]". A null argument makes DeserializeObject throw. An empty
        /// string yields null, so ToString throws. Invalid JSON throws as well. Each of these cases
        /// stores null.
        /// </summary>
        public void resultListaPagoFrecu(string value)
        {
            try
            {
                var json = JsonConvert.DeserializeObject(value);
                globalVar.rafagaFavoritos = json.ToString();
            }
            catch
            { globalVar.rafagaFavoritos = null; }
        }

        /// <summary>
        /// A press or release on a watched icon that lacks focus requests focus and restarts the
        /// three-minute count. Returning false leaves the event unconsumed, so the Click handlers
        /// still fire.
        /// </summary>
        public bool OnTouch(View sender, MotionEvent e)
        {
            switch (e.Action)
            {
                case ((MotionEventActions.Down) or (MotionEventActions.Up)):
                    {
                        if (!sender.HasFocus)
                        {
                            sender.RequestFocus();
                            tmInactividad.Stop();
                            tmInactividad.Start();
                        }
                        break;
                    }
            }
            return false;
        }

        /// <summary>
        /// Stops the count while the dialog is queued and restarts it afterwards, so the dialog
        /// repeats every three minutes until a touch resets it. While paused, it also starts the 30
        /// s background timer.
        /// </summary>
        protected void tmInactividad_Elapsed(Object sender, ElapsedEventArgs e)
        {
            tmInactividad.Stop();
            if (globalVar.blCloseSession == true)
            {
                tmTimerBackground.Start();
            }
            RunOnUiThread(() =>
            {
                FragmentTransaction fragmentTx = FragmentManager.BeginTransaction();
                Fragment prev = FragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    fragmentTx.Remove(prev);
                }
                fragmentTx.AddToBackStack(null);

                DialogFragmentInactividad alert = DialogFragmentInactividad.NewInstance(null);

                fragmentTx.Add(alert, "dialog");
                // CommitAllowingStateLoss, because this can run while the activity is paused,
                // after its state has been saved, when a plain Commit would throw.
                fragmentTx.CommitAllowingStateLoss();
            });
            tmInactividad.Start();
        }

        /// <summary>
        /// Once online, the timer stops for good and the list is requested only once. While
        /// offline, it keeps ticking every second.
        /// </summary>
        protected void tmListaFavoritos_Elapsed(Object sender, ElapsedEventArgs e)
        {
            if (IsOnline() == true)
            {
                blSinInternet = false;
            }
            if (blSinInternet == false)
            {
                tmListaFavoritos.Stop();
                getListaPagoFrecuWithAsyncTaskAsync(globalVar.cedulaAfili);
            }
        }

        /// <summary>
        /// False when no network is active or the active one is not connected.
        /// </summary>
        public bool IsOnline()
        {
            var cm = (Android.Net.ConnectivityManager)GetSystemService(Android.Content.Context.ConnectivityService);
            return cm.ActiveNetworkInfo != null && cm.ActiveNetworkInfo.IsConnected;
        }

        protected void tmReconectando_Elapsed(Object sender, ElapsedEventArgs e)
        {
            tmReconectando.Stop();
            // Hide has to run on the UI thread, because System.Timers.Timer fires on a pool
            // thread.
            RunOnUiThread(() => _progressReconectando.Hide());
        }

        /// <summary>
        /// A null, empty or "[]" favorites string shows a toast and the screen stays. Anything else
        /// opens PagoFrecuenteActivity with the JSON in "columnas" and the formatted amount, and
        /// finishes this screen.
        /// </summary>
        void listaFavoritos()
        {
            if ((globalVar.rafagaFavoritos == null) || (globalVar.rafagaFavoritos == "") || (globalVar.rafagaFavoritos == "[]"))
            {
                RunOnUiThread(() => {
                    Toast.MakeText(this, "No existen registros que mostrar", ToastLength.Long).Show();
                });
            }
            else
            {
                Intent intent = new Intent();
                intent.SetClass(this, typeof(PagoFrecuenteActivity));
                intent.PutExtra("varNombAfili", strNombCliente);
                intent.PutExtra("varNumCta", strNroCtaAfili);
                globalVar.montoPagoFrecuente = globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoDisp));
                intent.PutExtra("varMonto", globalVar.preFijoMonto + instanceFormtMonto.Formatear_Monto(Convert.ToString(dbMontoDisp)));
                intent.PutExtra("columnas", globalVar.rafagaFavoritos);
                this.StartActivity(intent);
                this.Finish();
            }
        }

        protected void tmTimerGetFavoritos_Elapsed(Object sender, ElapsedEventArgs e)
        {
            tmTimerGetFavoritos.Stop();
            RunOnUiThread(() =>
            {
                // Runs on the UI thread, because both the toast and the dialog touch views.
                listaFavoritos();
                _progressGetFavoritos.Hide();
            });
        }

        /// <summary>
        /// Every access resets the configuration to defaults before returning the resources. As a
        /// result, system settings such as font scale do not change this screen's text and layout.
        /// </summary>
        public override Android.Content.Res.Resources Resources
        {
            get
            {
                Android.Content.Res.Resources res = base.Resources;
                Android.Content.Res.Configuration config = new Android.Content.Res.Configuration();
                config.SetToDefaults();
                res.UpdateConfiguration(config, res.DisplayMetrics);
                return res;
            }
        }
    }
}
