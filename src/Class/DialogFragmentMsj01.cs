/*
 * Displays the text held in globalVar.msgScreenOut in a non-cancelable dialog and, when its OK
 * image is tapped, picks the next step from globalVar.codeDetectId. Code 902 opens the OTP dialog,
 * 903 and any unlisted code just close it, and 904, 1022 and 915 clear the message, start
 * ResumenActivity and finish the host activity. The message text and code must be set in globalVar
 * before the dialog is shown, since OnCreateView reads the text once and the tap reads the code.
 */
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Security.Cryptography;
using System.Net.Mail;
using Android.Content;

namespace DralaLix.Droid.Class
{
    [System.Obsolete]
    public class DialogFragmentMsj01 : DialogFragment
    {
        public static DialogFragmentMsj01 NewInstance(Bundle bundle)
        {
            DialogFragmentMsj01 fragment = new DialogFragmentMsj01();
            fragment.Arguments = bundle;
            fragment.Cancelable = false;
            return fragment;
        }

        [System.Obsolete]
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            View view = inflater.Inflate(Resource.Layout.dialog_msj, container, false);
            TextView mensaje = view.FindViewById<TextView>(Resource.Id.tv_mensaje);
            ImageView buttonOk = view.FindViewById<ImageView>(Resource.Id.buttonOk);
            // Read once at creation, so later changes to msgScreenOut do not update the shown
            // text.
            mensaje.Text = globalVar.msgScreenOut;

            buttonOk.Click += delegate
            {
                // Disabled first so that repeated taps cannot start the same action twice.
                buttonOk.Enabled = false;
                switch (globalVar.codeDetectId)
                {
                  case "902":
                        BackToToken();
                        break;
                    case "903":
                        Dismiss();
                        break;
                    case "904":
                        // Clears the shared text before leaving, so a later dialog does not show
                        // this message again unless it is set anew.
                        globalVar.msgScreenOut = "";
                        Intent intent = new Intent();
                        intent.SetClass(base.Activity, typeof(ResumenActivity));
                        StartActivity(intent);
                        Dismiss();
                         Activity.Finish();
                        break;
                    case "1022":
                        globalVar.msgScreenOut = "";
                        // Also releases the waitToDismiss flag, which the 904 branch leaves
                        // untouched.
                        globalVar.waitToDismiss = false;
                        Intent intent2 = new Intent();
                        intent2.SetClass(base.Activity, typeof(ResumenActivity));
                        StartActivity(intent2);
                        Dismiss();
                        Activity.Finish();
                        break;
                    case "915":
                        globalVar.msgScreenOut = "";
                        globalVar.waitToDismiss = false;
                        Intent intent3 = new Intent();
                        intent3.SetClass(base.Activity, typeof(ResumenActivity));
                        StartActivity(intent3);
                        Dismiss();
                        Activity.Finish();
                        break;
                    default:
                        // Any other code (a refused payment after "914") closes the message.
                        Dismiss();
                        break;
                }
            };


            return view;
        }




        /// <summary>
        /// Replaces whatever fragment holds the "dialog" tag with a new FragmentOTP in one
        /// transaction, so only one dialog under that tag is on screen. AddToBackStack lets the
        /// back button undo the swap.
        /// </summary>
        private void BackToToken()
        {
            var transaction = FragmentManager.BeginTransaction();
            var prev = FragmentManager.FindFragmentByTag("dialog");
            if (prev != null)
            {
                transaction.Remove(prev);
            }

            transaction.AddToBackStack(null);
            var dialogAuthenticate = FragmentOTP.NewInstance(null);

            dialogAuthenticate.Show(transaction, "dialog");
        }
    }

}
