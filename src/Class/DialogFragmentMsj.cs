/*
 * Shows a non-cancelable exit confirmation. On confirm, it sends a close-session request carrying
 * the login hash, then calls FinishAffinity and kills the app's own process whether the request
 * returns true, returns false or throws. The close button only dismisses the dialog.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using DralaLix.Droid.Activitys;
using DralaLix.Droid.Utils;
using System;

namespace DralaLix.Droid.Class
{
    [Obsolete]
    public class DialogFragmentMsj : DialogFragment
    {
        public static DialogFragmentMsj NewInstance(Bundle bundle)
        {
           

            return new DialogFragmentMsj
            {
                Cancelable = false,
                Arguments = bundle
            };
        }

        [Obsolete]
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The NoTitle feature has to be requested before the content is attached to the dialog
            // window.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);

            // Aquí indicamos, el layout a utilizar
            var view = inflater.Inflate(Resource.Layout.MELDAVIADialog, container, false);

            var ButtonSalir = view.FindViewById<ImageView>(Resource.Id.imgSalirDiagMELDAVIA);
            var ButtonCerrar = view.FindViewById<ImageView>(Resource.Id.imgCerrarDiagMELDAVIA);

            TextView tvMessage = view.FindViewById<TextView>(Resource.Id.tvShowMessajeMELDAVIA);
            tvMessage.Text = "¿Desea Salir?";

            // The handler is async, so the close-session call is awaited before any shutdown step
            // runs.
            ButtonSalir.Click += async delegate
            {
                try
                {


                    #region  Cierre de la Sesión
                    CreateUUID createUUID = new CreateUUID();
                    estadoSesion instanceEstadoSesion = new estadoSesion();

                    // A random id and a fresh UUID are generated for each request, and HashSession
                    // identifies the session to close.
                    var body = new DralaLix.Droid.Models.StatusSessionRequest()
                    {
                        IdStatusSession = createUUID.GetRandomNumber(1, 21474836),
                        UUIDref = createUUID.BuildUUID(),
                        HashSession = globalVar.hashIdLogin
                    };

                    Boolean blResult = await instanceEstadoSesion.CerrarSesionAPI(body);

                    // Both branches shut down the same way, so the result only decides nothing
                    // beyond the await having completed.
                    if (blResult)
                    {
                        Activity.FinishAffinity();
                        // KillProcess on the app's own pid ends the process right after
                        // FinishAffinity has finished this activity and those below it with the
                        // same affinity.
                        Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                    }
                    else
                    {
                        Activity.FinishAffinity();
                        Android.OS.Process.KillProcess(Android.OS.Process.MyPid());

                    }
                    #endregion
                }
                catch (Exception EX)
                {
                    string Msj = EX.Message;
                    Dismiss();

                    // Any failure, including one from CerrarSesionAPI, still leads to the same
                    // shutdown.
                    Activity.FinishAffinity();
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                }


                Dismiss();
            };

            ButtonCerrar.Click += delegate
            {
                Dismiss();
            };

            return view;
        }
    }
}
