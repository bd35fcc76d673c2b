/*
 * Registers a frequent payment with the server in two ways. agregarPagoFrecu builds a GET URL from
 * six path segments and downloads the reply synchronously, while agregarPagoFrecuAPI POSTs a
 * FrequentPayRequest as JSON. asyncPagoFrecu runs the synchronous call off the UI thread and hands
 * the reply text to a PagoActivity, after setting a flag in globalVar. fromDBp2pFrecu holds the
 * five text fields of one frequent-payment entry.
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
    //clase de agregar pago frecuente   a la BD
    
    public class agregarFrecResult
    {
        /// <summary>
        /// Returns the raw reply body, or the empty string if building the URL or the download
        /// throws, because jsonRespFinal keeps its initial value when the exception is dropped. The
        /// sixth segment is globalVar.tipoTransaccion converted to text, so a value of 1 is sent as
        /// "1".
        /// </summary>
        public string agregarPagoFrecu(string cedulaAfili, string nroCelular, string beneficiario, string cedula, string banco)
        {
            string jsonRespFinal = "";

            //varialble de caracter estatico en la clase globalvar
            string tipoTransaccion = Convert.ToString(globalVar.tipoTransaccion);

            try
            {
                //conexion con json
                propiedadWebClient webClient = new propiedadWebClient();
                // Six path segments, each escaped so a reserved character cannot change the path.
                string url = string.Format(globalVar.linkServidorPublico + "LoadPagoFrecuente01/{0}/{1}/{2}/{3}/{4}/{5}", Uri.EscapeDataString(cedulaAfili), Uri.EscapeDataString(nroCelular), Uri.EscapeDataString(beneficiario), Uri.EscapeDataString(cedula), Uri.EscapeDataString(banco), Uri.EscapeDataString(tipoTransaccion));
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
        /// Serializes dataIN with Newtonsoft and POSTs it to FrequentPay/AddFrequentPay under
        /// globalVar.urlAPI. SendAsync does not throw on a non-success status, so an error body is
        /// returned just like a success body. Only a thrown exception, such as no connection, a bad
        /// URI or a timeout, yields the fixed text "error de comunicacion".
        /// </summary>
        public async Task<string> agregarPagoFrecuAPI(FrequentPayRequest dataIN)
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
                        Method = HttpMethod.Post,
                        RequestUri = new Uri(globalVar.urlAPI + "FrequentPay/AddFrequentPay"),
                        Content = new StringContent(jsonIN, Encoding.UTF8, "application/json")
                    };


                        // The body has to be read inside this block, because the response is
                        // disposed when the block ends.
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
                jsonRespFinal = "error de comunicacion";
            }
            return jsonRespFinal;
        }
    }

    public class asyncPagoFrecu : AsyncTask
    {
        private agregarFrecResult _agregarFrec;
        private Context _context;

        public asyncPagoFrecu(Context context, agregarFrecResult agregarFrec)
        {
            _context = context;
            _agregarFrec = agregarFrec;
        }


        /// <summary>
        /// Runs on a background thread. The caller must pass at least five parameters in the order
        /// cedulaAfili, nroCelular, beneficiario, cedula, banco, or the indexing throws. The string
        /// that is returned converts implicitly to Java.Lang.Object.
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            //procesa el registro del pago frecuente
            return _agregarFrec.agregarPagoFrecu(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), @params[3].ToString(), @params[4].ToString());
        }

        /// <summary>
        /// Runs on the UI thread after DoInBackground. The flag is set before the callback, so
        /// PagoActivity already sees it as true inside resultAddPagoFrecuAsync. The context given
        /// to the constructor must be a PagoActivity, or the cast throws.
        /// </summary>
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            globalVar.runReciboActivity = true;
            ((PagoActivity)_context).resultAddPagoFrecuAsync(Convert.ToString(result));
        }
    }

    /// <summary>
    /// Every field is a string, including the identifiers and the phone number.
    /// </summary>
    public class fromDBp2pFrecu
    {
        public string cedAfili { get; set; }
        public string nombBenefi { get; set; }
        public string cedBenefi { get; set; }
        public string celularBenef { get; set; }
        public string bancoBenef { get; set; }
    }
}
