/*
 * Shows a non-cancelable dialog that asks to confirm deleting the selected frequent-payment
 * favorite. On confirm, globalVar.bancoPagoFre is converted through getCodBanco, and the hosting
 * PagoFrecuenteActivity is asked to delete the entry for that code, the stored phone and the
 * user's ID number. The stored beneficiary is then cleared and the dialog dismissed, while the
 * close button only dismisses.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using DralaLix.Droid.Activitys;
using DralaLix.Droid.Utils;
using System;

namespace DralaLix.Droid.Class
{
    public class DialogFragmentDelete : DialogFragment
    {
        codBancoResult instanceCodResult = new codBancoResult();

        /// <summary>
        /// Cancelable = false stops Back and outside taps from dismissing the dialog, so only its
        /// two buttons close it.
        /// </summary>
        public static DialogFragmentDelete NewInstance(Bundle bundle)
        {
            DialogFragmentDelete fragment = new DialogFragmentDelete
            {
                Arguments = bundle,
                Cancelable = false
            };

            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The NoTitle feature must be requested before the dialog's content is set, which is
            // why it comes first in OnCreateView.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);

            // Aquí indicamos, el layout a utilizar
            var view = inflater.Inflate(Resource.Layout.MELDAVIADialog, container, false);

            var ButtonSalir = view.FindViewById<ImageView>(Resource.Id.imgSalirDiagMELDAVIA);
            var ButtonCerrar = view.FindViewById<ImageView>(Resource.Id.imgCerrarDiagMELDAVIA);

            TextView tvMessage = view.FindViewById<TextView>(Resource.Id.tvShowMessajeMELDAVIA);
            tvMessage.Text = "¿Desea eliminar el favorito seleccionado?";

            ButtonSalir.Click += delegate
            {
                // The host is cast to PagoFrecuenteActivity, so any other host throws
                // InvalidCastException here. The catch shows an error toast and dismisses.
                try
                {
                    #region Eliminar favorito seleccionado

                    ((PagoFrecuenteActivity)Activity).deleteFavoritoAsyncTaskAsync(instanceCodResult.getCodBanco(globalVar.bancoPagoFre), globalVar.telefonoPagoFre, globalVar.cedulaAfili);

                    // The beneficiary is cleared once the delete call returns, before the dialog
                    // closes.
                    globalVar.beneficiarioPagoFre = "";

                    Dismiss();

                    #endregion
                }
                catch (Exception EX)
                {
                    string msj = EX.Message;
                    Toast.MakeText(Activity, "Error en proceso de eliminación de datos", ToastLength.Long).Show();
                    Dismiss();
                }


            };

            ButtonCerrar.Click += delegate
            {
                Dismiss();
            };

            return view;
        }
    }
}
