/*
 * An AsyncTask refreshes the frequent-payment list. A progress dialog is shown on the UI thread,
 * getPagosFrecu runs in the background with the first argument as a string, and the result string
 * goes to PagoFrecuenteActivity before the dialog is dismissed.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System;

namespace DralaLix.Droid.Class
{
    public class asyncUpdatePagoFre : AsyncTask
    {
        private ProgressDialog _progressDialog;
        private pagoFrecuResult _listaPagoFrecu;
        private Context _context;

        public asyncUpdatePagoFre(Context context, pagoFrecuResult listaPagoFrecu)
        {
            _context = context;
            _listaPagoFrecu = listaPagoFrecu;
        }

        /// <summary>
        /// OnPreExecute runs on the UI thread before DoInBackground, so the dialog is up for the
        /// whole fetch. _context has to be an activity for ProgressDialog.Show.
        /// </summary>
        protected override void OnPreExecute()
        {
            base.OnPreExecute();

            _progressDialog = ProgressDialog.Show(_context, "", "Actualizando listado....");
        }


        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // At least one Execute argument is required, because @params[0] is read unchecked.
            return _listaPagoFrecu.getPagosFrecu(@params[0].ToString());
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            ((PagoFrecuenteActivity)_context).resultListaPagoFrecu(Convert.ToString(result));

            // The dialog is dismissed only after resultListaPagoFrecu has returned.
            _progressDialog.Dismiss();
        }
    }
}
