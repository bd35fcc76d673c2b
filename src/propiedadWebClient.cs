using System;
using System.Net;

namespace DralaLix.Droid
{
    /// <summary>
    /// WebClient whose requests use Timeout, in milliseconds.
    /// </summary>
    public class propiedadWebClient : WebClient
    {
        public int Timeout { get; set; }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            // Zero means not set, so the request keeps its default timeout.
            if (Timeout > 0)
            {
                request.Timeout = Timeout;
            }
            return request;
        }
    }
}
