/*
 * An AsyncTask fetches the frequent-payment list on a background thread. It passes its first
 * argument as a string to getPagosFrecu, then hands the result string to PagoActivity on the UI
 * thread.
 */
using DralaLix.Droid.Activitys;
using Android.Content;
using Android.OS;
using System;

namespace DralaLix.Droid.Class
{
    public class asyncListaPagoFre01 : AsyncTask
    {
        private pagoFrecuResult _listaPagoFrecu;
        private Context _context;

        public asyncListaPagoFre01(Context context, pagoFrecuResult listaPagoFrecu)
        {
            _context = context;
            _listaPagoFrecu = listaPagoFrecu;
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // Execute must be called with at least one argument, because @params[0] is read
            // unchecked.
            return _listaPagoFrecu.getPagosFrecu(@params[0].ToString());
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            // The context given to the constructor must be a PagoActivity, or this cast throws.
            base.OnPostExecute(result);

            ((PagoActivity)_context).resultListaPagoFrecu(Convert.ToString(result));

        }

    }
}
