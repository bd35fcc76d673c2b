/*
 * Saves a beneficiary as a favorite on the server. actualizarFavorito escapes the fields into the
 * path of a blocking call to the public link. actualizarPagoFrecuAPI posts a Favorites record as
 * JSON to the API base and returns the body or "error de comunicacion". asyncUpdateFavorito runs
 * actualizarFavorito on a background thread with five string parameters. It then hands the text to
 * ReciboTransActivity.resultUpdateFavorito.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using DralaLix.Droid.Models;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Net.Security;

namespace DralaLix.Droid.Class
{
    public class updateFavoritoResult
    {
        /// <summary>
        /// Returns the raw server text. A null argument makes EscapeDataString throw inside the
        /// try, so the result is an empty string.
        /// </summary>
        public string actualizarFavorito(string cedulaAfili, 
            string nroCelular, 
            string beneficiario, 
            string cedula, 
            string banco)
        {
            string return_result = "";
            // The sixth path segment is not a parameter; it comes from globalVar.tipoTransaccion.
            string strTipoTransaccion = Convert.ToString(globalVar.tipoTransaccion);

            try
            {
                propiedadWebClient wc = new propiedadWebClient();

                // The values go into URL path segments escaped, so a slash or space in a name or ID
                // cannot change the path.
                string url = String.Format(globalVar.linkServidorPublico + "UpdateFavorito01/{0}/{1}/{2}/{3}/{4}/{5}",
                Uri.EscapeDataString(cedulaAfili), Uri.EscapeDataString(nroCelular), Uri.EscapeDataString(beneficiario),
                Uri.EscapeDataString(cedula), Uri.EscapeDataString(banco), Uri.EscapeDataString(strTipoTransaccion));

                wc.Timeout = globalVar.timeOutConexion;
                return_result = wc.DownloadString(url);
            }
            catch (Exception ex)
            {
                string korv = ex.Message;
            }
            return return_result;
        }

        public async Task<string> actualizarPagoFrecuAPI(Favorites dataIN)
        {
            string jsonRespFinal = "";
            try
            {

                HttpClientHandler handler = new HttpClientHandler();
                handler.ServerCertificateCustomValidationCallback =
                (sender, cert, chain, sslPolicyErrors) =>
                {
                    return sslPolicyErrors == SslPolicyErrors.None;
                };

                string json = JsonConvert.SerializeObject(dataIN);
                using (var httpClient = new HttpClient(handler))
                {
                    var request = new HttpRequestMessage()
                    {
                        Method = HttpMethod.Post,
                        RequestUri = new Uri(globalVar.urlAPI + "Favorite/AnotherUpdateFavorite"),
                        Content = new StringContent(json, Encoding.UTF8, "application/json")
                    };

                    using (var response = await httpClient.SendAsync(request))
                    {
                        jsonRespFinal = await response.Content.ReadAsStringAsync();
                    }

                    // The body is returned whatever the status code; the outer return is reached
                    // only after an exception.
                    return jsonRespFinal;
                }

            }
            catch (Exception ex)
            {
                string kor = ex.Message;
                jsonRespFinal = "error de comunicacion";
            }

            return jsonRespFinal;

        }
    }

    public class asyncUpdateFavorito : AsyncTask
    {

        updateFavoritoResult _updateFavorito;
        Context _context;

        public asyncUpdateFavorito(Context context, updateFavoritoResult updateFavorito)
        {
            _context = context;
            _updateFavorito = updateFavorito;
        }


        /// <summary>
        /// Execute must be given at least five values, in the order cedulaAfili, nroCelular,
        /// beneficiario, cedula, banco. Each value is passed on through ToString.
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            return _updateFavorito.actualizarFavorito(@params[0].ToString(),
                @params[1].ToString(), @params[2].ToString(),
                @params[3].ToString(), @params[4].ToString());

        }

        /// <summary>
        /// The context must be a ReciboTransActivity, or the cast throws.
        /// </summary>
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            ((ReciboTransActivity)_context).resultUpdateFavorito(Convert.ToString(result));
        }

    }

}
