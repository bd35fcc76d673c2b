/*
 * Sends login requests to the server and returns the response body as a string. Both methods first
 * replace four characters in the user name. loginResult sends a blocking GET with the user, hash
 * and IP in the URL path. loginResultAsync POSTs the whole LoginHome object as JSON. If either
 * call throws, it returns "error de comunicacion", so callers can test for that one string.
 */
using System;
using System.Text;
using DralaLix.Droid;

namespace DralaLix.Droid
{
    public class login
    {
        public string loginResult(string usuarioIN, string hashClaveIN, string ipIN)
        {
            var dataResult = "";

            try
            {

                // The replacements run in order, and none produces a character that a later step
                // replaces; for example, "a*b%c&d/e" becomes "a=b[c]d{e".
                var usuarioINv2 = usuarioIN.Replace("*", "=");
                var newWord1 = usuarioINv2.Replace("%", "[");
                var newWord2 = newWord1.Replace("&", "]");
                var newWord3 = newWord2.Replace("/", "{");
                usuarioIN = newWord3;

                propiedadWebClient objWeb = new propiedadWebClient()
                {
                    Encoding = Encoding.UTF8
                };

                // This produces, for example, linkServidorPublico + "GetLoginResult/user/hash/ip".
                string urlCompleta = string.Format((globalVar.linkServidorPublico + "GetLoginResult/{0}/{1}/{2}"), usuarioIN, hashClaveIN, ipIN);

                objWeb.Timeout = globalVar.timeOutConexion;

                // DownloadString blocks until the response arrives, which is why asyncLogin calls
                // this off the UI thread.
                dataResult = objWeb.DownloadString(urlCompleta);


            }
            catch (Exception ex)
            {
                string msgerr = ex.Message;
                // Every exception, whatever its cause, becomes this one fixed string.
                dataResult = "error de comunicacion";

            }

            return dataResult;
        }

        public async System.Threading.Tasks.Task<string> loginResultAsync(global::DralaLix.Droid.Models.LoginHome dataIN)
        {
            var dataResult = "";

            try
            {
                string usuario = dataIN.UserName.Replace("*", "=");
                var newWord1 = usuario.Replace("%", "[");
                var newWord2 = newWord1.Replace("&", "]");
                var newWord3 = newWord2.Replace("/", "{");
                // This changes the caller's dataIN object in place, so the caller sees the
                // substituted UserName afterwards.
                dataIN.UserName = newWord3;

                var handler = new System.Net.Http.HttpClientHandler();


                // The JSON is serialized after the substitution, so the server receives the
                // changed UserName.
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(dataIN);

                using (var httpClient = new System.Net.Http.HttpClient(handler))
                using (var request = new System.Net.Http.HttpRequestMessage(new System.Net.Http.HttpMethod("POST"), globalVar.urlAPI + "LoginHome/LoadLogin")
                {
                    Content = new  System.Net.Http.StringContent(json, System.Text.Encoding.UTF8, "application/json")
                }
                )

                {

                    using (System.Net.Http.HttpResponseMessage response = await httpClient.SendAsync(request))
                    {
                        // The body is returned whatever the HTTP status code is; only an exception
                        // gives the fallback string.
                        dataResult = await response.Content.ReadAsStringAsync();

                    }
                    return dataResult;
                }

            }
            catch (Exception ex)
            {
                string msgerr = ex.Message;
                dataResult = "error de comunicacion";

            }

            return dataResult;
        }
    }

}
