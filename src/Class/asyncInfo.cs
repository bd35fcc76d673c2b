/*
 * Loads the info message text on a background thread through infoResult.infoMensaje and delivers
 * it to LoginActivity.resultInfoMensaje, dismissing the progress dialog only after that call
 * returns. A failed request still reaches the activity, as an empty string.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
namespace DralaLix.Droid.Class
{
    public class asyncInfo : AsyncTask
    {
        private infoResult _infoResult;
        private Context _context;
        private ProgressDialog _progressDialog;

        public asyncInfo(Context context, infoResult infoResult)
        {
            _context = context;
            _infoResult = infoResult;
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
            // Blocks the screen until OnPostExecute dismisses it.
            _progressDialog = ProgressDialog.Show(_context, "", "Cargando información...");
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // Takes no execute parameters; the URL comes entirely from globalVar.
            return _infoResult.infoMensaje();
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            ((LoginActivity)_context).resultInfoMensaje(Convert.ToString(result));
            _progressDialog.Dismiss();

        }
    }
}
