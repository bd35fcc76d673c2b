/*
 * Fetches a dynamic key in two ways and returns the server's text. getClaveDinResult downloads it
 * synchronously from globalVar.linkServidorPublico with a phone and an id number in the path.
 * getClavedinResultAPI sends a DynamicKey as JSON to the DynamicKey/GetDynamicKey API route.
 * asyncClaveDin runs the synchronous call on an AsyncTask background thread behind a progress
 * dialog and hands the text to the GeneradorClaveActivity that created it. fromIBSclaveDin is a
 * plain holder of nine string properties.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using DralaLix.Droid;
using DralaLix.Droid.Activitys;
using DralaLix.Droid.Models;
using Newtonsoft.Json;

using Android.App;
using Android.OS;

namespace DralaLix.Droid.Class
{
    public class claveDinResult
    {
        public String getClaveDinResult(String tlfDestino, String cedDestino)
        {
            String output = "";
            String getUrl = "";
            try
            {
                propiedadWebClient conex = new propiedadWebClient();

                // String.Format puts tlfDestino in {0} and cedDestino in {1}, both inserted into
                // the path without escaping.
                getUrl = String.Format(globalVar.linkServidorPublico + "GetClaveDinamica/{0}/{1}", tlfDestino, cedDestino);
                var jsonData = conex.DownloadString(getUrl);
                output = "" + jsonData;

            }
            catch (Exception ex)
            {
                String error = ex.Message;
                // On failure this returns "error", a different marker from the "error de
                // comunicacion" used by the API method below.
                output = "error";
            }
            return output;
        }

        /// <summary>
        /// Clave Dinamica vía API
        /// </summary>
        public async Task<String> getClavedinResultAPI(DynamicKey dataIN)
        {
            String output = "";
            try
            {
                var httpClientHandler = new HttpClientHandler();

                String json = JsonConvert.SerializeObject(dataIN);

                using (var httpClient = new HttpClient(httpClientHandler))
                {
                    var httpRequestMessage = new HttpRequestMessage
                    {
                        Method = HttpMethod.Get,
                        RequestUri = new Uri(globalVar.urlAPI + "DynamicKey/GetDynamicKey"),
                        Content = new StringContent(json, Encoding.UTF8, "application/json")
                    };

                    using (var response = await httpClient.SendAsync(httpRequestMessage))
                    {
                        output = await response.Content.ReadAsStringAsync();
                    }
                    return output;
                }
            }

            catch (Exception ex)
            {
                String error = ex.Message;
                output = "error de comunicacion";
            }
            return output;
        }

    }

    public class asyncClaveDin : AsyncTask
    {
        private ProgressDialog _progressDialog = null;
        private claveDinResult _claveDin = null;
        private Android.Content.Context _context = null;

        /// <summary>
        /// context must be a GeneradorClaveActivity, because OnPostExecute casts it back to deliver
        /// the result.
        /// </summary>
        public asyncClaveDin(Android.Content.Context context, claveDinResult claveDin)
        {
            this._context = context;
            this._claveDin = claveDin;
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
            // Shown on the UI thread before the background download starts.
            this._progressDialog = ProgressDialog.Show(_context, "", "Obteniendo clave dinámica...");
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // Expects at least two parameters, phone first and id number second. The returned
            // string is wrapped as a Java object by the binding's implicit conversion.
            return _claveDin.getClaveDinResult(@params[0].ToString(), @params[1].ToString());
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            ((GeneradorClaveActivity)_context).resultClaveDinamica(Convert.ToString(result));
            // Hidden only after resultClaveDinamica returns, so the dialog stays visible while the
            // activity handles the text.
            _progressDialog.Hide();
        }

    }

    public class fromIBSclaveDin
    {
        public String ibsTlfDestino { get; set; }
        public String ibsCedDestino { get; set; }
        public String ibsClaveEnvio { get; set; }
        public String ibsCodResp { get; set; }
        public String ibsDescripResp { get; set; }
        public String ibsClaveResp { get; set; }
        public String ibsFechaServer { get; set; }
        public String ibsMsjCliente { get; set; }
        public String ibsMsjBanco { get; set; }
    }
}
