/*
 * Runs the login screen. It upper-cases the password, hashes it with SHA-256 and sends it with the
 * user name through login.loginResultAsync, then resultLoginAsync routes the reply either to
 * ResumenActivity or to a message followed by a session close. Each accepted OK click also sends
 * six lookup requests at the same time (two bank lists, phone operators, ID prefixes, RIF prefixes
 * and parameters), and each resultX method parses its reply into a field of the static globalVar
 * class. Most of them set that field to null when parsing fails. All state passes through
 * globalVar, and globalVar.hashIdLogin must be set before CerrarSesionAccinAsync runs because that
 * method reads it. Several failure paths end the whole app with FinishAffinity followed by
 * Process.KillProcess.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using DralaLix.Droid.Activitys;
using DralaLix.Droid.Class;
using DralaLix.Droid.Models;
using DralaLix.Droid.Utils;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Android.Util;
using Android.Telephony;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Net;
using Xamarin.Essentials;

namespace DralaLix.Droid
{
    /// <summary>
    /// Portrait-only activity that other apps cannot start. OnCreate wires every view, and the OK
    /// handler drives the login sequence that runs through the rest of the class.
    /// </summary>
    [Android.App.Activity(ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]
    public class LoginActivity : Activity
    {
        /// <summary>
        /// Credential inputs. Almost every rejection branch in resultLoginAsync clears both fields
        /// and moves focus back to etUsuario, so the user has to type both again.
        /// </summary>
        EditText etUsuario, etClave;
        Button btOK, btCancelar;
        ImageView imgLogo, imgInfo, imgRedesSociales;
        /// <summary>
        /// Output of instanceCifrado.sha256_hash for the upper-cased password from the latest OK
        /// click. It is sent as LoginHome.HashApp.
        /// </summary>
        String strClaveHash;
        /// <summary>
        /// Helper objects created once for each activity instance. instanceUserTerminos and
        /// instanceParametrosP2P are overwritten by resultUserTerm and resultListaParametros, so
        /// they hold only the most recent reply.
        /// </summary>
        private readonly cifrado instanceCifrado = new cifrado();
        private readonly ipData instanceIpData = new ipData();
        private readonly codErrorApp instanceCodErrorApp = new codErrorApp();
        private readonly resetUTF8 instanceResetUTF8 = new resetUTF8();
        private readonly resetISO88591 instanceISO88591 = new resetISO88591();
        private readonly first_lastDayMonth instanceFirstLastDayMonth = new first_lastDayMonth();
        private readonly formatFecha instanceFormatFecha = new formatFecha();
        private readonly parametrosP2P instanceParametrosP2P = new parametrosP2P();
        private readonly userTerminos instanceUserTerminos = new userTerminos();
        /// <summary>
        /// Provides the random numeric request ids and the UUIDref strings placed on every outgoing
        /// request in this class.
        /// </summary>
        private CreateUUID createUUID = new CreateUUID();
        /// <summary>
        /// Reassigned on every OK click that passes validation, so this field refers only to the
        /// dialog from the latest click.
        /// </summary>
        private ProgressDialog _progressLogin;

        /// <summary>
        /// Builds the screen, records its size, resets two session flags and attaches the click
        /// handlers. Nothing here waits for the network; every request starts from a button.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {

            // Window features must be requested before SetContentView. Android throws if a feature
            // is requested after content has been added, so this order must stay.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_login);

            //Tamaño de la pantalla
            DisplayMetrics metrics = this.Resources.DisplayMetrics;
            // Stores the screen size in dp in globalVar for other screens. Example: 1080 px wide
            // at density 2.75 gives 392.7, which truncates to 392.
            globalVar.widthScreenDevice = this.ConvertPixelsToDp(metrics.WidthPixels);
            globalVar.heightScreenDevice = this.ConvertPixelsToDp(metrics.HeightPixels);

            etUsuario = FindViewById<EditText>(Resource.Id.etUsuario);
            etClave = FindViewById<EditText>(Resource.Id.etClave);

            btOK = FindViewById<Button>(Resource.Id.btOK);
            btCancelar = FindViewById<Button>(Resource.Id.btCancelar);
            imgLogo = FindViewById<ImageView>(Resource.Id.imgLogo);
            imgInfo = FindViewById<ImageView>(Resource.Id.imgInfo);
            imgRedesSociales = FindViewById<ImageView>(Resource.Id.imgRedesSociales);

            // Both flags are reset to false whenever the login screen is created, so values left
            // from an earlier session do not carry into this one.
            globalVar.blCloseSession = false;
            globalVar.isMsjNoFiliado = false;
            // A DNS refresh timeout of 0 makes ServicePointManager treat cached DNS results as
            // already expired. New connections therefore resolve host names again.
            System.Net.ServicePointManager.DnsRefreshTimeout = 0;
            // Counts OK clicks. It starts at 1 and is incremented before the empty-field check, so
            // only a first click with empty fields (the counter becomes 2) shows the prompt. Any
            // later click with empty fields returns silently, even if earlier clicks had filled
            // fields.
            int intIncrem = 1;

            // Only warns. The OK handler checks connectivity again, so the screen still works once
            // the network returns.
            if (IsOnline() == false)
            {
                Toast.MakeText(this, "Disculpe no posee conexión a internet, verifique y vuelva a intentarlo", ToastLength.Long).Show();
            }

            // resultUserTerm sets this to "1" when the stored estado is "0" or when its parsing
            // fails. Because globalVar outlives the activity, the reminder appears when the screen
            // is reopened after such a login.
            if (globalVar.strLayoutTerminos == "1")
            {
                Toast.MakeText(this, "Debe aceptar los Términos y Condiciones para ingresar", ToastLength.Short).Show();
            }

            // The login sequence, in this order: validate, hash, send the login and await the
            // reply, fetch the six lookups together, then hand the login reply to
            // resultLoginAsync. Because it is an async lambda, its continuations resume on the UI
            // thread, so the Toasts and view changes further down run there.
            btOK.Click += async (a, d) =>
            {

                if (IsOnline() == false)
                {
                    Toast.MakeText(this, "Disculpe no posee conexión a internet, verifique y vuelva a intentarlo", ToastLength.Long).Show();
                    return;
                }

                // Incremented on every click that gets past the connectivity check, whether or not
                // the fields are filled.
                intIncrem++;

                // Trace: first click with an empty password makes intIncrem 2, shows the prompt
                // and returns. A second empty click makes it 3 and returns with no message and no
                // request.
                if (etUsuario.Text == "" || etClave.Text == "" || etUsuario.Text == null || etClave.Text == null)
                {
                    if (intIncrem <= 2)
                    {
                        Toast.MakeText(this, "Por favor ingrese usuario y clave", ToastLength.Long).Show();
                        return;
                    }
                    return;
                }

                // The password is upper-cased before hashing, so "abc1" and "ABC1" give the same
                // hash, and a password is sent only in hashed form.
                strClaveHash = instanceCifrado.sha256_hash(etClave.Text.ToUpper());

                // This progress dialog is hidden in resultLoginAsync, whatever the response.
                _progressLogin = ProgressDialog.Show(this, "", "Iniciando sesión...");

                LoginHome loginHome = new LoginHome();
                // The request id is a random number from GetRandomNumber with bounds 1 and
                // 21474836, not a counter, so ids are not ordered between requests.
                loginHome.IdLoginHome = createUUID.GetRandomNumber(1, 21474836);
                loginHome.UserName = etUsuario.Text;
                loginHome.HashApp = strClaveHash;
                // Takes whatever globalVar.publicIp holds at this moment; this class never assigns
                // it.
                loginHome.PublicIP = globalVar.publicIp;
                loginHome.UUIDref = "MELDAVIA-version-" + createUUID.BuildUUID();

                login varLogin = new login();
                // The login reply is awaited before any lookup starts, so lookup traffic never
                // overlaps the login call itself.
                string resultJson = await varLogin.loginResultAsync(loginHome);

                // The six lookups start together and each one writes a different globalVar field,
                // so they do not overwrite one another. They run whatever the login reply says.
                Task tskBancos = listaBancosWithAsyncTaskAsync();
                Task tskOperCel = listaOperCelWithAsyncTaskAsync();
                Task tskPrefijoCed = listaPrefijoCedWithAsyncTaskAsync();
                Task tskParametros = listaParametrosWithAsyncTaskAsync();
                Task tskPrefijoRif = listaPrefijoRifWithAsyncTaskAsync();
                Task tskBancos01 = listaBancos01WithAsyncTaskAsync();

                // resultLoginAsync runs only after all six lookups have finished. ResumenActivity
                // is therefore opened with the bank, operator, prefix and parameter data already
                // stored, or with those fields set to null where parsing failed.
                await Task.WhenAll(tskBancos, tskOperCel, tskPrefijoCed, tskParametros, tskPrefijoRif, tskBancos01);
                await resultLoginAsync(resultJson);

            };

            // Clears both inputs and shows DialogFragmentMsj. Any fragment already tagged "dialog"
            // is removed in the same transaction, so only one dialog with that tag is present at a
            // time.
            btCancelar.Click += delegate
            {
                etClave.Text = "";
                etUsuario.Text = "";

                // AddToBackStack(null) lets the back button undo this transaction and dismiss the
                // dialog before OnBackPressed would kill the process.
                var trans = FragmentManager.BeginTransaction();
                Fragment prev = FragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    trans.Remove(prev);
                }
                trans.AddToBackStack(null);
                var dialogFragmentMsj = DialogFragmentMsj.NewInstance(null);
                dialogFragmentMsj.Show(trans, "dialog");
            };

           

            // Same single-dialog pattern as the cancel button, but shows DialogFragmentVersion and
            // keeps the typed credentials.
            imgLogo.Click += delegate
            {

                var trans = FragmentManager.BeginTransaction();
                Fragment prev = FragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    trans.Remove(prev);
                }
                trans.AddToBackStack(null);
                var dialogFragmentVersion = DialogFragmentVersion.NewInstance(null);
                dialogFragmentVersion.Show(trans, "dialog");
            };

            // Opens InfoActivity and finishes this activity, so going back from InfoActivity does
            // not return to this login instance.
            imgInfo.Click += delegate
            {
                Intent intent = new Intent();
                intent.SetClass(this, typeof(InfoActivity));
                this.StartActivity(intent);
                this.Finish();
            };

          

            // Opens EscribenosActivity and finishes this screen, the same way the info icon does.
            imgRedesSociales.Click += delegate
            {
                Intent intent = new Intent();
                intent.SetClass(this, typeof(EscribenosActivity));
                this.StartActivity(intent);
                this.Finish();
            };
        }

        /// <summary>
        /// Divides by the density factor and truncates toward zero. Example: 720 px at density 2.0
        /// gives 360, and 721 px also gives 360. Resources here goes through the override at the
        /// end of the class.
        /// </summary>
        private int ConvertPixelsToDp(float pixelValue)
        {
            return (int)((pixelValue) / Resources.DisplayMetrics.Density);
        }

        /// <summary>
        /// Sends the terms status for one client id. The rejection branches of resultLoginAsync
        /// call it with "0". The reply is awaited but not read.
        /// </summary>
        private async Task updateTermWithAsyncTaskAsync(string cedulaAfiliadoIn, string estadoIN)
        {

            updateTerminosResult srvInstance = new updateTerminosResult();
            Conditions conditions = new Conditions();
            conditions.IdCondition = createUUID.GetRandomNumber(1, 21474836);
            conditions.IdClient = cedulaAfiliadoIn;
            conditions.Status = estadoIN;
            conditions.UUIDref = createUUID.BuildUUID();

            await srvInstance.updateTerminosAPI(conditions);
        }

        /// <summary>
        /// Sends a DetectID lookup for the client id and passes the reply string to
        /// resultDetectIdUser, which stores the outcome in globalVar.
        /// </summary>
        private async Task checkUserExistsInDetectIDsync(string cedulaAfiliadoIn) 
        {
            DetectIDrequest srvInstance = new DetectIDrequest();
            DetectIDModel detectIDModel = new DetectIDModel();
            detectIDModel.UserDetectID = cedulaAfiliadoIn;
            // ChannelID and OTPcode are sent empty; only the user id and a new UUIDref identify
            // this request.
            detectIDModel.ChannelID = "";
            detectIDModel.OTPcode = "";
            detectIDModel.UUIDref = createUUID.BuildUUID();

            resultDetectIdUser(await srvInstance.getRetrieveClientServiceInfo(detectIDModel));
        }

        /// <summary>
        /// Parses the DetectID reply into UserDetectResponse, stores the channel data in globalVar,
        /// and picks globalVar.codeDetectId from PostClientStatus.
        /// </summary>
        public void resultDetectIdUser(string value)
        {
            try
            {
                UserDetectResponse jsonResult = JsonConvert.DeserializeObject<UserDetectResponse>(value);
                // These two fields are stored before the status is checked, so they take the new
                // values even when the status matches neither case below.
                globalVar.clientCanales = jsonResult.PostClientChannel;
                globalVar.clientCanalesStatus = jsonResult.PostClientChannelMailStatus;

                // Trace: status "1010" with a clientCanalesStatus of length 1 gives "915", and any
                // other length gives "914". Status "1013" gives "904". Any other status leaves
                // codeDetectId at its previous value.
                if (jsonResult.PostClientStatus == "1010")
                {
                    if (globalVar.clientCanalesStatus.Length == 1)
                    {
                        globalVar.codeDetectId = "915";
                    }
                    else
                    {
                        globalVar.codeDetectId = "914";
                    }
                }
                else if (jsonResult.PostClientStatus == "1013")
                {
                    globalVar.codeDetectId = "904";
                }
            }
            catch (System.Exception ex)
            {
                // Parse failures and a null clientCanalesStatus both end here. The exception text
                // is shown to the user and codeDetectId is not changed.
                String msg;
                msg = ex.Message;
                Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
            }

        }

        /// <summary>
        /// Requests the stored terms record for the client, always with Status "A", and hands the
        /// reply to resultUserTerm.
        /// </summary>
        private async Task terminosWithAsyncTaskAsync(string cedulaAfiliadoIn)
        {

            terminosResult srvInstance = new terminosResult();
            Conditions conditions = new Conditions();
            conditions.IdCondition = createUUID.GetRandomNumber(1, 21474836);
            conditions.IdClient = cedulaAfiliadoIn;
            conditions.Status = "A";
            conditions.UUIDref = createUUID.BuildUUID();

            resultUserTerm(await srvInstance.getTerminosAPI(conditions));
        }

        /// <summary>
        /// Reads cedAfiliado and estado from the first row of the terms reply and sets
        /// globalVar.strLayoutTerminos to "0" or "1". OnCreate reads that flag the next time the
        /// screen is built.
        /// </summary>
        public void resultUserTerm(string value)
        {
            try
            {

                // Parsing once without a type and then again from obj.ToString() accepts either a
                // JSON array or a JSON string whose text is that array. Each element becomes a
                // string-to-string dictionary.
                var obj = JsonConvert.DeserializeObject(value);
                List<Dictionary<string, string>> jsonResult = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(obj.ToString());
                // Keys each row by its first value. Two rows sharing a first value make
                // ToDictionary throw, and an empty list makes First throw below. Both cases go to
                // the catch, which sets the flag to "1".
                var dicReuslt = jsonResult.ToDictionary(d => d.Values.First());

                // Only this first entry is read; any further rows are ignored.
                var keyPair = dicReuslt.First();

                // A row without a cedAfiliado or estado key throws KeyNotFoundException, which
                // also leads to the catch.
                instanceUserTerminos.cedAfiliado = keyPair.Value["cedAfiliado"];
                instanceUserTerminos.estado = keyPair.Value["estado"];

                // Rules: a non-empty cedAfiliado with estado "1" gives "0", and with estado "0"
                // gives "1". An empty cedAfiliado or any other estado leaves
                // globalVar.strLayoutTerminos unchanged.
                if (instanceUserTerminos.cedAfiliado != "" && instanceUserTerminos.estado == "1")
                {
                    globalVar.strLayoutTerminos = "0";
                }
                else if (instanceUserTerminos.cedAfiliado != "" && instanceUserTerminos.estado == "0")
                {
                    globalVar.strLayoutTerminos = "1";
                }
            }
            catch (System.Exception ex)
            {
                String msg;
                msg = ex.Message;
                Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
                // Any failure counts as terms not accepted, so the reminder toast appears the next
                // time OnCreate runs.
                globalVar.strLayoutTerminos = "1";
            }
        }

        /// <summary>
        /// Sends the session-close request and returns true once it completes. Any exception from
        /// the request reaches the caller, and every caller wraps this call in try/catch.
        /// </summary>
        private async Task<Boolean> CerrarSesionAccinAsync()
        {
            estadoSesion srvInstance = new estadoSesion();
            StatusSessionRequest sessionInstance = new StatusSessionRequest();

            sessionInstance.IdStatusSession = createUUID.GetRandomNumber(1, 21474836);
            sessionInstance.UUIDref = createUUID.BuildUUID();
            // Reads the shared session hash, so callers must store homeBankHashSesion in
            // globalVar.hashIdLogin first. Each branch of resultLoginAsync does that before
            // calling.
            sessionInstance.HashSession = globalVar.hashIdLogin;

            await srvInstance.CerrarSesionAPI(sessionInstance);
            return true;
        }

        /// <summary>
        /// Handles the login reply. The exact text "error de comunicacion" skips parsing entirely.
        /// Otherwise the reply is parsed into fromIBSLoginP2P and exactly one branch of the else-if
        /// chain runs, chosen by ibsCodResp and ibsCodResp01, then by ibsMsjCliente. Branch order
        /// matters because several conditions overlap.
        /// </summary>
        public async Task resultLoginAsync(string value)
        {
            // value is compared with this exact text; any other string, including malformed JSON,
            // goes into the parsing path.
            if (value.ToString() != "error de comunicacion")
            {
                try
                {
                    // The dialog is hidden before parsing, so a parse failure still leaves the
                    // screen usable while the catch runs.
                    _progressLogin.Hide();
                    fromIBSLoginP2P jsonResult = JsonConvert.DeserializeObject<fromIBSLoginP2P>(value);
                    Android.Util.Log.Info("rafaga-loin", jsonResult.ToString());

                    // Shows at most one of the two web-service errors, checking errorWShomebanking
                    // first. There is no return, so the code checks below still run and may show a
                    // second message and close the session.
                    if (jsonResult.errorWShomebanking != null || jsonResult.errorWSloginptop != null || jsonResult.ibsMsjCliente != null)
                    {
                      
                        if (jsonResult.errorWShomebanking != null)
                        {
                            Toast.MakeText(this, jsonResult.errorWShomebanking, ToastLength.Long).Show();
                            etUsuario.Text = "";
                            etClave.Text = "";
                            etUsuario.RequestFocus();

                        }
                        else if (jsonResult.errorWSloginptop != null)
                        {
                            Toast.MakeText(this, jsonResult.errorWSloginptop, ToastLength.Long).Show();
                            etUsuario.Text = "";
                            etClave.Text = "";
                            etUsuario.RequestFocus();
                        }


                    }

                    // Runs when either of the two codes matches. The terms check and the DetectID
                    // lookup are awaited before anything is stored, so their globalVar results are
                    // in place when ResumenActivity opens.
                    if (jsonResult.ibsCodResp == "P2P0000" || jsonResult.ibsCodResp01 == "P2P0000")
                    {

                        await terminosWithAsyncTaskAsync(jsonResult.homeBankRif);
                        await checkUserExistsInDetectIDsync(jsonResult.homeBankRif);
                        // Stored outside the inner try, so the client id stays set even if the
                        // copy below fails.
                        globalVar.cedulaAfiliConsult = jsonResult.homeBankRif;

                        try
                        {
                            // hashIdLogin is stored first so that the catch below can still close
                            // this session if a later step throws.
                            globalVar.hashIdLogin = jsonResult.homeBankHashSesion;
                            globalVar.ultVisita = instanceFormatFecha.fomatFechaVisita(jsonResult.ultVisita);
                            // Every field passed to Trim in this block must be non-null. A null
                            // amount, limit or count throws NullReferenceException and ends in the
                            // catch, which closes the session and kills the process.
                            string montoDisp = jsonResult.ibsMontoDisp;
                            globalVar.montoDispoAfili = montoDisp.Trim();

                            string montoDispP2C = jsonResult.ibsMontoDisp01;
                            globalVar.varINibsMontoDispP2C = montoDispP2C.Trim();

                            // Trace: ibsMontoDisp01 "  150,00 " trims to "150,00", so varIsP2C is
                            // "1". A value of "   " trims to "", so varIsP2C is "0".
                            if (!string.IsNullOrEmpty(globalVar.varINibsMontoDispP2C))
                            {
                                globalVar.varIsP2C = "1";
                            }
                            else
                            {
                                globalVar.varIsP2C = "0";
                            }


                            string montoTrans01 = jsonResult.ibsMontoMaxTrans01;
                            globalVar.varINibsMontoMaxTransP2C = montoTrans01.Trim();

                            string montoMaxDia01 = jsonResult.ibsMontoMaxDiario01;
                            globalVar.varINibsMontoMaxDiarioP2C = montoMaxDia01.Trim();

                            string limiteTrans01 = jsonResult.ibsNumMaxTrans01;
                            globalVar.transMaxDiaP2C = limiteTrans01.Trim();

                            globalVar.varINibsCtaClienteP2C = jsonResult.ibsCtaCliente01;
                            globalVar.varINibsCtaCliente = jsonResult.ibsCtaCliente;
                            globalVar.varINibsDescProd = jsonResult.ibsDescProd;
                            globalVar.varINibsDescProd01 = jsonResult.ibsDescProd01;
                            globalVar.varINhomeBankNombCliente = jsonResult.homeBankNombCliente;
                            globalVar.varINibsMontoDisp = montoDisp.Trim();
                            globalVar.varINibsTlfCelCliente = jsonResult.ibsTlfCelCliente;
                            // Only a value of exactly twelve spaces switches to
                            // ibsTlfCelCliente01. An empty or differently padded value is kept as
                            // it is.
                            if (globalVar.varINibsTlfCelCliente == "            ")
                            {
                                globalVar.varINibsTlfCelCliente = jsonResult.ibsTlfCelCliente01;
                            }

                            string montoTrans = jsonResult.ibsMontoMaxTrans;
                            globalVar.varINibsMontoMaxTrans = montoTrans.Trim();

                            string montoMaxDia = jsonResult.ibsMontoMaxDiario;
                            globalVar.varINibsMontoMaxDiario = montoMaxDia.Trim();

                            string limiteTrans = jsonResult.ibsNumMaxTrans;
                            globalVar.varINibsNumMaxTrans = limiteTrans.Trim();
                            globalVar.varINibsCedAfili = jsonResult.homeBankRif;
                            globalVar.codRespondP2C = jsonResult.ibsCodProd01;

                            // Finish removes the login screen, so back from ResumenActivity does
                            // not return here.
                            Intent intentResumenActivity = new Intent();
                            intentResumenActivity.SetClass(this, typeof(ResumenActivity));
                            this.StartActivity(intentResumenActivity);
                            this.Finish();


                        }
                      catch (System.Exception ex)
                      {
                            // The session hash is stored again before closing in case the failure
                            // happened before the first assignment. Whether the close succeeds,
                            // returns or throws, the app finishes every activity and kills its own
                            // process.
                            globalVar.hashIdLogin = jsonResult.homeBankHashSesion;
                            try
                            {
                                bool varCerrarSession = await CerrarSesionAccinAsync();
                                if (varCerrarSession == true)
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
                            catch (System.Exception ex2)
                            {
                                 var a1 = ex2.Message;
                                 FinishAffinity();
                                 Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                            }

                            string msg;
                            msg = ex.Message;

                        }
                    }
                    else if (jsonResult.ibsCodResp == "P2P8002" && jsonResult.ibsCodResp01 == "P2P8003")
                    {
                        // Codes P2P8002 and P2P8003: the terms status is reset to "0", and the
                        // message comes from ibsMsjCliente01.
                        await updateTermWithAsyncTaskAsync(jsonResult.homeBankRif, "0");
                        string newStrMsjUTF8 = instanceResetUTF8.formatUTF8(jsonResult.ibsMsjCliente01);
                        // Only the ISO-8859-1 formatted text is shown in the toast below.
                        string newStrISO88591 = instanceISO88591.formatISO88591(jsonResult.ibsMsjCliente01);
                        etUsuario.Text = "";
                        etClave.Text = "";
                        etUsuario.RequestFocus();
                        // Stored before CerrarSesionAccinAsync because that method sends
                        // globalVar.hashIdLogin.
                        globalVar.hashIdLogin = jsonResult.homeBankHashSesion;

                        Toast.MakeText(this, newStrISO88591, ToastLength.Long).Show();
                        // A failed close is swallowed here, leaving the user on the cleared login
                        // screen with the message shown.
                        try
                        {
                            await CerrarSesionAccinAsync();
                        }
                        catch (System.Exception ex)
                        {
                            String msg;
                            msg = ex.Message;
                        }
                    }
                    else if (jsonResult.ibsCodResp == "P2P8003" && jsonResult.ibsCodResp01 == "P2P8003")
                    {
                        // Both codes P2P8003: same message and close as the branch above, but the
                        // terms status is not updated.
                        string newStrMsjUTF8 = instanceResetUTF8.formatUTF8(jsonResult.ibsMsjCliente01);
                        string newStrISO88591 = instanceISO88591.formatISO88591(jsonResult.ibsMsjCliente01);
                        etUsuario.Text = "";
                        etClave.Text = "";
                        etUsuario.RequestFocus();
                        globalVar.hashIdLogin = jsonResult.homeBankHashSesion;

                        Toast.MakeText(this, newStrISO88591, ToastLength.Long).Show();
                        try
                        {
                            await CerrarSesionAccinAsync();
                        }
                        catch (System.Exception ex)
                        {
                            String msg;
                            msg = ex.Message;
                        }
                    }
                    else if (jsonResult.ibsCodResp == "P2P8002" && jsonResult.ibsCodResp01 == "P2P8002")
                    {
                        // Both codes P2P8002: the terms status is reset to "0", and the message
                        // comes from ibsMsjCliente01.
                        await updateTermWithAsyncTaskAsync(jsonResult.homeBankRif, "0");
                        string newStrMsjUTF8 = instanceResetUTF8.formatUTF8(jsonResult.ibsMsjCliente01);
                        string newStrISO88591 = instanceISO88591.formatISO88591(jsonResult.ibsMsjCliente01);
                        etUsuario.Text = "";
                        etClave.Text = "";
                        etUsuario.RequestFocus();
                        globalVar.hashIdLogin = jsonResult.homeBankHashSesion;

                        Toast.MakeText(this, newStrISO88591, ToastLength.Long).Show();
                        try
                        {
                            await CerrarSesionAccinAsync();
                        }
                        catch (System.Exception ex)
                        {
                            String msg;
                            msg = ex.Message;
                        }
                    }

                    else if (jsonResult.ibsCodResp == "P2P8003" && jsonResult.ibsCodResp01 == "P2P8002")
                    {
                        // P2P8003 then P2P8002: the terms status is reset to "0", but unlike the
                        // three branches above, the text comes from ibsMsjCliente rather than
                        // ibsMsjCliente01.
                        await updateTermWithAsyncTaskAsync(jsonResult.homeBankRif, "0");
                        string newStrMsjUTF8 = instanceResetUTF8.formatUTF8(jsonResult.ibsMsjCliente);
                        string newStrISO88591 = instanceISO88591.formatISO88591(jsonResult.ibsMsjCliente);
                        etUsuario.Text = "";
                        etClave.Text = "";
                        etUsuario.RequestFocus();
                        globalVar.hashIdLogin = jsonResult.homeBankHashSesion;

                        Toast.MakeText(this, newStrISO88591, ToastLength.Long).Show();
                        try
                        {
                            await CerrarSesionAccinAsync();
                        }
                        catch (System.Exception ex)
                        {
                            String msg;
                            msg = ex.Message;
                        }
                    }
                     
                    else if (jsonResult.ibsCodResp == "ISO0014"  || jsonResult.ibsCodResp == "P2P0030")
                    {
                        // Session-close branch for these two codes. The close request carries
                        // HashSession, as in CerrarSesionAccinAsync.
                        await updateTermWithAsyncTaskAsync(jsonResult.homeBankRif, "0");
                        // ISO0014 or P2P0030 in ibsCodResp: the value of ibsCodResp01 is not
                        // checked here, and the message comes from ibsMsjCliente.
                        string newStrMsjUTF8 = instanceResetUTF8.formatUTF8(jsonResult.ibsMsjCliente);
                        string newStrISO88591 = instanceISO88591.formatISO88591(jsonResult.ibsMsjCliente);
                        etUsuario.Text = "";
                        etClave.Text = "";
                        etUsuario.RequestFocus();
                        globalVar.hashIdLogin = jsonResult.homeBankHashSesion;

                        Toast.MakeText(this, newStrISO88591, ToastLength.Long).Show();
                        try
                        {
                            estadoSesion srvInstance = new estadoSesion();
                            StatusSessionRequest statusSession = new StatusSessionRequest();
                            statusSession.IdStatusSession = createUUID.GetRandomNumber(1, 21474836);
                            statusSession.UUIDref = createUUID.BuildUUID();
                            statusSession.HashSession = globalVar.hashIdLogin;
                            await srvInstance.CerrarSesionAPI(statusSession);
                        }
                        catch (System.Exception ex)
                        {
                            String msg;
                            msg = ex.Message;
                        }
                     
                    }
                    else if (jsonResult.ibsCodResp == "P2P8003")
                    {
                        // Reached when ibsCodResp is P2P8003 and ibsCodResp01 is neither P2P8002
                        // nor P2P8003, because those pairs are matched earlier. Example: P2P8003
                        // with an empty second code lands here, and the terms status is left
                        // unchanged.
                        string newStrMsjUTF8 = instanceResetUTF8.formatUTF8(jsonResult.ibsMsjCliente);
                        string newStrISO88591 = instanceISO88591.formatISO88591(jsonResult.ibsMsjCliente);
                        etUsuario.Text = "";
                        etClave.Text = "";
                        etUsuario.RequestFocus();
                        globalVar.hashIdLogin = jsonResult.homeBankHashSesion;

                        Toast.MakeText(this, newStrISO88591, ToastLength.Long).Show();
                        try
                        {
                            await CerrarSesionAccinAsync();
                        }
                        catch (System.Exception ex)
                        {
                            String msg;
                            msg = ex.Message;
                        }
                    }


                    else if (jsonResult.ibsCodResp == "P2P1004")
                    {
                        // P2P1004 shows the server message and closes the session without touching
                        // the terms status.
                        string newStrMsjUTF8 = instanceResetUTF8.formatUTF8(jsonResult.ibsMsjCliente);
                        string newStrISO88591 = instanceISO88591.formatISO88591(jsonResult.ibsMsjCliente);
                        etUsuario.Text = "";
                        etClave.Text = "";
                        etUsuario.RequestFocus();
                        globalVar.hashIdLogin = jsonResult.homeBankHashSesion;

                        Toast.MakeText(this, newStrISO88591, ToastLength.Long).Show();
                        try
                        {
                            await CerrarSesionAccinAsync();
                        }
                        catch (System.Exception ex)
                        {
                            String msg;
                            msg = ex.Message;
                        }
                    }
                    else if ((jsonResult.ibsCodResp == null || jsonResult.ibsCodResp == "") && jsonResult.homeBankRif != "" && (jsonResult.ibsMsjCliente == "" || jsonResult.ibsMsjCliente == null))
                    {
                        // Condition: ibsCodResp is null or empty, homeBankRif is anything other
                        // than "" (null also passes), and there is no client message. The user
                        // then sees the app's own text for MPS0011 instead of a server message.
                        etUsuario.Text = "";
                        etClave.Text = "";
                        etUsuario.RequestFocus();
                        globalVar.hashIdLogin = jsonResult.homeBankHashSesion;



                        Toast.MakeText(this, instanceCodErrorApp.msjErroApp("MPS0011"), ToastLength.Long).Show();
                        try
                        {
                            await CerrarSesionAccinAsync();
                        }
                        catch (System.Exception ex)
                        {
                            String msg;
                            msg = ex.Message;
                        }

                    }
                    else if (jsonResult.ibsMsjCliente != ""  && jsonResult.ibsMsjCliente != null)
                    {
                        // Any remaining reply that carries a client message shows it. Example:
                        // P2P8002 with a second code of P2P0001 and a message misses every pair
                        // above and lands here.
                        string newStrMsjUTF8 = instanceResetUTF8.formatUTF8(jsonResult.ibsMsjCliente);
                        string newStrISO88591 = instanceISO88591.formatISO88591(jsonResult.ibsMsjCliente);
                        etUsuario.Text = "";
                        etClave.Text = "";
                        etUsuario.RequestFocus();
                        globalVar.hashIdLogin = jsonResult.homeBankHashSesion;

                        Toast.MakeText(this, newStrISO88591, ToastLength.Long).Show();
                        try
                        {
                            await CerrarSesionAccinAsync();
                        }
                        catch (System.Exception ex)
                        {
                            String msg;
                            msg = ex.Message;
                        }
                    }

                    else if (jsonResult.ibsCodResp != null || jsonResult.ibsCodResp != "" || jsonResult.ibsCodResp != "P2P1004" || jsonResult.ibsCodResp != "P2P0000")
                    {
                        // The condition is true for every value of ibsCodResp, because null fails
                        // only the first test and any non-null value passes it. Every reply that
                        // reaches this point is handled here, even one with no message text.
                        string newStrMsjUTF8 = instanceResetUTF8.formatUTF8(jsonResult.ibsMsjCliente);
                        string newStrISO88591 = instanceISO88591.formatISO88591(jsonResult.ibsMsjCliente);
                        etUsuario.Text = "";
                        etClave.Text = "";
                        etUsuario.RequestFocus();
                        globalVar.hashIdLogin = jsonResult.homeBankHashSesion;

                        Toast.MakeText(this, newStrISO88591, ToastLength.Long).Show();
                        try
                        {
                            await CerrarSesionAccinAsync();
                        }
                        catch (System.Exception ex)
                        {
                            String msg;
                            msg = ex.Message;
                        }
                    }
                }
                catch (System.Exception ex1)
                {
                    // Reached when parsing fails or any branch above throws. The user sees the
                    // text for MPS0007, the session is closed, and the app ends whatever
                    // CerrarSesionAccinAsync returns.
                    String msg1;
                    msg1 = ex1.Message;
                    Toast.MakeText(this, instanceCodErrorApp.msjErroApp("MPS0007"), ToastLength.Long).Show();
                    try
                    {
                        bool varCerrarSession = await CerrarSesionAccinAsync();
                        if (varCerrarSession == true)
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
                    catch (System.Exception ex2)
                    {
                        // When the close itself throws, the text for MPS0010 is shown, the fields
                        // are cleared and the process is still killed.
                        Toast.MakeText(this, instanceCodErrorApp.msjErroApp("MPS0010"), ToastLength.Long).Show();
                        string msg;
                        msg = ex2.Message;
                        etClave.Text = "";
                        etUsuario.Text = "";
                        etUsuario.RequestFocus();
                        FinishAffinity();
                        Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                    }
                }
            }
            else
            {
                // No reply was parsed, so no session hash exists and no close request is sent. The
                // user only sees the MPS0010 text and can try again.
                _progressLogin.Hide();
                Toast.MakeText(this, instanceCodErrorApp.msjErroApp("MPS0010"), ToastLength.Long).Show();

                etClave.Text = "";
                etUsuario.Text = "";
                etUsuario.RequestFocus();
            }

        }

        /// <summary>
        /// Starts asyncInfo with this activity and a new infoResult, then returns without waiting
        /// for it.
        /// </summary>
        private void datosInfoWithAsyncTask()
        {
            infoResult varInstance = new infoResult();
            new asyncInfo(this, varInstance).Execute();
        }

        /// <summary>
        /// value is not read; any call opens InfoActivity and finishes this screen. Failures in
        /// starting it are caught and discarded.
        /// </summary>
        public void resultInfoMensaje(string value)
        {

            try
            {
                Intent intentInfoActivity = new Intent();
                intentInfoActivity.SetClass(this, typeof(InfoActivity));
                this.StartActivity(intentInfoActivity);
                this.Finish();

            }
            catch (System.Exception ex)
            {
                String msg;
                msg = ex.Message;
            }

        }

        /// <summary>
        /// Requests the bank list and passes the reply to resultListaBancos, which fills
        /// globalVar.listaBancoP2P.
        /// </summary>
        private async Task listaBancosWithAsyncTaskAsync()
        {

            codBancoResult srvInstance = new codBancoResult();
            ListBanksRequest codBancoData = new ListBanksRequest();
            codBancoData.IdListBanks = createUUID.GetRandomNumber(1, 21474836);
            codBancoData.UUIDref = createUUID.BuildUUID();
            resultListaBancos(await srvInstance.listaBancosAPI(codBancoData));
        }

        /// <summary>
        /// Turns the flat sequence of all row values into pairs: each even-position value becomes a
        /// dictionary value, passed through formatISO88591, keyed by the value right after it.
        /// </summary>
        public void resultListaBancos(string value)
        {

            try
            {
                var obj = JsonConvert.DeserializeObject(value);
                List<Dictionary<string, string>> jsonResult = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(obj.ToString());

                ArrayList arrayWords = new ArrayList();

                // SelectMany flattens each row's values in row order. For rows {A,B} and {C,D}
                // this gives the list A, B, C, D.
                var data = (jsonResult.SelectMany(kvp => kvp.Values).ToList());
                
                Dictionary<string, string> datosBancos = new Dictionary<string, string>();

                foreach (var word in data)
                {
                    arrayWords.Add(word);
                }

                int iterator = 0;
                string key = "0";
                // The foreach only limits how many passes run; the work uses iterator, which moves
                // two places per pass. Trace with A, B, C, D: pass 1 adds B→A, pass 2 adds D→C,
                // and pass 3 reads index 4, throws and breaks out with both pairs kept.
                foreach (string item in arrayWords)
                {
                    try
                    {
                        string result2 = arrayWords[iterator].ToString();
                        iterator++;
                        // With an odd count such as A, B, C, pass 2 reads index 3 here, which
                        // throws, so the trailing C is dropped and B→A is kept.
                        if (iterator <= arrayWords.Count)
                        {
                            key = arrayWords[iterator].ToString();
                        }
                        iterator++;
                        result2 = instanceISO88591.formatISO88591(result2);
                        // A repeated key makes Add throw, which ends the loop. Pairs added before
                        // the repeat are kept, and everything after it is lost.
                        datosBancos.Add(key, result2);
                    }
                    catch (System.Exception ex)
                    {
                        String msg;
                        msg = ex.Message;
                        break;
                    }
                }
                // Assigned only after the loop, so a loop that stopped early still publishes the
                // pairs collected so far.
                globalVar.listaBancoP2P = datosBancos;
            }
            catch (System.Exception ex)
            {
                string msg;
                msg = ex.Message;
                // Replies that are not a JSON array of string maps leave the P2P bank list null
                // rather than empty.
                globalVar.listaBancoP2P = null;
            }
        }

        /// <summary>
        /// Same request shape as listaBancosWithAsyncTaskAsync, sent through codBancoResult01. Its
        /// result is stored separately in globalVar.listaBancoP2C.
        /// </summary>
        private async Task listaBancos01WithAsyncTaskAsync()
        {
            codBancoResult01 srvInstance = new codBancoResult01();
            ListBanksRequest codBancoData = new ListBanksRequest();
            codBancoData.IdListBanks = createUUID.GetRandomNumber(1, 21474836);
            codBancoData.UUIDref = createUUID.BuildUUID();
            resultListaBancos01(await srvInstance.listaBancos01API(codBancoData));
        }

        /// <summary>
        /// Same pairing as resultListaBancos (value, then key, with the value ISO-8859-1
        /// formatted), writing globalVar.listaBancoP2C instead.
        /// </summary>
        public void resultListaBancos01(string value)
        {

            try
            {
                var obj = JsonConvert.DeserializeObject(value);
                List<Dictionary<string, string>> jsonResult = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(obj.ToString());

                ArrayList arrayWords = new ArrayList();

                var data = (jsonResult.SelectMany(kvp => kvp.Values).ToList());
                Dictionary<string, string> datosBancos = new Dictionary<string, string>();

                foreach (var word in data)
                {
                    arrayWords.Add(word);
                }

                int iterator = 0;
                string key = "0";
                foreach (string item in arrayWords)
                {
                    try
                    {
                        string result2 = arrayWords[iterator].ToString();
                        iterator++;
                        if (iterator <= arrayWords.Count)
                        {
                            key = arrayWords[iterator].ToString();
                        }
                        iterator++;
                        result2 = instanceISO88591.formatISO88591(result2);
                        datosBancos.Add(key, result2);

                    }
                    catch (System.Exception ex)
                    {
                        String msg;
                        msg = ex.Message;
                        break;
                    }
                }
                globalVar.listaBancoP2C = datosBancos;
            }
            catch
            {

                // Any failure before the assignment leaves the P2C bank list null.
                globalVar.listaBancoP2C = null;

            }
        }

        /// <summary>
        /// Requests the phone operator list with fixed TypeCell and DescripType texts and stores
        /// the parsed result through rafagaCelularTipos.
        /// </summary>
        private async Task listaOperCelWithAsyncTaskAsync()
        {

            operaCelularResult srvInstance = new operaCelularResult();
            ListCellsRequest cellData = new ListCellsRequest();
            cellData.IdTypeCell = createUUID.GetRandomNumber(1, 21474836);
            cellData.TypeCell = "4G/5G";
            cellData.DescripType = "enlace a traves de bandas";
            cellData.UUIDref = createUUID.BuildUUID();

            rafagaCelularTipos(await srvInstance.listaOperadCelularAPI(cellData));
        }

        /// <summary>
        /// Pairs the flattened values like the bank lists but without ISO-8859-1 formatting.
        /// Example: A, B, C, D gives B→A and D→C in globalVar.listaOperadCelular.
        /// </summary>
        public void rafagaCelularTipos(string value)
        {

            try
            {
                var obj = JsonConvert.DeserializeObject(value);
                List<Dictionary<string, string>> jsonResult = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(obj.ToString());

                ArrayList arrayWords = new ArrayList();

                var data = (jsonResult.SelectMany(kvp => kvp.Values).ToList());
                Dictionary<string, string> datosOperadoras = new Dictionary<string, string>();

                foreach (var word in data)
                {
                    arrayWords.Add(word);
                }

                int iterator = 0;
                foreach (string item in arrayWords)
                {
                    try
                    {
                        string result2 = arrayWords[iterator].ToString();
                        iterator++;
                        // No bounds check here, so an odd trailing value throws at this read,
                        // ending the loop without that value.
                        string result3 = arrayWords[iterator].ToString();
                        iterator++;
                        datosOperadoras.Add(result3, result2);
                    }
                    catch (System.Exception ex)
                    {
                        String msg;
                        msg = ex.Message;
                        break;
                    }
                }
                // On a parse failure the catch sets this field to null instead.
                globalVar.listaOperadCelular = datosOperadoras;
            }
            catch (System.Exception ex)
            {
                string msg;
                msg = ex.Message;

                globalVar.listaOperadCelular = null;
            }
        }

        /// <summary>
        /// Requests the ID prefix list with fixed type texts; resultListaPreFijoCedula stores it in
        /// globalVar.listaTipoCedula.
        /// </summary>
        private async Task listaPrefijoCedWithAsyncTaskAsync()
        {

            prefijoCedulaResult srvInstance = new prefijoCedulaResult();
            ListCedsRequest prefijoId = new ListCedsRequest();
            prefijoId.IdTypeCed = createUUID.GetRandomNumber(1, 21474836);
            prefijoId.TypeCed = "cedulas";
            prefijoId.DescripType = "valor de referencia";
            prefijoId.UUIDref = createUUID.BuildUUID();

            resultListaPreFijoCedula(await srvInstance.listaPrefijoCedulaAPI(prefijoId));
        }

        /// <summary>
        /// Same pairing as rafagaCelularTipos: the second value of each pair is the key and the
        /// first is the value, and the pairs are stored in globalVar.listaTipoCedula.
        /// </summary>
        public void resultListaPreFijoCedula(string value)
        {

            try
            {
                var obj = JsonConvert.DeserializeObject(value);
                List<Dictionary<string, string>> jsonResult = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(obj.ToString());

                ArrayList arrayWords = new ArrayList();

                var data = (jsonResult.SelectMany(kvp => kvp.Values).ToList());
                Dictionary<string, string> datosPrefijos = new Dictionary<string, string>();

                foreach (var word in data)
                {
                    arrayWords.Add(word);
                }

                int iterator = 0;
                foreach (string item in arrayWords)
                {
                    try
                    {
                        string result2 = arrayWords[iterator].ToString();
                        iterator++;
                        string result3 = arrayWords[iterator].ToString();
                        iterator++;
                        // A duplicate key throws here and stops the loop, keeping the earlier
                        // pairs.
                        datosPrefijos.Add(result3, result2);//inverti
                    }
                    catch (System.Exception ex)
                    {
                        String msg;
                        msg = ex.Message;
                        break;
                    }
                }
                globalVar.listaTipoCedula = datosPrefijos;
            }
            catch (System.Exception ex)
            {
                string msg;
                msg = ex.Message;

                globalVar.listaTipoCedula = null;
            }
        }

        /// <summary>
        /// Requests the RIF prefix list; resultListaPreFijoRif stores it in globalVar.listaTipoRif.
        /// </summary>
        private async Task listaPrefijoRifWithAsyncTaskAsync()
        {

            prefijoRifResult srvInstance = new prefijoRifResult();
            ListRifRequest prefijoId = new ListRifRequest();
            prefijoId.IdTypeRif = createUUID.GetRandomNumber(1, 21474836);
            prefijoId.TypeRif = "rif";
            prefijoId.DescripType = "referencia";
            prefijoId.UUIDref = createUUID.BuildUUID();

            resultListaPreFijoRif(await srvInstance.listaPrefijoRifAPI(prefijoId));
        }

        /// <summary>
        /// Same pairing and failure rules as resultListaPreFijoCedula, writing
        /// globalVar.listaTipoRif, which becomes null when parsing fails.
        /// </summary>
        public void resultListaPreFijoRif(string value)
        {

            try
            {
                var obj = JsonConvert.DeserializeObject(value);
                List<Dictionary<string, string>> jsonResult = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(obj.ToString());

                ArrayList arrayWords = new ArrayList();

                var data = (jsonResult.SelectMany(kvp => kvp.Values).ToList());
                Dictionary<string, string> datosPrefijos = new Dictionary<string, string>();

                foreach (var word in data)
                {
                    arrayWords.Add(word);
                }

                int iterator = 0;
                foreach (string item in arrayWords)
                {
                    try
                    {
                        string result2 = arrayWords[iterator].ToString();
                        iterator++;
                        string result3 = arrayWords[iterator].ToString();
                        iterator++;
                        datosPrefijos.Add(result3, result2);
                    }
                    catch (System.Exception ex)
                    {
                        String msg;
                        msg = ex.Message;
                        break;
                    }
                }
                globalVar.listaTipoRif = datosPrefijos;
            }
            catch (System.Exception ex)
            {
                string msg;
                msg = ex.Message;

                globalVar.listaTipoRif = null;
            }
        }

        /// <summary>
        /// Builds a transaction query for one client with its type, row count, date range and
        /// TransType, always for the "P2P" service, then stores the reply through
        /// resultListaConsulta.
        /// </summary>
        private async Task listaConsultaWithAsyncTaskAsync(string cedAfili, string tipoConsult, string cantRows, string fechaInicio, string fechaFin, string listaValor)
        {

            consultaResult srvInstance = new consultaResult();
            QueryTransRequest consultData = new QueryTransRequest();
            consultData.IdQueryTrans = createUUID.GetRandomNumber(1, 21474836);
            consultData.IdClient = cedAfili;
            consultData.QueryType = tipoConsult;
            consultData.CantRowTrans = cantRows;
            consultData.DateStart = fechaInicio;
            consultData.DateEnd = fechaFin;
            consultData.TransType = listaValor;
            consultData.TransService = "P2P";
            consultData.DescripType = "opcional";
            consultData.UUIDref = createUUID.BuildUUID();

            string returnValueLocal = await srvInstance.listaConsultaAPI(consultData);
            // The raw reply text is shown to the user before it is parsed.
            Toast.MakeText(this, returnValueLocal, ToastLength.Long).Show();
            resultListaConsulta(returnValueLocal);
        }

        /// <summary>
        /// Stores ibsRafagaAll from the parsed consultaDatos. A parse failure, or a reply that is
        /// not that shape, sets globalVar.rafagaConsulta to "".
        /// </summary>
        public void resultListaConsulta(string value)
        {
            try
            {
                consultaDatos consultObj = JsonConvert.DeserializeObject<consultaDatos>(value);
                globalVar.rafagaConsulta = consultObj.ibsRafagaAll;

            }
            catch (System.Exception ex)
            {
                string msg;
                msg = ex.Message;
                globalVar.rafagaConsulta = "";
            }

        }

        /// <summary>
        /// Requests the parameter record; resultListaParametros turns two of its fields into
        /// display flags.
        /// </summary>
        private async Task listaParametrosWithAsyncTaskAsync()
        {

            parametrosResult srvInstance = new parametrosResult();
            Parameters parametros = new Parameters();
            parametros.IdParameter = createUUID.GetRandomNumber(1, 21474836);
            parametros.Parameter = "parametros";
            parametros.Descrip = "valor de referencia";
            parametros.UUIDref = createUUID.BuildUUID();

            resultListaParametros(await srvInstance.getParametrosAPI(parametros));
        }

        /// <summary>
        /// Uses the same first-row lookup as resultUserTerm and reads claveDinamica and
        /// pagoFrecuente from that row.
        /// </summary>
        public void resultListaParametros(string value)
        {
            try
            {

                var obj = JsonConvert.DeserializeObject(value);
                List<Dictionary<string, string>> jsonResult = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(obj.ToString());
                // Duplicate first values or an empty reply throw here. Because the catch is
                // silent, every flag keeps its previous value, including strLayoutToken.
                var dicReuslt = jsonResult.ToDictionary(d => d.Values.First());

                var keyPair = dicReuslt.First();

                instanceParametrosP2P.claveDinamica = keyPair.Value["claveDinamica"];
                instanceParametrosP2P.pagoFrecuente = keyPair.Value["pagoFrecuente"];

                // Only the exact texts "True" and "False" change a flag. Any other text, such as
                // "true", leaves globalVar.showMailCombo as it was; the same holds for
                // showTokenMovilCombo below.
                if (instanceParametrosP2P.pagoFrecuente == "True")
                {
                    globalVar.showMailCombo = true;
                }
                else if (instanceParametrosP2P.pagoFrecuente == "False")
                {
                    globalVar.showMailCombo = false;
                }
                if (instanceParametrosP2P.claveDinamica == "True")
                {
                    globalVar.showTokenMovilCombo = true;
                }
                else if (instanceParametrosP2P.claveDinamica == "False")
                {
                    globalVar.showTokenMovilCombo = false;
                }
                // Set to "0" only when both keys were read without an exception.
                globalVar.strLayoutToken = "0";
            }
            catch (System.Exception ex)
            {
                String msg;
                msg = ex.Message;
            }

        }

        /// <summary>
        /// After the normal back handling, the whole app process is killed, not just this activity.
        /// </summary>
        public override void OnBackPressed()
        {

            base.OnBackPressed();
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }

        /// <summary>
        /// True only when an active network exists and reports itself connected. A missing active
        /// network returns false rather than throwing.
        /// </summary>
        public bool IsOnline()
        {
            var cm = (ConnectivityManager)GetSystemService(Context.ConnectivityService);
            return cm.ActiveNetworkInfo != null && cm.ActiveNetworkInfo.IsConnected;
        }

        /// <summary>
        /// Every read of Resources applies a fresh default Configuration before returning, so
        /// values such as the font scale go back to their defaults on each access.
        /// ConvertPixelsToDp and OnCreate both go through this getter.
        /// </summary>
        public override Android.Content.Res.Resources Resources
        {
            get
            {
                var resources = base.Resources;
                var config = new Configuration();
                config.SetToDefaults();
                // The current DisplayMetrics are passed back in, so the density used by
                // ConvertPixelsToDp comes from the device metrics rather than from the reset
                // configuration.
                resources.UpdateConfiguration(config, resources.DisplayMetrics);
                return resources;
            }
        }

        /// <summary>
        /// Parses value as mensaje_info and copies its four fields into locals. No globalVar field
        /// or view changes, and a parse failure is caught and discarded.
        /// </summary>
        public void resultMsjInfo(string value)
        {

            try
            {
                List<mensaje_info> mensajeSis = new List<mensaje_info>();
                mensaje_info jsonResult = JsonConvert.DeserializeObject<mensaje_info>(value);

                String tempActivo = jsonResult.activo;
                String tempCedulaAfili = jsonResult.cedulaAfiliado;
                String tempMensaje = jsonResult.mensaje;
                String tempTipoMsj = jsonResult.tipoMsj;
            }
            catch (System.Exception ex)
            {
                String msg;
                msg = ex.Message;
            }




        }

    }




}
