/*
 * Retrieves the list of mobile operators. It uses either a synchronous GET to GetListOperadCel or
 * a ListCellsRequest sent as the JSON body of a GET to ListCells/GetDataString. asyncOperCelular
 * runs the synchronous call in the background and hands the reply to
 * LoginActivity.rafagaCelularTipos. fromDBp2pCelular holds one operator's id and code as strings.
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
    //Metodo para realizar la peticion asyncrona para consultar la lista de operadora de celular

    public class operaCelularResult
    {
        /// <summary>
        /// There are no format arguments, so the URL is the base plus "GetListOperadCel". The reply
        /// body is returned, or the empty string when any exception is thrown.
        /// </summary>
        public string listaOperadCelular()
        {
            string jsonRespFinal = "";
            try
            {
                //conexion con json
                propiedadWebClient webClient = new propiedadWebClient();
                
                string url = string.Format(globalVar.linkServidorPublico + "GetListOperadCel");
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
        /// Only a thrown exception, such as no network, a timeout or a malformed URI, gives "error
        /// de comunicacion". An HTTP error status still returns whatever body the server sent.
        /// </summary>
        public async Task<string> listaOperadCelularAPI(ListCellsRequest dataIN)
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
                        RequestUri = new Uri(globalVar.urlAPI + "ListCells/GetDataString"),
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
    public class asyncOperCelular : AsyncTask
    {
        private operaCelularResult _listaOperCelular;
        private Context _context;

        public asyncOperCelular(Context context, operaCelularResult listaOperCelular)
        {
            _context = context;
            _listaOperCelular = listaOperCelular;
        }

        /// <summary>
        /// Any parameters passed to Execute are ignored.
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            //procesa resultado para obtener listado de operadoras de celular
            return _listaOperCelular.listaOperadCelular();
        }
        /// <summary>
        /// Runs on the UI thread. The context must be a LoginActivity, and it receives an empty
        /// string when the download failed.
        /// </summary>
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            ((LoginActivity)_context).rafagaCelularTipos(Convert.ToString(result));
        }
    }

    public class fromDBp2pCelular
    {
        public string idOperadora { get; set; }
        public string codOperadora { get; set; }
    }
}
