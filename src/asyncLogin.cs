 /*
  * Runs login.loginResult as an AsyncTask, showing a progress dialog while it works. OnPreExecute
  * shows the dialog, DoInBackground makes the blocking call, and OnPostExecute passes the returned
  * string to the LoginActivity given as context, then dismisses the dialog.
  */
 using Android.App;
 using Android.Content;
 using Android.OS;
using System;
using Android.Views;
using Android.Content.Res;

namespace DralaLix.Droid
{
    public class asyncLogin : AsyncTask
    {
        ProgressDialog _progressDialog;
        login _loginService;

        Context _context;

        public asyncLogin(Context context, login loginService)
        {
            _context = context;
            _loginService = loginService;
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();

            this._progressDialog = ProgressDialog.Show(_context, string.Empty, "Iniciando sesión...");
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // Execute must be given at least three values, in the order user, hash and ip; fewer
            // throws. The returned string is converted to a Java object for AsyncTask.
            return this._loginService.loginResult(@params[0].ToString(), @params[1].ToString(), @params[2].ToString());
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            ((LoginActivity)_context).resultLoginAsync(Convert.ToString(result));
            // The context must be a LoginActivity, or the cast above throws before the dialog is
            // dismissed.
            this._progressDialog.Dismiss();

        }


    }
}
