/*
 * Retrieves a member's terms status on a background thread and passes the returned text to
 * LoginActivity.resultUserTerm, which requires the context to be a LoginActivity.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Java.Lang;
namespace DralaLix.Droid.Class
{
    public class asyncUserTerminos : AsyncTask
    {
        private terminosResult _listaUserTerm;
        private Context _context;
        public asyncUserTerminos(Context context, terminosResult listaUserTerm)
        {
            _context = context;
            _listaUserTerm = listaUserTerm;
        }
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // The first execute parameter becomes the cedAfiliado path segment; calling with no
            // parameters throws.
            return _listaUserTerm.getTerminos((@params[0]).ToString());
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            ((LoginActivity)_context).resultUserTerm(Convert.ToString(result));
        }
    }
}
