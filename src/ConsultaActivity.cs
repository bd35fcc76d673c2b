/*
 * Shows the signed-in client's transaction list on a portrait screen and lets the user narrow it
 * with three spinners: period, direction, and person or merchant type. The list starts from
 * globalVar.rafagaConsulta. Choosing a period fetches person (P2P) and then merchant (P2C)
 * movements from the web service, and the parsed rows are kept in three DataSets that the
 * direction and type spinners filter with DataTable.Select. Every spinner handler and result
 * handler rebuilds the shared datosPagoColumn list and hands it to a new adapterListaDatos. A
 * touch-restarted inactivity timer shows a warning dialog; if the screen is paused when it fires,
 * it starts a second timer that sends the user back to LoginActivity.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using DralaLix.Droid.Class;
using DralaLix.Droid.Models;
using Newtonsoft.Json;
using Android.Views;
using Android.Content;
using DralaLix.Droid.Utils;
using Android.Text;
using Android.Runtime;
using Android.Net;

namespace DralaLix.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Exported = false)]
    public class ConsultaActivity : Activity, View.IOnTouchListener
    {
        /// <summary>
        /// Rows currently shown in listaDatos. The person result and every filter handler clear and
        /// refill it, while the merchant result appends to it, so its order decides what the list
        /// shows.
        /// </summary>
        List<columnas> datosPagoColumn = new List<columnas>();
        /// <summary>
        /// Merchant items of the last P2C result, built apart so they can be appended after the
        /// person items in one step.
        /// </summary>
        List<columnas> datosPagoColumnComercio = new List<columnas>();

        adapterListaDatos _adapterConsulta;
        divisionString instanceDivString = new divisionString();

        /// <summary>
        /// Starts as the startup data. Each person result replaces it, and the merchant rows are
        /// then added by ImportRow, so after a period change it holds both kinds. The direction
        /// spinner filters this set.
        /// </summary>
        DataSet dsPersonas = new DataSet();
        /// <summary>
        /// Person rows only; the type spinner's Personas filter reads it.
        /// </summary>
        DataSet dsSoloPersonas = new DataSet();
        /// <summary>
        /// Rows of the last merchant result. Until the first merchant result arrives, this DataSet
        /// holds no tables.
        /// </summary>
        DataSet dsComercios = new DataSet();
        /// <summary>
        /// Written by both the period spinner and the direction spinner, so it holds the text of
        /// whichever was chosen last. The type spinner adds a direction clause only when this is
        /// Enviados or Recibidos.
        /// </summary>
        string strGetPeriodoConsult = "";
        /// <summary>
        /// Last type spinner text. The direction spinner adds a tipo clause only for Personas or
        /// Comercios.
        /// </summary>
        string strGetTipoConsult = "";
        formatFecha instanceFormatFecha = new formatFecha();
        resetUTF8 instanceResetUTF = new resetUTF8();
        resetISO88591 instanceISO88591 = new resetISO88591();

        ListView listaDatos;
        Spinner spPeriodosBusq, spTransTipoCons, spTipoCons;
        ArrayAdapter adapterPeriodos, adapterTipoTrans, adapterTipo;

        TextView tvNombAfili;
        ImageView imvPago;
        ImageView imvSalir;
        string strUltDigitCta;
        TextView tvUltimoAcceso;

        estadoSesion instanceEstadoSesion = new estadoSesion();
        /// <summary>
        /// Set from queryConsulta on each period change. The spinner filter handlers declare locals
        /// of the same name, so they do not read this field.
        /// </summary>
        string strExpr = "";


        /// <summary>
        /// Inactivity countdown. System.Timers.Timer raises Elapsed on a thread-pool thread, which
        /// is why its handler wraps the dialog work in RunOnUiThread.
        /// </summary>
        System.Timers.Timer tmInactividad = new System.Timers.Timer();
        CreateUUID createUUID = new CreateUUID();

        /// <summary>
        /// Second countdown. It is started only when the inactivity timer fires while the session
        /// is marked closable, and when it elapses the user is sent to the login screen.
        /// </summary>
        System.Timers.Timer tmTimerBackground = new System.Timers.Timer();
        bool blEstaBackground;

        /// <summary>
        /// Builds the screen from globalVar session data, fills the list with the startup rows, and
        /// wires the spinners, touch listeners, icons and timers. The inactivity timer is only
        /// configured here; OnResume starts it.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);

            tmInactividad.Stop();
            SetContentView(Resource.Layout.layout_consultas);

            spPeriodosBusq = FindViewById<Spinner>(Resource.Id.spPeriodosBusq);
            spTransTipoCons = FindViewById<Spinner>(Resource.Id.spTransTipoCons);
            spTipoCons = FindViewById<Spinner>(Resource.Id.spTipoCons);
            tvNombAfili = FindViewById<TextView>(Resource.Id.tvNombAfili);

            tvNombAfili.Text = globalVar.nombAfili;
            strUltDigitCta = globalVar.nroCuentaAfili;
            // Keeps the last four characters of the account string, e.g. ABCD1234 gives 1234. A
            // string shorter than four characters makes Substring throw
            // ArgumentOutOfRangeException.
            strUltDigitCta = strUltDigitCta.Substring(strUltDigitCta.Length - 4);
            tvUltimoAcceso = FindViewById<TextView>(Resource.Id.tvUltimoAcceso);

            imvPago = FindViewById<ImageView>(Resource.Id.imvPago);
            imvSalir = FindViewById<ImageView>(Resource.Id.imvSalir);

            // The label text from the layout is kept as a prefix, and the last-visit date is
            // appended after a space.
            string strFecha = tvUltimoAcceso.Text;

            // With no stored last visit, the current local time formatted by fomatFechaVisita is
            // shown instead.
            if (globalVar.ultVisita == "" || globalVar.ultVisita == null)
            {
                string fecha;

                DateTime localDate = DateTime.Now;
                fecha = instanceFormatFecha.fomatFechaVisita(Convert.ToString(localDate));
                tvUltimoAcceso.Text = strFecha + " " + fecha;
            }
            else
            {
                tvUltimoAcceso.Text = strFecha + " " + globalVar.ultVisita;
            }

            // 180000 ms, so the warning appears after three minutes without a touch on the filters
            // or the list.
            tmInactividad.Interval = 180000;
            tmInactividad.Elapsed += tmInactividad_Elapsed;

            // 30000 ms, the grace time between an inactivity alert during a pause and the forced
            // return to login.
            tmTimerBackground.Interval = 30000;
            tmTimerBackground.Elapsed += tmTimerBackground_Elapsed;


            // Both sets are parsed from the same string so that dsSoloPersonas is a separate copy.
            // Later person results are imported into it while dsPersonas itself gets replaced.
            dsPersonas = instanceDivString.rafagaDataSet(globalVar.rafagaConsulta);
            dsSoloPersonas = instanceDivString.rafagaDataSet(globalVar.rafagaConsulta);
            // The initial list comes from the startup data. These items carry no tipo value,
            // unlike the ones the filter handlers build.
            foreach (DataRow rows in dsPersonas.Tables["consulClient"].Rows)
            {
                datosPagoColumn.Add(
                    new columnas
                    {
                        icono = Convert.ToString(rows["icono"]),
                        tipoTransCodRef = Convert.ToString(rows["tipoTransCodRef"]),
                        nroCelTransBanco = Convert.ToString(rows["nroCelTransBanco"]),
                        montoFecha = Convert.ToString(rows["montoFecha"])
                    });
            }

            listaDatos = FindViewById<ListView>(Resource.Id.listaDatos);

            _adapterConsulta = new adapterListaDatos(this, datosPagoColumn);
            listaDatos.Adapter = _adapterConsulta;

            // Crea el select del los peridos consultas
            spPeriodosBusq.ItemSelected += spPeriodosBusq_ItemSelected;
            // Period entries come from arrConsultas. Selecting one runs the web service queries in
            // spPeriodosBusq_ItemSelected.
            adapterPeriodos = new ArrayAdapter(
                this,
                Resource.Layout.support_simple_spinner_dropdown_item,
                instanceFormatFecha.arrConsultas());
            adapterPeriodos.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);
            spPeriodosBusq.Adapter = adapterPeriodos;

            // Crea el select del los tipos transacciones
            spTransTipoCons.ItemSelected += spTransTipoCon_ItemSelected;
            adapterTipoTrans = ArrayAdapter.CreateFromResource(
                 this, Resource.Array.spTipoTransConst_array, Resource.Layout.support_simple_spinner_dropdown_item);
            adapterTipoTrans.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);
            spTransTipoCons.Adapter = adapterTipoTrans;

            listaDatos.ItemClick += OnListItemClick;

            // Crea el select del los tipos de cliente
            spTipoCons.ItemSelected += spTipoCons_ItemSelected;
            // Type entries come from spTipoConsult_array. Only the texts Personas and Comercios
            // change the list.
            adapterTipo = ArrayAdapter.CreateFromResource(
                 this, Resource.Array.spTipoConsult_array, Resource.Layout.support_simple_spinner_dropdown_item);
            adapterTipo.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);
            spTipoCons.Adapter = adapterTipo;

            // Each touch on the filters or the list restarts the inactivity count.
            spPeriodosBusq.SetOnTouchListener(this);
            spTransTipoCons.SetOnTouchListener(this);
            spTipoCons.SetOnTouchListener(this);
            listaDatos.SetOnTouchListener(this);

            // The payment icon opens ResumenActivity without finishing this screen.
            imvPago.Click += delegate
            {
                Intent intResumen = new Intent();
                intResumen.SetClass(this, typeof(ResumenActivity));
                StartActivity(intResumen);
            };

            // The exit icon shows the exit dialog only when a network connection is up; offline,
            // the tap does nothing.
            imvSalir.Click += delegate
            {
                if (IsOnline() == true)
                {
                    FragmentTransaction ft = FragmentManager.BeginTransaction();
                    // Any fragment already tagged dialog is removed in the same transaction, so
                    // the new dialog takes its place instead of stacking on it.
                    Android.App.Fragment prev = FragmentManager.FindFragmentByTag("dialog");
                    if (prev != null)
                    {
                        ft.Remove(prev);
                    }

                    // Adding to the back stack lets the back key undo the transaction and close
                    // the dialog.
                    ft.AddToBackStack(null);

                    // Create and show the dialog.
                    DialogFragmentMsj newFragmentSalir = DialogFragmentMsj.NewInstance(null);

                    // Show adds the fragment to this transaction under the dialog tag and commits
                    // it.
                    newFragmentSalir.Show(ft, "dialog");
                }
            };
        }

        /// <summary>
        /// Runs on a timer thread once the 30-second grace period ends. Both timers are stopped so
        /// neither fires again, LoginActivity is started, and this activity is finished. For
        /// example, if the screen is paused right after a touch, the inactivity timer fires at 180
        /// s and starts this timer, and the login screen opens at 210 s.
        /// </summary>
        void tmTimerBackground_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            tmTimerBackground.Stop();
            tmInactividad.Stop();
            blEstaBackground = false;

            Intent intVolverInicio = new Intent();
            intVolverInicio.SetClass(this, typeof(LoginActivity));
            blEstaBackground = false;
            StartActivity(intVolverInicio);
            Finish();
        }

        /// <summary>
        /// Marks the session as closable. The inactivity timer keeps running while paused and reads
        /// this flag when it fires.
        /// </summary>
        protected override void OnPause()
        {

            blEstaBackground = true;

            globalVar.blCloseSession = true;

            base.OnPause();
        }

        /// <summary>
        /// Starts the inactivity count and clears the close flag, so a timeout while the screen is
        /// visible only shows the warning dialog.
        /// </summary>
        protected override void OnResume()
        {

            tmInactividad.Start();
            blEstaBackground = false;

            globalVar.blCloseSession = false;

            base.OnResume();
        }

        /// <summary>
        /// Stopping and disposing both timers here ends the inactivity and login countdowns
        /// together with the activity.
        /// </summary>
        protected override void OnDestroy()
        {
            tmInactividad.Stop();
            tmInactividad.Dispose();
            tmTimerBackground.Stop();
            tmTimerBackground.Dispose();
            base.OnDestroy();
        }

        private void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// The base call finishes this activity, and ResumenActivity is then started, so the back
        /// key leads to the summary screen.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Intent intVolverCuenta = new Intent();
            intVolverCuenta.SetClass(this, typeof(ResumenActivity));
            StartActivity(intVolverCuenta);
        }

        /// <summary>
        /// Filters the shown list by client type. Personas selects tipo P rows from dsSoloPersonas
        /// and Comercios selects tipo C rows from dsComercios, each with an optional direction
        /// clause from strGetPeriodoConsult and ordered newest first. Any other item text matches
        /// no case and leaves the list as it is.
        /// </summary>
        private void spTipoCons_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            spinner.SetSelection(e.Position, true);

            strGetTipoConsult = Convert.ToString(spinner.GetItemAtPosition(e.Position));
            string strExpr = "";
            string strOrden = "";
            string strPeri = "";

            switch (strGetTipoConsult)
            {
                case "Personas":
                    // Example: Personas after Recibidos gives "tipo = 'P' AND tipoTrans = 'R'";
                    // after any other text the expression is just "tipo = 'P'".
                    if (strGetPeriodoConsult == "Enviados")
                    {
                        strPeri = " AND tipoTrans = 'E'";
                    }
                    else
                    {
                        if (strGetPeriodoConsult == "Recibidos")
                        {
                            strPeri = " AND tipoTrans = 'R'";
                        }
                    }

                    strExpr = "tipo = 'P'" + strPeri;
                    strOrden = "fecha DESC";

                    DataRow[] foundRows = null;

                    datosPagoColumn.Clear();  // linpiar el array

                    // Inside this branch strGetTipoConsult is Personas, so the inner switch takes
                    // the dsSoloPersonas case.
                    switch (strGetTipoConsult)
                    { 
                        case "Personas":
                            // DataViewRowState.Added matches only rows in the Added state; they
                            // are returned ordered by the fecha column, newest first.
                            foundRows = dsSoloPersonas.Tables["consulClient"].Select(strExpr, strOrden,DataViewRowState.Added);
                            break;
                        case "Comercios":
                            foundRows = dsComercios.Tables["consulClient"].Select(strExpr, strOrden, DataViewRowState.Added);
                            break;
                        case "Seleccione":
                            foundRows = dsPersonas.Tables["consulClient"].Select(strExpr, strOrden, DataViewRowState.Added);
                            break;
                    }

                    for (int i = 0; i < foundRows.Length; i++)
                    {
                        datosPagoColumn.Add(
                          new columnas
                          {
                              icono = Convert.ToString(foundRows[i]["icono"]),
                              tipoTransCodRef = Convert.ToString(foundRows[i]["tipoTransCodRef"]),
                              nroCelTransBanco = Convert.ToString(foundRows[i]["nroCelTransBanco"]),
                              montoFecha = Convert.ToString(foundRows[i]["montoFecha"]),
                              tipo = Convert.ToString(foundRows[i]["tipo"])
                          });
                    }

                    // A new adapter is built over the refilled list instead of notifying the
                    // existing one.
                    _adapterConsulta = new adapterListaDatos(this, datosPagoColumn);
                    listaDatos.Adapter = _adapterConsulta;

                    if (_adapterConsulta == null)
                    {
                        Toast.MakeText(this, "No existen movimientos registrados", ToastLength.Long).Show();
                    }
                    break;
                case "Comercios":
                    if (strGetPeriodoConsult == "Enviados")
                    {
                        strPeri = " AND tipoTrans = 'E'";
                    }
                    else
                    {
                        if (strGetPeriodoConsult == "Recibidos")
                        {
                            strPeri = " AND tipoTrans = 'R'";
                        }
                    }

                    strExpr = "tipo = 'C'" + strPeri;
                    strOrden = "fecha DESC";

                    DataRow[] foundRows01 = null;

                    datosPagoColumn.Clear();  // linpiar el array

                    // Here strGetTipoConsult is Comercios, so dsComercios is read. It holds the
                    // consulClient table only after a merchant result has been parsed.
                    switch (strGetTipoConsult)
                    {
                        case "Personas":
                            foundRows01 = dsSoloPersonas.Tables["consulClient"].Select(strExpr, strOrden, DataViewRowState.Added);
                            break;
                        case "Comercios":
                            foundRows01 = dsComercios.Tables["consulClient"].Select(strExpr, strOrden, DataViewRowState.Added);
                            break;
                        case "Seleccione":
                            foundRows01 = dsPersonas.Tables["consulClient"].Select(strExpr, strOrden, DataViewRowState.Added);
                            break;
                    }
                
                    for (int i = 0; i < foundRows01.Length; i++)
                    {
                        datosPagoColumn.Add(
                          new columnas
                          {
                              icono = Convert.ToString(foundRows01[i]["icono"]),
                              tipoTransCodRef = Convert.ToString(foundRows01[i]["tipoTransCodRef"]),
                              nroCelTransBanco = Convert.ToString(foundRows01[i]["nroCelTransBanco"]),
                              montoFecha = Convert.ToString(foundRows01[i]["montoFecha"]),
                              tipo = Convert.ToString(foundRows01[i]["tipo"])
                          });
                    }
                    _adapterConsulta = new adapterListaDatos(this, datosPagoColumn);
                    listaDatos.Adapter = _adapterConsulta;

                    if (_adapterConsulta == null)
                    {
                        Toast.MakeText(this, "No existen movimientos registrados", ToastLength.Long).Show();
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs when the period changes. It resets the other two spinners, turns the period text
        /// into dates, query type and row count with queryConsulta, and then runs the person and
        /// merchant web service queries.
        /// </summary>
        private async void spPeriodosBusq_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Reassigning the adapters returns the direction and type spinners to their first
            // entries, so no earlier filter stays selected over the new period.
            spTransTipoCons.Adapter = adapterTipoTrans;
            spTipoCons.Adapter = adapterTipo;

            Spinner spinner = (Spinner)sender;
            spinner.SetSelection(e.Position, true);

            strGetPeriodoConsult = Convert.ToString(spinner.GetItemAtPosition(e.Position));

            String fInicio;
            String fFin;
            string tipoConsult;
            string cantRows;

            // queryConsulta fills the start date, end date, query type and row count through out
            // parameters, based on the period text.
            strExpr = instanceFormatFecha.queryConsulta(strGetPeriodoConsult, out fInicio, out fFin, out tipoConsult, out cantRows);

            // The merchant request waits for the person result, because the person handler clears
            // datosPagoColumn while the merchant handler appends to it.
            await listaConsultaWithAsyncTask(globalVar.cedulaAfiliConsult, tipoConsult, cantRows, fInicio, fFin, "T");
            // Not awaited: this handler returns while the merchant query is still running, and its
            // rows are appended whenever the response arrives.
            listaConsultaRifWithAsyncTaskAsync(globalVar.cedulaAfiliConsult, tipoConsult, cantRows, fInicio, fFin, "T");
        }

        /// <summary>
        /// Sends a P2P query for the client id, awaits the response, and hands the raw text to
        /// resultListaConsulta. Each request gets a fresh id from GetRandomNumber(1, 21474836) and
        /// a new UUID reference. Only the parsing in resultListaConsulta is inside a try block; an
        /// exception from listaConsultaAPI faults this task and propagates to the awaiting caller.
        /// </summary>
        private async System.Threading.Tasks.Task listaConsultaWithAsyncTask(string cedAfili, string tipoConsult, string cantRows, string fechaInicio, string fechaFin, string listaValor)
        {
            consultaResult connectionWebService = new consultaResult();
            QueryTransRequest queryTransRequest = new QueryTransRequest();

            queryTransRequest.IdQueryTrans = createUUID.GetRandomNumber(1, 21474836);
            queryTransRequest.IdClient = cedAfili;
            queryTransRequest.QueryType = tipoConsult;
            queryTransRequest.CantRowTrans = cantRows;
            queryTransRequest.DateStart = fechaInicio;
            queryTransRequest.DateEnd = fechaFin;
            queryTransRequest.TransType = listaValor;
            // P2P marks the person query. The merchant query sends P2C with otherwise the same
            // fields.
            queryTransRequest.TransService = "P2P";
            queryTransRequest.DescripType = "opcional";
            queryTransRequest.UUIDref = createUUID.BuildUUID();

            string string_result = await connectionWebService.listaConsultaAPI(queryTransRequest);//esto es la respuesta pero en el await toma una pausa hasta tanto
            resultListaConsulta(string_result);
        }

        /// <summary>
        /// Builds the same request as the person query, but with service P2C and the
        /// consultaResultRif client, and passes the response to resultListaConsultaRif. Because it
        /// is async void, nothing awaits it, so the caller cannot tell when it has finished.
        /// </summary>
        private async void listaConsultaRifWithAsyncTaskAsync(string rifAfili, string tipoConsult, string cantRows, string fechaInicio, string fechaFin, string listaValor)
        {
            consultaResultRif connectionWebService = new consultaResultRif();
            QueryTransRequest queryTransRequest = new QueryTransRequest();

            queryTransRequest.IdQueryTrans = createUUID.GetRandomNumber(1, 21474836);
            queryTransRequest.IdClient = rifAfili;
            queryTransRequest.QueryType = tipoConsult;
            queryTransRequest.CantRowTrans = cantRows;
            queryTransRequest.DateStart = fechaInicio;
            queryTransRequest.DateEnd = fechaFin;
            queryTransRequest.TransType = listaValor;
            queryTransRequest.TransService = "P2C";
            queryTransRequest.DescripType = "opcional";
            queryTransRequest.UUIDref = createUUID.BuildUUID();

            string string_result = await connectionWebService.listaConsultaAPI(queryTransRequest);//esto es la respuesta pero en el await toma una pausa hasta tanto
            resultListaConsultaRif(string_result);
        }

        /// <summary>
        /// Parses the person response. The JSON's ibsRafagaAll field is converted with
        /// formatISO88591, stored in globalVar.rafagaConsultaFiltro, and split into dsPersonas,
        /// whose first table becomes the list. Any exception, such as unparsable JSON, a null
        /// object or a missing column, sets the list's adapter to null, so the closing check shows
        /// a toast.
        /// </summary>
        public void resultListaConsulta(string value)
        {
            try
            {
                consultaDatos objRetorno = JsonConvert.DeserializeObject<consultaDatos>(value);

                globalVar.rafagaConsultaFiltro = instanceISO88591.formatISO88591(objRetorno.ibsRafagaAll);

                dsPersonas = instanceDivString.rafagaDataSet(globalVar.rafagaConsultaFiltro);

                // An empty string only triggers this toast; parsing and the list rebuild still
                // run.
                if (globalVar.rafagaConsultaFiltro == "")
                {
                    Toast.MakeText(this, "No existen movimientos persona registrados", ToastLength.Long).Show();
                }

                // Clearing here drops the rows of the previous period before the merchant result
                // appends its own.
                datosPagoColumn.Clear();

                // The rows come from the first table, while the filter handlers later read the
                // table named consulClient from the same set.
                foreach (DataRow rows in dsPersonas.Tables[0].Rows)
                {
                    columnas column = new columnas();
                    column.icono = Convert.ToString(rows["icono"]);
                    column.tipoTransCodRef = Convert.ToString(rows["tipoTransCodRef"]);
                    column.nroCelTransBanco = Convert.ToString(rows["nroCelTransBanco"]);
                    column.montoFecha = Convert.ToString(rows["montoFecha"]);
                    datosPagoColumn.Add(column);
                }

                // Each person row is copied into dsSoloPersonas, which the "Personas" filter reads, in
                // place of the rows of the period shown before. ImportRow keeps the row state, so
                // the rows still match the Added filter.
                dsSoloPersonas.Tables[0].Clear();
                for (int i = 0; i < dsPersonas.Tables[0].Rows.Count; i++)
                {
                    // Importing a collection of rows from another DataTable  
                    dsSoloPersonas.Tables[0].ImportRow(dsPersonas.Tables[0].Rows[i]);
                }

                // The adapter is rebuilt before the merchant response arrives, so the person rows
                // appear on their own first.
                _adapterConsulta = new adapterListaDatos(this, datosPagoColumn);

                listaDatos.Adapter = _adapterConsulta;

            }
            catch (Exception ex)
            {
                // The message is only kept in a local; the null adapter is what marks the failure.
                string mensajeerr = ex.Message;
                listaDatos.Adapter = null;
            }

            // True only after the catch, since the successful path always assigns a new adapter.
            if (listaDatos.Adapter == null)
            {
                Toast.MakeText(this, "No existen movimientos de persona registrados", ToastLength.Long).Show();
            }
        }

        //L19 consutla Rif
        public void resultListaConsultaRif(string value)
        {
            // Parses the merchant response into dsComercios the same way, builds merchant items
            // with their tipo, and appends them after the person items already in datosPagoColumn.
            // Example: 3 person rows and 2 merchant rows give a list of 5 with persons first, and
            // dsPersonas then holds all 5 rows for the direction filter.
            try
            {
                consultaDatos objRetorno = JsonConvert.DeserializeObject<consultaDatos>(value);

                globalVar.rafagaConsultaFiltro01 = instanceISO88591.formatISO88591(objRetorno.ibsRafagaAll);

                dsComercios = instanceDivString.rafagaDataSet(globalVar.rafagaConsultaFiltro01);

                if (globalVar.rafagaConsultaFiltro01 == "")
                {
                    Toast.MakeText(this, "No existen movimientos de comercio registrados", ToastLength.Long).Show();
                }

                datosPagoColumnComercio.Clear();  // linpiar el array

                foreach (DataRow rows in dsComercios.Tables[0].Rows)
                {
                    columnas column = new columnas();
                    column.icono = Convert.ToString(rows["icono"]);
                    column.tipoTransCodRef = Convert.ToString(rows["tipoTransCodRef"]);
                    column.nroCelTransBanco = Convert.ToString(rows["nroCelTransBanco"]);
                    column.montoFecha = Convert.ToString(rows["montoFecha"]);
                    column.tipo = Convert.ToString(rows["tipo"]);
                    datosPagoColumnComercio.Add(column);
                }

               // With no merchant rows the adapter is left untouched, so the person list stays on
               // screen.
               if (datosPagoColumnComercio.Any() == true)
                {
                    datosPagoColumn.AddRange(datosPagoColumnComercio);

                    _adapterConsulta = new adapterListaDatos(this,datosPagoColumn);

                   listaDatos.Adapter = _adapterConsulta;
                }

                // Merchant rows are imported into dsPersonas, which the direction spinner reads,
                // so its filters cover both kinds. dsSoloPersonas is not touched and stays
                // person-only.
                for (int i = 0; i < dsComercios.Tables[0].Rows.Count; i++)
                {
                    // Importing a collection of rows from another DataTable  
                    dsPersonas.Tables[0].ImportRow(dsComercios.Tables[0].Rows[i]);
                }

            }

            catch (Exception ex)
            {
                // The exception is swallowed here, and the adapter keeps whatever the person
                // result set.
                string mensajeerrComercio = ex.Message;
            }

            // Null only when the person parsing failed, because this method never clears the
            // adapter.
            if (listaDatos.Adapter == null)
            {
                Toast.MakeText(this, "No existen movimientos de comercio registrados", ToastLength.Long).Show();
            }
        }

        // L19 llamado en el Spinner
        private void spTransTipoCon_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            spinner.SetSelection(e.Position, true);

            strGetPeriodoConsult = Convert.ToString(spinner.GetItemAtPosition(e.Position));

            string strExpr = "";
            string strOrden = "";
            string strTipo = "";

            switch (strGetPeriodoConsult)
            {
                case "Todos":
                    strExpr = "tipoTrans = 'E' OR tipoTrans = 'R'";
                    strOrden = "fecha DESC";

                    datosPagoColumn.Clear();  // linpiar el array

                    DataRow[] foundRows = dsPersonas.Tables["consulClient"].Select(strExpr, strOrden,DataViewRowState.Added);

                    for (int i = 0; i < foundRows.Length; i++)
                    {
                        datosPagoColumn.Add(
                          new columnas
                          {
                              icono = Convert.ToString(foundRows[i]["icono"]),
                              tipoTransCodRef = Convert.ToString(foundRows[i]["tipoTransCodRef"]),
                              nroCelTransBanco = Convert.ToString(foundRows[i]["nroCelTransBanco"]),
                              montoFecha = Convert.ToString(foundRows[i]["montoFecha"]),
                              tipo = Convert.ToString(foundRows[i]["tipo"])
                          });
                    }
                    _adapterConsulta = new adapterListaDatos(this, datosPagoColumn);
                    listaDatos.Adapter = _adapterConsulta;

                    if (_adapterConsulta == null)
                    {
                        Toast.MakeText(this, "No existen movimientos registrados", ToastLength.Long).Show();
                    }
                    break;

                case "Recibidos":

                    if (strGetTipoConsult == "Personas")
                    {
                        strTipo = " AND tipo = 'P'";
                    }
                    else
                    {
                        if (strGetTipoConsult == "Comercios")
                        {
                            strTipo = " AND tipo = 'C'";
                        }
                    }

                    strExpr = "tipoTrans = 'R'" + strTipo;
                    strOrden = "fecha DESC";

                    datosPagoColumn.Clear();  // linpiar el array

                    DataRow[] foundRows01 = dsPersonas.Tables["consulClient"].Select(strExpr, strOrden, DataViewRowState.Added);

                    for (int i = 0; i < foundRows01.Length; i++)
                    {
                        datosPagoColumn.Add(
                          new columnas
                          {
                              icono = Convert.ToString(foundRows01[i]["icono"]),
                              tipoTransCodRef = Convert.ToString(foundRows01[i]["tipoTransCodRef"]),
                              nroCelTransBanco = Convert.ToString(foundRows01[i]["nroCelTransBanco"]),
                              montoFecha = Convert.ToString(foundRows01[i]["montoFecha"]),
                              tipo = Convert.ToString(foundRows01[i]["tipo"])
                          });

                    }

                    _adapterConsulta = new adapterListaDatos(this, datosPagoColumn);
                    listaDatos.Adapter = _adapterConsulta;

                    if (_adapterConsulta == null)
                    {
                        Toast.MakeText(this, "No existen movimientos registrados", ToastLength.Long).Show();
                    }
                    break;

                case "Enviados":    

                    if (strGetTipoConsult == "Personas")
                    {
                        strTipo = " AND tipo = 'P'";
                    }
                    else
                    {
                        if (strGetTipoConsult == "Comercios")
                        {
                            strTipo = " AND tipo = 'C'";
                        }
                    }

                    strExpr = "tipoTrans = 'E'" + strTipo;
                    strOrden = "fecha DESC";

                    datosPagoColumn.Clear();  // linpiar el array

                    DataRow[] foundRows02 = dsPersonas.Tables["consulClient"].Select(strExpr, strOrden, DataViewRowState.Added);

                    for (int i = 0; i < foundRows02.Length; i++)
                    {
                        datosPagoColumn.Add(
                          new columnas
                          {
                              icono = Convert.ToString(foundRows02[i]["icono"]),
                              tipoTransCodRef = Convert.ToString(foundRows02[i]["tipoTransCodRef"]),
                              nroCelTransBanco = Convert.ToString(foundRows02[i]["nroCelTransBanco"]),
                              montoFecha = Convert.ToString(foundRows02[i]["montoFecha"]),
                              tipo = Convert.ToString(foundRows02[i]["tipo"])
                          });

                    }

                    _adapterConsulta = new adapterListaDatos(this, datosPagoColumn);
                    listaDatos.Adapter = _adapterConsulta;

                    if (_adapterConsulta == null)
                    {
                        Toast.MakeText(this, "No existen movimientos registrados", ToastLength.Long).Show();
                    }
                    break;
            }
        }

        //dei ZonaInactiva
        public bool OnTouch(View sender, MotionEvent e)
        {
            // We want an event where our view is pressed, so check for that  
            if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Down)
            {
                
                // If our view doesn't have focus, take it now.
                if (!sender.HasFocus)
                {
                    sender.RequestFocus();
                }
                // Stopping and then starting restarts the full 180-second interval instead of
                // continuing the old count.
                tmInactividad.Stop();
                tmInactividad.Start();
               
            }

         
            // We return false to not swallow this event  
            return false; // default
        }

        /// <summary>
        /// Fires on a timer thread after 180 seconds without a touch. If OnPause has set
        /// blCloseSession, it also starts the 30-second login timer. The dialog is built on the UI
        /// thread, and the timer restarts at the end, so the warning returns every three minutes
        /// while nobody touches the screen.
        /// </summary>
        protected void tmInactividad_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
           
            // Stopped first so the interval does not elapse again while the dialog is being set
            // up.
            tmInactividad.Stop();

            if (globalVar.blCloseSession)
            {
                tmTimerBackground.Start();
            }

            RunOnUiThread(() =>
            {
                // A fragment already tagged dialog, from the exit icon or an earlier alert, is
                // removed so the new alert replaces it.
                FragmentTransaction ft = FragmentManager.BeginTransaction();
                Android.App.Fragment prev = FragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    ft.Remove(prev);
                }

                ft.AddToBackStack(null);

                // Create and show the dialog. The screen may be paused, so the state loss is allowed.
                DialogFragmentInactividad newFragment = DialogFragmentInactividad.NewInstance(null);
                ft.Add(newFragment, "dialog");
                ft.CommitAllowingStateLoss();
            });

            tmInactividad.Start();
           
        }

        /// <summary>
        /// Returns true only when an active network exists and reports itself connected.
        /// ActiveNetworkInfo is null when there is no active network, which gives false.
        /// </summary>
        public bool IsOnline()
        {
            var cm = (ConnectivityManager)GetSystemService(ConnectivityService);
            return cm.ActiveNetworkInfo != null && cm.ActiveNetworkInfo.IsConnected;
        }

       // FIN ZonaInactiva

    }
}
