/*
 * Fetches the RIF prefix list on a background thread through prefijoRifResult.listaPrefijoRif and
 * passes the text, which is empty on failure, to LoginActivity.resultListaPreFijoRif. No progress
 * dialog is shown, and the context must be a LoginActivity.
 */
using System;
using Android.Content;
using Android.OS;

namespace DralaLix.Droid.Class
{
    public class asyncPrefijoRif : AsyncTask
    {        
    private prefijoRifResult _listaPrefijoRif;
    private Context _context;
    public asyncPrefijoRif(Context context, prefijoRifResult listaPrefijoRif)
    {
            _context = context;
            _listaPrefijoRif = listaPrefijoRif;
        }
    protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
    {
            return _listaPrefijoRif.listaPrefijoRif();
    }

    protected override void OnPostExecute(Java.Lang.Object result)
    {
            base.OnPostExecute(result);
            ((LoginActivity)_context).resultListaPreFijoRif(Convert.ToString(result));
    }
    }
}
