/*
 * Runs the payment for the PagoFreDatosActivity screen off the UI thread. A progress dialog stays
 * up from OnPreExecute until after the result is delivered. Meanwhile nine string parameters go to
 * getPagoResult in the background, and the returned object is converted to a string and passed to
 * resultPago. The context must be a PagoFreDatosActivity, or the cast throws.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.App;

namespace DralaLix.Droid
{
    public class asyncPagoFreExecute : AsyncTask
    {
        ProgressDialog _progressDialog;

        pagoResult _pago;
        Context _context;

        public asyncPagoFreExecute(Context context, pagoResult pago)
        {
            _context = context;
            _pago = pago;
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();

            _progressDialog = ProgressDialog.Show(_context, "", "Procesando Pago...");

        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            return _pago.getPagoResult(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), @params[3].ToString(), @params[4].ToString(), @params[5].ToString(), @params[6].ToString(), @params[7].ToString(), @params[8].ToString());
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            ((PagoFreDatosActivity)_context).resultPago(Convert.ToString(result));

            // Hidden only after resultPago returns, so the dialog stays visible while the activity
            // handles the result.
            _progressDialog.Hide();
        }
    }
}
