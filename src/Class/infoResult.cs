/*
 * Downloads the message text from the server's GetMsjSiempre endpoint using the shared timeout and
 * returns it, or an empty string if the request fails; asyncInfo calls it off the UI thread.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System;

namespace DralaLix.Droid.Class
{
    public class infoResult   
    {  
     public string infoMensaje()
        {
            string res = "";
            try
            {                
                var client = new propiedadWebClient();
                string url = string.Format("{0}GetMsjSiempre",globalVar.linkServidorPublico);
                client.Timeout = globalVar.timeOutConexion;
                res = client.DownloadString(url);
            }
            catch (Exception ex)
            {
                var m = ex.Message;
            }
            return res;
        }
        
    }
}
