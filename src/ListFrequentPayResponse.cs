/*
 * Fetches a client's list of frequent payments by cedula. It uses either a synchronous GET to
 * GetListPagosFrecu01/{cedula} or a ListFrequentPay sent as the JSON body of a GET to
 * ListFrequentPay/GetListFrequentPay01. asyncListaPagoFrecu runs the synchronous form in the
 * background and delivers the text to ResumenActivity.resultListaPagoFrecu.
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
    //clase de listar pagos frecuentes de la BD
    
    public class pagoFrecuResult
    {
        /// <summary>
        /// The cedula goes into the path unescaped, so "V123" gives the base plus
        /// "GetListPagosFrecu01/V123". The reply is returned as is, and an exception leaves the
        /// empty string.
        /// </summary>
        public string getPagosFrecu(string cedulaAfili)
        {
            string jsonRespFinal = "";
            try
            {
                //conexion con json
                propiedadWebClient webClient = new propiedadWebClient();
                string url = string.Format(globalVar.linkServidorPublico + "GetListPagosFrecu01/{0}", cedulaAfili);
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
        /// On an exception this returns the exception message instead of a fixed text, so a caller
        /// that parses JSON can receive plain text and must handle it. A non-success status is not
        /// an exception, and the server's body is returned.
        /// </summary>
        public async Task<string> getPagosFrecuAPI(ListFrequentPay dataIN)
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
                        RequestUri = new Uri(globalVar.urlAPI + "ListFrequentPay/GetListFrequentPay01"),
                        Content = new StringContent(jsonIN, Encoding.UTF8, "application/json")
                    };


                    using (var response = await httpClient.SendAsync(request))
                    {
                        var apiResponse = await response.Content.ReadAsStringAsync();
                        jsonRespFinal = apiResponse;
                    }
                    return jsonRespFinal;
                }

            }
            catch (Exception ex)
            {
                string errorComunica = ex.Message;
                jsonRespFinal = errorComunica;
            }
            return jsonRespFinal;
        }


    }

    //metodos de tratamiento async de pagos frecuentes
    public class asyncListaPagoFrecu : AsyncTask
    {
        private pagoFrecuResult _listaPagoFrecu;
        private Context _context;

        public asyncListaPagoFrecu(Context context, pagoFrecuResult listaPagoFrecu)
        {
            _context = context;
            _listaPagoFrecu = listaPagoFrecu;
        }


        /// <summary>
        /// Expects the cedula as the first parameter; with none, the indexing throws.
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            //procesa resultado para obtener listado de pagos frecuentes
            return _listaPagoFrecu.getPagosFrecu(@params[0].ToString());
        }
        /// <summary>
        /// Runs on the UI thread and requires the context to be a ResumenActivity.
        /// </summary>
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            ((ResumenActivity)_context).resultListaPagoFrecu(Convert.ToString(result));
        }
    }

}
