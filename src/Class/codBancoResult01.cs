/*
 * Retrieves the bank list from the server in two ways and derives codes from account strings.
 * listaBancos01 is a blocking download used by asyncBancos01, while listaBancos01API sends a
 * serialized request to the JSON API. Both catch every exception and return a fixed text in its
 * place: empty for the download and "error de comunicacion" for the API.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using DralaLix.Droid.Models;
using DralaLix.Droid;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using DralaLix;

namespace DralaLix.Droid.Class
{
    public class codBancoResult01
    {
      public string listaBancos01()
        {
            string res = "";
            try
            {
                var client = new propiedadWebClient();
                string url = string.Format("{0}GetListBancos01", globalVar.linkServidorPublico);
                client.Timeout = globalVar.timeOutConexion;
                // Blocking call; any failure, timeouts included, leaves res empty.
                res = client.DownloadString(url);
            }
            catch (Exception ex)
            {
                var m = ex.Message;
            }
            return res;
        }

        public async Task<string> listaBancos01API(ListBanksRequest dataIN)
        {
            string str = "";
            try
            {
                HttpClientHandler handler = new HttpClientHandler();


                string jsonIn = JsonConvert.SerializeObject(dataIN);

                using (HttpClient httpClient = new HttpClient(handler))
                {
                    // The request object travels as a JSON body on a GET, and the body is returned
                    // whatever the HTTP status, since the status is never checked.
                    var request = new HttpRequestMessage()
                    {

                        Method = HttpMethod.Get,
                        RequestUri = new Uri(globalVar.urlAPI + "ListBanksResponse/GetData01String"),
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

        public string formatCtaIBS(string strCtaIN)
        {
            // Keeps the first four characters and appends sixteen zeros, so "1234567890" becomes
            // "1234" followed by 16 zeros, 20 characters in all. Input shorter than four
            // characters throws.
            return strCtaIN.Remove(4) + "0000000000000000";
        }

        public string getCodBanco(string strBanco)
        {
            // Returns the first four characters; shorter input throws.
            return strBanco.Substring(0, 4);
        }
    }
}
