/*
 * Deletes a frequent payment on the server in one of two ways. The first is a synchronous GET
 * whose path carries the bank, phone, cedula and an account-type value. The second sends a
 * Favorites object as the JSON body of a DELETE to Favorite/AnotherDeleteFavorite.
 * asyncDeleteFavorito runs the GET form in the background and passes the reply text to a
 * PagoFrecuenteActivity.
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
    //clases para realizar tareas asyncronas del borrado de pagos frecuentes
    public class deleteFavoritoResult
    {
        /// <summary>
        /// Unlike the add call, the fourth segment comes from globalVar.tipoCuentaPagoFreValue, not
        /// tipoTransaccion. All four values are inserted unescaped, so bank B, phone P, cedula C
        /// and value T give a path ending in DeleteFavorito01/B/P/C/T. An exception leaves the
        /// result empty.
        /// </summary>
        public string deleteFavorito(string strBancoFavoritoIN, string strCelularFavoritoIN, string strCedulaAfiliIN)
        {
            string jsonRespFinal = "";

            //varialble de caracter estatico en la clase globalvar
            string tipoTransaccion = globalVar.tipoCuentaPagoFreValue;

            try
            {
                //conexion con json
                propiedadWebClient webClient = new propiedadWebClient();
                string url = string.Format(globalVar.linkServidorPublico + "DeleteFavorito01/{0}/{1}/{2}/{3}", strBancoFavoritoIN, strCelularFavoritoIN, strCedulaAfiliIN, tipoTransaccion);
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
        /// On an exception this returns ex.Message itself, not the fixed "error de comunicacion"
        /// that most of the other API calls use, so callers cannot detect a failure by that text
        /// here. An HTTP error status is not an exception, and its body is returned.
        /// </summary>
        public async Task<string> borrarPagoFrecuAPI(Favorites dataIN)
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
                        Method = HttpMethod.Delete,
                        RequestUri = new Uri(globalVar.urlAPI + "Favorite/AnotherDeleteFavorite"),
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

    public class asyncDeleteFavorito : AsyncTask
    {
        /// <summary>
        /// Both fields are set only by the constructor.
        /// </summary>
        deleteFavoritoResult _deleteFavorito;
        Context _context;

        /// <summary>
        /// Parameters must arrive as bank, phone, cedula, which is the order deleteFavorito takes
        /// them in.
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            //procesa el borrado del pago frecuente
            return _deleteFavorito.deleteFavorito(@params[0].ToString(), @params[1].ToString(), @params[2].ToString());
        }

        public asyncDeleteFavorito(Context context, deleteFavoritoResult deleteFavorito)
        {
            _context = context;
            _deleteFavorito = deleteFavorito;
        }

        /// <summary>
        /// Runs on the UI thread and requires the context to be a PagoFrecuenteActivity.
        /// </summary>
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            ((PagoFrecuenteActivity)_context).resultDeleteFavoritoAsync(Convert.ToString(result));
        }
    }
}
