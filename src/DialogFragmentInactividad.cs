/*
 * Shows an inactivity popup that offers to close itself or go to the login screen, and goes to
 * login on its own after three minutes. OnCreateView inflates the layout, wires the two image
 * buttons and starts the fragment's own timer. Each way out (either button, a cancel, or the timer
 * firing) stops that timer first, so it cannot fire after the dialog is gone. ReciboRechaso
 * creates it through NewInstance and adds it under the tag "dialog".
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DralaLix.Droid;

namespace DralaLix.Droid
{
    [Obsolete("deprecated")]
    public class DialogFragmentInactividad : DialogFragment
    {
        /// <summary>
        /// Arguments is just the given bundle; ReciboRechaso passes null, and nothing here reads
        /// it.
        /// </summary>
        public static DialogFragmentInactividad NewInstance(Bundle bundle)
        {
            DialogFragmentInactividad fragment = new DialogFragmentInactividad
            {
                Arguments = bundle
            };
            return fragment;
        }

        private System.Timers.Timer tmInactividadMsj = new System.Timers.Timer();

        [System.Obsolete("deprecated")]
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            View view = inflater.Inflate(Resource.Layout.Popup_TokenValidacion, container, false);

            ImageView btSalirMsjPopup = view.FindViewById<ImageView>(Resource.Id.imvCerrarPopupConfirmacion);
            ImageView btIngresarMsjPopup = view.FindViewById<ImageView>(Resource.Id.imvCerrarPopupIniciarSesion);

            // 180000 ms is 180 s, so the popup waits three minutes for an answer.
            tmInactividadMsj.Interval = 180000; // TTL 3 minuto
            tmInactividadMsj.Elapsed += tmInactividadMsj_Elapsed;
            tmInactividadMsj.Start();

            btSalirMsjPopup.Click += delegate
            {
                tmInactividadMsj.Stop();
                Dismiss();
            };

            btIngresarMsjPopup.Click += delegate
                {
                    // Stopping first keeps the timer from also running the login path; Dismiss
                    // comes before Activity.Finish so the dialog is gone before its host closes.
                    tmInactividadMsj.Stop();
                    Android.Content.Intent intent = new Intent();
                    intent.SetClass(Activity, typeof(LoginActivity));
                    StartActivity(intent);
                    Dismiss();
                    Activity.Finish();
                }; 
            return view;
        }

        /// <summary>
        /// Back or a tap outside closes the dialog without the buttons, so the countdown is ended here.
        /// </summary>
        public override void OnCancel(IDialogInterface dialog)
        {
            tmInactividadMsj.Stop();
            tmInactividadMsj.Dispose();
            base.OnCancel(dialog);
        }

        protected void tmInactividadMsj_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The timer restarts itself by default, so it is stopped here to make the switch to
            // login happen once.
            tmInactividadMsj.Stop();

            Intent intent = new Intent();
            intent.SetClass(Activity, typeof(LoginActivity));
            StartActivity(intent);
            Dismiss();
            Activity.Finish();
        }
    }
}
