/*
 * Runs codBancoResult.listaBancos off the UI thread and passes its text result to
 * LoginActivity.resultListaBancos. fromDBp2pBancos holds one bank's name and code as strings.
 */
using DralaLix.Droid;
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Net;
using System.Text.Json;
using System.Net.Http;
using System.Text.Json.Nodes;
using DralaLix.Droid.Models;
using Newtonsoft.Json;

namespace DralaLix.Droid
{
    // Metodo para realizar la peticion asyncrona para consultar la lista de bancos
    public class asyncBancos : AsyncTask
    {
        private codBancoResult _listadoBancos;
        private Context _context;

        public asyncBancos(Context context, codBancoResult listadoBancos)
        {
            _context = context;
            _listadoBancos = listadoBancos;
        }

        /// <summary>
        /// Any parameters given to Execute are ignored.
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            //procesa resultado para obtener listado de bancos
            return _listadoBancos.listaBancos();
        }

        /// <summary>
        /// Runs on the UI thread. The context must be a LoginActivity, or the cast throws.
        /// </summary>
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            ((LoginActivity)_context).resultListaBancos(Convert.ToString(result));
        }
    }

    public class fromDBp2pBancos
    {
        public string nombBanco { get; set; }
        public string codBanco { get; set; }
    }

}
