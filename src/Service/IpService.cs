/*
 * Fetches the device's public IP address as plain text from an external web service, using one
 * `HttpClient` per instance.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace DralaLix.Droid.Service
{
    public class IpService
    {
        private readonly HttpClient _client;

        public IpService()
        {
            _client = new HttpClient();
        }

        public async Task<string> GetPublicIpAsync()
        {
            try
            {
                const string url = "http://api.ipify.org";
                var response = await _client.GetAsync(url);
                
                // A non-success status returns a fixed message and any exception returns another,
                // so callers always get a string and can tell an address from a failure only by
                // its content.
                if (response.IsSuccessStatusCode)
                {
                    return await response.Content.ReadAsStringAsync(); // Retrieved IP address
                }
                
                return "Unable to get IP";
            }
            catch
            {
                return "Error occurred";
            }
        }
    }
}
