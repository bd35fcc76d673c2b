/*
 * Queries a client's transactions from the server, either by a blocking download whose filters are
 * path segments or through the JSON API. Failures never propagate: the download returns an empty
 * string and the API call returns the exception message.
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
    public class consultaResultRif
    {
        public string listaConsulta(string rifAfiliIN, string tipoConsultIN, string cantRowsIN, string fechaInicioIN, string fechaFinIN, 
            string listaValorIN)
        {
            string jsonRespFinal = "";
            try
            {
                string tipoPago = "P2C";
                var client = new propiedadWebClient();
                // Seven segments follow the endpoint name: the six arguments in order, then the
                // fixed "P2C". Values are inserted as-is, so RIF "R1", type "2" and rows "10" give
                // .../GetConsultaCliente01/R1/2/10/{start}/{end}/{list}/P2C.
                string url = string.Format("{0}GetConsultaCliente01/{1}/{2}/{3}/{4}/{5}/{6}/{7}",globalVar.linkServidorPublico,  
                    rifAfiliIN, tipoConsultIN, cantRowsIN, fechaInicioIN, fechaFinIN,listaValorIN,tipoPago);
                client.Timeout = globalVar.timeOutConexion;
                jsonRespFinal = client.DownloadString(url);
            }
            catch (Exception ex)
            {
                var errorComunica = ex.Message;
            }
            return jsonRespFinal;
        }

        public async Task<string> listaConsultaAPI(QueryTransRequest dataIN)
        {
            string jsonRespFinal = "";
            try
            {
                HttpClientHandler handler = new HttpClientHandler();

                string jsonIn = JsonConvert.SerializeObject(dataIN);

                using (HttpClient httpClient = new HttpClient(handler))
                {
                    // The serialized request is sent as a JSON body on a GET, and the response
                    // body is returned for any HTTP status.
                    var request = new HttpRequestMessage()
                    {

                        Method = HttpMethod.Get,
                        RequestUri = new Uri(globalVar.urlAPI + "QueryTrans/GetAnotherQueryTrans"),
                        Content = new StringContent(jsonIn, System.Text.Encoding.UTF8, "application/json")
                    };

                    using (var response = await httpClient.SendAsync(request))
                    {
                        jsonRespFinal = await response.Content.ReadAsStringAsync();
                    }

                    return jsonRespFinal;
                }

            }
            catch (Exception ex)
            {
                // Unlike the other API helpers, this one gives the caller the exception text
                // itself in place of a body.
                jsonRespFinal = ex.Message;
            }
            return jsonRespFinal;
        }

    }
}
