/*
 * Runs a payment request off the UI thread. It shows a modal progress dialog, passes nine string
 * parameters to getPagoResult in the background, then hands the result back to the starting
 * PagoActivity as a string and hides the dialog. The context must be a PagoActivity, or the cast
 * in OnPostExecute throws.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.App;

namespace DralaLix.Droid
{
    public class asyncPago : AsyncTask
    {
        ProgressDialog _progressDialog;

        pagoResult _pago;
        Context _context;

        public asyncPago(Context context, pagoResult pago)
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
            // Needs at least nine parameters, in getPagoResult's order. A null entry throws on
            // ToString before any request is made.
            return _pago.getPagoResult(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), @params[3].ToString(), @params[4].ToString(), @params[5].ToString(), @params[6].ToString(), @params[7].ToString(), @params[8].ToString());
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            ((PagoActivity)_context).resultPagoAsync(Convert.ToString(result));

            _progressDialog.Hide();
        }
    }
}
