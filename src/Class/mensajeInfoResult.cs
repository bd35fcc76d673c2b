/*
 * Downloads text from the GetMensajes route of globalVar.linkServidorPublico, with activoIN in the
 * path and the shared connection timeout applied. asyncMsgInfo runs that download on an AsyncTask
 * background thread and passes the text, or "error de comunicacion" on any exception, to
 * resultMsjInfo on its context. That context must therefore be a LoginActivity.
 */
using System;
using System.Text;

using Android.App;
using Android.OS;
using DralaLix.Droid;
using DralaLix.Droid.Class;

namespace DralaLix.Droid.Class
{
    public class mensajeInfoResult
    {
        public String listMensajes(String activoIN)
        {
            String output = "";
            String getUrl = "";
            try
            {
                propiedadWebClient conex = new propiedadWebClient();
                // Set before the download, so non-ASCII characters in the reply decode as UTF-8.
                conex.Encoding = Encoding.UTF8;
                getUrl = String.Format(globalVar.linkServidorPublico + "GetMensajes/{0}", activoIN);
                conex.Timeout = globalVar.timeOutConexion;

                output = conex.DownloadString(getUrl);

            }
            catch (Exception ex)
            {
                String error = ex.Message;
                output = "error de comunicacion";
            }
            return output;
        }
    }

    public class asyncMsgInfo : AsyncTask
    {
        private mensajeInfoResult _msjInfoResult = null;
        private Android.Content.Context _context = null;

        public asyncMsgInfo(Android.Content.Context context, mensajeInfoResult msjInfoResult)
        {
            this._context = context;
            this._msjInfoResult = msjInfoResult;
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // Only the first parameter is read.
            return _msjInfoResult.listMensajes(@params[0].ToString());
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            ((LoginActivity)_context).resultMsjInfo(Convert.ToString(result));
        }

    }
}
