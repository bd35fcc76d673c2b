/*
 * Sends a payment whose target depends on globalVar.tipoTransaccion. A value of 0 selects
 * GetPagoResult or PayWithData/LoadPay, and a value of 1 selects GetPagoResult01 or
 * PayWithData/AnotherLoadPay. getPagoResult builds a nine-segment GET URL and downloads it
 * synchronously, while getPagoResultAPI POSTs a PayWithData object as JSON. Each returns the
 * server's reply text and has its own marker text for failure.
 */
using DralaLix.Droid;
using System;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using System.Text.Json;
using System.Net;
using System.Net.Http;
using System.Text.Json.Nodes;
using DralaLix.Droid.Models;
using Newtonsoft.Json;

namespace DralaLix.Droid
{
    //Metodo para realizar la peticion del pago

    public class pagoResult
    {
        /// <summary>
        /// Builds the legacy payment URL from all nine values as path segments, each escaped so
        /// that a slash or other reserved character stays inside its segment.
        /// </summary>
        public string getPagoResult(string cedulaAfili, string celularFormatAfili, string celularFormatDest, string cedulaFormatDest, string montoFormatTrans, string ip, string ctaAfili, string ctaDest, string concepto)
        {
            string jsonRespFinal = "";
            string linkPago = "";

            try
            {
                //conexion con json
                WebClient webClient = new propiedadWebClient();
                // Any value other than 0 or 1 leaves linkPago empty when DownloadString is called.
                if (globalVar.tipoTransaccion == 0)
                { 
                linkPago = string.Format(globalVar.linkServidorPublico + "GetPagoResult/{0}/{1}/{2}/{3}/{4}/{5}/{6}/{7}/{8}", Uri.EscapeDataString(cedulaAfili), Uri.EscapeDataString(celularFormatAfili),
                Uri.EscapeDataString(celularFormatDest), Uri.EscapeDataString(cedulaFormatDest), Uri.EscapeDataString(montoFormatTrans), Uri.EscapeDataString(ip), Uri.EscapeDataString(ctaAfili), Uri.EscapeDataString(ctaDest), Uri.EscapeDataString(concepto));
                }
            else if (globalVar.tipoTransaccion == 1)
                {
                    linkPago = string.Format(globalVar.linkServidorPublico + "GetPagoResult01/{0}/{1}/{2}/{3}/{4}/{5}/{6}/{7}/{8}", Uri.EscapeDataString(cedulaAfili), Uri.EscapeDataString(celularFormatAfili),
                    Uri.EscapeDataString(celularFormatDest), Uri.EscapeDataString(cedulaFormatDest), Uri.EscapeDataString(montoFormatTrans), Uri.EscapeDataString(ip), Uri.EscapeDataString(ctaAfili), Uri.EscapeDataString(ctaDest), Uri.EscapeDataString(concepto));
                }

                //asigna el resultado de lo que trae
                // On success the raw JSON is returned; on failure the fixed string "error".
                jsonRespFinal = webClient.DownloadString(linkPago);



            }
            catch (Exception ex)
            {
                string errorComunica = ex.Message;
                jsonRespFinal = "error";
            }
            return jsonRespFinal;
        }

        /// <summary>
        /// If tipoTransaccion is neither 0 nor 1, neither branch runs and the method returns the
        /// empty string without sending anything. That result differs from both the reply text and
        /// the failure marker.
        /// </summary>
        public async Task<string> getPagoResultAPI(PayWithData dataIN)
        {
            string jsonRespFinal = "";

            try
            {
                HttpClientHandler handler = new HttpClientHandler();
                // The object is serialized once before the branch, so both endpoints receive
                // identical JSON.
                string jsonIN = Newtonsoft.Json.JsonConvert.SerializeObject(dataIN); ;
                if (globalVar.tipoTransaccion == 0)
                {
                    using (var httpClient = new HttpClient(handler))
                    {
                        var request = new HttpRequestMessage()
                        {
                            Method = HttpMethod.Post,
                            RequestUri = new Uri(globalVar.urlAPI + "PayWithData/LoadPay"),
                            Content = new StringContent(jsonIN, Encoding.UTF8, "application/json")
                        };


                        // SendAsync does not throw on an HTTP error status, so a rejected
                        // payment's body comes back the same way as a successful one. Callers must
                        // inspect the content.
                        using (var response = await httpClient.SendAsync(request))
                        {
                            jsonRespFinal = await response.Content.ReadAsStringAsync();
                        }
                        return jsonRespFinal;
                    }
                }
                else if (globalVar.tipoTransaccion == 1)
                {
                    // Builds the same request as the branch above; only the endpoint differs.
                    using (var httpClient = new HttpClient(handler))
                    {
                        var request = new HttpRequestMessage()
                        {
                            Method = HttpMethod.Post,
                            RequestUri = new Uri(globalVar.urlAPI + "PayWithData/AnotherLoadPay"),
                            Content = new StringContent(jsonIN, Encoding.UTF8, "application/json")
                        };


                        using (var response = await httpClient.SendAsync(request))
                        {
                            jsonRespFinal = await response.Content.ReadAsStringAsync();
                        }
                        return jsonRespFinal;
                    }
                }

            }
            catch (Exception ex)
            {
                // A failure here returns "error de comunicacion", which is a different marker from
                // the "error" that getPagoResult returns.
                string errorComunica = ex.Message;
                jsonRespFinal = "error de comunicacion";
            }
            return jsonRespFinal;
        }
    }

}
