/*
 * Fetches an account amount together with a date and time for a given cedula. It either does a
 * synchronous GET with the cedula as a path segment or sends an AmountClient as JSON to
 * AmountClient/GetAmountById. asyncMontoFecha runs the synchronous form in the background and
 * delivers the reply text to a ReciboTransActivity. fromDBp2pMontoFecha holds the two text fields
 * of that reply.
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
    //Metodo para realizar la peticion asyncrona para consultar el monto de la cta y la fecha y hora
    
    public class montoFechaResult
    {
        /// <summary>
        /// The cedula is inserted unescaped, so it must fit in a single path segment. For example,
        /// "V123" gives linkServidorPublico + "GetMontoCtaFechaHora/V123". Any exception leaves the
        /// empty string as the result.
        /// </summary>
        public string getMontoFecha(string cedulaAfili)
        {
            string jsonRespFinal = "";
            try
            {
                //conexion con json
                propiedadWebClient webClient = new propiedadWebClient();

                string url = string.Format(globalVar.linkServidorPublico + "GetMontoCtaFechaHora/{0}", cedulaAfili);
                webClient.Timeout = 20000; //20 SEGUNDOS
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
        /// Sends a GET whose body is the serialized dataIN. The response body is returned whatever
        /// the HTTP status is. Only a thrown exception returns "error de comunicacion".
        /// </summary>
        public async Task<string> getMontoAPI(AmountClient dataIN)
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
                        RequestUri = new Uri(globalVar.urlAPI + "AmountClient/GetAmountById"),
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


    //metodos de tratamiento async de montofecha
    public class asyncMontoFecha : AsyncTask
    {
        private montoFechaResult _montoFecha;
        private Context _context;

        public asyncMontoFecha(Context context, montoFechaResult montoFecha)
        {
            _context = context;
            _montoFecha = montoFecha;
        }

        /// <summary>
        /// Expects the cedula as the first parameter; with no parameters the indexing throws.
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            //procesa resultado para obtener listado del monto de la cuenta
            return _montoFecha.getMontoFecha(@params[0].ToString());
        }
        /// <summary>
        /// Requires the context to be a ReciboTransActivity. resultMontoFecha receives an empty
        /// string when the download failed.
        /// </summary>
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            ((ReciboTransActivity)_context).resultMontoFecha(Convert.ToString(result));
        }
    }
    public class fromDBp2pMontoFecha
    {
        /// <summary>
        /// Both values are kept as strings, so the amount and the timestamp must be parsed before
        /// any arithmetic or comparison.
        /// </summary>
        public string montoCta { get; set; }
        public string fechaHora { get; set; }
    }
}
