/*
 * Shows the terms-and-conditions PDF bundled with the app and records the user's answer. Accepting
 * sends status "1" for globalVar.varINibsCedAfili, sets globalVar.strLayoutTerminos to "0" and
 * opens ResumenActivity. Declining sends "0", shows a toast, ends the session and sets the flag to
 * "1" before returning to LoginActivity. OnBackPressed reads the same shared flag to pick between
 * those two destinations. Each outgoing request gets a random id and a fresh UUID from the single
 * CreateUUID instance.
 */
using System;

using Android.OS;
using Android.App;
using Android.Views;
using Android.Text;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using Android.Telephony;
using Android.Content.PM;


using DralaLix.Droid.Class;
using DralaLix.Droid.Utils;
using DralaLix.Droid.Models;


using ZXing;
using ZXing.Common;
using ZXing.Mobile;

using AndroidHUD;

namespace DralaLix.Droid.Activitys
{       
    /// <summary>
    /// Locked to portrait, and Exported = false keeps other apps from starting it.
    /// </summary>
    [Activity(Exported = false, ScreenOrientation = ScreenOrientation.Portrait)]
    public class TerminosActivity : Activity
    {
        private Button btOK = null;
        private Button btCancelar = null;
        /// <summary>
        /// PDF viewer from the Joanzapata library, bound to the layout in OnCreate.
        /// </summary>
        private Com.Joanzapata.Pdfview.PDFView PdfViewObject = null;

        //Referenciar Clases
        CreateUUID createUUID = new CreateUUID();

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Window features must be requested before any content is set, so this comes before
            // SetContentView.
            Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.layout_vis_terminos);

            btOK = FindViewById<Button>(Resource.Id.btOK);
            btCancelar = FindViewById<Button>(Resource.Id.btCancelar);

            PdfViewObject = FindViewById<Com.Joanzapata.Pdfview.PDFView>(Resource.Id.pdfTerminosView);

            AndHUD.Shared.Show(this, "Descargando archivo\nPor favor espere ..", -1, MaskType.Clear);

            // The PDF is read from the app's assets folder by file name, not downloaded.
            PdfViewObject.FromAsset("terminos_condiciones_1.pdf").Load();

            AndHUD.Shared.Dismiss();

            btOK.Click += async delegate
            {
                // Awaited so the acceptance is sent before this screen is left.
                await updateTermWithAsyncTaskAsync(globalVar.varINibsCedAfili, "1");
                // "0" tells OnBackPressed that the terms were accepted, routing back presses to
                // ResumenActivity.
                globalVar.strLayoutTerminos = "0";

                Intent intent = new Intent();
                intent.SetClass(this, typeof(ResumenActivity));
                this.StartActivity(intent);
                // Finish removes this screen so Back from the next screen does not return here.
                Finish();
            };
            btCancelar.Click += async delegate
            {
                await updateTermWithAsyncTaskAsync(globalVar.varINibsCedAfili, "0");

                Toast.MakeText(this, "Debe aceptar los Términos y Condiciones para ingresar", ToastLength.Short).Show();

                //Cerrar Sesion
                try
                {
                    // A failed logout only produces a long toast with the exception message;
                    // navigation to login still follows.
                    await CerrarSesionAccinAsync();
                }
                catch (Exception e)
                {
                    string msg = e.Message;
                    Toast.MakeText(this, msg, ToastLength.Long).Show();
                }

                // "1" tells OnBackPressed that the terms were declined, so Back ends the session
                // and goes to login.
                globalVar.strLayoutTerminos = "1";

                Intent intent = new Intent();
                intent.SetClass(this, typeof(LoginActivity));
                this.StartActivity(intent);
                Finish();
            };
        }

        private async System.Threading.Tasks.Task<bool> CerrarSesionAccinAsync()
        {
            //Cerrar Sesion
            estadoSesion sesion_estado = new estadoSesion();
            StatusSessionRequest data_out = new StatusSessionRequest();

            // Request id is drawn from createUUID within 1 to 21474836, paired with a new UUID
            // below.
            data_out.IdStatusSession = createUUID.GetRandomNumber(1, 21474836);
            data_out.UUIDref = createUUID.BuildUUID();
            data_out.HashSession = globalVar.hashIdLogin;
            bool result = await sesion_estado.CerrarSesionAPI(data_out);
            // Returns true whenever the awaited call completes without throwing.
            return true;
        }

        public override void OnBackPressed()
        {
            // The default back handling runs first; a flag value other than "1" or "0" skips any
            // extra navigation.
            base.OnBackPressed();
            if (globalVar.strLayoutTerminos == "1")
            {
                try
                {
                    // Started without await, so navigation to login proceeds without waiting for
                    // the logout to finish.
                    CerrarSesionAccinAsync();
                }
                catch (Exception e)
                {
                    string msg = e.Message;
                }

                Intent intent = new Intent();
                intent.SetClass(this, typeof(LoginActivity));
                this.StartActivity(intent);
                Finish();
            }
            else if (globalVar.strLayoutTerminos == "0")
            {
                Intent intent = new Intent();
                intent.SetClass(this, typeof(ResumenActivity));
                this.StartActivity(intent);
                Finish();
            }
        }

        /// <summary>
        /// Builds a Conditions request with the client id, the status string ("1" accept, "0"
        /// decline), a random id and a UUID, then awaits updateTerminosAPI.
        /// </summary>
        private async System.Threading.Tasks.Task updateTermWithAsyncTaskAsync(string cedulaAfiliadoIn, string estadoIN)
        {
            updateTerminosResult instanceUpdateTerminos = new updateTerminosResult();
            Conditions data_out = new Conditions();

            data_out.IdCondition = createUUID.GetRandomNumber(1, 21474836);
            data_out.IdClient = cedulaAfiliadoIn;
            data_out.Status = estadoIN;
            data_out.UUIDref = createUUID.BuildUUID();
            string result = await instanceUpdateTerminos.updateTerminosAPI(data_out);
        }
    }
}
