/*
 * Asks whether to overwrite a beneficiary that already exists, in a dialog that cannot be
 * cancelled. On accept, it sends the beneficiary data held in globalVar fields to the
 * favorite-update API and then closes. While the dialog is open, globalVar.runReciboActivity is
 * false, and both buttons set it back to true before dismissing. Code that reads that flag
 * therefore sees when the dialog is showing. The accept path goes through
 * updateFrecuWithAsyncTask, which builds a Favorites record and awaits
 * updateFavoritoResult.actualizarPagoFrecuAPI.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using DralaLix.Droid.Models;
using DralaLix.Droid.Utils;
using System.Threading.Tasks;

namespace DralaLix.Droid.Class
{
    [Obsolete]
    public class DialogFragmentExisteFre : DialogFragment
    {
        public static DialogFragmentExisteFre NewInstance(Bundle bundle)
        {
            DialogFragmentExisteFre fragment = new DialogFragmentExisteFre();
            fragment.Arguments = bundle;
            // With Cancelable false, the back key and outside touches do not close the dialog, so
            // only the two buttons can dismiss it.
            fragment.Cancelable = false;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // This is requested before the returned view is placed in the dialog's window, because
            // Android refuses window features once content is set.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);

            View view = inflater.Inflate(Resource.Layout.dialogfragment_existe_contacto, container, false);
            var btnAceptar = view.FindViewById<ImageView>(Resource.Id.dlAceptar);
            var btnCancelar = view.FindViewById<ImageView>(Resource.Id.dlCancelar);
            var tvCuerpoMsg = view.FindViewById<TextView>(Resource.Id.tvMsgUpdateFavo);

            tvCuerpoMsg.Text = "El Beneficiario ya existe ¿Desea sobrescribir los datos?";
            // The flag is cleared as soon as the view is built, not when the user acts.
            globalVar.runReciboActivity = false;

            btnAceptar.Click += async delegate {
                try
                {
                    // The dialog closes once the server has answered; any answer but "OK" is reported.
                    string respuesta = await updateFrecuWithAsyncTask(globalVar.cedulaAfili, 
                        globalVar.strCellBenefUpdateFavo, 
                        globalVar.strBenefUpdateFavo,
                        globalVar.strPrefijoCedUpdateFavo+globalVar.strCedBenefUpdateFavo, 
                        globalVar.strBancoUpdateFavo);
                    // Trim strips the quotes around a JSON-encoded string, so a body of "OK" with
                    // its quotes still counts as success.
                    if (respuesta.Trim('"') != "OK")
                    {
                        Toast.MakeText(Activity, "Error en proceso de guardado de datos", ToastLength.Long).Show();
                    }
                }
                catch (Exception ex) 
                {
                    // A thrown error shows no toast, and the handler still goes on to restore the
                    // flag and dismiss.
                    string korv = ex.Message;
                }

                globalVar.runReciboActivity = true;
                Dismiss();
            };

            btnCancelar.Click += delegate {
                globalVar.runReciboActivity = true;
                Dismiss();
            };

            return view;
        }

        /// <summary>
        /// Returns the server's text, "error de comunicacion" when the call itself failed.
        /// </summary>
        private async Task<string> updateFrecuWithAsyncTask(string cedulaAfili, 
            string nroCelular, 
            string beneficiario, 
            string cedula, 
            string banco)
        {

            updateFavoritoResult updateFavorito = new updateFavoritoResult();
            CreateUUID createUUID = new CreateUUID();
            Favorites parametrosIN = new Favorites();
            // The record id comes from CreateUUID.GetRandomNumber with bounds 1 and 21474836, and
            // its UUIDref from BuildUUID.
            parametrosIN.IdModelFavorite = createUUID.GetRandomNumber(1, 21474836);
            parametrosIN.IdClient = cedulaAfili;
            parametrosIN.CellFavorite = nroCelular;
            parametrosIN.NameFavorite = beneficiario;
            parametrosIN.IdFavorite = cedula;
            parametrosIN.BankFavorite = banco;
            // The account type is not a parameter; it is read from globalVar.tipoTransaccion at
            // send time.
            parametrosIN.AccountType = Convert.ToString(globalVar.tipoTransaccion);
            parametrosIN.UUIDref = createUUID.BuildUUID();

            return await updateFavorito.actualizarPagoFrecuAPI(parametrosIN);
        }



    }
}
