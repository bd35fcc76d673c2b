/*
 * Shows a title-less, non-cancelable confirmation dialog whose two image buttons write the user's
 * answer into the shared globalVar.estadoOperacion and then close it: the ok image sets 2 and the
 * back image sets 3. The dialog returns nothing itself, so that field is the only record of the
 * choice.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using Android.Graphics;
using Android.Content;
using Android.Net;
using Android.Webkit;
using DralaLix.Droid.Models;
using Android.Runtime;
using Newtonsoft.Json;
using System.Net.Http;
using System.Security.Permissions;
using Java.Lang;
using Android.Views.InputMethods;
using System.Security.Cryptography.X509Certificates;


namespace DralaLix.Droid.Class
{
   [System.Obsolete]
   public class DialogConfirPago : DialogFragment
    {
        public static DialogConfirPago NewInstance(Bundle bundle)
        {
            DialogConfirPago fragment = new DialogConfirPago();
            fragment.Arguments = bundle;
            // Non-cancelable, so a back press or an outside tap cannot close it without setting
            // estadoOperacion.
            fragment.Cancelable = false;
            return fragment;
        }
        [System.Obsolete]
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Window features must be requested before the content view exists, which is why this
            // comes before the inflate.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            View view = inflater.Inflate(Resource.Layout.dialog_conf_pagoNotif, container, false);
            ImageView okButton = view.FindViewById<ImageView>(Resource.Id.ok);
            ImageView backButton = view.FindViewById<ImageView>(Resource.Id.back);

            okButton.Click += (sender, args) => {
                globalVar.estadoOperacion = 2;
                Dismiss();
            };
            backButton.Click += (sender, args) => {
                globalVar.estadoOperacion = 3;
                Dismiss();
            };

            return view;
        }
    }


}
