/*
 * Retrieves the list of RIF prefixes, either by a blocking download from the public server or
 * through the JSON API. The blocking form backs asyncPrefijoRif and returns an empty string on
 * failure. The API form returns "error de comunicacion" instead, so the failure text depends on
 * which path was used.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using DralaLix.Droid.Models;
using DralaLix.Droid;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace DralaLix.Droid.Class
{
    public class prefijoRifResult
        
    {
    public string listaPrefijoRif()
        {
            String res = "";
            try
            {                
                var client = new propiedadWebClient();
                string url = string.Format("{0}GetListTipoRif", globalVar.linkServidorPublico);
                client.Timeout = globalVar.timeOutConexion;
                // Any exception, timeouts included, leaves res empty rather than propagating.
                res = client.DownloadString(url);
            }
            catch (Exception ex)
            {   
                var m = ex.Message;
            }
            return res;
        }

        public async Task<string> listaPrefijoRifAPI(ListRifRequest dataIN)
        {
            string str = "";
            try
            {
                HttpClientHandler handler = new HttpClientHandler();


                string jsonIn = JsonConvert.SerializeObject(dataIN);

                using (HttpClient httpClient = new HttpClient(handler))
                {
                    // The serialized ListRifRequest is sent as a JSON body on a GET, and the body
                    // is returned for any HTTP status.
                    var request = new HttpRequestMessage()
                    {

                        Method = HttpMethod.Get,
                        RequestUri = new Uri(globalVar.urlAPI + "ListRifs/GetListRifString"),
                        Content = new StringContent(jsonIn, System.Text.Encoding.UTF8, "application/json")
                    };

                    using (var response = await httpClient.SendAsync(request))
                    {
                        str = await response.Content.ReadAsStringAsync();
                    }

                return str;
                }

            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                // A fixed text replaces the exception message.
                str = "error de comunicacion";
            }
            return str;
        }
    }
}
