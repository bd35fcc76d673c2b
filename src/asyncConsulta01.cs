/*
 * Runs one query on a background thread with AsyncTask. OnPreExecute shows a progress dialog, and
 * DoInBackground passes six parameters as strings to consultaResult.listaConsulta. OnPostExecute,
 * back on the UI thread, gives the string result to the ConsultaActivity that must be the context,
 * then hides the dialog.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;

namespace DralaLix.Droid
{
    public class consultaDatos
    {
        public string ibsRafagaAll { get; set; }
    }

    public class asyncConsulta01 : AsyncTask
    {
        ProgressDialog _progressDialog;
        consultaResult _listadoConsultas;
        Context _context;

        public asyncConsulta01(Context context, consultaResult listadoConsultas)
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
            // Needs at least six parameters; fewer throws IndexOutOfRangeException, and a null
            // entry throws on ToString.
            return _listadoConsultas.listaConsulta(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), @params[3].ToString(), @params[4].ToString(), @params[5].ToString());
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            ((ConsultaActivity)_context).resultListaConsulta(Convert.ToString(result));
            _progressDialog.Hide();
        }
    }
}
