/*
 * Fetches the app parameters from the server. getParametros makes a blocking call to the public
 * link. getParametrosAPI instead sends a Parameters record as JSON to the API base.
 * asyncParametros runs getParametros on a background thread and hands the raw text to
 * LoginActivity.resultListaParametros. parametrosP2P holds two string settings.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using DralaLix.Droid.Models;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net.Security;

namespace DralaLix.Droid.Class
{
	public class parametrosResult
    {
        /// <summary>
        /// Returns the raw response body, or an empty string when the request throws.
        /// </summary>
        public string getParametros()
        {
            string return_result = "";
            try
            {
                propiedadWebClient wc = new propiedadWebClient();

                // With no placeholders in the text, string.Format just returns the joined URL.
                string url = string.Format(globalVar.linkServidorPublico + "GetParametros");

                wc.Timeout = globalVar.timeOutConexion;
                return_result = wc.DownloadString(url);
            }
            catch (Exception ex)
            {
                string korv = ex.Message;
            }
            return return_result;
        }

        public async Task<string> getParametrosAPI(Parameters dataIN)
        {
            string resultAPILogin = "";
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
                        Method = HttpMethod.Get,
                        RequestUri = new Uri(globalVar.urlAPI + "Parameters/GetListParameters"),
                        Content = new StringContent(json, Encoding.UTF8, "application/json")
                    };

                    using (var response = await httpClient.SendAsync(request))
                    {
                        resultAPILogin = await response.Content.ReadAsStringAsync();
                    }

                    // The body is returned as it comes, whatever the status code; the final return
                    // is reached only after an exception.
                    return resultAPILogin;
                }

            }
            catch (Exception ex)
            {
                string kor = ex.Message;
                // Callers can compare against this fixed text to tell a failed call from a server
                // answer.
                resultAPILogin = "error de comunicacion";
            }

            return resultAPILogin;

        }

    }


    public class parametrosP2P
    {
        public string claveDinamica { get; set; }
        public string pagoFrecuente { get; set; }

    }

    public class asyncParametros : AsyncTask
    {

        parametrosResult _listaParametros;
        Context _context;

        public asyncParametros(Context context, parametrosResult listaParametros)
        {
            _context = context;
            _listaParametros = listaParametros;
        }


        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // The returned string is wrapped as a Java object and turned back into text in
            // OnPostExecute.
            return _listaParametros.getParametros();
        }

        /// <summary>
        /// The context must be a LoginActivity, or the cast throws.
        /// </summary>
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            ((LoginActivity)_context).resultListaParametros(Convert.ToString(result));
        }

    }
}
