using System;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;
using DralaLix.Droid.Models;

namespace DralaLix.Droid
{
    /// <summary>
    /// Bank list fetchers for person payments (P2P) plus helpers that read the first four
    /// characters of an account or bank string. Class/codBancoResult01.cs is the P2C twin.
    /// </summary>
    public class codBancoResult
    {
        public string listaBancos()
        {
            string res = "";
            try
            {
                var client = new propiedadWebClient();
                string url = string.Format("{0}GetListBancos", globalVar.linkServidorPublico);
                client.Timeout = globalVar.timeOutConexion;
                // On failure the method returns an empty string.
                res = client.DownloadString(url);
            }
            catch (Exception ex)
            {
                var m = ex.Message;
            }
            return res;
        }

        /// <summary>
        /// GET with a JSON body. A transport failure returns the fixed text "error de
        /// comunicacion", while HTTP error bodies are passed through as-is.
        /// </summary>
        public async Task<string> listaBancosAPI(ListBanksRequest dataIN)
        {
            string str = "";
            try
            {
                HttpClientHandler handler = new HttpClientHandler();

                string jsonIn = JsonConvert.SerializeObject(dataIN);

                using (HttpClient httpClient = new HttpClient(handler))
                {
                    var request = new HttpRequestMessage()
                    {
                        Method = HttpMethod.Get,
                        RequestUri = new Uri(globalVar.urlAPI + "ListBanksResponse/GetDataString"),
                        Content = new StringContent(jsonIn, System.Text.Encoding.UTF8, "application/json")
                    };

                    using (var response = await httpClient.SendAsync(request))
                    {
                        string result = await response.Content.ReadAsStringAsync();
                        str = result;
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

        /// <summary>
        /// Keeps the first four characters (the bank code) and pads with sixteen zeros, e.g.
        /// "0102 Banco" gives "01020000000000000000".
        /// </summary>
        public string formatCtaIBS(string strCtaIN)
        {
            string resp = "";
            string strCtaPrefix = strCtaIN.Remove(4);
            resp = strCtaPrefix + "0000000000000000";
            return resp;
        }

        /// <summary>
        /// Returns the first four characters, so "0102 Banco" gives "0102".
        /// </summary>
        public string getCodBanco(string strBanco)
        {
            string resp = "";
            string codBanco = strBanco.Substring(0, 4);
            resp = codBanco;
            return resp;
        }
    }
}
