/*
 * Collects the amount and concept for a payment to a beneficiary whose data comes in through
 * Intent extras and globalVar, then runs the payment and routes its result. The Continuar tap
 * validates the input, checks the session with the server, opens the confirmation dialog and
 * starts a one-second poll of globalVar.estadoOperacion. When the poll reads 2, RunPagoAPI sends
 * the request on the UI thread and resultPago opens a receipt screen, a rejection screen or a
 * message dialog; a reading of 3 only re-enables the button. Other timers show an inactivity
 * dialog, log out after a pause and close the reconnect dialog. Payment values pass between these
 * steps through instance fields and globalVar, and the cancellation source is replaced before each
 * attempt.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using ZXing.Mobile;

using DralaLix.Droid.Utils;
using DralaLix.Droid.Models;
using Android.Net;
using Newtonsoft.Json;
using System.Timers;
using DralaLix.Droid.Class;



namespace DralaLix.Droid
{
    /// <summary>
    /// The activity is locked to portrait and is not exported, so other apps cannot start it.
    /// </summary>
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Exported = false)]
    public class PagoFreDatosActivity : Activity, View.IOnTouchListener
    {
        TextView tvNombAfili, tvNroCta, tvTipoCta, tvMonto,
            tvNroCelularBenefi, tvBeneficiario, tvCedBenifi, tvBancoBenifi,
            tvUltimoAcceso;

        ImageView imvContinuar, imvPago, imvConsulta;

        EditText etMontoPagar, etConcepto;

        /// <summary>
        /// Beneficiary values are set in OnCreate. The payer, amount and concept values are set by
        /// the Continuar handler once validation passes. RunPagoAPI and resultPago read all of them
        /// from these fields.
        /// </summary>
        string strUltDigitCta,
            strCedulaBenef,
            strCelularBenef,
            strBancoBenef,
            strVarCedAfili,
            strVarCelAfili,
            strIp,
            strVarNroCtaAfili,
            strMsjClienteFormat,
            strMontoToIBS,
            strConcepto,
            strConceptoISO88591,
            strConceptoFavorito;

        TextView tvCanalPago;

        /// <summary>
        /// Each helper is created once per activity; their methods format the values that are shown
        /// and sent.
        /// </summary>
        codErrorApp instanceCodErrorApp = new codErrorApp();

        formatoCedula instanceFormatoCedula = new formatoCedula();

        formatoTlf instanceFormatoTelefono = new formatoTlf();

        codBancoResult instanceCodBancoResult = new codBancoResult();

        ipData instanceIpData = new ipData();

        resetUTF8 instanceUTF = new resetUTF8();

        resetISO88591 instanceResetISO88591 = new resetISO88591();

        resetValueFaroritos instanceResetValueFavorito = new resetValueFaroritos();

        formatMonto instanceFormatMonto = new formatMonto();

        estadoSesion instanceEstadoSesion = new estadoSesion();

        /// <summary>
        /// tvNroCta shows this prefix followed by the last four characters of the account number.
        /// </summary>
        string strPuntoCuentaAfili = "...";

        formatFecha instanceFormatFecha = new formatFecha();

        /// <summary>
        /// The available balance is parsed in OnCreate and used only to fill tvMonto.
        /// </summary>
        double dbMontoDisp;

        ProgressDialog _progressReconectando;

        ProgressDialog _progressPago;

        /// <summary>
        /// Intervals are set in OnCreate: inactivity 180000 ms, reconnect 4000 ms, state poll 1000
        /// ms and background logout 30000 ms. System.Timers.Timer raises Elapsed on a thread-pool
        /// thread, so the handlers that touch views go through RunOnUiThread.
        /// </summary>
        System.Timers.Timer tmInactividad = new System.Timers.Timer();
        System.Timers.Timer tmReconectando = new System.Timers.Timer();

        CreateUUID createUUID = new CreateUUID();

        Algorithm algorithmBuild = new Algorithm();

        System.Timers.Timer tmEstadoOper = new System.Timers.Timer();

        System.Timers.Timer tmTimerBackground = new System.Timers.Timer();

        /// <summary>
        /// Cancelled and disposed by StopUIThreadExecution; Continuar makes a new one for each
        /// payment attempt.
        /// </summary>
        CancellationTokenSource cts = new CancellationTokenSource();

        /// <summary>
        /// Set true in OnPause and false in OnResume, and again before leaving for the login
        /// screen.
        /// </summary>
        bool blEstaBackground;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // RequestFeature has to run before any content is set, or Android throws, so it comes
            // before SetContentView.
            Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.layPagoFreDatos);

            // OnResume starts tmInactividad, and OnResume always follows OnCreate, so the count
            // begins once the screen is visible.
            tmInactividad.Stop();

            tvNombAfili = FindViewById<TextView>(Resource.Id.tvNombAfili);
            tvNroCta = FindViewById<TextView>(Resource.Id.tvNroCta);
            tvTipoCta = FindViewById<TextView>(Resource.Id.tvTipoCta);
            tvMonto = FindViewById<TextView>(Resource.Id.tvMonto);

            tvNroCelularBenefi = FindViewById<TextView>(Resource.Id.tvNroCelularBenefi);
            tvBeneficiario = FindViewById<TextView>(Resource.Id.tvBeneficiario);
            tvCedBenifi = FindViewById<TextView>(Resource.Id.tvCedBenifi);
            tvBancoBenifi = FindViewById<TextView>(Resource.Id.tvBancoBenifi);

            tvUltimoAcceso = FindViewById<TextView>(Resource.Id.tvUltimoAcceso);

            imvContinuar = FindViewById<ImageView>(Resource.Id.imvContinuar);
            imvPago = FindViewById<ImageView>(Resource.Id.imvPago);
            imvConsulta = FindViewById<ImageView>(Resource.Id.imvConsulta);

            etMontoPagar = FindViewById<EditText>(Resource.Id.etMontoPagar);
            etConcepto = FindViewById<EditText>(Resource.Id.etConcepto);

            tvCanalPago = FindViewById<TextView>(Resource.Id.tvCanalPago);

            // 180000 ms is three minutes without a focusing touch before the inactivity dialog
            // appears.
            tmInactividad.Interval = 180000;
            tmInactividad.Elapsed += new System.Timers.ElapsedEventHandler(tmInactividad_Elapsed);

            // 4000 ms is how long the "Reconectando..." dialog stays up after an offline tap.
            tmReconectando.Interval = 4000;
            tmReconectando.Elapsed += new System.Timers.ElapsedEventHandler(tmReconectando_Elapsed);

            // Once started by the Continuar handler, this timer reads globalVar.estadoOperacion
            // every second.
            tmEstadoOper.Interval = 1000;
            tmEstadoOper.Elapsed += new System.Timers.ElapsedEventHandler(tmEstadoOper_Elapsed);

            // This 30000 ms grace period is armed only from tmInactividad_Elapsed while the screen
            // is paused; when it ends, the app returns to the login screen.
            tmTimerBackground.Interval = 30000;
            tmTimerBackground.Elapsed += new System.Timers.ElapsedEventHandler(tmTimerBackground_Elapsed);

            // A null value converts to 0 and gets the Cédula label. Values other than 0 and 1 keep
            // the label from the layout.
            globalVar.tipoTransaccion = Convert.ToInt32(globalVar.tipoCuentaPagoFreValue);

            if (globalVar.tipoTransaccion == 1)
            {
                tvCanalPago.Text = "RIF del Beneficiario";
            }
            else if (globalVar.tipoTransaccion == 0)
            {
                tvCanalPago.Text = "Cédula del Beneficiario";
            }


            // All five views share OnTouch, which gives the touched view focus and restarts the
            // inactivity count.
            imvContinuar.SetOnTouchListener(this);
            imvPago.SetOnTouchListener(this);
            imvConsulta.SetOnTouchListener(this);
            etConcepto.SetOnTouchListener(this);
            etMontoPagar.SetOnTouchListener(this);

            // The amount field gets a decimalDigitsInputFilter built with 2, plus Android's length
            // filter capped at 15 characters. The Continuar handler still checks for an empty or
            // unparsable amount.
            etMontoPagar.SetFilters(new Android.Text.IInputFilter[] { new decimalDigitsInputFilter(2), new Android.Text.InputFilterLengthFilter(15) });

            //Ultima visita
            string strTextoAcceso = tvUltimoAcceso.Text;
            // Without a stored last visit, the current date and time is turned into a
            // culture-dependent string and formatted by fomatFechaVisita. In both branches the
            // layout's own text stays as the prefix.
            if (globalVar.ultVisita == "" || globalVar.ultVisita == null)
            {
                string strDiaFecha;

                DateTime today = DateTime.Now;
                strDiaFecha = instanceFormatFecha.fomatFechaVisita(System.Convert.ToString(today));


                tvUltimoAcceso.Text = strTextoAcceso + " " + strDiaFecha;
            }
            else
            {

                tvUltimoAcceso.Text = strTextoAcceso + " " + globalVar.ultVisita;

            }




            //Cuenta Afilidata
            tvNombAfili.Text = globalVar.nombAfili;
            // Only the last four characters are kept; for example, "01020123456789" is shown as
            // "...6789". An account number shorter than four characters makes Substring throw.
            strUltDigitCta = globalVar.nroCuentaAfili;
            strUltDigitCta = strUltDigitCta.Substring(strUltDigitCta.Length - 4);
            tvNroCta.Text = strPuntoCuentaAfili + strUltDigitCta;
            tvTipoCta.Text = "Cuenta " + globalVar.tipoCtaAfili;

            //cuenta disponible
            dbMontoDisp = Convert.ToDouble(globalVar.montoDispoAfili);
            tvMonto.Text = globalVar.preFijoMonto + instanceFormatMonto.Formatear_Monto(Convert.ToString(dbMontoDisp));


            //teléfono benefiaciario

            strCelularBenef = instanceFormatoTelefono.de04A58(Intent.GetStringExtra("varCelularPagar"));
            strCelularBenef = strCelularBenef.Replace(" ", string.Empty);
            tvNroCelularBenefi.Text = Intent.GetStringExtra("varCelularPagar");


            //beneficiario
            tvBeneficiario.Text = Intent.GetStringExtra("varBenefiPagar");

            //Cedula de Identidad

            strCedulaBenef = Intent.GetStringExtra("varCedulaPagar");

            // strCedulaBenef keeps the raw extra for the request; only the view shows the
            // formatted form.
            tvCedBenifi.Text = instanceFormatoCedula.formatCedula(strCedulaBenef);


            //Entidad, banco de nosotros
            tvBancoBenifi.Text = Intent.GetStringExtra("varBancoPagar");


            // The bank name is shown as received, while the request uses the result of
            // formatCtaIBS.
            strBancoBenef = instanceCodBancoResult.formatCtaIBS(Intent.GetStringExtra("varBancoPagar"));

            //ip viene de globalvar para wareable
            strIp = globalVar.publicIp;


            //Click imagen continuar
            imvContinuar.Click += async (sender, args) =>
            {
                // The button is disabled at once so repeated taps cannot start a second setup.
                // Every rejection branch below enables it again. After a successful session check
                // it stays disabled until tmEstadoOper_Elapsed or resultPago enables it.
                imvContinuar.Enabled = false;

                if (!IsOnline())
                {
                    // Calling Stop before Start restarts the 4-second count if the timer was
                    // already running.
                    tmReconectando.Stop();
                    tmReconectando.Start();
                    _progressReconectando = ProgressDialog.Show(this, "", "Reconectando...");

                    imvContinuar.Enabled = true;
                }
                else
                {

                    // The checks run in this order: empty amount, empty concept, amount below 1,
                    // amount too long. The first check that fails shows its message and ends the
                    // handler.
                    if (etMontoPagar.Text == "")
                    {
                        Toast.MakeText(this, instanceCodErrorApp.msjErroApp("MPS0004"), ToastLength.Long).Show();

                        imvContinuar.Enabled = true;
                    }
                    else if (etConcepto.Text == "")
                    {

                        Toast.MakeText(this, instanceCodErrorApp.msjErroApp("MPS0006"), ToastLength.Long).Show();


                        imvContinuar.Enabled = true;

                    }
                    else
                    {
                        decimal decMontotoProcesar = 0;

                        // An amount that Convert.ToDecimal cannot parse under the current culture
                        // becomes 0. For example, "abc" becomes 0 and "0.50" stays 0.50, and both
                        // fail the check below with the same MPS0005 message.
                        try
                        {
                            decMontotoProcesar = Convert.ToDecimal(etMontoPagar.Text);
                        }
                        catch
                        {
                            decMontotoProcesar = 0;
                        }



                        if (decMontotoProcesar < 1)
                        {
                            Toast.MakeText(this, instanceCodErrorApp.msjErroApp("MPS0005"), ToastLength.Long).Show();

                            imvContinuar.Enabled = true;
                        }
                        else
                        {
                            // totalCaracteres counts the raw text. A count of 14 or more is
                            // rejected with the same message as an amount below 1.
                            int intTotalCaracteres = instanceFormatMonto.totalCaracteres(etMontoPagar.Text);

                            if (intTotalCaracteres >= 14)
                            {
                                Toast.MakeText(this, instanceCodErrorApp.msjErroApp("MPS0005"), ToastLength.Long).Show();

                                imvContinuar.Enabled = true;
                            }
                            else
                            {
                                strVarCedAfili = globalVar.cedulaAfili;

                                strVarCelAfili = globalVar.tlfCelularAfili;

                                strVarNroCtaAfili = globalVar.nroCuentaAfili;

                                // RunPagoAPI sends the amount from formatMontoToIBS and the
                                // concept from formatUTF8. The ISO-8859-1 form is used only in the
                                // extras below.
                                strMontoToIBS = instanceFormatMonto.formatMontoToIBS(etMontoPagar.Text);

                                strConcepto = instanceUTF.formatUTF8(etConcepto.Text);

                                strConceptoISO88591 = instanceResetISO88591.formatISO88591(strConcepto);

                                // With strLayoutToken "1", the validated values and the on-screen
                                // texts are placed as extras on intentPagoDatos.
                                if (globalVar.strLayoutToken == "1")
                                {
                                    Intent intentPagoDatos = new Intent();
                                    intentPagoDatos.PutExtra("pagoCedAfili", strVarCedAfili);
                                    intentPagoDatos.PutExtra("pagoCelAfili", strVarCelAfili);
                                    intentPagoDatos.PutExtra("pagoCelSinPrefijo", strCelularBenef);
                                    intentPagoDatos.PutExtra("pagoFormatCed", strCedulaBenef);
                                    intentPagoDatos.PutExtra("pagoMonto", strMontoToIBS);
                                    intentPagoDatos.PutExtra("pagoIp", strIp);
                                    intentPagoDatos.PutExtra("pagoNroCtaAfili", strVarNroCtaAfili);
                                    intentPagoDatos.PutExtra("pagoBcoDest", strBancoBenef);
                                    intentPagoDatos.PutExtra("pagoConcepto", strConceptoISO88591);

                                    intentPagoDatos.PutExtra("montoCampo", etMontoPagar.Text);
                                    intentPagoDatos.PutExtra("celularCampo", tvNroCelularBenefi.Text);
                                    intentPagoDatos.PutExtra("benefCampo", tvBeneficiario.Text);
                                    intentPagoDatos.PutExtra("cedulaCampo", tvCedBenifi.Text);
                                    intentPagoDatos.PutExtra("bancoCampo", tvBancoBenifi.Text);
                                    intentPagoDatos.PutExtra("conceptoCampo", strConceptoISO88591);
                                }
                                else if (globalVar.strLayoutToken == "0")
                                {


                                    // The session check uses a random IdStatusSession, the login
                                    // hash and a new UUID. A true result lets the payment go
                                    // ahead, and false leads to the login screen.
                                    StatusSessionRequest objStatus = new StatusSessionRequest();
                                    objStatus.IdStatusSession = createUUID.GetRandomNumber(1, 21474836);
                                    objStatus.HashSession = globalVar.hashIdLogin;
                                    objStatus.UUIDref = createUUID.BuildUUID();

                                    var result = await instanceEstadoSesion.resultEstadoSesionAPI(objStatus);


                                    if (result == true)
                                    {
                                        // estadoOperacion is 0 before the poll starts and 1 right
                                        // after. tmEstadoOper_Elapsed acts only on 2 or 3, so the
                                        // timer keeps ticking until some other code sets one of
                                        // those values.
                                        globalVar.estadoOperacion = 0;

                                        // The previous attempt's result disposed cts.
                                        cts = new CancellationTokenSource();

                                        tmEstadoOper.Start();

                                        globalVar.estadoOperacion = 1;

                                        // Any fragment tagged "dialog" is removed in the same
                                        // transaction, and the confirmation dialog is then shown
                                        // under that tag and added to the back stack.
                                        FragmentTransaction fragTransDialogConfirPago = FragmentManager.BeginTransaction();

                                        Android.App.Fragment dialogConfirPago = FragmentManager.FindFragmentByTag("dialog");

                                        if (dialogConfirPago != null)
                                        {
                                            fragTransDialogConfirPago.Remove(dialogConfirPago);
                                        }

                                        fragTransDialogConfirPago.AddToBackStack(null);

                                        DialogConfirPago dialogConfirPago01 = DialogConfirPago.NewInstance(null);

                                        dialogConfirPago01.Show(fragTransDialogConfirPago, "dialog");
                                    }
                                    else if (result == false)
                                    {
                                        // The timers are stopped so that no inactivity dialog or
                                        // logout fires while the login screen replaces this one.
                                        Toast.MakeText(this, "Sesión se encuentra activa en otro dispositivo, la aplicación se cerrará.", ToastLength.Long).Show();

                                        tmInactividad.Stop();
                                        tmTimerBackground.Stop();

                                        blEstaBackground = false;
                                        imvContinuar.Enabled = true;

                                        Intent gotoLogIntent = new Intent();
                                        gotoLogIntent.SetClass(this, typeof(LoginActivity));
                                        StartActivity(gotoLogIntent);
                                        Finish();
                                    }
                                }

                               

                            }


                        }
                    }
                }
                    
            };

            //Click en el botón de menu Pago            
            imvPago.Click += (sender, args) =>
            {
                // When offline, this shows the reconnect dialog. When online, it opens the target
                // screen and finishes this one, so Back does not return here.
                if (!IsOnline())
                {
                    tmReconectando.Stop();
                    tmReconectando.Start();
                    _progressReconectando = ProgressDialog.Show(this, "", "Reconectando...");
                }
                else
                {
                    Intent gotoPagoIntent = new Intent();
                    gotoPagoIntent.SetClass(this, typeof(ResumenActivity));
                    StartActivity(gotoPagoIntent);
                    Finish();
                }
            };


            //Click en el botón de menu  Consultas
            imvConsulta.Click += (sender, args) =>
            {
                if (!IsOnline())
                {
                    tmReconectando.Stop();
                    tmReconectando.Start();
                    _progressReconectando = ProgressDialog.Show(this, "", "Reconectando...");
                }
                else
                {
                    Intent gotoConsultaIntent = new Intent();
                    gotoConsultaIntent.SetClass(this, typeof(ConsultaActivity));
                    StartActivity(gotoConsultaIntent);
                    Finish();
                }
            };

        }//Oncreate


        /// <summary>
        /// Runs on a timer thread 30 seconds after an inactivity tick armed it during a pause.
        /// Stopping tmInactividad first keeps a new inactivity dialog from appearing on the screen
        /// being closed.
        /// </summary>
        private void tmTimerBackground_Elapsed(object sender, ElapsedEventArgs e)
        {
            tmTimerBackground.Stop();
            tmInactividad.Stop();
            blEstaBackground = false;

            Intent gotoLogIntent = new Intent();
            gotoLogIntent.SetClass(this, typeof(LoginActivity));
            blEstaBackground = false;
            StartActivity(gotoLogIntent);
            Finish();
        }

        protected override void OnPause()
        {
            // tmInactividad_Elapsed reads the shared blCloseSession flag to decide whether to arm
            // the 30-second logout.
            blEstaBackground = true;

            globalVar.blCloseSession = true;

            base.OnPause();
        }

        protected override void OnResume()
        {
            //restart the timer
            tmInactividad.Start();
            // With both flags cleared, later inactivity ticks show only the dialog and do not arm
            // the logout timer.
            blEstaBackground = false;

            globalVar.blCloseSession = false;

            base.OnResume();
        }

        /// <summary>
        /// The timers would keep firing on the finished screen, so they are stopped and released.
        /// </summary>
        protected override void OnDestroy()
        {
            tmInactividad.Stop();
            tmInactividad.Dispose();
            tmReconectando.Stop();
            tmReconectando.Dispose();
            tmEstadoOper.Stop();
            tmEstadoOper.Dispose();
            tmTimerBackground.Stop();
            tmTimerBackground.Dispose();

            base.OnDestroy();
        }

        



        /// <summary>
        /// Runs every second on a thread-pool thread. A value of 2 starts the payment and 3 ends
        /// the wait; any other value leaves the timer running.
        /// </summary>
        private void tmEstadoOper_Elapsed(object sender, ElapsedEventArgs e)
        {


            if (globalVar.estadoOperacion == 2)
            {

                // The timer is stopped first so a later tick cannot start a second payment while
                // this one is being dispatched.
                tmEstadoOper.Stop();

                var tcs = new TaskCompletionSource<bool>();
                try
                {
                    // RunPagoAPI shows a ProgressDialog and reads fields filled from the views, so
                    // it runs on the UI thread. Because it is async void, it returns at its first
                    // await and the lambda continues right away.
                    RunOnUiThread(() =>
                    {
                        RunPagoAPI();

                        tcs.TrySetResult(true);

                        if (cts.Token.IsCancellationRequested)
                        {
                            tmEstadoOper.Stop();
                        }

                        imvContinuar.Enabled = true;
                    });

                    // This blocks the timer thread only until the UI lambda has started the
                    // request and set tcs, not until the payment response arrives.
                    tcs.Task.Wait();
                }
                catch (System.Exception ex)
                {
                    // If the wait fails, the attempt ends: cts is cancelled and disposed, and the
                    // button is enabled again.
                    StopUIThreadExecution();
                    string error = ex.Message;
                    tmEstadoOper.Stop();
                    imvContinuar.Enabled = true;
                }
            }
            else if (globalVar.estadoOperacion == 3)
            {
                // A value of 3 sends no payment; the button is enabled again on the UI thread.
                tmEstadoOper.Stop();
                RunOnUiThread(() => imvContinuar.Enabled = true);
            }
        }

        /// <summary>
        /// Cancel on an already disposed source throws ObjectDisposedException, so this must run
        /// once per source. The Continuar handler creates a new source before each attempt.
        /// </summary>
        void StopUIThreadExecution()
        {
            cts.Cancel();
            cts.Dispose();
        }

        /// <summary>
        /// Builds the request from the fields set by OnCreate and the Continuar handler, sends it
        /// with getPagoResultAPI and passes the raw response string to resultPago. It is started on
        /// the UI thread, so the await resumes there and resultPago can update views.
        /// </summary>
        private async void RunPagoAPI()
        {

            // Hidden in resultPago.
            _progressPago = ProgressDialog.Show(this, "", "Procesando Pago...");

            pagoResult instancePagoIBS = new pagoResult();

            PayWithData objPayWithID = new PayWithData();

            objPayWithID.IdUserEmisor = strVarCedAfili;

            objPayWithID.CelNumberUserEmisor = strVarCelAfili;

            objPayWithID.CelNumberUserReceptor = strCelularBenef;

            objPayWithID.IdUserReceptor = strCedulaBenef;

            objPayWithID.AmountSend = strMontoToIBS;

            objPayWithID.IPcelEmisor = strIp;

            objPayWithID.AccountEmisor = strVarNroCtaAfili;

            objPayWithID.AccountReceptor = strBancoBenef;

            objPayWithID.DescripTrans = strConcepto;

            // IdPayWithData and UUIDref are newly generated for every request.
            objPayWithID.IdPayWithData = createUUID.GetRandomNumber(1, 21474836);

            // An empty location is written back to globalVar as "0" and then sent as KeyToken. A
            // null location is sent unchanged.
            if (globalVar.gpsLocation == "")
            {
                globalVar.gpsLocation = "0";
            }

            objPayWithID.KeyToken = globalVar.gpsLocation;

            objPayWithID.UUIDref = createUUID.BuildUUID();


            //No se puede pasar data en el constructor, ya que el método de la instancia que es público es asíncrono y no se sincroniza
            //para evitar problema se pasa la data a la instancia como parametro del método por el momento

            string strRespPagoIBS = await instancePagoIBS.getPagoResultAPI(objPayWithID);

            resultPago(strRespPagoIBS);

        }//RunPagoAPI

        /// <summary>
        /// By default base.OnBackPressed finishes this activity; PagoFrecuenteActivity is then
        /// started in its place.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Intent gotoPagoFrecuenteIntent = new Intent();
            gotoPagoFrecuenteIntent.SetClass(this, typeof(PagoFrecuenteActivity));
            StartActivity(gotoPagoFrecuenteIntent);
        }

        /// <summary>
        /// Cancels the current attempt's cts first. A null response only hides the progress dialog
        /// and shows a toast. Any other response is parsed as JSON and routed by ibsPagoMsjResp.
        /// </summary>
        public void resultPago(string value)
        {

            StopUIThreadExecution();


            string strIBSPago = value;

            if (strIBSPago != null)
            {
                try
                {
                    // The progress dialog is hidden and the button enabled before parsing, so both
                    // are restored even if parsing or a later branch throws.
                    _progressPago.Hide();

                    imvContinuar.Enabled = true;

                    // A JSON "null" body gives a null f, and malformed JSON throws. Both cases end
                    // in the catch below with the generic toast.
                    fromIBSpago f = JsonConvert.DeserializeObject<fromIBSpago>(strIBSPago);

                    //ENCODE Y DECODE
                    strConcepto = instanceUTF.formatUTF8(etConcepto.Text);
                    strConceptoISO88591 = instanceResetISO88591.formatISO88591(strConcepto);
                    strConceptoFavorito = instanceResetValueFavorito.formatString(strConceptoISO88591);

                    string strBeneDer = instanceResetISO88591.formatISO88591(tvBeneficiario.Text);
                    string strBenefIzq = instanceResetValueFavorito.formatString(strBeneDer);

                    // Throws if ibsPagoMsjResp is shorter than 3 characters or null. The exception
                    // is caught below, which shows the payment error.
                    string strCode = f.ibsPagoMsjResp.Substring(0, 3);

                    // The branches are tried in order and the first match wins. The two codes here
                    // open ReciboTransActivity, and the next four codes show a dialog with the
                    // client message. An empty ibsPagoMsjBanco shows a generic message. A
                    // non-empty client message opens ReciboRechaso with that message, and an "ISO"
                    // prefix opens ReciboRechaso with default text. A response that matches none
                    // of these leaves the user here with no message.
                    if (f.ibsPagoMsjResp == "P2P00OK" || f.ibsPagoMsjResp == "P2P0000")
                    {
                        Intent gotoPagoIntent = new Intent();
                        gotoPagoIntent.PutExtra("ibsBenef", tvBeneficiario.Text);
                        gotoPagoIntent.PutExtra("ibsCedBenef", tvCedBenifi.Text);
                        gotoPagoIntent.PutExtra("ibsCelBenef", tvNroCelularBenefi.Text);
                        gotoPagoIntent.PutExtra("ibsMonto", strMontoToIBS);
                        gotoPagoIntent.PutExtra("ibsPagoAutoriOUT", f.ibsPagoAutoriOUT);
                        gotoPagoIntent.PutExtra("banco", tvBancoBenifi.Text);
                        gotoPagoIntent.PutExtra("ibsPagoFechaServer", f.ibsPagoFechaServer);
                        gotoPagoIntent.PutExtra("concepto", etConcepto.Text);
                        gotoPagoIntent.SetClass(this, typeof(ReciboTransActivity));
                        StartActivity(gotoPagoIntent);
                        Finish();

                    }
                    else if (f.ibsPagoMsjResp == "P2P0070" || f.ibsPagoMsjResp == "P2P0094")
                    {

                        // The dialog reads its text from globalVar.msgScreenOut, so that value is
                        // set before the dialog is shown.
                        globalVar.msgScreenOut = instanceUTF.formatUTF8(f.ibsPagoMsjCliente);

                        FragmentTransaction fragTransDialogMsj01 = FragmentManager.BeginTransaction();

                        Android.App.Fragment dialogMsj01View = FragmentManager.FindFragmentByTag("dialog");

                        if (dialogMsj01View != null)
                        {
                            fragTransDialogMsj01.Remove(dialogMsj01View);
                        }

                        fragTransDialogMsj01.AddToBackStack(null);

                        DialogFragmentMsj01 dialogMsj01View01 = DialogFragmentMsj01.NewInstance(null);

                        dialogMsj01View01.Show(fragTransDialogMsj01, "dialog");
                    }
                    else if (f.ibsPagoMsjResp == "P2P0040" || f.ibsPagoMsjResp == "P2P0041")
                    {
                        globalVar.msgScreenOut = instanceUTF.formatUTF8(f.ibsPagoMsjCliente);

                        FragmentTransaction fragTransDialogMsj01 = FragmentManager.BeginTransaction();

                        Android.App.Fragment dialogMsj01View = FragmentManager.FindFragmentByTag("dialog");

                        if (dialogMsj01View != null)
                        {
                            fragTransDialogMsj01.Remove(dialogMsj01View);
                        }

                        fragTransDialogMsj01.AddToBackStack(null);

                        DialogFragmentMsj01 dialogMsj01View01 = DialogFragmentMsj01.NewInstance(null);

                        dialogMsj01View01.Show(fragTransDialogMsj01, "dialog");
                    }
                    else if (f.ibsPagoMsjBanco == "")
                    {
                        // Reached when the code is none of the six listed above and
                        // ibsPagoMsjBanco is exactly "". A null ibsPagoMsjBanco falls through to
                        // the next checks.
                        string generalMessaging = "Esta transacción presentó problemas en su ejecución, por favor inténtelo más tarde.";

                        globalVar.msgScreenOut = instanceResetISO88591.formatISO88591(generalMessaging);

                        FragmentTransaction fragTransDialogMsj01 = FragmentManager.BeginTransaction();

                        Android.App.Fragment dialogMsj01View = FragmentManager.FindFragmentByTag("dialog");

                        if (dialogMsj01View != null)
                        {
                            fragTransDialogMsj01.Remove(dialogMsj01View);
                        }

                        fragTransDialogMsj01.AddToBackStack(null);

                        DialogFragmentMsj01 dialogMsj01View01 = DialogFragmentMsj01.NewInstance(null);

                        dialogMsj01View01.Show(fragTransDialogMsj01, "dialog");
                    }
                    else if(f.ibsPagoMsjCliente!="")
                    {
                        // A null ibsPagoMsjCliente also passes the != "" test above, so this
                        // branch takes null messages as well.
                        strMsjClienteFormat = f.ibsPagoMsjCliente;

                        Intent gotoPagoIntent = new Intent();
                        gotoPagoIntent.PutExtra("ibsBenef", tvBeneficiario.Text);
                        gotoPagoIntent.PutExtra("ibsCedBenef", tvCedBenifi.Text);
                        gotoPagoIntent.PutExtra("ibsCelBenef", tvNroCelularBenefi.Text);
                        gotoPagoIntent.PutExtra("ibsMonto", strMontoToIBS);
                        gotoPagoIntent.PutExtra("ibsPagoAutoriOUT", f.ibsPagoAutoriOUT);
                        gotoPagoIntent.PutExtra("banco", tvBancoBenifi.Text);
                        gotoPagoIntent.PutExtra("ibsPagoFechaServer", f.ibsPagoFechaServer);
                        gotoPagoIntent.PutExtra("ibsMotivo", strMsjClienteFormat);
                        gotoPagoIntent.PutExtra("concepto", etConcepto.Text);
                        gotoPagoIntent.SetClass(this, typeof(ReciboRechaso));
                        StartActivity(gotoPagoIntent);
                        Finish();
                    }
                    else if (strCode == "ISO")
                    {
                        // Reached only when ibsPagoMsjCliente is exactly "", so IsNullOrEmpty is
                        // true here and the default text is used. strCode is the first three
                        // characters of the response code.
                        strMsjClienteFormat = f.ibsPagoMsjCliente;

                        if (string.IsNullOrEmpty(strMsjClienteFormat))
                        {
                            strMsjClienteFormat = "MELDAVIA informa: El Pago Móvil enviado el día " + DateTime.Today.ToString() + "del servicio P2P, MELDAVIA Móvil fue rechazado";
                        }

                        Intent gotoPagoIntent = new Intent();
                        gotoPagoIntent.PutExtra("ibsBenef", tvBeneficiario.Text);
                        gotoPagoIntent.PutExtra("ibsCedBenef", tvCedBenifi.Text);
                        gotoPagoIntent.PutExtra("ibsCelBenef", tvNroCelularBenefi.Text);
                        gotoPagoIntent.PutExtra("ibsMonto", strMontoToIBS);
                        gotoPagoIntent.PutExtra("ibsPagoAutoriOUT", f.ibsPagoAutoriOUT);
                        gotoPagoIntent.PutExtra("banco", tvBancoBenifi.Text);
                        gotoPagoIntent.PutExtra("ibsPagoFechaServer", f.ibsPagoFechaServer);
                        gotoPagoIntent.PutExtra("ibsMotivo", strMsjClienteFormat);
                        gotoPagoIntent.PutExtra("concepto", etConcepto.Text);
                        gotoPagoIntent.SetClass(this, typeof(ReciboRechaso));
                        StartActivity(gotoPagoIntent);
                        Finish();
                    }

                }
                catch (System.Exception ex)
                {
                    string error = ex.Message;

                    Toast.MakeText(this, "Error en proceso de pago, por favor intente mas tarde", ToastLength.Long).Show();
                }


            }
            else
            {
                // Reached when getPagoResultAPI returned null.
                _progressPago.Hide();

                Toast.MakeText(this, "Error en proceso de pago, por favor intente mas tarde", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Touches that no child view consumes reach the activity and hide the keyboard.
        /// etMontoPagar's window token identifies the window whichever field has focus.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            InputMethodManager inputManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
            inputManager.HideSoftInputFromWindow(etMontoPagar.WindowToken, HideSoftInputFlags.None);
            return base.OnTouchEvent(e);
        }

        /// <summary>
        /// A Down or Up event on a view without focus gives it focus and restarts the three-minute
        /// count; touches on a view that already has focus do not reset it. Returning false lets
        /// the view keep handling the touch, so Click still fires.
        /// </summary>
        public bool OnTouch(View sender, MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                case MotionEventActions.Up:
                    if (!sender.HasFocus)
                    {
                        sender.RequestFocus();
                        tmInactividad.Stop();
                        tmInactividad.Start();
                    }
                    break;
            }

            return false;
        }



        /// <summary>
        /// Runs on a timer thread. It shows the inactivity dialog on the UI thread, also when the
        /// screen is paused, and restarts the 3-minute count.
        /// If the app is paused, it also starts the 30-second logout timer.
        /// </summary>
        protected void tmInactividad_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            tmInactividad.Stop();

            if (globalVar.blCloseSession)
            {
                tmTimerBackground.Start();
            }

            // The fragment transaction must run on the UI thread. CommitAllowingStateLoss is used
            // because this can run after the activity saved its state during a pause, when Commit
            // would throw IllegalStateException.
            RunOnUiThread(() =>
            {
                FragmentTransaction fragTrans = FragmentManager.BeginTransaction();

                Android.App.Fragment dialogView = FragmentManager.FindFragmentByTag("dialog");

                if (dialogView != null)
                {
                    fragTrans.Remove(dialogView);
                }

                fragTrans.AddToBackStack(null);

                DialogFragmentInactividad dialogView1 = DialogFragmentInactividad.NewInstance(null);

                fragTrans.Add(dialogView1, "dialog");
                fragTrans.CommitAllowingStateLoss();
            });


            // The timer restarts at once, so the dialog comes back every three minutes until a
            // focusing touch resets the count.
            tmInactividad.Start();

        }

        public bool IsOnline()
        {
            //returns true if it is connected

            ConnectivityManager cm = (ConnectivityManager)GetSystemService(Context.ConnectivityService);
            // ActiveNetworkInfo is null when no network is active, which gives false.
            return cm.ActiveNetworkInfo != null && cm.ActiveNetworkInfo.IsConnected;
        }

        protected void tmReconectando_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopping on the first tick makes each Start a single 4-second wait.
            tmReconectando.Stop();
            // Dismisses the dialog stored by the most recent offline tap. An earlier dialog replaced
            // by a newer tap is not dismissed here.
            RunOnUiThread(() => _progressReconectando.Dismiss());
        }

    }//Class
}
