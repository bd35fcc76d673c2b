/*
 * Fetches the bank list on a background thread through codBancoResult01.listaBancos01 and passes
 * the returned text to LoginActivity.resultListaBancos01 on the UI thread. The context must be a
 * LoginActivity, or the cast in OnPostExecute throws; a failed download arrives as an empty
 * string.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
namespace DralaLix.Droid.Class
{
    public class asyncBancos01 : AsyncTask
    {
        private codBancoResult01 _listadoBancos01;
        private Context _context;
        public asyncBancos01(Context context, codBancoResult01 listadoBancos01)
        {
            _context = context;
            _listadoBancos01 = listadoBancos01;
        }
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            return _listadoBancos01.listaBancos01();
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            ((LoginActivity)_context).resultListaBancos01(Convert.ToString(result));
        }
    }
}
