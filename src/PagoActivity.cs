/*
 * Runs one payment screen: it collects a beneficiary's phone, name, id, amount, bank and
 * description, typed in or filled from a QR code or a contact. The continue button validates the
 * fields, checks the session with a remote call and opens a confirmation dialog. After that,
 * progress passes through shared globalVar flags that three one-second timers poll:
 * estadoOperacion opens the OTP dialog, and waitToDismiss with codeDetectId triggers the payment
 * call. The response is routed to a receipt screen, a rejection screen or a message dialog, and
 * routing can wait for an optional frequent-beneficiary save. Two more timers enforce inactivity
 * and background logout.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Android.Content.Res;
using DralaLix.Droid.Class;
using Android.Text;
using Android.Net;
using Button = Android.Widget.Button;
using System.Collections.Generic;
using DralaLix.Droid.Utils;
using ZXing.Mobile;
using Android.Graphics;
using System.Timers;

namespace DralaLix.Droid
{
    /// <summary>
    /// Exported = false keeps other apps from starting this activity directly, and the screen is
    /// fixed in portrait.
    /// </summary>
    [Activity(Exported = false, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class PagoActivity : Activity, Android.Views.View.IOnTouchListener
    {
        /// <summary>
        /// One instance of each helper is created per activity and shared by every handler below.
        /// They cover formatting, error-text lookup by code, random ids and UUIDs, and the remote
        /// session check.
        /// </summary>
        ipData instanceIpData = new ipData();
        codBancoResult instanceCodBancoResult = new codBancoResult();
        codErrorApp instanceCodErrorApp = new codErrorApp();
        formatMonto instanceFormatMonto = new formatMonto();
        resetUTF8 instanceResetUTF8 = new resetUTF8();
        resetISO88591 instanceResetISO88591 = new resetISO88591();
        formatoTlf instanceFormtTlf = new formatoTlf();
        resetValueFaroritos instanceResetValueFavorito = new resetValueFaroritos();
        CreateUUID createUUID = new CreateUUID();
        estadoSesion instanceEstadoSesion = new estadoSesion();

        //DATA ACTIVITY
        System.Timers.Timer tmInactividad = new System.Timers.Timer();
        /// <summary>
        /// These six System.Timers.Timer instances raise Elapsed on thread-pool threads, which is
        /// why several handlers wrap UI work in RunOnUiThread. Their intervals and handlers are set
        /// in OnCreate, and OnDestroy stops and disposes all of them.
        /// </summary>
        System.Timers.Timer tmRunReciboActivity = new System.Timers.Timer();
        System.Timers.Timer tmReconectando = new System.Timers.Timer();
        System.Timers.Timer tmEstadoOper = new System.Timers.Timer();
        System.Timers.Timer tmTimerBackground = new System.Timers.Timer();
        System.Timers.Timer tmOTPscreen = new System.Timers.Timer();
        private TextView tvPersonaComercio;
        //IMAGEN BUTTONS
        private ImageView imvContinuar, imvPago, imvConsultas;

        //EDITTEXT
        private EditText etCelularDest, etBeneFiciario, etCedDest, etMontoTrans, etConcepto;

        //TEXTVIEW
        private TextView tvNroCelular, tvCedRif;

        //BUTTON
        private Button btSelectContact;
        /// <summary>
        /// Shown only in personal-id mode (tipoTransaccion 0), because HandleScanResult looks
        /// entries up in the lists that only that mode fills.
        /// </summary>
        private Button btQr;

        //SPLINNER 
        private Spinner spEmpresaCell, spBancos, spPrefijoCedula;

        //CHECKBOX
        private CheckBox checkSaveFavorit;

        //QR
        private View zxingOverlay;
        /// <summary>
        /// Created once in OnCreate after the ZXing initialisation and reused for every scan.
        /// </summary>
        private MobileBarcodeScanner scanner;

        //BOOLEAN
        private bool blAgregarFrecu;
        private bool blEstaBackground;

        //VARIABLES
        String strSinPrefijoCel = "";
        /// <summary>
        /// These hold the text currently selected in the operator, bank and id-prefix spinners, and
        /// their ItemSelected handlers overwrite them. An empty string means the blank first entry
        /// is selected, which the continue handler reports as a missing field.
        /// </summary>
        String strPreFijoCelResult = "";
        String strBancoResult = "";
        String strBanco01Result = "";
        String strPreFijoCedResult = "";
        /// <summary>
        /// Beneficiary and description are kept in several forms: raw text, after formatUTF8, after
        /// formatISO88591, and after formatString for saving as a favourite. resultPagoAsync and
        /// the receipt timer recompute them from the text fields before routing.
        /// </summary>
        String strMsjClienteFormat, strConcepto = "", strBeneficiario = "", strConceptoISO88591 = "",
               strConceptoFavorito = "", strBeneficiarioISO88591 = "", strBeneficiarioFavorito = "";
        /// <summary>
        /// Filled by the continue handler during validation and read later by RunPagoAPI and the
        /// result routing. RunPagoAPI combines these captured values with the live text of the
        /// phone and id fields.
        /// </summary>
        String strMontoToIBS, strCelAfili, strFormatCed, strVarCedAfili, valorResult;
        decimal dcMonto;

        //ArrayList
        ArrayList arrListaBanks = new ArrayList();
        ArrayList arrListaBanksP2C = new ArrayList();
        ArrayList arrListaOperCel = new ArrayList();
        ArrayList arrListaPrefijoCed = new ArrayList();
        ArrayList arrListaPrefijoRif = new ArrayList();

        //Spinner
        ArrayAdapter bancosAdapter, bancosP2CAdapter, operCeluAdapter, prefijoCedAdapter, prefijoRifAdapter;
        /// <summary>
        /// Assigned only inside the ItemSelected handlers, from the event sender.
        /// Fragment_OnIdSelectComplete uses spinnerCelular to move the operator selection.
        /// </summary>
        private Spinner spinnerCedula, spinnerCelular, spinnerBanco;
        /// <summary>
        /// _progressReconectando is shown while offline and hidden by tmReconectando. _progressPago
        /// is shown by RunPagoAPI and hidden by resultPagoAsync once the payment call returns.
        /// </summary>
        private ProgressDialog _progressReconectando, _progressPago;

        //VARIABLES
        String strIp;
        /// <summary>
        /// First read from the "CtaAfili" intent extra in OnCreate. The continue handler overwrites
        /// it with globalVar.nroCuentaAfili, so the payment request carries the global value.
        /// </summary>
        String strVarNroCtaAfili;
        String strCtaDest;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // RequestFeature has to run before any content is set, so it comes ahead of
            // base.OnCreate and SetContentView. It removes the title bar.
            Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);

            // ZXing needs the Application context before a MobileBarcodeScanner is constructed, so
            // this call comes before the scanner is created below.
            ZXing.Mobile.MobileBarcodeScanner.Initialize(Application);

            // tmInactividad has not been started at this point. Its first start is in OnResume,
            // after the interval and handler below are set.
            tmInactividad.Stop();
            SetContentView(Resource.Layout.pagoMovil1);

            scanner = new MobileBarcodeScanner();

            imvContinuar = FindViewById<ImageView>(Resource.Id.imvPagoCon);
            imvPago = FindViewById<ImageView>(Resource.Id.imvPagoMovil);
            imvConsultas = FindViewById<ImageView>(Resource.Id.imvUltiCon);

            //Inicializo elementos de pantallas
            etCelularDest = FindViewById<EditText>(Resource.Id.etTlfDest);
            etBeneFiciario = FindViewById<EditText>(Resource.Id.etBenef);
            etCedDest = FindViewById<EditText>(Resource.Id.etCedRifDest);
            etMontoTrans = FindViewById<EditText>(Resource.Id.etMonto);
            tvNroCelular = FindViewById<TextView>(Resource.Id.tvTlfDest);
            btSelectContact = FindViewById<Button>(Resource.Id.btn_select_contact);
            tvCedRif = FindViewById<TextView>(Resource.Id.txt_cedRifDest);
            tvPersonaComercio = FindViewById<TextView>(Resource.Id.tvP2POComercios);
            btQr = FindViewById<Button>(Resource.Id.btn_qr);
            // Both filters run on every edit, and the length filter caps the amount text at 15
            // characters. The continue handler checks the amount again with Convert.ToDecimal and
            // totalCaracteres.
            etMontoTrans.SetFilters(new IInputFilter[] { new decimalDigitsInputFilter(2), new InputFilterLengthFilter(15) });
            etConcepto = FindViewById<EditText>(Resource.Id.etConcepto);
            spEmpresaCell = FindViewById<Spinner>(Resource.Id.spnTlfCel);
            spBancos = FindViewById<Spinner>(Resource.Id.spnBanco);
            checkSaveFavorit = FindViewById<CheckBox>(Resource.Id.checkAddFavoritos);
            spPrefijoCedula = FindViewById<Spinner>(Resource.Id.spnTipoCed);

            // Value 1 switches the labels to the RIF/commerce form and hides the QR button. Value
            // 0 uses the personal-id form and shows it. Any other value keeps the layout defaults,
            // and the later block then attaches no adapter to the prefix and bank spinners.
            if (globalVar.tipoTransaccion == 1)
            {
                tvCedRif.Text = "RIF del Beneficiario";
                tvPersonaComercio.Text = "Pago a Comercios";
                tvPersonaComercio.SetBackgroundColor(Android.Graphics.Color.ParseColor("#eb0028"));
                // Invisible keeps the button's space in the layout, where Gone would remove it.
                btQr.Visibility = ViewStates.Invisible;
            }
            else if (globalVar.tipoTransaccion == 0)
            {
                tvCedRif.Text = "Cédula del Beneficiario";
                tvPersonaComercio.Text = "Pago a Personas";
                tvPersonaComercio.SetBackgroundColor(Android.Graphics.Color.ParseColor("#0033ab"));
                btQr.Visibility = ViewStates.Visible;
            }

            // Client account from the launching intent. The public IP is taken from globalVar and
            // sent both with the OTP extras and in the payment request.
            strVarNroCtaAfili = Intent.GetStringExtra("CtaAfili");
            strIp = globalVar.publicIp;

            // Intervals are in milliseconds: 180000 is 3 minutes without input before the
            // inactivity dialog, 4000 is 4 s of reconnect dialog, and 30000 is a 30 s logout grace
            // once paused. The three 1000 ms timers poll shared globalVar flags once a second.
            tmInactividad.Interval = 180000;
            tmInactividad.Elapsed += tmInactividad_Elapsed;

            tmRunReciboActivity.Interval = 1000;
            tmRunReciboActivity.Elapsed += tmRunReciboActivity_Elapsed;
            tmReconectando.Interval = 4000.0;
            tmReconectando.Elapsed += tmReconectando_Elapsed;

            tmEstadoOper.Interval = 1000;
            tmEstadoOper.Elapsed += tmEstadoOper_ElapsedAsync;

            tmTimerBackground.Interval = 30000;
            tmTimerBackground.Elapsed += tmTimerBackground_Elapsed;

            tmOTPscreen.Interval = 1000;
            tmOTPscreen.Elapsed += TmOTPscreen_Elapsed;


            // EVENTOS FOCUS EN TEXTS
            imvContinuar.SetOnTouchListener(this);
            etMontoTrans.SetOnTouchListener(this);
            etCelularDest.SetOnTouchListener(this);
            etBeneFiciario.SetOnTouchListener(this);
            etCedDest.SetOnTouchListener(this);
            spBancos.SetOnTouchListener(this);
            spEmpresaCell.SetOnTouchListener(this);
            etConcepto.SetOnTouchListener(this);
            spPrefijoCedula.SetOnTouchListener(this);


            // (ID SELECT - NOMBRE - TELEFONO) 
            //CARGANDO LISTA OPERADORA TLF....
            arrListaOperCel.Add("");
            // The operator list gets a blank entry, then each key of globalVar.listaOperadCelular
            // in enumeration order. Fragment_OnIdSelectComplete and HandleScanResult later look up
            // entries in this list by exact text.
            foreach (KeyValuePair<string, string> entry in globalVar.listaOperadCelular)
            {
                arrListaOperCel.Add(entry.Key);
            }

            //EVENTOS DEPENDIENDO DE TIPO DE TRANSACCIÓN SELECCIONADO
            if (globalVar.tipoTransaccion == 1) //RIF //COMERCIOS
            {
                //CARGANDO LISTA  TIPO RIF
                arrListaPrefijoRif.Add("");
                foreach (KeyValuePair<string, string> entry in globalVar.listaTipoRif)
                {
                    arrListaPrefijoRif.Add(entry.Key);
                }

                prefijoRifAdapter = new ArrayAdapter(this, Resource.Layout.spinner_layout1, arrListaPrefijoRif);
                // The handler is attached before the adapter is set. Android normally reports an
                // initial selection of position 0 once the spinner is laid out, which stores the
                // blank entry in strPreFijoCedResult.
                spPrefijoCedula.ItemSelected += spPrefijoCedula_ItemSelected;
                prefijoRifAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown1);
                spPrefijoCedula.Adapter = prefijoRifAdapter;
                // Focusable in touch mode lets focus land on the spinner. The FocusChange handler
                // then calls PerformClick, so gaining focus opens the dropdown list.
                spPrefijoCedula.Focusable = true;
                spPrefijoCedula.FocusableInTouchMode = true;
                spPrefijoCedula.FocusChange += (a, d) =>
                {
                    if (spPrefijoCedula.HasFocus)
                    {
                        spPrefijoCedula.PerformClick();
                    }
                };

                // Commerce mode uses globalVar.listaBancoP2C, and each item is "key value".
                // strBancoResult receives the whole string, which is later passed to formatCtaIBS
                // and getCodBanco.
                arrListaBanksP2C.Add("");
                foreach (KeyValuePair<string, string> entry in globalVar.listaBancoP2C)
                {
                    arrListaBanksP2C.Add(entry.Key + " " + entry.Value);
                }
                bancosP2CAdapter = new ArrayAdapter(this, Resource.Layout.spinner_layout1, arrListaBanksP2C);
                spBancos.ItemSelected += spBancos_ItemSelected;
                bancosP2CAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown1);
                spBancos.Adapter = bancosP2CAdapter;
                spBancos.Focusable = true;
                spBancos.FocusableInTouchMode = true;
                spBancos.FocusChange += (a, d) =>
                {
                    if (spBancos.HasFocus)
                    {
                        spBancos.PerformClick();
                    }
                    // Runs on any focus change of the bank spinner, gained or lost, and keeps the
                    // description cursor visible.
                    etConcepto.SetCursorVisible(true);
                };
            }
            else if (globalVar.tipoTransaccion == 0) //CEDULA //PERSONAS
            {

                //CARGANDO LISTA PREFIJO CEDULA....
                arrListaPrefijoCed.Add("");
                // Personal mode fills arrListaPrefijoCed from listaTipoCedula. HandleScanResult
                // looks up the QR id letter in this list.
                foreach (KeyValuePair<string, string> entry in globalVar.listaTipoCedula)
                {
                    arrListaPrefijoCed.Add(entry.Key);
                }


                prefijoCedAdapter = new ArrayAdapter(this, Resource.Layout.spinner_layout1, arrListaPrefijoCed);
                spPrefijoCedula.ItemSelected += spPrefijoCedula_ItemSelected;
                prefijoCedAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown1);
                spPrefijoCedula.Adapter = prefijoCedAdapter;
                spPrefijoCedula.Focusable = true;
                spPrefijoCedula.FocusableInTouchMode = true;
                spPrefijoCedula.FocusChange += (a, d) =>
                {
                    if (spPrefijoCedula.HasFocus)
                    {
                        spPrefijoCedula.PerformClick();
                    }
                };

                //carag adaptador de spinner Listado de banco
                arrListaBanks.Add("");
                // The personal-mode bank list comes from listaBancoP2P. HandleScanResult matches
                // the QR bank field against these full "key value" strings.
                foreach (KeyValuePair<string, string> entry in globalVar.listaBancoP2P)
                {
                    arrListaBanks.Add(entry.Key + " " + entry.Value);
                }
                bancosAdapter = new ArrayAdapter(this, Resource.Layout.spinner_layout1, arrListaBanks);
                spBancos.ItemSelected += spBancos_ItemSelected;
                bancosAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown1);
                spBancos.Adapter = bancosAdapter;
                spBancos.Focusable = true;
                spBancos.FocusableInTouchMode = true;
                spBancos.FocusChange += (a, d) =>
                {
                    if (spBancos.HasFocus)
                    {
                        spBancos.PerformClick();
                    }
                    etConcepto.SetCursorVisible(true);
                };
            }


            //CREANDO ADAPTADOR DE OPERADORA DE CELULAR....
            operCeluAdapter = new ArrayAdapter(this, Resource.Layout.spinner_layout1, arrListaOperCel);
            spEmpresaCell.ItemSelected += spEmpresaCell_ItemSelected;
            operCeluAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown1);
            spEmpresaCell.Adapter = operCeluAdapter;

            spEmpresaCell.Focusable = true;
            spEmpresaCell.FocusableInTouchMode = true;
            // The operator spinner gets focus at start. It has no FocusChange handler, so its list
            // is not opened automatically.
            spEmpresaCell.RequestFocus();

            // ***** INICIO EVENTOS DE CONTROLES *****//
            btSelectContact.Click += async (a, d) =>
            {

                // The session is checked remotely before contacts open. The request carries a
                // random id from GetRandomNumber(1, 21474836), the login hash and a fresh UUID,
                // the same shape used by the check before payment.
                Models.StatusSessionRequest stateSessionRequest = new Models.StatusSessionRequest
                {
                    IdStatusSession = createUUID.GetRandomNumber(1, 21474836),
                    HashSession = globalVar.hashIdLogin,
                    UUIDref = createUUID.BuildUUID()
                };
                var resultUserState = await instanceEstadoSesion.resultEstadoSesionAPI(stateSessionRequest);
                // The result is converted with Convert.ToBoolean. True restarts the inactivity
                // countdown and starts the contacts task, and false logs the user out to
                // LoginActivity.
                if (Convert.ToBoolean(resultUserState))
                {
                    try
                    {
                        tmInactividad.Stop();
                        tmInactividad.Start();
                        // Only starts asyncContactos. Its outcome comes back later through
                        // resultGetContacts.
                        contactsAsyncTask();
                    }
                    catch (System.Exception exRun1)
                    {
                        string strExRun1 = exRun1.Message;
                    }
                }
                else
                {
                    if (Convert.ToBoolean(resultUserState) == false)//Ws Consume token
                    {
                        Toast.MakeText(this, "Sesión se encuentra activa en otro dispositivo, la aplicación se cerrara.", ToastLength.Long).Show();

                        //VAR SCREEN
                        tmInactividad.Stop();
                        // Both timers stop before leaving, so neither the inactivity dialog nor
                        // the background logout fires for this finished screen.
                        tmTimerBackground.Stop();
                        blEstaBackground = false;
                        Intent intentLogin = new Intent();
                        intentLogin.SetClass(this, typeof(LoginActivity));
                        StartActivity(intentLogin);
                        Finish();
                    }
                }
            };

            try
            {
                imvContinuar.Click += async (a, d) =>
                {

                    // Disabled at once so a second tap cannot start a parallel validation or
                    // payment. Every rejection path below turns it back on. On the success path,
                    // tmEstadoOper, TmOTPscreen or resultPagoAsync re-enables it later.
                    imvContinuar.Enabled = false;

                    // Offline taps validate nothing: the reconnect dialog is shown for
                    // tmReconectando's 4 s and the button is released.
                    if (!IsOnline())
                    {
                        tmReconectando.Stop();
                        tmReconectando.Start();
                        _progressReconectando = ProgressDialog.Show(this, "", "Reconectando...");
                        imvContinuar.Enabled = true;
                    }
                    else
                    {

                        try
                        {

                            // Fields are checked in a fixed order: phone, beneficiary, id, amount,
                            // bank, description. Only the first empty one is reported, through its
                            // code passed to msjErroApp. The bank check reads strBancoResult,
                            // which stays empty while the blank spinner entry is selected.
                            if (etCelularDest.Text == "")
                            {
                                var msgErrorApp = "MPS0000";
                                var msgResult = instanceCodErrorApp.msjErroApp(msgErrorApp);
                                //Look at me, now I'm a Toast (Me)
                                Toast.MakeText(this, msgResult, ToastLength.Long).Show();
                                imvContinuar.Enabled = true;
                            }
                            else if (etBeneFiciario.Text == "")
                            {
                                var msgErrorApp = "MPS0001";
                                var msgResult = instanceCodErrorApp.msjErroApp(msgErrorApp);
                                //Look at me, now I'm a Toast (Me)
                                Toast.MakeText(this, msgResult, ToastLength.Long).Show();
                                imvContinuar.Enabled = true;
                            }
                            else if (etCedDest.Text == "")
                            {
                                var msgErrorApp = "MPS0002";
                                var msgResult = instanceCodErrorApp.msjErroApp(msgErrorApp);
                                //Look at me, now I'm a Toast (Me)
                                Toast.MakeText(this, msgResult, ToastLength.Long).Show();
                                imvContinuar.Enabled = true;
                            }
                            else if (etMontoTrans.Text == "")
                            {
                                var msgErrorApp = "MPS0004";
                                var msgResult = instanceCodErrorApp.msjErroApp(msgErrorApp);
                                //Look at me, now I'm a Toast (Me)
                                Toast.MakeText(this, msgResult, ToastLength.Long).Show();
                                imvContinuar.Enabled = true;
                            }
                            else if (strBancoResult == "")
                            {
                                var msgErrorApp = "MPS0003";
                                var msgResult = instanceCodErrorApp.msjErroApp(msgErrorApp);
                                //Look at me, now I'm a Toast (Me)
                                Toast.MakeText(this, msgResult, ToastLength.Long).Show();
                                imvContinuar.Enabled = true;
                            }
                            else if (etConcepto.Text == "")
                            {
                                var msgErrorApp = "MPS0006";
                                var msgResult = instanceCodErrorApp.msjErroApp(msgErrorApp);
                                //Look at me, now I'm a Toast (Me)
                                Toast.MakeText(this, msgResult, ToastLength.Long).Show();
                                imvContinuar.Enabled = true;
                            }
                            else
                            {
                                //VALIDO VALORES
                                try
                                {
                                    // Convert.ToDecimal parses with the device culture. A parse
                                    // failure is mapped to 0, so unreadable text gets the same
                                    // rejection as an amount below 1. An amount of exactly 1
                                    // passes this check.
                                    dcMonto = Convert.ToDecimal(etMontoTrans.Text);

                                }
                                catch (System.Exception formatExMonto)
                                {
                                    var strFormatExMessage = formatExMonto.Message;
                                    dcMonto = 0;
                                }

                                if (dcMonto < 1)
                                {
                                    var msgErrorApp = "MPS0005";
                                    var msgResult = instanceCodErrorApp.msjErroApp(msgErrorApp);
                                    //Look at me, now I'm a Toast (Me)
                                    Toast.MakeText(this, msgResult, ToastLength.Long).Show();
                                    imvContinuar.Enabled = true;
                                }
                                else
                                {
                                    //LOGICA DE CALCULO PARA COMPROBAR EL TOTAL DE CARACTERES USANDO FUNCION
                                    int intTotalCalcCaract = instanceFormatMonto.totalCaracteres(etMontoTrans.Text);
                                    // totalCaracteres applies its own count to the amount text. A
                                    // result of 14 or more is rejected with the same code as a
                                    // too-small amount.
                                    if (intTotalCalcCaract >= 14)
                                    {
                                        var msgErrorApp = "MPS0005";
                                        var msgResult = instanceCodErrorApp.msjErroApp(msgErrorApp);
                                        //Look at me, now I'm a Toast (Me)
                                        Toast.MakeText(this, msgResult, ToastLength.Long).Show();
                                        imvContinuar.Enabled = true;
                                    }
                                    else
                                    {



                                        //OBTENGO VALORES POST FORMATEAO
                                        try
                                        {
                                            // Everything from here to the dialog runs inside this
                                            // try. An exception from a formatting helper or from
                                            // the session check therefore shows MPS0008 and
                                            // releases the button.
                                            strCtaDest = instanceCodBancoResult.formatCtaIBS(strBancoResult);
                                            // These checks repeat the spinner validation. A blank
                                            // id prefix reports MPS0002 and a blank operator
                                            // prefix MPS0000, the same codes used for the empty id
                                            // and phone fields.
                                            if (strPreFijoCedResult != "")
                                            {
                                                if (strPreFijoCelResult != "")
                                                {
                                                    // Drops the operator entry's first character and
                                                    // prepends "58". For an entry "0123" this gives
                                                    // "58123", and the typed number is appended when the
                                                    // request is built.
                                                    strSinPrefijoCel = strPreFijoCelResult.Remove(0, 1).Insert(0, "58");
                                                    strCelAfili = globalVar.tlfCelularAfili;
                                                    strVarCedAfili = globalVar.cedulaAfili;
                                                    // Hyphens are removed from the id prefix, so "X-"
                                                    // becomes "X". The typed id digits are appended to
                                                    // it for the request.
                                                    strFormatCed = strPreFijoCedResult.Replace("-", "");
                                                    strVarNroCtaAfili = globalVar.nroCuentaAfili;
                                                    // Produces the amount text sent to the server. A
                                                    // result of "00" is rejected below with the
                                                    // invalid-amount code.
                                                    strMontoToIBS = instanceFormatMonto.formatMontoToIBS(etMontoTrans.Text);
                                                    // The description goes through formatUTF8 and then
                                                    // formatISO88591. The ISO form goes into the intent
                                                    // extras, and RunPagoAPI sends strConcepto, the
                                                    // formatUTF8 form.
                                                    strConcepto = instanceResetUTF8.formatUTF8(etConcepto.Text);
                                                    strConceptoISO88591 = instanceResetISO88591.formatISO88591(strConcepto);
                                                    strBeneficiario = etBeneFiciario.Text;
                                                    strBeneficiarioISO88591 = instanceResetISO88591.formatISO88591(strBeneficiario);

                                                    // globalVar.strLayoutToken selects the flow. "1"
                                                    // fills an intent with the payment values as extras,
                                                    // and "0" verifies the session and opens the
                                                    // confirmation dialog.
                                                    if (globalVar.strLayoutToken == "1")
                                                    {
                                                        if (strMontoToIBS == "00")
                                                        {
                                                            var msgErrorApp = "MPS0005";
                                                            var msgResult = instanceCodErrorApp.msjErroApp(msgErrorApp);
                                                            //Look at me, now I'm a Toast (Me)
                                                            Toast.MakeText(this, msgResult, ToastLength.Long).Show();

                                                            imvContinuar.Enabled = true;
                                                        }
                                                        else
                                                        {
                                                            Intent screenOTPToken = new Intent();
                                                            screenOTPToken.PutExtra("pagoCedAfili", strVarCedAfili);//cedula cliente
                                                            screenOTPToken.PutExtra("pagoCelAfili", strCelAfili);//celular de cliente
                                                            screenOTPToken.PutExtra("pagoCelSinPrefijo", strSinPrefijoCel + etCelularDest.Text);//celular de benef
                                                            screenOTPToken.PutExtra("pagoFormatCed", strFormatCed + etCedDest.Text);//cedula benef
                                                            screenOTPToken.PutExtra("pagoMonto", strMontoToIBS);//monto de transferencia
                                                            screenOTPToken.PutExtra("pagoIp", strIp);//ip pública cliente
                                                            screenOTPToken.PutExtra("pagoNroCtaAfili", strVarNroCtaAfili);//nro de cuenta de cliente
                                                            screenOTPToken.PutExtra("pagoBcoDest", strCtaDest);//cuenta de banco
                                                            screenOTPToken.PutExtra("pagoConcepto", strConceptoISO88591);
                                                            //BUNDLE
                                                            screenOTPToken.PutExtra("montoCampo", etMontoTrans.Text);
                                                            screenOTPToken.PutExtra("celularCampo", strPreFijoCelResult + etCelularDest.Text);
                                                            screenOTPToken.PutExtra("benefCampo", strBeneficiarioISO88591);
                                                            screenOTPToken.PutExtra("cedulaCampo", strPreFijoCedResult + etCedDest.Text);
                                                            screenOTPToken.PutExtra("bancoCampo", strBancoResult);
                                                            screenOTPToken.PutExtra("conceptoCampo", strConceptoISO88591);
                                                        }
                                                    }
                                                    else if (globalVar.strLayoutToken == "0")
                                                    {
                                                        if (strMontoToIBS == "00")
                                                        {
                                                            var msgErrorApp = "MPS0005";
                                                            var msgResult = instanceCodErrorApp.msjErroApp(msgErrorApp);
                                                            //Look at me, now I'm a Toast (Me)
                                                            Toast.MakeText(this, msgResult, ToastLength.Long).Show();

                                                            imvContinuar.Enabled = true;
                                                        }
                                                        else
                                                        {

                                                            Models.StatusSessionRequest stateSessionRequest = new Models.StatusSessionRequest
                                                            {
                                                                IdStatusSession = createUUID.GetRandomNumber(1, 21474836),
                                                                HashSession = globalVar.hashIdLogin,
                                                                UUIDref = createUUID.BuildUUID()
                                                            };
                                                            var resultUserState = await instanceEstadoSesion.resultEstadoSesionAPI(stateSessionRequest);
                                                            if (Convert.ToBoolean(resultUserState))
                                                            {
                                                                // estadoOperacion is reset to 0, the one-second
                                                                // poller is started, then the value is set to 1.
                                                                // tmEstadoOper acts only on 2 (open the OTP dialog)
                                                                // or 3 (release the button), so it idles until the
                                                                // shared value moves on.
                                                                globalVar.estadoOperacion = 0;
                                                                tmEstadoOper.Start();//timer para activar dif pantalla
                                                                globalVar.estadoOperacion = 1;
                                                                //***************************
                                                                // Instantiate the dialog and display it.
                                                                var trans = FragmentManager.BeginTransaction();

                                                                var prev = FragmentManager.FindFragmentByTag("dialog");
                                                                if (prev != null)
                                                                {
                                                                    trans.Remove(prev);
                                                                }
                                                                trans.AddToBackStack(null);
                                                                var dialogConfirPago = DialogConfirPago.NewInstance(null);
                                                                dialogConfirPago.Show(trans, "dialog");
                                                            }
                                                            else if (Convert.ToBoolean(resultUserState) == false)
                                                            { //Ws Consume token
                                                                // A false session result means the hash is no longer
                                                                // valid here. Timers are stopped, the button is
                                                                // released and the user returns to LoginActivity.
                                                                Toast.MakeText(this, "Sesión se encuentra activa en otro dispositivo, la aplicación se cerrará.", ToastLength.Long).Show();

                                                                //VAR SCREEN
                                                                tmInactividad.Stop();
                                                                tmTimerBackground.Stop();
                                                                blEstaBackground = false;
                                                                imvContinuar.Enabled = true;

                                                                Intent intentLogin = new Intent();
                                                                intentLogin.SetClass(this, typeof(LoginActivity));
                                                                StartActivity(intentLogin);
                                                                Finish();
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    var msgErrorApp = "MPS0000";
                                                    var msgResult = instanceCodErrorApp.msjErroApp(msgErrorApp);
                                                    //Look at me, now I'm a Toast (Me)
                                                    Toast.MakeText(this, msgResult, ToastLength.Long).Show();
                                                    imvContinuar.Enabled = true;
                                                }
                                            }
                                            else
                                            {
                                                var msgErrorApp = "MPS0002";
                                                var msgResult = instanceCodErrorApp.msjErroApp(msgErrorApp);
                                                //Look at me, now I'm a Toast (Me)
                                                Toast.MakeText(this, msgResult, ToastLength.Long).Show();
                                                imvContinuar.Enabled = true;
                                            }
                                        }
                                        catch (System.Exception btnException)
                                        {
                                            var strExcepResult = btnException.Message;
                                            var msgErrorApp = "MPS0008";
                                            var msgResult = instanceCodErrorApp.msjErroApp(msgErrorApp);
                                            //Look at me, now I'm a Toast (Me)
                                            Toast.MakeText(this, msgResult, ToastLength.Long).Show();
                                            imvContinuar.Enabled = true;
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            var strExcepResult = ex.Message;
                            var msgErrorApp = "MPS0011";
                            var msgResult = instanceCodErrorApp.msjErroApp(msgErrorApp);
                            //Look at me, now I'm a Toast (Me)
                            Toast.MakeText(this, msgResult, ToastLength.Long).Show();
                            imvContinuar.Enabled = true;
                        }
                    }
                };

                // Goes to ResumenActivity only when online. The inactivity timer is stopped first
                // so it cannot fire after this screen finishes.
                imvPago.Click += (a, d) =>
                    {
                        if (!IsOnline())
                        {
                            tmReconectando.Stop();
                            tmReconectando.Start();
                            _progressReconectando = ProgressDialog.Show(this, "", "Reconectando...");
                        }
                        else
                        {
                            //Detengo time Out
                            tmInactividad.Stop();

                            Intent screenPago = new Intent();
                            screenPago.SetClass(this, typeof(ResumenActivity));
                            StartActivity(screenPago);
                            Finish();
                        }
                    };


                // Passes the client name and available amount from globalVar to ConsultaActivity
                // as extras. A failure while building or starting the intent only shows a toast
                // and stays here.
                imvConsultas.Click += (a, d) =>
                    {
                        if (!IsOnline())
                        {
                            tmReconectando.Stop();
                            tmReconectando.Start();
                            _progressReconectando = ProgressDialog.Show(this, "", "Reconectando...");
                        }
                        else
                        {
                            //EXTRAS PARA MOVERME A LAS CONSULTAS
                            try
                            {
                                //Crear el intent
                                var envioConsulta = new Intent();
                                envioConsulta.PutExtra("varNombreCliente", globalVar.strNombClienteViewPago);
                                envioConsulta.PutExtra("varMontoDisp", globalVar.strMontoViewPago);
                                envioConsulta.SetClass(this, typeof(ConsultaActivity));
                                //Detengo time Out
                                tmInactividad.Stop();
                                //Arrancarla
                                StartActivity(envioConsulta);
                                Finish();
                            }
                            catch (System.Exception exSaldoConsulta)
                            {
                                string strBundleErro = exSaldoConsulta.Message;
                                Toast.MakeText(this, "Error en carga de datos, por favor intente nuevamente", ToastLength.Long).Show();
                            }
                        }
                    };

                //INHABILITO ENTRADA DE TECLADO EN CAMPOS....
                etCelularDest.Focusable = false;
                etConcepto.Focusable = false;
                etMontoTrans.Focusable = false;
                etBeneFiciario.Focusable = false;
                etCedDest.Focusable = false;

                etCelularDest.FocusableInTouchMode = true;
                etConcepto.FocusableInTouchMode = true;
                etMontoTrans.FocusableInTouchMode = true;
                etBeneFiciario.FocusableInTouchMode = true;
                etCedDest.FocusableInTouchMode = true;

            }
            catch (System.Exception objException)
            {
                // An exception while wiring the handlers above sends the user to ReciboRechaso and
                // finishes this screen. The QR handler below is outside this try and is still
                // attached.
                var ex = objException.Message;

                //SacandoPantalla de appMELDAVIAPago
                Intent screenPago = new Intent();
                screenPago.SetClass(this, typeof(ReciboRechaso));
                StartActivity(screenPago);
                Finish();
            }

            //EVENTOS LECTURA QR
            btQr.Click += async (a, d) =>
            {
                try
                {
                    // Uses ZXing's default overlay with the two texts. Scan completes when a code
                    // is read or the scan is cancelled, and HandleScanResult treats a null or
                    // empty result as a cancelled read.
                    scanner.UseCustomOverlay = false;
                    scanner.TopText = "Mantenga la cámara enfocada en código QR";
                    scanner.BottomText = "Espere mientras el lector ejecuta la función automática!";

                    var result = await scanner.Scan();
                    HandleScanResult(result);
                }
                catch (System.Exception exSacanQr)
                {
                    string exScanMsg = exSacanQr.Message;

                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, "Código QR inválido, por favor verifique. Solo disponible para operaciones MELDAVIA-MELDAVIA, próximamente para lectura de QR Interbancario.", ToastLength.Long).Show();
                    });
                }
            };
        }

        /// <summary>
        /// Ticks every second after tmEstadoOper opens the OTP dialog. tmEstadoOper sets
        /// waitToDismiss to true just before starting this timer, so nothing happens until that
        /// shared flag becomes false. Then a codeDetectId of "914" sends the payment once.
        /// </summary>
        private void TmOTPscreen_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!globalVar.waitToDismiss)
            {
                if (globalVar.codeDetectId == "914")
                {
                    // Stopping first keeps later ticks from sending the payment a second time.
                    tmOTPscreen.Stop();

                    // The TaskCompletionSource blocks this pool thread until the UI thread has run
                    // the lambda. RunPagoAPI is async void, so the result is set once it reaches
                    // its first await, not when the payment finishes.
                    var tcs = new TaskCompletionSource<bool>();
                    try
                    {
                        RunOnUiThread(() =>
                        {
                            //RunPagoAPI
                            RunPagoAPI();
                            //Job is running on UI now
                            tcs.TrySetResult(true); //We finished our job, unblock thread
                            tmEstadoOper.Stop();
                            imvContinuar.Enabled = true;
                        });
                        tcs.Task.Wait();
                    }
                    catch (System.Exception exc)
                    {
                        string exMsg = exc.Message;

                        //Detengo de nuevo tmEstadoOper;
                        tmEstadoOper.Stop();
                        imvContinuar.Enabled = true;
                    }
                }
            }
        }

        //PARA DECODIFICAR QR
        private void HandleScanResult(ZXing.Result result)
        {
            String msg = "";

            try
            {
                if (result != null && !string.IsNullOrEmpty(result.Text))
                {
                    msg = "Lectura satisfactoria: " + result.Text;

                    // The QR text is split on "-" into fields read by index: [0] phone, [1]
                    // beneficiary name, [2] id letter followed by digits, [3] bank entry. Fewer
                    // fields, or a field too short for the substrings below, throws into the outer
                    // catch, which shows the invalid-QR toast.
                    string[] strArrayQr = result.ToString().Split("-");

                    etBeneFiciario.Text = strArrayQr[1].ToString();

                    //Obtengo tipo de cedula de usuario........
                    string strTipoCedulaSub = strArrayQr[2].ToString();
                    var letra = strTipoCedulaSub[0];
                    string strTipoCedula = letra.ToString();
                    // Only the first character of field 2 is used, and it is looked up in
                    // arrListaPrefijoCed. IndexOf returns -1 when the letter is not one of the
                    // listed prefixes.
                    spPrefijoCedula.SetSelection(arrListaPrefijoCed.IndexOf(strTipoCedula));

                    //Obtengo Cedula de la persona em caso de que tenga la cedula de +1.000.000.000
                    try
                    {
                        // Tries 9 digits after the letter, then 8, then 7. Substring throws when
                        // the text is too short, which moves on to the next length.
                        etCedDest.Text = strTipoCedulaSub.Substring(1, 9);
                    }
                    catch (System.Exception exStr)
                    {
                        string exMsgStr = exStr.Message;
                        try
                        {
                            // Example: "X12345678" has length 9, so Substring(1, 9) needs 10
                            // characters and throws, and this call yields "12345678".
                            etCedDest.Text = strTipoCedulaSub.Substring(1, 8);
                        }
                        catch (System.Exception exStr2)
                        {
                            string exMsgStr2 = exStr2.Message;
                            etCedDest.Text = strTipoCedulaSub.Substring(1, 7);
                        }
                    }

                    //Obtengo codigo de operadora Telefonica....
                    string strCelWithStart = strArrayQr[0].ToString();
                    // Field 0 is read by position. Characters 2 to 4 are the operator code, looked
                    // up with a leading "0" added, and characters 5 to 11 are the number. For
                    // "AB4121234567" the operator entry "0412" is selected and the field gets
                    // "1234567".
                    var strCodOperCel = strCelWithStart.Substring(2, 3);

                    spEmpresaCell.SetSelection(arrListaOperCel.IndexOf("0" + strCodOperCel));

                    //OBTENGO NRO DE CELULAR DESDE POSICION 5
                    etCelularDest.Text = strCelWithStart.Substring(5, 7);

                    //OBTENGOS BANCOS SEGUN CODIGO SELECCIONADO...
                    var strBankCodeSubstring = strArrayQr[3].ToString();
                    // Field 3 has to equal one full "key value" bank entry exactly, or IndexOf
                    // returns -1.
                    spBancos.SetSelection(arrListaBanks.IndexOf(strBankCodeSubstring));

                    // Focus moves to the description, the one field the QR does not fill.
                    etConcepto.RequestFocus();
                    etConcepto.Focusable = true;
                    etConcepto.SetCursorVisible(true);
                }
                else
                {
                    //CODIGO RUN UITETRHEAD
                    try
                    {
                        // A null result or empty text is reported as a cancelled read with a short
                        // toast on the UI thread.
                        msg = "Lectura cancelada!";
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, msg, ToastLength.Short).Show();
                        });
                    }
                    catch (System.Exception exMessage)
                    {
                        string strMessagErro = exMessage.Message;

                        string msg01 = "Lectura cancelada!";
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, msg01, ToastLength.Short).Show();
                        });
                    }
                }
            }
            catch (System.Exception exceptlectura)
            {
                string strMsgException = exceptlectura.Message;
                RunOnUiThread(() =>
                {
                    Toast.MakeText(this, "Código QR inválido, por favor verifique. Solo disponible para operaciones MELDAVIA-MELDAVIA, próximamente para lectura de QR interbancario.", ToastLength.Long).Show();
                });
            }
        }

        /// <summary>
        /// Started only by tmInactividad_Elapsed while the screen is paused. After 30 s it stops
        /// the inactivity timer, opens LoginActivity and finishes this screen.
        /// </summary>
        private void tmTimerBackground_Elapsed(object sender, ElapsedEventArgs e)
        {
            tmTimerBackground.Stop();
            tmInactividad.Stop();
            blEstaBackground = false;
            Intent screenLogin = new Intent();
            screenLogin.SetClass(this, typeof(LoginActivity));
            blEstaBackground = false;
            StartActivity(screenLogin);
            Finish();
        }

        protected override void OnPause()
        {
            blEstaBackground = true; //Boolean control para pantalla activa
            // blCloseSession is read by tmInactividad_Elapsed. While it is true, an inactivity
            // timeout also starts the 30 s logout timer.
            globalVar.blCloseSession = true;
            base.OnPause();
        }
        protected override void OnResume()
        {
            // Each return to the foreground restarts the inactivity countdown and clears the pause
            // flag, so a timeout while visible only shows the dialog.
            tmInactividad.Start();
            blEstaBackground = false;//Boolean control para pantalla activa
            globalVar.blCloseSession = false;
            base.OnResume();

            // The scanner needs camera permission. The request is repeated on every resume while
            // the permission is missing, and its completion is not awaited.
            if (ZXing.Net.Mobile.Android.PermissionsHandler.NeedsPermissionRequest(this))
            {
                ZXing.Net.Mobile.Android.PermissionsHandler.RequestPermissionsAsync(this);
            }
        }

        protected override void OnDestroy()
        {
            // All six timers are stopped and disposed, so no Elapsed handler runs against this
            // activity after it is destroyed.
            tmInactividad.Stop();
            tmInactividad.Dispose();
            tmRunReciboActivity.Stop();
            tmRunReciboActivity.Dispose();
            tmReconectando.Stop();
            tmReconectando.Dispose();
            tmEstadoOper.Stop();
            tmEstadoOper.Dispose();
            tmTimerBackground.Stop();
            tmTimerBackground.Dispose();
            tmOTPscreen.Stop();
            tmOTPscreen.Dispose();
            base.OnDestroy();
        }


        [Obsolete]
        private void tmEstadoOper_ElapsedAsync(object sender, ElapsedEventArgs e)
        {

            // Polled every second after the continue handler opens the confirmation dialog. State
            // 2 stops polling, sets waitToDismiss so TmOTPscreen stays idle, starts TmOTPscreen
            // and shows the OTP fragment. State 3 stops polling and releases the button. Any other
            // state keeps polling.
            if (globalVar.estadoOperacion == 2)
            {

                //Detiendo timer
                tmEstadoOper.Stop();
                globalVar.waitToDismiss = true;

                //Iniciando timer OTP
                tmOTPscreen.Start();

                // Instantiate the dialog and display it.
                RunOnUiThread(() =>
                {
                    var trans = FragmentManager.BeginTransaction();

                    var prev = FragmentManager.FindFragmentByTag("dialog");
                    if (prev != null)
                    {
                        trans.Remove(prev);
                    }
                    trans.AddToBackStack(null);
                    var dialogOTP = FragmentOTP.NewInstance(null);
                    dialogOTP.Show(trans, "dialog");
                    imvContinuar.Enabled = true;
                });
            }
            else if (globalVar.estadoOperacion == 3)
            {

                //Detiendo timer
                tmEstadoOper.Stop();
                RunOnUiThread(() => imvContinuar.Enabled = true);
            }
        }
        private void StopUIThreadExecution()
        {

        }

        /// <summary>
        /// Has to run on the UI thread because it shows a progress dialog, and TmOTPscreen posts it
        /// there. It builds the request from values captured during validation plus the live phone
        /// and id text, awaits the payment call, and passes the raw response text to
        /// resultPagoAsync.
        /// </summary>
        private async void RunPagoAPI()
        {

            //INICIO DIALOGO TIEMPO TRANSACCIÓN
            _progressPago = ProgressDialog.Show(this, "", "Procesando Pago...");

            //AL API PAGO////************
            pagoResult getPagoAPIsend = new pagoResult();
            // An empty location is replaced with "0" before it is sent as KeyToken, and the
            // replacement is written back to globalVar.
            if (globalVar.gpsLocation == "")
            {
                globalVar.gpsLocation = "0";
            }
            Models.PayWithData payWithDataRequest = new Models.PayWithData
            {
                IdUserEmisor = strVarCedAfili,
                CelNumberUserEmisor = strCelAfili,
                CelNumberUserReceptor = strSinPrefijoCel + etCelularDest.Text,
                IdUserReceptor = strFormatCed + etCedDest.Text,
                AmountSend = strMontoToIBS,
                IPcelEmisor = strIp,
                AccountEmisor = strVarNroCtaAfili,
                AccountReceptor = strCtaDest,
                DescripTrans = strConcepto,
                IdPayWithData = createUUID.GetRandomNumber(1, 21474836),
                KeyToken = globalVar.gpsLocation,
                UUIDref = createUUID.BuildUUID()
            };


            // The response text goes unparsed to resultPagoAsync. That method parses it, or keeps
            // it for the receipt timer when a favourite save comes first.
            string resultPagoAPIsend = await getPagoAPIsend.getPagoResultAPI(payWithDataRequest);
            await resultPagoAsync(resultPagoAPIsend);
        }

        private void contactsAsyncTask()
        {

            contactosResult instanceContactos = new contactosResult();
            // Runs asyncContactos with this activity and a new contactosResult. Its answer comes
            // back through resultGetContacts.
            new asyncContactos(this, instanceContactos).Execute();

        }
        public void resultGetContacts(string value)
        {
            // The contacts task reports its result as the Java Boolean's text "true" or "false".
            // "false" means contact permission is missing.
            if (value == "true")
            {
                if (Convert.ToBoolean(value))
                {

                    //Llamando interface to frgment select ctcx
                    var trans = FragmentManager.BeginTransaction();
                    // The selection dialog reports the chosen contact through onIdSelectComplete,
                    // which is handled by Fragment_OnIdSelectComplete. Unlike the other dialogs,
                    // no earlier "dialog"-tagged fragment is removed first.
                    var dialog = new fragmentSelectContact.DialogEventFragment.DialogSelectContact();
                    dialog.Show(trans, "dialog");
                    dialog.onIdSelectComplete += Fragment_OnIdSelectComplete;

                }
            }
            else if (value == "false")
            {
                Toast.MakeText(this, "No posee permisos para acceder a lista de contactos,por favor verifique en Ajustes/Aplicaciones/Pago Móvil MELDAVIA/Permisos", ToastLength.Long).Show();
            }

        }


        private void pagoWithAsyncTask(String cedulaAfili, String celularFormatAfili, String celularFormatDest, String cedulaFormatDest,
        String montoFormatTrans, String ip, String ctaAfili, String ctaDest, String concepto)
        {

        }
        private async Task addFrecuWithAsyncTaskAsync(String cedulaAfili, String nroCelular, String beneficiario, String cedula,
        String banco)
        {
            // Saves the beneficiary as a frequent payment. TypeAmnount carries tipoTransaccion as
            // text, "0" or "1" in the two modes. The result goes to resultAddPagoFrecuAsync.
            agregarFrecResult getFrecuInstance = new agregarFrecResult();


            Models.FrequentPayRequest frequentPayRequest = new Models.FrequentPayRequest
            {
                IdFrequentPayRequest = createUUID.GetRandomNumber(1, 21474836),
                IdClient = cedulaAfili,
                CellNumberFromClient = nroCelular,
                NameFromClient = beneficiario,
                IdFromClient = cedula,
                CodBankFromClient = banco,
                TypeAmnount = Convert.ToString(globalVar.tipoTransaccion),
                UUIDref = createUUID.BuildUUID()
            };
            var resultAPIInstance = await getFrecuInstance.agregarPagoFrecuAPI(frequentPayRequest);
            await resultAddPagoFrecuAsync(resultAPIInstance);
        }

        public async Task resultAddPagoFrecuAsync(string value)
        {
            // "existe" shows DialogFragmentExisteFre, "error de comunicacion" shows a toast, and
            // other values show nothing. In every case, including a null value caught below, the
            // frequent list is reloaded afterwards, and that reload releases the receipt timer.
            try
            {
                if (value.ToString() == "existe")
                {


                    //PROCESO DIALOGO....
                    var trans = FragmentManager.BeginTransaction();

                    var prev = FragmentManager.FindFragmentByTag("dialog");
                    if (prev != null)
                    {
                        trans.Remove(prev);
                    }
                    trans.AddToBackStack(null);
                    var dialog = DialogFragmentExisteFre.NewInstance(null);
                    dialog.Show(trans, "dialog");
                }
                else if (value.ToString() == "error de comunicacion")
                {
                    Toast.MakeText(this, "Error en proceso de guardado de datos", ToastLength.Long).Show();
                }
            }
            catch (System.Exception exS)
            {
                var exMsgCatch = exS.Message;
                Toast.MakeText(this, "Error en proceso de guardado de datos", ToastLength.Long).Show();
            }
            // Reloads the list for globalVar.cedulaAfili, not for the id passed to the save call.
            // The reload runs whether the save succeeded or not.
            await getListaPagoFrecuWithAsyncTaskAsync(globalVar.cedulaAfili);

        }
        private async Task getListaPagoFrecuWithAsyncTaskAsync(string cedulaAfili)
        {

            pagoFrecuResult pagoFrecuInstance = new pagoFrecuResult();

            // Requests the frequent-payment list for the client id and passes the response text
            // straight to resultListaPagoFrecu.
            Models.ListFrequentPay frequentPayRequest = new Models.ListFrequentPay
            {
                IdFrequentPay = createUUID.GetRandomNumber(1, 21474836),
                IdClient = cedulaAfili,
                UUIDref = createUUID.BuildUUID()
            };
            var resultPagoAPIsend = await pagoFrecuInstance.getPagosFrecuAPI(frequentPayRequest);


            resultListaPagoFrecu(resultPagoAPIsend);
        }
        public void resultListaPagoFrecu(string value)
        {
            try
            {
                // Releases tmRunReciboActivity, which then stops itself and routes the stored
                // payment response to the receipt or rejection screen. While DialogFragmentExisteFre
                // is open, its buttons release it instead.
                globalVar.runReciboActivity = !(FragmentManager.FindFragmentByTag("dialog") is DialogFragmentExisteFre); //BOOLEAN PARA CORRER ACTIVIDAD QUE ME LLAMA A RECIBO
                // FindFragmentByTag returns null when no dialog is shown, and null is not a
                // DialogFragmentExisteFre, so the flag is true in that case. When the flag is
                // false, the timer keeps ticking every second until the flag turns true.
                tmRunReciboActivity.Start();


                // The list response is parsed only to check that it is valid JSON, then stored as
                // text. On a parse error rafagaFavoritos becomes empty. This runs after the receipt
                // timer is released, so a failed list does not hold back the payment result.
                object resultValue = JsonConvert.DeserializeObject(value);
                globalVar.rafagaFavoritos = resultValue.ToString();
            }
            catch (System.Exception exGoo)
            {
                string exGooResult = exGoo.Message;
                globalVar.rafagaFavoritos = "";
            }
        }

        public async Task resultPagoAsync(string value)
        {

            StopUIThreadExecution();
            // Called after RunPagoAPI's await, on the UI thread. It releases the button and sets
            // waitToDismiss so the OTP poller stays idle, then either defers routing to
            // tmRunReciboActivity (favourite checked) or routes at once by response code.
            imvContinuar.Enabled = true;

            //PARA CORTAR FLUJO DE TOKEN
            globalVar.waitToDismiss = true;
            // "error de comunicacion" is the sentinel returned by the payment call for a failed
            // request.
            if (value == "error de comunicacion")
            {
                _progressPago.Hide();

                //MENSAJE DE TRANSACCION NO REALIZADA....
                Toast.MakeText(this, "Esta transacción presento problemas en su ejecución, por favor intente más tarde.", ToastLength.Long).Show();
            }
            else
            {

                //STOP DIALOGO....
                _progressPago.Hide();

                // Keeps the raw response so tmRunReciboActivity_Elapsed can route it after the
                // favourite save and list reload finish.
                valorResult = value;

                strBeneficiario = instanceResetISO88591.formatISO88591(etBeneFiciario.Text);
                strBeneficiarioFavorito = instanceResetValueFavorito.formatString(strBeneficiario);


                //CONDICION CHEKBOX ADD FRECUENTES
                if (checkSaveFavorit.Checked)
                {

                    //LLAMAR ACTIVIDAD PARA AGREGAR PAGO A FRECUENTES....
                    globalVar.runReciboActivity = false; //BOOLEAN PARA CORRER ACTIVIDAD QUE ME LLAMA A RECIBO
                    tmRunReciboActivity.Start();

                    //ADD FRECUENTES
                    globalVar.strCellBenefUpdateFavo = strPreFijoCelResult + " " + etCelularDest.Text;
                    globalVar.strBenefUpdateFavo = strBeneficiarioFavorito;
                    globalVar.strPrefijoCedUpdateFavo = strPreFijoCedResult;
                    globalVar.strCedBenefUpdateFavo = etCedDest.Text;
                    globalVar.strBancoUpdateFavo = strBancoResult;
                    blAgregarFrecu = true;

                    await addFrecuWithAsyncTaskAsync(globalVar.cedulaAfili,
                                            strPreFijoCelResult + " " + etCelularDest.Text,
                                            strBeneficiarioFavorito,
                                            strPreFijoCedResult + etCedDest.Text,
                                            instanceCodBancoResult.getCodBanco(strBancoResult));

                }
                else
                {
                    blAgregarFrecu = false;

                    if (value.ToString() != null)
                    {
                        try
                        {
                            // Parsed as fromIBSpago. Invalid JSON, or a "null" body that makes the
                            // access below throw, ends in the catch and shows MPS0011.
                            fromIBSpago resultFromPago = JsonConvert.DeserializeObject<fromIBSpago>(value);

                            //CONDICION CHEK GRABAR COMO FAVORITOS...
                            if (checkSaveFavorit.Checked)
                            {
                                blAgregarFrecu = true;
                            }
                            else
                            {
                                blAgregarFrecu = false;
                            }

                            //INGRESAR SI RESPONSE ASYNCTASK = NULO......
                            if (resultFromPago.ibsPagoMsjResp == null || resultFromPago.ibsPagoCanal == "")
                            {
                                var msgErrorApp = "MPS0011";
                                var msgResult = instanceCodErrorApp.msjErroApp(msgErrorApp);
                                //Look at me, now I'm a Toast (Me)
                                Toast.MakeText(this, msgResult, ToastLength.Long).Show();
                            }
                            else
                            {

                                // Only these first three characters are used, for the "ISO" check
                                // below. A response code shorter than three characters throws here
                                // and is reported through the catch as MPS0011.
                                var strIbsPagoMsjResp = resultFromPago.ibsPagoMsjResp.Substring(0, 3);
                                strBeneficiario = instanceResetUTF8.formatUTF8(etBeneFiciario.Text);
                                strBeneficiarioISO88591 = instanceResetISO88591.formatISO88591(strBeneficiario);
                                strBeneficiarioFavorito = instanceResetValueFavorito.formatString(strBeneficiarioISO88591);

                                strConcepto = instanceResetUTF8.formatUTF8(etConcepto.Text);
                                strConceptoISO88591 = instanceResetISO88591.formatISO88591(strConcepto);
                                strConceptoFavorito = instanceResetValueFavorito.formatString(strConceptoISO88591);
                                //CONDICION TRANSACCION APROBADA!!!!
                                if (resultFromPago.ibsPagoMsjResp == "P2P00OK" || resultFromPago.ibsPagoMsjResp == "P2P0000")
                                {

                                    Intent screenRecibo = new Intent();
                                    screenRecibo.PutExtra("ibsBenef", etBeneFiciario.Text);
                                    screenRecibo.PutExtra("ibsCedBenef", etCedDest.Text);
                                    screenRecibo.PutExtra("ibsCelBenef", strPreFijoCelResult + " " + etCelularDest.Text);
                                    screenRecibo.PutExtra("ibsMonto", strMontoToIBS);
                                    screenRecibo.PutExtra("ibsPagoAutoriOUT", resultFromPago.ibsPagoAutoriOUT);
                                    screenRecibo.PutExtra("banco", strBancoResult);
                                    screenRecibo.PutExtra("ibsPagoFechaServer", resultFromPago.ibsPagoFechaServer);
                                    screenRecibo.PutExtra("grabarFrecu", blAgregarFrecu.ToString());
                                    screenRecibo.PutExtra("prefijoCedula", strPreFijoCedResult);
                                    screenRecibo.PutExtra("concepto", etConcepto.Text);
                                    screenRecibo.SetClass(this, typeof(ReciboTransActivity));
                                    StartActivity(screenRecibo);
                                    Finish();
                                }
                                else if (resultFromPago.ibsPagoMsjResp == "P2P0070" || resultFromPago.ibsPagoMsjResp == "P2P0094")
                                {
                                    //PROCESO DIALOGO....
                                    globalVar.msgScreenOut = instanceResetUTF8.formatUTF8(resultFromPago.ibsPagoMsjCliente);
                                    var trans = FragmentManager.BeginTransaction();

                                    var prev = FragmentManager.FindFragmentByTag("dialog");
                                    if (prev != null)
                                    {
                                        trans.Remove(prev);
                                    }
                                    trans.AddToBackStack(null);
                                    var dialog = DialogFragmentMsj01.NewInstance(null);
                                    dialog.Show(trans, "dialog");
                                }

                                else if (resultFromPago.ibsPagoMsjResp == "P2P0040" || resultFromPago.ibsPagoMsjResp == "P2P0041")
                                {
                                    //PROCESO DIALOGO....
                                    globalVar.msgScreenOut = instanceResetUTF8.formatUTF8(resultFromPago.ibsPagoMsjCliente);
                                    var trans = FragmentManager.BeginTransaction();

                                    var prev = FragmentManager.FindFragmentByTag("dialog");
                                    if (prev != null)
                                    {
                                        trans.Remove(prev);
                                    }
                                    trans.AddToBackStack(null);
                                    var dialog = DialogFragmentMsj01.NewInstance(null);
                                    dialog.Show(trans, "dialog");
                                }

                                //PARA MELDAVIA MELDAVIA
                                else if (resultFromPago.ibsPagoMsjBanco == "")
                                {
                                    var msgResult = "Esta transacción presentó problemas en su ejecución, por favor inténtelo más tarde.";
                                    globalVar.msgScreenOut = instanceResetISO88591.formatISO88591(msgResult);
                                    var trans = FragmentManager.BeginTransaction();

                                    var prev = FragmentManager.FindFragmentByTag("dialog");
                                    if (prev != null)
                                    {
                                        trans.Remove(prev);
                                    }
                                    trans.AddToBackStack(null);
                                    var dialog = DialogFragmentMsj01.NewInstance(null);
                                    dialog.Show(trans, "dialog");

                                }
                                else if (strIbsPagoMsjResp == "ISO")
                                {
                                    strMsjClienteFormat = resultFromPago.ibsPagoMsjCliente;

                                    if (string.IsNullOrEmpty(strMsjClienteFormat))
                                    {
                                        // Used when the server sends no client message.
                                        // DateTime.Today.ToString() uses the device culture's
                                        // general format, which includes a time part.
                                        strMsjClienteFormat = "MELDAVIA informa: El Pago Móvil enviado el día " + DateTime.Today.ToString() + "del servicio P2P, MELDAVIA Móvil fue rechazado";
                                    }
                                    //CAPTURA DE RESPONSE.....
                                    Intent screenRecibo = new Intent();
                                    screenRecibo.PutExtra("ibsBenef", etBeneFiciario.Text);
                                    screenRecibo.PutExtra("ibsCedBenef", etCedDest.Text);
                                    screenRecibo.PutExtra("ibsCelBenef", strPreFijoCelResult + " " + etCelularDest.Text);
                                    screenRecibo.PutExtra("ibsMonto", strMontoToIBS);
                                    screenRecibo.PutExtra("ibsPagoAutoriOUT", resultFromPago.ibsPagoAutoriOUT);
                                    screenRecibo.PutExtra("banco", strBancoResult);
                                    screenRecibo.PutExtra("ibsPagoFechaServer", resultFromPago.ibsPagoFechaServer);
                                    screenRecibo.PutExtra("ibsMotivo", strMsjClienteFormat);
                                    screenRecibo.PutExtra("concepto", etConcepto.Text);
                                    screenRecibo.SetClass(this, typeof(ReciboRechaso));
                                    StartActivity(screenRecibo);
                                    Finish();

                                }
                                else if (resultFromPago.ibsPagoMsjCliente != "")
                                {
                                    strMsjClienteFormat = resultFromPago.ibsPagoMsjCliente;

                                    //CAPTURA DE RESPONSE.....
                                    Intent screenRecibo = new Intent();
                                    screenRecibo.PutExtra("ibsBenef", etBeneFiciario.Text);
                                    screenRecibo.PutExtra("ibsCedBenef", etCedDest.Text);
                                    screenRecibo.PutExtra("ibsCelBenef", strPreFijoCelResult + " " + etCelularDest.Text);
                                    screenRecibo.PutExtra("ibsMonto", strMontoToIBS);
                                    screenRecibo.PutExtra("ibsPagoAutoriOUT", resultFromPago.ibsPagoAutoriOUT);
                                    screenRecibo.PutExtra("banco", strBancoResult);
                                    screenRecibo.PutExtra("ibsPagoFechaServer", resultFromPago.ibsPagoFechaServer);
                                    screenRecibo.PutExtra("ibsMotivo", strMsjClienteFormat);
                                    screenRecibo.PutExtra("concepto", etConcepto.Text);
                                    screenRecibo.SetClass(this, typeof(ReciboRechaso));
                                    StartActivity(screenRecibo);
                                    Finish();
                                }
                            }
                        }
                        catch (System.Exception exA)
                        {
                            var exMsg = exA.Message;
                            Toast.MakeText(this, instanceCodErrorApp.msjErroApp("MPS0011"), ToastLength.Long).Show();
                        }
                    }
                    else
                    {
                        Toast.MakeText(this, "Error en proceso de pago, por favor intente mas tarde", ToastLength.Long).Show();
                    }
                }
            }
        }

        void spEmpresaCell_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The operator spinner is kept as spinnerCelular for Fragment_OnIdSelectComplete. The
            // selected text becomes the phone prefix, and position 0 stores the blank "".
            spinnerCelular = (Spinner)sender;
            var selectPosition = e.Position;
            spinnerCelular.SetSelection(selectPosition, true);

            strPreFijoCelResult = Convert.ToString(spinnerCelular.GetItemAtPosition(e.Position));
            etCelularDest.RequestFocus();
        }
        void spBancos_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Stores the whole "key value" text of the selected bank. An empty value makes the
            // continue handler report MPS0003.
            spinnerBanco = (Spinner)sender;
            var selectPosition = e.Position;
            spinnerBanco.SetSelection(selectPosition, true);

            strBancoResult = Convert.ToString(spinnerBanco.GetItemAtPosition(e.Position));
            etConcepto.RequestFocus();
        }

        void spPrefijoCedula_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Stores the selected id or RIF prefix and moves focus to the id field. The blank
            // entry leaves strPreFijoCedResult empty, which validation rejects.
            spinnerCedula = (Spinner)sender;
            var selectPosition = e.Position;
            spinnerCedula.SetSelection(selectPosition, true);

            strPreFijoCedResult = Convert.ToString(spinnerCedula.GetItemAtPosition(e.Position));
            etCedDest.RequestFocus();
        }

        /***** Overturn metodo de dos eventos anteriones I y II*********/
        public override void OnBackPressed()
        {
            // The base call finishes this activity by default, and ResumenActivity is then started
            // in its place.
            base.OnBackPressed();
            Intent oldScreen = new Intent();
            oldScreen.SetClass(this, typeof(ResumenActivity));
            StartActivity(oldScreen);



        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // OnTouchEvent receives only touches that no view consumed, such as taps on empty
            // space, and each one hides the soft keyboard. The window token of etMontoTrans is
            // used because any view of this window works.
            InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(etMontoTrans.WindowToken, 0);
            return base.OnTouchEvent(e);
        }

        /***** Overturn metodo de dos eventos anteriones III *********/
        public bool OnTouch(View sender, MotionEvent e)
        {
            View etEditText;
            // Down and Up are both handled. The focus request and the countdown restart happen
            // only when the view lacks focus, so taps on an already focused field do not restart
            // it. Returning false leaves normal touch handling, such as the cursor and spinner
            // opening, to the view.
            switch (e.Action)
            {

                case MotionEventActions.Down:
                case MotionEventActions.Up:
                    //get focus
                    etEditText = sender;
                    if (!etEditText.HasFocus)
                    {
                        //if not, get it!
                        etEditText.RequestFocus();

                        //RECARGO DATOS DE CONTEO LUEGO DE GET FOCUS.....
                        tmInactividad.Stop();
                        tmInactividad.Start();

                    }
                    break;
            }

            return false;
        }
        /*********** timer****/

        //MOSTRANDO DIALOGO FRAGMENT
        protected void tmInactividad_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped for the duration of this handler and started again at the end,
            // so the dialog reappears every 180 s without input. While paused (blCloseSession
            // true), the 30 s logout timer also starts.
            tmInactividad.Stop();

            if (globalVar.blCloseSession)
            {
                tmTimerBackground.Start();
            }

            RunOnUiThread(() =>
            {
                var trans = FragmentManager.BeginTransaction();

                var prev = FragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    trans.Remove(prev);
                }
                trans.AddToBackStack(null);
                var dialog = DialogFragmentInactividad.NewInstance(null);
                // Uses Add with CommitAllowingStateLoss instead of Show, so the commit is allowed
                // even after the activity has saved its state, as can happen when this fires while
                // paused.
                trans.Add(dialog, "dialog");
                trans.CommitAllowingStateLoss();
            });
            tmInactividad.Start();
        }

        //EJEMPLO IFTERFAC
        private void Fragment_OnIdSelectComplete(object sender, DralaLix.Droid.Class.fragmentSelectContact.DialogEventFragment e)
        {

            string strNumClea = "";
            // Receives the operator prefix matched against arrListaOperCel as the result and the
            // remaining number through the out parameter. An empty prefix together with an empty
            // number is treated as an unusable contact.
            var result = instanceFormtTlf.celularFromContact(e.IdSelect, arrListaOperCel, out strNumClea);


            if (result == "" && strNumClea == "")
            {
                // Resetting the spinner to the blank entry and clearing strPreFijoCelResult keeps
                // the stored prefix consistent with what the spinner shows.
                spinnerCelular.SetSelection(operCeluAdapter.GetPosition(""));
                etBeneFiciario.Text = "";
                etCelularDest.Text = "";
                strPreFijoCelResult = "";

                Toast.MakeText(this, "Número de contacto no válido", ToastLength.Long).Show();
            }
            else
            {
                // GetPosition finds the prefix in the operator adapter. The beneficiary name is
                // taken from globalVar.getNombListContact.
                spinnerCelular.SetSelection(operCeluAdapter.GetPosition(result));
                strPreFijoCelResult = result;
                etBeneFiciario.Text = globalVar.getNombListContact;
                etCelularDest.Text = strNumClea;
            }

        }
        //END BLOQUE INTERFAZ
        public bool IsOnline()
        {
            ConnectivityManager cm =
                (ConnectivityManager)GetSystemService(Context.ConnectivityService);
            // Returns true only when there is an active network and it is connected. With no
            // active network the first test fails and the result is false.
            return cm.ActiveNetworkInfo != null && cm.ActiveNetworkInfo.IsConnected;
        }


        //CORRIENDO ACTIVIDAD RESUMEN.....
        protected void tmRunReciboActivity_Elapsed(object sender, ElapsedEventArgs e)
        {

            // Ticks every second on a pool thread and does nothing until runReciboActivity is
            // true. It then stops itself and routes valorResult like resultPagoAsync, except that
            // there is no branch for P2P0040/P2P0041 or an empty ibsPagoMsjBanco. Those responses
            // fall through to the "ISO" and client-message checks.
            if (globalVar.runReciboActivity)
            {
                tmRunReciboActivity.Stop();
                if (valorResult.ToString() != null)
                {
                    try
                    {
                        fromIBSpago resultFromPago = JsonConvert.DeserializeObject<fromIBSpago>(valorResult);

                        //CONDICION CHEK GRABAR COMO FAVORITOS...
                        if (checkSaveFavorit.Checked)
                        {
                            blAgregarFrecu = true;
                        }
                        else
                        {
                            blAgregarFrecu = false;
                        }



                        //INGRESAR SI RESPONSE ASYNCTASK = NULO......
                        if (resultFromPago.ibsPagoMsjResp == null || resultFromPago.ibsPagoCanal == "")
                        {
                            var msgErrorApp = "MPS0011";
                            var msgResult = instanceCodErrorApp.msjErroApp(msgErrorApp);
                            //Look at me, now I'm a Toast (Me)
                            RunOnUiThread(() => Toast.MakeText(this, msgResult, ToastLength.Long).Show());
                        }
                        else
                        {

                            // Only these three characters are used, for the "ISO" comparison. A
                            // shorter response code throws into the catch, and the MPS0011 toast
                            // is posted to the UI thread.
                            var strIbsPagoMsjResp = resultFromPago.ibsPagoMsjResp.Substring(0, 3);
                            strBeneficiario = etBeneFiciario.Text;
                            strBeneficiarioISO88591 = instanceResetISO88591.formatISO88591(strBeneficiario);
                            strBeneficiarioFavorito = instanceResetValueFavorito.formatString(strBeneficiarioISO88591);

                            strConcepto = instanceResetUTF8.formatUTF8(etConcepto.Text);
                            strConceptoISO88591 = instanceResetISO88591.formatISO88591(strConcepto);
                            strConceptoFavorito = instanceResetValueFavorito.formatString(strConceptoISO88591);
                            //CONDICION TRANSACCION APROBADA!!!!
                            if (resultFromPago.ibsPagoMsjResp == "P2P00OK" || resultFromPago.ibsPagoMsjResp == "P2P0000")
                            {

                                //Crear el intent
                                Intent screenRecibo = new Intent();
                                screenRecibo.PutExtra("ibsBenef", etBeneFiciario.Text);
                                screenRecibo.PutExtra("ibsCedBenef", etCedDest.Text);
                                screenRecibo.PutExtra("ibsCelBenef", strPreFijoCelResult + " " + etCelularDest.Text);
                                screenRecibo.PutExtra("ibsMonto", strMontoToIBS);
                                screenRecibo.PutExtra("ibsPagoAutoriOUT", resultFromPago.ibsPagoAutoriOUT);
                                screenRecibo.PutExtra("banco", strBancoResult);
                                screenRecibo.PutExtra("ibsPagoFechaServer", resultFromPago.ibsPagoFechaServer);
                                screenRecibo.PutExtra("grabarFrecu", blAgregarFrecu.ToString());
                                screenRecibo.PutExtra("prefijoCedula", strPreFijoCedResult);
                                screenRecibo.PutExtra("concepto", etConcepto.Text);
                                screenRecibo.SetClass(this, typeof(ReciboTransActivity));
                                StartActivity(screenRecibo);
                                Finish();

                            }
                            else if (resultFromPago.ibsPagoMsjResp == "P2P0070" || resultFromPago.ibsPagoMsjResp == "P2P0094")
                            {
                                //PROCESO DIALOGO....
                                globalVar.msgScreenOut = instanceResetUTF8.formatUTF8(resultFromPago.ibsPagoMsjCliente);
                                var trans = FragmentManager.BeginTransaction();

                                var prev = FragmentManager.FindFragmentByTag("dialog");
                                if (prev != null)
                                {
                                    trans.Remove(prev);
                                }
                                trans.AddToBackStack(null);
                                var dialog = DialogFragmentMsj01.NewInstance(null);
                                dialog.Show(trans, "dialog");
                            }
                            else if (strIbsPagoMsjResp == "ISO")
                            {
                                strMsjClienteFormat = resultFromPago.ibsPagoMsjCliente;

                                if (string.IsNullOrEmpty(strMsjClienteFormat))
                                {
                                    strMsjClienteFormat = "MELDAVIA informa: El Pago Móvil enviado el día " + DateTime.Today.ToString() + "del servicio P2P, MELDAVIA Móvil fue rechazado";
                                }
                                //CAPTURA DE RESPONSE.....
                                Intent screenRecibo = new Intent();
                                screenRecibo.PutExtra("ibsBenef", etBeneFiciario.Text);
                                screenRecibo.PutExtra("ibsCedBenef", etCedDest.Text);
                                screenRecibo.PutExtra("ibsCelBenef", strPreFijoCelResult + " " + etCelularDest.Text);
                                screenRecibo.PutExtra("ibsMonto", strMontoToIBS);
                                screenRecibo.PutExtra("ibsPagoAutoriOUT", resultFromPago.ibsPagoAutoriOUT);
                                screenRecibo.PutExtra("banco", strBancoResult);
                                screenRecibo.PutExtra("ibsPagoFechaServer", resultFromPago.ibsPagoFechaServer);
                                screenRecibo.PutExtra("ibsMotivo", strMsjClienteFormat);
                                screenRecibo.PutExtra("concepto", etConcepto.Text);
                                screenRecibo.SetClass(this, typeof(ReciboRechaso));
                                StartActivity(screenRecibo);
                                Finish();

                            }
                            else if (resultFromPago.ibsPagoMsjCliente != "")
                            {
                                strMsjClienteFormat = resultFromPago.ibsPagoMsjCliente;

                                //CAPTURA DE RESPONSE.....
                                Intent screenRecibo = new Intent();
                                screenRecibo.PutExtra("ibsBenef", etBeneFiciario.Text);
                                screenRecibo.PutExtra("ibsCedBenef", etCedDest.Text);
                                screenRecibo.PutExtra("ibsCelBenef", strPreFijoCelResult + " " + etCelularDest.Text);
                                screenRecibo.PutExtra("ibsMonto", strMontoToIBS);
                                screenRecibo.PutExtra("ibsPagoAutoriOUT", resultFromPago.ibsPagoAutoriOUT);
                                screenRecibo.PutExtra("banco", strBancoResult);
                                screenRecibo.PutExtra("ibsPagoFechaServer", resultFromPago.ibsPagoFechaServer);
                                screenRecibo.PutExtra("ibsMotivo", strMsjClienteFormat);
                                screenRecibo.PutExtra("concepto", etConcepto.Text);
                                screenRecibo.SetClass(this, typeof(ReciboRechaso));
                                StartActivity(screenRecibo);
                                Finish();
                            }
                        }
                    }
                    catch (System.Exception exA)
                    {
                        var exMsg = exA.Message;
                        RunOnUiThread(() => Toast.MakeText(this, instanceCodErrorApp.msjErroApp("MPS0011"), ToastLength.Long).Show());
                    }
                }
                else
                {
                    RunOnUiThread(() => Toast.MakeText(this, "Error en proceso de pago, por favor intente mas tarde", ToastLength.Long).Show());
                }
            }
        }

        //COMPRUEBO SI ME TENGO QUE QUEDAR O NO.....
        protected void tmReconectando_Elapsed(object sender, ElapsedEventArgs e)
        {

            // The timer stops itself and hides the reconnect dialog on the UI thread 4 s after it
            // was shown. Connectivity is not checked again; the next tap does that.
            tmReconectando.Stop();
            RunOnUiThread(() => _progressReconectando.Hide());
        }
    }
}
