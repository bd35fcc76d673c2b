/*
 * Posts the user, hash and public IP as camelCase JSON to the configured login URL and
 * deserializes the reply into a list of the same item type.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using DralaLix.Droid.IService;
using DralaLix.Droid.Utils;
using Xamarin.Essentials;

namespace DralaLix.Droid.Service
{
    public class LoginService: ILoginService
    {
        private HttpClient client;
        private JsonSerializerOptions serializerOptions;
        /// <summary>
        /// `ItemsLogin` is replaced on every call, so it always holds the most recent result.
        /// </summary>
        public List<fromIBSLoginP2P> ItemsLogin { get; private set; }

        public LoginService()
        {
            client = new HttpClient();

            serializerOptions = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                WriteIndented = true
            };
        }

        public async Task<List<fromIBSLoginP2P>> GetDataLogin(string user_login, string hash_login, string public_ip)
        {
            ItemsLogin = new List<fromIBSLoginP2P>();

            // Formatting with an empty string fills any `{0}` placeholder in the configured URL
            // with nothing.
            Uri uri = new Uri(string.Format(Constants.RestUrlLogin, string.Empty));

            try
            {
                fromIBSLoginP2P itemSend = new fromIBSLoginP2P();
                
                itemSend.UserLogin = user_login;
                itemSend.HashLogin = hash_login;
                itemSend.PublicIP = public_ip;

                string json = JsonSerializer.Serialize<fromIBSLoginP2P>(itemSend, serializerOptions);

                StringContent content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync(uri, content);

                // A non-success status skips deserialization, and because any exception is
                // swallowed, a failed request returns the empty list created at the top of the
                // method.
                if (response.IsSuccessStatusCode)
                {
                    string content_api = await response.Content.ReadAsStringAsync();
                    ItemsLogin = JsonSerializer.Deserialize<List<fromIBSLoginP2P>>(content_api, serializerOptions);
                }
            }
            catch (Exception)
            {

            }

            return ItemsLogin;
        }


    }

}
