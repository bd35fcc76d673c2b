/*
 * Checks and closes a user session on the server. resultEstadoSesion makes a blocking call through
 * propiedadWebClient to the public link and maps the JSON answer "A" to true.
 * resultEstadoSesionAPI and CerrarSesionAPI send a StatusSessionRequest as JSON to the API base
 * with HttpClient, and only an exact expected body gives true. Each method catches its own
 * exceptions and reports false instead.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Newtonsoft.Json;
using System.Text;
using System.Net.Http;
using System.Net.Security;
using System.Threading.Tasks;
using DralaLix.Droid.Models;

namespace DralaLix.Droid.Class
{
    public class estadoSesion
    {
        /// <summary>
        /// Returns true only when the server answers "A"; anything else, including a failed call,
        /// gives false.
        /// </summary>
        public bool resultEstadoSesion(string strHashID)
        {
            string strResultado = "";
            bool status = false;

            try
            {

                propiedadWebClient wc = new propiedadWebClient();

                string url = string.Format(globalVar.linkServidorPublico+ "EstadoSesion/{0}", strHashID);

                wc.Timeout = globalVar.timeOutConexion;
                string CustomObject = wc.DownloadString(url);
                // Without a target type, Json.NET returns a token whose ToString yields the bare
                // string. A body of "A" in quotes therefore becomes A.
                var DatoObject = JsonConvert.DeserializeObject(CustomObject);
                strResultado = DatoObject.ToString();

            }
            catch (Exception ex)
            {
                string korv = ex.Message;
                // A failed request is treated the same as an inactive session.
                strResultado = "I";
            }

            // Text other than "A" or "I" also leaves status false.
            if (strResultado == "A")
            {
                status = true;
            }
            else if (strResultado == "I")
            {
                status = false;
            }

            return status;
        }

        public async Task<bool> CerrarSesionAPI(StatusSessionRequest dataIN)
        {
            StatusSessionResponse apiResponse = new StatusSessionResponse();
            bool blResult = false;

            try
            {
                HttpClientHandler handler = new HttpClientHandler();
                // The callback returns true only when the platform reported no SSL policy errors
                // for the certificate.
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
                        Method = HttpMethod.Put,
                        RequestUri = new Uri(globalVar.urlAPI + "StatusSession/UpdateStatusSession"),
                        Content = new StringContent(json, Encoding.UTF8, "application/json")
                    };

                    // The body is read whatever the HTTP status code is; only the text decides the
                    // result.
                    using (var response = await httpClient.SendAsync(request))
                    {
                        apiResponse.StatusSessionOut = await response.Content.ReadAsStringAsync();
                    }

                    // Only the exact body true counts as closed. True with a capital letter, or
                    // true in quotes, gives false.
                    if(apiResponse.StatusSessionOut == "true") 
                    { 
                        blResult = true;
                    }else{
                        blResult = false;
                    }
                }

            }
            catch (Exception ex)
            {
                string kor = ex.Message;
            }

            return blResult;
        }

        public async Task<bool> resultEstadoSesionAPI(StatusSessionRequest dataIN)
        {
            StatusSessionResponse apiResponse = new StatusSessionResponse();
            bool blResult = false;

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
                    // The request data travels as a JSON body on a GET request.
                    var request = new HttpRequestMessage()
                    {
                        Method = HttpMethod.Get,
                        RequestUri = new Uri(globalVar.urlAPI + "StatusSession/GetStatusSession"),
                        Content = new StringContent(json, Encoding.UTF8, "application/json")
                    };

                    using (var response = await httpClient.SendAsync(request))
                    {
                        apiResponse.StatusSessionOut = await response.Content.ReadAsStringAsync();
                    }
                }

            }
            catch (Exception ex)
            {
                string kor = ex.Message;
            }

            // The comparison is exact. A JSON-quoted "A", a failed call (StatusSessionOut unset)
            // or any other text all leave blResult false.
            if (apiResponse.StatusSessionOut == "A")
            {
                blResult = true;
            }
            else if (apiResponse.StatusSessionOut == "I")
            {
                blResult = false;
            }

            return blResult;
        }
    }


}
