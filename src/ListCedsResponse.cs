/*
 * Retrieves the list of cedula types from the server. It uses either a synchronous GET to
 * GetListTipoCed or a ListCedsRequest sent as the JSON body of a GET to ListCeds/GetDataString.
 * asyncPrefijoCed runs the synchronous form in the background and passes the text to
 * LoginActivity.resultListaPreFijoCedula. Two holder classes with the same shape give the id and
 * label of one type.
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
    #region consulta lista tipocedula
    //Metodo para realizar la peticion asyncrona para consultar la lista de tipos de cedula

    public class prefijoCedulaResult
    {
        /// <summary>
        /// string.Format gets no arguments here, so the URL is simply the base plus
        /// "GetListTipoCed". Returns the raw body, or the empty string if any exception occurs.
        /// </summary>
        public string listaPrefijoCedula()
        {
            string jsonRespFinal = "";
            try
            {
                //conexion con json
                propiedadWebClient webClient = new propiedadWebClient();
                string url = string.Format(globalVar.linkServidorPublico + "GetListTipoCed");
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
        /// The request body is dataIN serialized with Newtonsoft. The response body is returned
        /// regardless of HTTP status, and only a thrown exception yields "error de comunicacion".
        /// </summary>
        public async Task<string> listaPrefijoCedulaAPI(ListCedsRequest dataIN)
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
                        RequestUri = new Uri(globalVar.urlAPI + "ListCeds/GetDataString"),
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
    public class asyncPrefijoCed : AsyncTask
    {
        private prefijoCedulaResult _listaPrefijoCed;
        private Context _context;

        public asyncPrefijoCed(Context context, prefijoCedulaResult listaPrefijoCed)
        {
            _context = context;
            _listaPrefijoCed = listaPrefijoCed;
        }

        /// <summary>
        /// Takes no parameters; anything passed to Execute is ignored.
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            //procesa resultado para obtener listado de prefijos de cedula
            return _listaPrefijoCed.listaPrefijoCedula();
        }

        /// <summary>
        /// Runs on the UI thread and requires the context to be a LoginActivity. An empty string
        /// arrives there when the download failed.
        /// </summary>
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            ((LoginActivity)_context).resultListaPreFijoCedula(Convert.ToString(result));
        }
    }

    public class fromDBp2pTipoCed
    {
        public string idTipoCed { get; set; }
        public string tipoCed { get; set; }
    }

    /// <summary>
    /// Has the same two string properties as fromDBp2pTipoCed, so a reply with those keys can be
    /// mapped onto either class.
    /// </summary>
    public class fromDBp2pPrefijoCed
    {
        public string idTipoCed { get; set; }
        public string tipoCed { get; set; }
    }

    #endregion consulta lista tipocedula
}
