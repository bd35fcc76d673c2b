/*
 * Fetches a JSON document with a token `Authorization` header and a fixed `User-Agent`, then
 * base64-decodes its "content" field and returns the result as UTF-8 text. Any failure writes the
 * message to the console and returns null.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Android.Content.Res;
using Newtonsoft.Json.Linq;

namespace DralaLix.Droid.Utils
{
    public class ReadFromGit
    {
        private readonly HttpClient _httpClient;
        private readonly string _personalAccessToken;

        public ReadFromGit(string personalAccessToken)
        {
            _personalAccessToken = personalAccessToken;
            _httpClient = new HttpClient();
            _httpClient.DefaultRequestHeaders.UserAgent.TryParseAdd("request");
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Token", _personalAccessToken);
        }

        public async Task<string> ReadFileFromGitHubAsync(string apiUrl)
        {
            try
            {
                HttpResponseMessage response = await _httpClient.GetAsync(apiUrl);
                // A non-2xx status throws here, which leads to the catch and a null result.
                response.EnsureSuccessStatusCode();

                string responseBody = await response.Content.ReadAsStringAsync();
                var jsonResponse = JObject.Parse(responseBody);

                // A missing "content" field makes the indexer return null and `ToString` throw,
                // which is also caught; `FromBase64String` ignores whitespace such as line breaks
                // in the encoded text.
                string base64Content = jsonResponse["content"].ToString();
                byte[] contentBytes = Convert.FromBase64String(base64Content);
                return Encoding.UTF8.GetString(contentBytes);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
                return null;
            }
        }
    }
}
