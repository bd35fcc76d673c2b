/*
 * Shows the customer's saved favorites as a list and lets the user filter them by account type and
 * by search text. From the list, the user can start a payment to a chosen favorite or delete one.
 * The favorites arrive as JSON, either in an intent extra or cached in globalVar, and are reloaded
 * from the server after a delete is confirmed. The selected favorite is shared through static
 * globalVar fields, which the click handlers read. Two timers enforce session rules: one raises an
 * inactivity dialog, and one sends the user back to login.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Net;
using DralaLix.Droid.Class;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using DralaLix.Droid.Models;
using Android.Text;
using System.Threading.Tasks;
using DralaLix.Droid.Utils;

namespace DralaLix.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Exported = false)]
    public class PagoFrecuenteActivity : Activity, View.IOnTouchListener
    {
        private TextView tvNombAfili;
        private ImageView imvNuevoPago;
        private ImageView imvEliminar;
        private TextView tvUltimoAcceso;
        private ListView listDatosWidget;
        /// <summary>
        /// Builds the adapter over the full list and is also used for the text-filtered views. The
        /// spinner's type filters use adapterColumnasPagoFreTipo instead.
        /// </summary>
        private adapterPagoFre adapterColumnasPagoFre;
        private adapterPagoFreTipo adapterColumnasPagoFreTipo;

        /// <summary>
        /// Asks the server whether this login's session is still valid before a new payment is
        /// started.
        /// </summary>
        private DralaLix.Droid.Class.estadoSesion instanceEstadoSesion = new Class.estadoSesion();
        private System.Timers.Timer tmInactividad = new System.Timers.Timer();

        bool blEstaBackground;

        resetUTF8 instanceResetUTF8 = new resetUTF8();
        resetISO88591 instanceResetISO = new resetISO88591();
        formatFecha instanceFormatFecha = new formatFecha();

        /// <summary>
        /// Holds the full favorites list currently loaded. Every filter and rebuilt adapter starts
        /// from it.
        /// </summary>
        List<columnasPago> favoritos = new List<columnasPago>();

        EditText edtBenefBusq;
        Spinner spinnerTipoCuenta;
        ArrayAdapter tipoCuentaAdapter, tipoBenefAdapter;

        System.Timers.Timer tmTimerBackground = new System.Timers.Timer();

        CreateUUID createUUID = new CreateUUID();

        ArrayList arrListaTipoCuenta = new ArrayList();
        /// <summary>
        /// Holds the last text chosen in the spinner. The search handler uses it to decide which
        /// subset it filters. It stays null until the spinner reports a selection.
        /// </summary>
        string strTipoCuentaResult;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_pagoFrecuente);

            // AdjustPan moves the window instead of resizing it, so the list layout keeps its size
            // while the keyboard is open.
            Window.SetSoftInputMode(SoftInput.AdjustPan);

            tmInactividad.Stop();

            tvNombAfili = FindViewById<TextView>(Resource.Id.tvNombAfili);
            imvNuevoPago = FindViewById<ImageView>(Resource.Id.imgNuevoPago);
            imvEliminar = FindViewById<ImageView>(Resource.Id.imgEliminarPago);
            edtBenefBusq = (EditText)FindViewById(Resource.Id.edtBenefBusq);
            spinnerTipoCuenta = (Spinner)FindViewById(Resource.Id.spinnerTipoCuenta);

            // 180000 ms is 3 minutes. The timer is started in OnResume and restarted when either
            // image button is touched, so the dialog appears only after 3 minutes without such
            // touches.
            tmInactividad.Interval = 180000;
            tmInactividad.Elapsed += tmInactividad_Elapsed;

            // 30000 ms is 30 seconds. This timer is started only from the inactivity handler while
            // the activity is paused.
            tmTimerBackground.Interval = 30000;
            tmTimerBackground.Elapsed += tmTimerBackground_Elapsed;

            imvEliminar.SetOnTouchListener(this);
            imvNuevoPago.SetOnTouchListener(this);

            // These three strings also act as the case labels in both switch statements below, so
            // their text must match exactly.
            arrListaTipoCuenta.Add("Todas");
            arrListaTipoCuenta.Add("Personas");
            arrListaTipoCuenta.Add("Comercios");

            tipoCuentaAdapter = new ArrayAdapter(this, Resource.Layout.support_simple_spinner_dropdown_item, arrListaTipoCuenta);

            spinnerTipoCuenta.ItemSelected += spinnerTipoCuenta_ItemSelected;

            tipoCuentaAdapter.SetDropDownViewResource(Resource.Layout.simple_spinner_dropdown_item);
            spinnerTipoCuenta.Adapter = tipoCuentaAdapter;
            spinnerTipoCuenta.Focusable = true;
            spinnerTipoCuenta.FocusableInTouchMode = true;

            // Clears any favorite selected on an earlier visit, so the delete button starts with
            // nothing chosen.
            globalVar.beneficiarioPagoFre = "";

            // If the extra is missing or empty, the name falls back to the one kept in globalVar
            // from an earlier visit.
            string strNombAfili = Intent.GetStringExtra("varNombAfili");
            if (strNombAfili == null || strNombAfili == "")
            {
                strNombAfili = globalVar.afiliPagoFrecuente;
            }

            string strCtaOrigen = Intent.GetStringExtra("varNumCta");
            // Fills the global account number only when it is empty, so a value set on an earlier
            // visit is kept.
            if (globalVar.nroCtaUltimosNros == "" || globalVar.nroCtaUltimosNros == null)
            {
                globalVar.nroCtaUltimosNros = strCtaOrigen;
            }

            string strMontoAPagar = Intent.GetStringExtra("varMonto");

            // Resets the selection flag, so Nuevo Pago refuses to proceed until it is set to true
            // again.
            globalVar.chekPagoFre = false;

            tvNombAfili.Text = strNombAfili;

            // Only an empty string keeps the previous global amount. A missing extra, which is
            // null, is stored as it is.
            if (strMontoAPagar != "")
            {
                globalVar.montoPagoFrecuente = strMontoAPagar;
            }

            // Prefers the JSON sent with the intent. Otherwise it uses the copy cached in
            // globalVar.rafagaFavoritos, which the reload after a delete refreshes.
            string jsonListaDatosFavoritos = (Intent.GetStringExtra("columnas"));
            try
            {
                if (jsonListaDatosFavoritos == null)
                {
                    jsonListaDatosFavoritos = globalVar.rafagaFavoritos;
                }
            }
            catch
            {
                jsonListaDatosFavoritos = globalVar.rafagaFavoritos;
            }

            var data = Newtonsoft.Json.JsonConvert.DeserializeObject<List<columnasPago>>(jsonListaDatosFavoritos.ToString());

            // Passes the bank and beneficiary texts through formatISO88591 before they are
            // displayed.
            foreach (columnasPago item in data)
            {
                item.bancoPagoFre = instanceResetISO.formatISO88591(item.bancoPagoFre);
                item.beneficiarioPagoFre = instanceResetISO.formatISO88591(item.beneficiarioPagoFre);
            }

            favoritos = data;

            listDatosWidget = FindViewById<ListView>(Resource.Id.listDatosWidget);
            adapterColumnasPagoFre = new adapterPagoFre(this, favoritos);
            listDatosWidget.Adapter = adapterColumnasPagoFre;

            tvUltimoAcceso = (TextView)FindViewById(Resource.Id.tvUltimoAcceso);

            // The text already in the layout serves as a label, and the date is appended after a
            // space.
            var strFecha = tvUltimoAcceso.Text;

            // If no previous visit is recorded, the current time is formatted and shown instead.
            if (globalVar.ultVisita == "" || globalVar.ultVisita == null)
            {
                var today = DateTime.Now;
                String strDiaFecha = instanceFormatFecha.fomatFechaVisita(Convert.ToString(today));
                tvUltimoAcceso.Text = strFecha + " " + strDiaFecha;
            }
            else
            {
                tvUltimoAcceso.Text = strFecha + " " + globalVar.ultVisita;
            }

            // The steps run in order: connectivity check, then the server session check, then the
            // local selection checks. Only when all of them pass does it open PagoFreDatosActivity
            // with the selected favorite's fields and finish this screen.
            imvNuevoPago.Click += async delegate
            {
                if (!IsOnline())
                {
                    Toast.MakeText(this, "Disculpe no posee conexión a internet, verifique y vuelva a intentarlo", ToastLength.Short).Show();
                    return;
                }

                //llamada a servicio "EstadoSesion"
                StatusSessionRequest objParamIn_StatusSession = new StatusSessionRequest();
                // Each request gets a random id and a fresh UUID from createUUID.
                objParamIn_StatusSession.IdStatusSession = createUUID.GetRandomNumber(1, 21474836);
                objParamIn_StatusSession.HashSession = globalVar.hashIdLogin;
                objParamIn_StatusSession.UUIDref = createUUID.BuildUUID();

                bool blEstadoSesion = await instanceEstadoSesion.resultEstadoSesionAPI(objParamIn_StatusSession);

                // When the session is invalid, control goes to the else branch, which stops both
                // timers and returns to login.
                if (blEstadoSesion == true)
                {
                    if (globalVar.chekPagoFre == true)
                    {
                        if (globalVar.beneficiarioPagoFre == null || globalVar.beneficiarioPagoFre == "")
                        {
                            Toast.MakeText(this, "No ha seleccionado ningún favorito para realizar pago", ToastLength.Short).Show();
                            return;
                        }
                        if (globalVar.bancoPagoFre != "")
                        {
                            // data is the list parsed in OnCreate. A reload after a delete
                            // replaces favoritos but not this captured list.
                            if (data.Count == 0)
                            {
                                Toast.MakeText(this, "No posee favoritos registrados para realizar pagos", ToastLength.Short).Show();
                                return;
                            }

                            Intent intentDatosPago = new Intent();
                            intentDatosPago.SetClass(this, typeof(PagoFreDatosActivity));
                            intentDatosPago.PutExtra("varBenefiPagar", globalVar.beneficiarioPagoFre);
                            intentDatosPago.PutExtra("varCelularPagar", globalVar.telefonoPagoFre);
                            intentDatosPago.PutExtra("varCedulaPagar", globalVar.cedulaPagoFre);
                            intentDatosPago.PutExtra("varBancoPagar", globalVar.bancoPagoFre);
                            StartActivity(intentDatosPago);
                            // Finishing here means Back from the payment screen does not return to
                            // this list.
                            Finish();
                        }
                        else
                        {
                            Toast.MakeText(this, "No ha seleccionado ningún favorito para realizar pago", ToastLength.Short).Show();
                            return;
                        }

                    }
                    else
                    {
                        Toast.MakeText(this, "No ha seleccionado ningún favorito para realizar pago", ToastLength.Short).Show();
                        return;
                    }
                }
                else if (blEstadoSesion != true)
                {
                    Toast.MakeText(this, "Sesión se encuentra activa en otro dispositivo, la aplicación se cerrara.", ToastLength.Short).Show();
                    tmInactividad.Stop();
                    tmTimerBackground.Stop();
                    blEstaBackground = false;
                    Intent intent = new Intent();
                    intent.SetClass(this, typeof(LoginActivity));
                    StartActivity(intent);
                    Finish();
                }
            };

            // Opens the confirmation dialog only when a favorite is selected.
            imvEliminar.Click += (a, d) =>
            {
                if (!IsOnline())
                {
                    Toast.MakeText(this, "Disculpe no posee conexión a internet, verifique y vuelva a intentarlo", ToastLength.Short).Show();
                    return;
                }

                if (globalVar.beneficiarioPagoFre != "")
                {
                    // Removes any fragment tagged "dialog" so only one dialog is shown.
                    // AddToBackStack lets Back dismiss it.
                    FragmentTransaction ft = FragmentManager.BeginTransaction();
                    Android.App.Fragment prev = FragmentManager.FindFragmentByTag("dialog");
                    if (prev != null)
                    {
                        ft.Remove(prev);
                    }
                    ft.AddToBackStack(null);

                    DialogFragmentDelete dialog = DialogFragmentDelete.NewInstance(null);
                    dialog.Show(ft, "dialog");

                    return;
                }
                if (globalVar.beneficiarioPagoFre == "")
                {
                    Toast.MakeText(this, "No ha seleccionado ningún favorito para eliminar", ToastLength.Short).Show();
                    return;
                }
            };

            edtBenefBusq.TextChanged += EdtBenefBusq_TextChanged;
        }

        /// <summary>
        /// Filters by the lowercased search text within the subset set by the spinner. For Personas
        /// and Comercios it rebuilds an adapter over favorites whose tipoCuentaPagoFre contains "0"
        /// or "1", then filters that adapter. For Todas it filters the adapter already in place.
        /// While strTipoCuentaResult is null, no case matches and nothing happens.
        /// </summary>
        private void EdtBenefBusq_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            switch (strTipoCuentaResult)
            {
                case "Todas":
                    (listDatosWidget.Adapter as IFilterable).Filter.InvokeFilter(edtBenefBusq.Text.ToLower());
                    break;
                case "Personas":
                    // Contains matches any value that includes the character, not only the exact
                    // value "0".
                    adapterColumnasPagoFre = new adapterPagoFre(this, favoritos.FindAll(f => f.tipoCuentaPagoFre.Contains("0")));
                    listDatosWidget.Adapter = adapterColumnasPagoFre;

                    (listDatosWidget.Adapter as IFilterable).Filter.InvokeFilter(edtBenefBusq.Text.ToLower());
                    break;
                case "Comercios":
                    adapterColumnasPagoFre = new adapterPagoFre(this, favoritos.FindAll(f => f.tipoCuentaPagoFre.Contains("1")));
                    listDatosWidget.Adapter = adapterColumnasPagoFre;

                    (listDatosWidget.Adapter as IFilterable).Filter.InvokeFilter(edtBenefBusq.Text.ToLower());
                    break;
            }
        }

        /// <summary>
        /// Sets the list for the chosen account type. It also stores 0 for Personas and 1 for
        /// Comercios in globalVar.tipoTransaccion, and the delete request sends that value as
        /// AccountType. Todas leaves tipoTransaccion at its previous value.
        /// </summary>
        private void spinnerTipoCuenta_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            spinnerTipoCuenta = (Spinner)sender;
            int pos = e.Position;
            // Spinners extend AbsSpinner which extends AdapterView
            // AdapterView has a method SetSelection(int position)...
            spinnerTipoCuenta.SetSelection(pos, true);

            // The item text is stored before the search box is cleared below. Clearing it can
            // raise TextChanged, which then already sees the new type. The adapter assigned
            // afterwards replaces whatever that handler built.
            strTipoCuentaResult = Convert.ToString(spinnerTipoCuenta.GetItemAtPosition(e.Position));

            switch (strTipoCuentaResult)
            {
                case "Todas":
                    edtBenefBusq.Text = "";

                    adapterColumnasPagoFre = new adapterPagoFre(this, favoritos);
                    listDatosWidget.Adapter = adapterColumnasPagoFre;
                    break;
                case "Personas":
                    edtBenefBusq.Text = "";

                    globalVar.tipoTransaccion = 0;

                    adapterColumnasPagoFreTipo = new adapterPagoFreTipo(this, favoritos);
                    listDatosWidget.Adapter = adapterColumnasPagoFreTipo;

                    (listDatosWidget.Adapter as IFilterable).Filter.InvokeFilter("0");
                    break;
                case "Comercios":
                    edtBenefBusq.Text = "";

                    globalVar.tipoTransaccion = 1;

                    adapterColumnasPagoFreTipo = new adapterPagoFreTipo(this, favoritos);
                    listDatosWidget.Adapter = adapterColumnasPagoFreTipo;

                    (listDatosWidget.Adapter as IFilterable).Filter.InvokeFilter("1");
                    break;
            }
        }

        /// <summary>
        /// Runs on a timer thread. It stops both timers so neither fires again, then opens
        /// LoginActivity and finishes this activity.
        /// </summary>
        private void tmTimerBackground_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            tmTimerBackground.Stop();
            tmInactividad.Stop();

            blEstaBackground = false;

            Intent intent = new Intent();
            intent.SetClass(this, typeof(LoginActivity));
            blEstaBackground = false;
            StartActivity(intent);
            Finish();
        }

        /// <summary>
        /// While blCloseSession is true, a fired inactivity timer also starts the 30 second
        /// background timer.
        /// </summary>
        protected override void OnPause()
        {
            blEstaBackground = true;
            globalVar.blCloseSession = true;
            base.OnPause();
        }

        /// <summary>
        /// Restarts the 3 minute countdown on every return to the foreground and clears the paused
        /// flags.
        /// </summary>
        protected override void OnResume()
        {
            tmInactividad.Start();

            blEstaBackground = false;
            globalVar.blCloseSession = false;

            base.OnResume();

        }

        /// <summary>
        /// Both timers are stopped and disposed here so their Elapsed handlers cannot run against a
        /// destroyed activity.
        /// </summary>
        protected override void OnDestroy()
        {
            tmInactividad.Stop();
            tmInactividad.Dispose();
            tmTimerBackground.Stop();
            tmTimerBackground.Dispose();
            base.OnDestroy();
        }

        /// <summary>
        /// base.OnBackPressed finishes this activity, and ResumenActivity is then started
        /// explicitly.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            
            Intent intent = new Intent();
            intent.SetClass(this, typeof(ResumenActivity));
            StartActivity(intent);
        }

        /// <summary>
        /// Activity.OnTouchEvent runs only for touches that no view consumed, so taps on empty
        /// space hide the keyboard opened from the search box.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            //Oculta teclado al hacer toque en blanco
            var inputManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
            inputManager.HideSoftInputFromWindow(this.edtBenefBusq.WindowToken, HideSoftInputFlags.None);

            return base.OnTouchEvent(e);
        }

        /// <summary>
        /// Restarts the inactivity countdown only when the touched view did not already hold focus.
        /// Returning false leaves the event unconsumed, so the Click handlers still run.
        /// </summary>
        public bool OnTouch(View sender, MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down || e.Action == MotionEventActions.Up)
            {
                if (!sender.HasFocus)
                {
                    sender.RequestFocus();
                    tmInactividad.Stop();
                    tmInactividad.Start();
                }
            }
            return false;
        }

        /// <summary>
        /// Runs on a timer thread, so the dialog is posted through RunOnUiThread. Worked example:
        /// the activity is paused, then the timer fires at 3:00 and starts the background timer, so
        /// login is forced at 3:30. The inactivity timer is restarted at the end, so the dialog can
        /// reappear every 3 minutes.
        /// </summary>
        protected void tmInactividad_Elapsed(object sender, System.Timers.ElapsedEventArgs e)//Inactividad
        {
            tmInactividad.Stop();

            if (globalVar.blCloseSession == true)
            {
                tmTimerBackground.Start();
            }

            RunOnUiThread(() =>
            {
                FragmentTransaction ft = FragmentManager.BeginTransaction();
                Android.App.Fragment prev = FragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    ft.Remove(prev);
                }
                ft.AddToBackStack(null);

                DialogFragmentInactividad dialog = DialogFragmentInactividad.NewInstance(null);
                ft.Add(dialog, "dialog");
                // CommitAllowingStateLoss avoids the exception a plain Commit throws once the
                // activity's state has been saved, which can happen while it is paused.
                ft.CommitAllowingStateLoss();
            });

            tmInactividad.Start();
        }

        /// <summary>
        /// Reads the delete service's reply. Only the exact text "OK" clears the selected bank and
        /// phone globals and reloads the list from the server. Any other text shows an error toast.
        /// Exceptions are caught and ignored, so a failed reload leaves the current list on screen.
        /// </summary>
        public async Task resultDeleteFavoritoAsync(string value)
        {
            try
            {
                String stringJsonResultDeleteFavorito = value;

                if (stringJsonResultDeleteFavorito.ToString() == "OK")
                {
                    globalVar.bancoPagoFre = "";
                    globalVar.telefonoPagoFre = "";
                    await getListaPagoFrecuWithAsyncTaskAsync(globalVar.cedulaAfili);
                }
                else
                {
                    Toast.MakeText(this, "Error en proceso de eliminación de datos", ToastLength.Long).Show();
                }

            }
            catch (Exception ex)
            {
                string strException = ex.Message;
            }
        }

        /// <summary>
        /// Fetches the client's favorites again, using the same random id and UUID scheme as the
        /// other requests. The raw reply is passed to resultListaPagoFrecuAfterDelete for parsing
        /// and display.
        /// </summary>
        private async Task getListaPagoFrecuWithAsyncTaskAsync(string cedulaAfili)
        {
            pagoFrecuResult instPagoFrecuResult = new pagoFrecuResult();

            ListFrequentPay parametrosIN = new ListFrequentPay();
            parametrosIN.IdFrequentPay = createUUID.GetRandomNumber(1, 21474836);
            parametrosIN.IdClient = cedulaAfili;
            parametrosIN.UUIDref = createUUID.BuildUUID();

            string objResult = await instPagoFrecuResult.getPagosFrecuAPI(parametrosIN);

            resultListaPagoFrecuAfterDelete(objResult);
        }

        /// <summary>
        /// Builds the delete request from the caller's bank, phone and client id, plus the account
        /// type last stored by the spinner. Name and id are sent as the fixed text "no-aplica".
        /// </summary>
        public async Task deleteFavoritoAsyncTaskAsync(string strBancoFavoritoIN, string strCelularFavoritoIN, string strCedulaAfiliIN)
        {
            deleteFavoritoResult instDeleteFavorito = new deleteFavoritoResult();
            Favorites parametrosIN = new Favorites();
            parametrosIN.IdModelFavorite = createUUID.GetRandomNumber(1, 21474836);
            parametrosIN.IdClient = strCedulaAfiliIN;
            parametrosIN.CellFavorite = strCelularFavoritoIN;
            parametrosIN.NameFavorite = "no-aplica";
            parametrosIN.IdFavorite = "no-aplica";
            parametrosIN.BankFavorite = strBancoFavoritoIN;
            parametrosIN.AccountType = Convert.ToString(globalVar.tipoTransaccion);
            parametrosIN.UUIDref = createUUID.BuildUUID();

            string objResult = await instDeleteFavorito.borrarPagoFrecuAPI(parametrosIN);

            // The server's answer decides: the list is reloaded only once the delete is confirmed.
            await resultDeleteFavoritoAsync(objResult);
        }

        /// <summary>
        /// Parses the reply twice: first untyped, with its text form cached in
        /// globalVar.rafagaFavoritos for OnCreate to fall back on, then as the typed list. A new
        /// adapter over the full list replaces the current one, so any spinner or search filter is
        /// dropped. On a parse error the exception is swallowed and the previous list stays.
        /// </summary>
        public void resultListaPagoFrecuAfterDelete(String value)
        {
            try
            {
                String stringJsonListaFavoritos = value;

                var valueEnvelope = JsonConvert.DeserializeObject(stringJsonListaFavoritos);

                globalVar.rafagaFavoritos = valueEnvelope.ToString();
                var data = Newtonsoft.Json.JsonConvert.DeserializeObject<List<columnasPago>>(globalVar.rafagaFavoritos);

                foreach (columnasPago item in data)
                {
                    item.bancoPagoFre = instanceResetISO.formatISO88591(item.bancoPagoFre);
                    item.beneficiarioPagoFre = instanceResetISO.formatISO88591(item.beneficiarioPagoFre);
                }

                favoritos = data;

                listDatosWidget = FindViewById<ListView>(Resource.Id.listDatosWidget);
                adapterColumnasPagoFre = new adapterPagoFre(this, favoritos);
                listDatosWidget.Adapter = adapterColumnasPagoFre;
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
            }
        }

        /// <summary>
        /// Same flow as resultListaPagoFrecuAfterDelete, except that the bank text goes through
        /// formatUTF8 instead of formatISO88591.
        /// </summary>
        public void resultListaPagoFrecu(String value)
        {
            try
            {
                String stringJsonListaFavoritos = value;

                var valueEnvelope = JsonConvert.DeserializeObject(stringJsonListaFavoritos);

                globalVar.rafagaFavoritos = valueEnvelope.ToString();
                var data = Newtonsoft.Json.JsonConvert.DeserializeObject<List<columnasPago>>(globalVar.rafagaFavoritos);

                foreach (columnasPago item in data)
                {
                    item.bancoPagoFre = instanceResetUTF8.formatUTF8(item.bancoPagoFre);
                    item.beneficiarioPagoFre = instanceResetISO.formatISO88591(item.beneficiarioPagoFre);
                }

                favoritos = data;

                listDatosWidget = FindViewById<ListView>(Resource.Id.listDatosWidget);
                adapterColumnasPagoFre = new adapterPagoFre(this, favoritos);
                listDatosWidget.Adapter = adapterColumnasPagoFre;
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
            }
        }

        /// <summary>
        /// ActiveNetworkInfo is null when there is no default network. The result is true only when
        /// a network exists and reports that it is connected.
        /// </summary>
        public bool IsOnline()
        {
            var cm = (ConnectivityManager)GetSystemService(Context.ConnectivityService);
            return (cm.ActiveNetworkInfo != null) &&
                cm.ActiveNetworkInfo.IsConnected;
        }

    }

}
