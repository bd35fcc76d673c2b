/*
 * Runs the client query by RIF on a background thread while a progress dialog blocks the screen,
 * then hands the returned text to ConsultaActivity.resultListaConsultaRif. The context must be a
 * ConsultaActivity, since both the dialog and the cast use it.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
namespace DralaLix.Droid.Class
{
    public class asyncConsultaRif : AsyncTask
    {
        private ProgressDialog _progressDialog;
        private consultaResultRif _listadoConsultas;
        private Context _context;

        public asyncConsultaRif(Context context, consultaResultRif listadoConsultas)
        {
            _context = context;
            _listadoConsultas = listadoConsultas;
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
            _progressDialog = ProgressDialog.Show(_context, "", "Obteniendo detalles...");
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // Expects six parameters in the order listaConsulta takes them: RIF, query type, row
            // count, start date, end date and value list. Fewer than six throws.
            return _listadoConsultas.listaConsulta((@params[0]).ToString(), (@params[1]).ToString(), (@params[2]).ToString()
                ,(@params[3]).ToString(),(@params[4]).ToString(),(@params[5]).ToString());
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            ((ConsultaActivity)_context).resultListaConsultaRif(Convert.ToString(result));
            // Dismissed only after the activity has handled the result.
            _progressDialog.Dismiss();

        }
    }
}
