/*
 * Sends DetectId requests to the API and returns the reply body as text. Each public method
 * serializes a DetectIDModel to JSON, POSTs it to globalVar.urlAPI plus a DetectId path, and reads
 * the response content as a string. Four methods use a fixed path, while requestCreateNewOTP and
 * validateOTPcode append an endpoint name supplied by the caller. Any exception while serializing,
 * building the URI, sending or reading is caught and replaced by the literal "error de
 * comunicacion". Callers therefore always receive a string, and must tell that marker apart from a
 * JSON body.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;


using Android.App;
using Android.OS;
using Android.Content;
using DralaLix.Droid.Models;

using System.Timers;
using Android.Views;
using Android.Widget;
using DralaLix.Droid.Utils;
using Android.Graphics;


namespace DralaLix.Droid.Class
{
    /// <summary>
    /// Holds no fields, and every method builds its own handler and client. Calls are therefore
    /// independent of one another and of which instance runs them.
    /// </summary>
    public class DetectIDrequest
    {

        /// <summary>
        /// GetIsClienPresent 
        /// </summary>
        /// <param name="dataIN">Objeto DetectIDModel</param>
        /// <returns>Object</returns>
        public async Task< 	String> getIsClientPresent(DetectIDModel dataIN)
        {
            // Ends up holding either the response body or the error marker, because one of the two
            // assignments below always runs.
            String output = "";

            try
            {
                var httpClientHandler = new HttpClientHandler();

                // Uses Newtonsoft defaults, so the JSON keys come from DetectIDModel's property
                // names as declared.
                var json = JsonConvert.SerializeObject(dataIN);

                // Disposing the client also disposes the handler, because this constructor
                // overload takes ownership of it.
                using (var httpClient = new HttpClient(httpClientHandler))
                {
                    var httpRequestMessage = new HttpRequestMessage
                    {
                        Method = HttpMethod.Post,
                        RequestUri = new Uri(globalVar.urlAPI + "DetectId/IsClientPresent"),
                        Content = new StringContent(json, Encoding.UTF8, "application/json") 
                    };
                    
                    using (var response = await httpClient.SendAsync(httpRequestMessage))
                    {
                        // The body is read whatever the HTTP status code, so a server error reply
                        // comes back the same way as a success.
                        output = await response.Content.ReadAsStringAsync();
                    }
                    // Returning from inside the using blocks still disposes the response and the
                    // client before the task completes.
                    return output;
                }
            } 

            catch (Exception ex)
            {
                String error = ex.Message;
                // Callers parse or compare only this fixed text; the exception itself is not
                // passed on.
                output = "error de comunicacion";
            }
            return output;
        }

        /// <summary>
        /// RetrieveClientServiceIsActive 
        /// </summary>
        /// <param name="dataIN">Objeto DetectIDModel</param>
        /// <returns>Object</returns>
        public async Task<String> getRetrieveClientServiceIsActive(DetectIDModel dataIN)
        {
            String output = "";

            try
            {
                var httpClientHandler = new HttpClientHandler();

                var json = JsonConvert.SerializeObject(dataIN);

                using (var httpClient = new HttpClient(httpClientHandler))
                {
                    var httpRequestMessage = new HttpRequestMessage
                    {
                        Method = HttpMethod.Post,
                        RequestUri = new Uri(globalVar.urlAPI + "DetectId/RetrieveClientServiceIsActive"),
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

        /// <summary>
        /// RetrieveClientServiceInfo 
        /// </summary>
        /// <param name="dataIN">Objeto DetectIDModel</param>
        /// <returns>Object</returns>
        public async Task<String> getRetrieveClientServiceInfo(DetectIDModel dataIN)
        {
            String output = "";

            try
            {
                var httpClientHandler = new HttpClientHandler();

                var json = JsonConvert.SerializeObject(dataIN);

                using (var httpClient = new HttpClient(httpClientHandler))
                {
                    var httpRequestMessage = new HttpRequestMessage
                    {
                        Method = HttpMethod.Post,
                        RequestUri = new Uri(globalVar.urlAPI + "DetectId/RetrieveClientServiceInfo"),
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

        /// <summary>
        /// Request Create New OTP via API
        /// </summary>
        /// <param name="dataIN">Object DetectIDModel</param>
        /// <returns>Response</returns>
        public async Task<String> requestCreateNewOTP(DetectIDModel dataIN, String endpoint)
        {
            string output = "";

            try
            {
                var httpClientHandler = new HttpClientHandler();

                var json = JsonConvert.SerializeObject(dataIN);

                using (var httpClient = new HttpClient(httpClientHandler))
                {
                    var httpRequestMessage = new HttpRequestMessage
                    {
                        Method = HttpMethod.Post,
                        RequestUri = new Uri(globalVar.urlAPI + "DetectId/" + endpoint),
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

        /// <summary>
        /// Request Create New Mail OTP
        /// </summary>
        /// <param name="dataIN">Object DetectIDModel</param>
        /// <returns>Response</returns>
        public async Task<String> requestCreateNewMailOTP(DetectIDModel dataIN)
        {
            string output = "";

            try
            {
                var httpClientHandler = new HttpClientHandler();

                var json = JsonConvert.SerializeObject(dataIN);

                using (var httpClient = new HttpClient(httpClientHandler))
                {
                    var httpRequestMessage = new HttpRequestMessage
                    {
                        Method = HttpMethod.Post,
                        RequestUri = new Uri(globalVar.urlAPI + "DetectId/CreateNewMailOTP"),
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

        /// <summary>
        /// Same flow as requestCreateNewOTP. FragmentOTP passes ValidateMailOTPcode or
        /// ValidateSmsOTPcode as endpoint, with the code the user typed in OTPcode.
        /// </summary>
        public async Task<string> validateOTPcode(DetectIDModel dataIN, String endpoint)
        {
            String output = "";

            try
            {
                var httpClientHandler = new HttpClientHandler();

                var json = JsonConvert.SerializeObject(dataIN);

                using (var httpClient = new HttpClient(httpClientHandler))
                {
                    var httpRequestMessage = new HttpRequestMessage
                    {
                        Method = HttpMethod.Post,
                        RequestUri = new Uri(globalVar.urlAPI + "DetectId/" + endpoint),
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
}
