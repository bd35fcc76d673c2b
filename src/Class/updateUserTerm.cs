/*
 * Sends a member's terms decision to the server. asyncUserTerminosUpdate runs the blocking
 * updateTerminos on a background thread with two execute parameters, while updateTerminosAPI makes
 * the same change through the JSON API with a PUT. Neither path reports failure by throwing: the
 * download returns an empty string and the API call returns the exception message.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.OS;
using Android.App;
using Android.Runtime;
using Java.Lang;
using System.Net.Http;
using Newtonsoft.Json;
using DralaLix.Droid.Models;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace DralaLix.Droid.Class
{
    public class asyncUserTerminosUpdate : AsyncTask
    {
        private updateTerminosResult _updateUserTerm;
        private Context _context;
        public asyncUserTerminosUpdate(Context context, updateTerminosResult updateUserTerm)
        {
            _context = context;
            _updateUserTerm = updateUserTerm;
        }
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // Parameter 0 is cedAfiliado and parameter 1 is the estado value; fewer than two
            // parameters throws.
            return _updateUserTerm.updateTerminos((@params[0]).ToString(), (@params[1]).ToString());
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            // The server's reply is not passed anywhere, so this task tells its caller nothing
            // about the outcome.
            base.OnPostExecute(result);
        }
    }
    public class updateTerminosResult
    {
        public string updateTerminos(string cedAfiliado, string estado)
        {
            string resp = "";
            try
            {
                var client = new propiedadWebClient();
                // Both values go into the path as-is, so "123" and "1" give
                // ...UpdateTerminos/123/1; the change is made with a plain download.
                string url = string.Format("{0}UpdateTerminos/{1}/{2}", globalVar.linkServidorPublico, cedAfiliado, estado);
                client.Timeout = globalVar.timeOutConexion;
                resp = client.DownloadString(url);
             

            }
            catch (System.Exception ex)
            {
                var m = ex.Message;
            }
            return resp;
        }

        public async Task<string> updateTerminosAPI(Conditions dataIN)
        {
            string str = "";
            try
            {
                HttpClientHandler handler = new HttpClientHandler();

                string jsonIn = JsonConvert.SerializeObject(dataIN);

                using (HttpClient httpClient = new HttpClient(handler))
                {
                    // Unlike the read calls, this one uses PUT with the serialized Conditions as
                    // its JSON body, and the reply is returned for any HTTP status.
                    var request = new HttpRequestMessage()
                    {

                        Method = HttpMethod.Put,
                        RequestUri = new Uri(globalVar.urlAPI + "Conditions/UpdateConditions"),
                        Content = new StringContent(jsonIn, System.Text.Encoding.UTF8, "application/json")
                    };

                    using (var response = await httpClient.SendAsync(request))
                    {
                        str = await response.Content.ReadAsStringAsync();
                    }

                    return str;
                }

            }
            catch (System.Exception ex)
            {
                string msg = ex.Message;
                str = msg;
            }
            return str;
        }
    }
}
