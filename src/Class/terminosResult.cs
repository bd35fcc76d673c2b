/*
 * Reads a member's terms status from the server in one of two ways. The blocking download puts
 * cedAfiliado in the URL path; the API call sends a GET to the JSON API carrying a serialized
 * Conditions object. Failures come back as text: empty for the download and "error de
 * comunicacion" for the API call. userTerminos pairs a cedAfiliado with an estado value as plain
 * properties.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DralaLix.Droid.Models;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace DralaLix.Droid.Class
{
    public class terminosResult
    {
        public string getTerminos(string cedAfiliado)
        {
            string res = "";
            try
            {
                var client = new propiedadWebClient();
                // cedAfiliado is inserted as-is as the last path segment, so "123" gives
                // ...GetUserTerminos/123.
                string url = string.Format("{0}GetUserTerminos/{1}", globalVar.linkServidorPublico,cedAfiliado);
                client.Timeout = globalVar.timeOutConexion;
                res = client.DownloadString(url);
            }
            catch (Exception ex)
            {

                var m = ex.Message;
            }
            return res;
        }

        public async Task<string> getTerminosAPI(Conditions dataIN)
        {
            string str = "";
            try
            {
                HttpClientHandler handler = new HttpClientHandler();


                string jsonIn = JsonConvert.SerializeObject(dataIN);

                using (HttpClient httpClient = new HttpClient(handler))
                {
                    // The response body is returned for any HTTP status, since none is checked.
                    var request = new HttpRequestMessage()
                    {

                        Method = HttpMethod.Get,
                        RequestUri = new Uri(globalVar.urlAPI + "Conditions/GetUserConditions"),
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
                str = "error de comunicacion";
            }
            return str;
        }
    }

    /// <summary>
    /// Data holder with two string properties and no logic.
    /// </summary>
    public class userTerminos
    {
        public string cedAfiliado
        { get; set; }
        public string estado
        { get; set; }
    }
}
