/*
 * Queries a client's transactions. listaConsulta sends six values as the path segments of a
 * synchronous GET. listaConsultaAPI and listaConsultaTransRifAPI send a QueryTransRequest as the
 * JSON body of a GET and differ only in the QueryTrans endpoint they call. asyncConsulta runs the
 * synchronous query in the background and passes the reply text to
 * LoginActivity.resultListaConsulta, and fromIBSconsulta lists the fields of one transaction entry
 * as strings.
 */
using DralaLix.Droid;
using System;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using System.Text.Json;
using System.Net.Http;
using DralaLix.Droid.Models;
using System.Text.Json.Nodes;
using Newtonsoft.Json;

namespace DralaLix.Droid
{
    #region consulta de transacciones
    //Metodo para realizar la peticion asyncrona para consultar las transacciones del cliente

    public class consultaResult
    {
        /// <summary>
        /// Segments are inserted unescaped in the order cedula, query type, row count, start date,
        /// end date, value list. A value containing "/" would therefore split into extra path
        /// segments. Any exception returns the empty string.
        /// </summary>
        public string listaConsulta(string cedAfiliIN, string tipoConsultIN, string cantRowsIN, string fechaInicioIN, string fechaFinIN, string listaValorIN)
        {
            string jsonRespFinal = "";
            try
            {
                //conexion con json
                propiedadWebClient webClient = new propiedadWebClient();
                string url = string.Format(globalVar.linkServidorPublico + "GetConsultaCliente/{0}/{1}/{2}/{3}/{4}/{5}", cedAfiliIN, 
                    tipoConsultIN, cantRowsIN, fechaInicioIN, fechaFinIN, listaValorIN);
                webClient.Timeout = globalVar.timeOutConexion;
                //asigna el resultado de lo que trae
                jsonRespFinal = webClient.DownloadString(url);
            }
            catch (Exception ex)
            {
                string errorComunica = ex.Message;
            }
            return jsonRespFinal;
        }

        /// <summary>
        /// The serialized request travels as the body of a GET. The response body is returned for
        /// any HTTP status, and only a thrown exception leads to the fixed text below.
        /// </summary>
        public async Task<string> listaConsultaAPI(QueryTransRequest dataIN)
        {
            string jsonRespFinal = "";

            try
            {
                HttpClientHandler handler = new HttpClientHandler();

                string jsonIN = JsonConvert.SerializeObject(dataIN);

                using (var httpClient = new HttpClient(handler))
                {
                    var request = new HttpRequestMessage()
                    {
                        Method = HttpMethod.Get,
                        RequestUri = new Uri(globalVar.urlAPI + "QueryTrans/GetQueryTrans"),
                        Content = new StringContent(jsonIN, Encoding.UTF8, "application/json")
                    };


                    using (var response = await httpClient.SendAsync(request))
                    {
                        jsonRespFinal = await response.Content.ReadAsStringAsync();
                    }
                    return jsonRespFinal;
                }

            }
            catch (Exception ex)
            {
                string errorComunica = ex.Message;
                // On failure the fixed text "error de comunicacion" is returned instead of JSON.
                jsonRespFinal = "error de comunicacion";
            }
            return jsonRespFinal;
        }

        /// <summary>
        /// Works like listaConsultaAPI except that it calls QueryTrans/AnotherGetQueryTrans, so the
        /// same request object can be sent to either endpoint. Failures also return "error de
        /// comunicacion".
        /// </summary>
        public async Task<string> listaConsultaTransRifAPI(QueryTransRequest dataIN)
        {
            string jsonRespFinal = "";

            try
            {
                HttpClientHandler handler = new HttpClientHandler();

                string jsonIN = JsonConvert.SerializeObject(dataIN);

                using (var httpClient = new HttpClient(handler))
                {
                    var request = new HttpRequestMessage()
                    {
                        Method = HttpMethod.Get,
                        RequestUri = new Uri(globalVar.urlAPI + "QueryTrans/AnotherGetQueryTrans"),
                        Content = new StringContent(jsonIN, Encoding.UTF8, "application/json")
                    };


                    using (var response = await httpClient.SendAsync(request))
                    {
                        jsonRespFinal = await response.Content.ReadAsStringAsync();
                    }
                    return jsonRespFinal;
                }

            }
            catch (Exception ex)
            {
                string errorComunica = ex.Message;
                jsonRespFinal = "error de comunicacion";
            }
            return jsonRespFinal;
        }
    }
    public class asyncConsulta : AsyncTask
    {
        private consultaResult _listadoConsultas;
        private Context _context;

        public asyncConsulta(Context context, consultaResult listadoConsultas)
        {
            _context = context;
            _listadoConsultas = listadoConsultas;
        }

        /// <summary>
        /// Needs six parameters in listaConsulta's order. Each is turned into text with ToString,
        /// so a null element throws.
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            //procesa resultado para obtener listado de consultas
            return _listadoConsultas.listaConsulta(@params[0].ToString(),
                @params[1].ToString(), @params[2].ToString(), @params[3].ToString(),
                @params[4].ToString(), @params[5].ToString());
        }

        /// <summary>
        /// Runs on the UI thread. The context must be a LoginActivity, which receives the empty
        /// string when the download failed.
        /// </summary>
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            ((LoginActivity)_context).resultListaConsulta(Convert.ToString(result));
        }
    }

    /// <summary>
    /// Has fifteen string properties. Amounts, dates and the sign of an amount stay as text, so
    /// callers must parse them, and nothing here checks that the fields are filled.
    /// </summary>
    public class fromIBSconsulta
    {
        public string ibsMsjError { get; set; }
        public string ibsConsultBancoDest { get; set; }
        public string ibsCodProduct { get; set; }
        public string ibsCodResp { get; set; }
        public string ibsCtaOriPago { get; set; }
        public string ibsDescrip { get; set; }
        public string ibsFechaTrans { get; set; }
        public string ibsMontoDisp { get; set; }
        public string ibsMontoTrans { get; set; }
        public string ibsClienteDes { get; set; }
        public string ibsRefPago { get; set; }
        public string ibsSignoMonto { get; set; }
        public string ibsTlfDes { get; set; }
        public string ibsTipoTrans { get; set; }
        public string ibsAllRafaga { get; set; }
    }

    #endregion consulta de transacciones
}
