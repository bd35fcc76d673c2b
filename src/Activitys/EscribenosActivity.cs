/*
 * Shows a portrait contact screen with five image buttons, and each button hands off to another
 * app through an implicit intent. One button opens an email composer prefilled with a fixed
 * recipient, subject and greeting. The other four open fixed social network profile URLs with
 * ActionView. Each click handler catches any exception from building or starting its intent and
 * shows a long toast instead of crashing. Pressing back starts the login activity and finishes
 * this screen.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;

namespace DralaLix.Droid.Activitys
{
    /// <summary>
    /// Exported = false means only components of this app can start this activity.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]
    public class EscribenosActivity : Activity
    {
        /// <summary>
        /// These image views act as buttons. They stay null until OnCreate binds them, after
        /// SetContentView has inflated the layout.
        /// </summary>
        private ImageView btEmailSend;
        private ImageView btFaceBookSend;
        private ImageView btYouTubeSend;
        private ImageView btTwitterSend;
        private ImageView btInstagramSend;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // RequestWindowFeature has to run before SetContentView, because Android rejects
            // window feature requests once content has been added.
            RequestWindowFeature(WindowFeatures.NoTitle);

            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_escribenos);

            btEmailSend      = FindViewById<ImageView>(Resource.Id.ivEmailSend);
            btFaceBookSend   = FindViewById<ImageView>(Resource.Id.ivFaceSend);
            btYouTubeSend    = FindViewById<ImageView>(Resource.Id.ivYoutubeSend);
            btTwitterSend    = FindViewById<ImageView>(Resource.Id.ivTwitterSend);
            btInstagramSend  = FindViewById<ImageView>(Resource.Id.ivInstagramSend);

            // ExtraEmail takes a string array, so the single recipient is wrapped in a one-element
            // array.
            btEmailSend.Click += (a, d) =>
            {
                try
                {
                    var email = new Intent(Android.Content.Intent.ActionSend);
                    email.PutExtra(Android.Content.Intent.ExtraEmail, new string[] { "atencionalcliente@entidad.example" });
                    email.PutExtra(Android.Content.Intent.ExtraSubject, "Mensaje de Cliente");
                    email.PutExtra(Android.Content.Intent.ExtraText, "Buenas Sres. Entidad Ejemplo");

                    // The message/rfc822 MIME type narrows the choice to apps that handle email
                    // messages, not every app that accepts a plain send.
                    email.SetType("message/rfc822");
                    // StartActivity throws ActivityNotFoundException when no installed app accepts
                    // the intent, and the catch below turns that into a toast.
                    this.StartActivity(email);
                }
                catch (Exception EX)
                {
                    string msj = EX.Message;
                    Toast.MakeText(this, "Error en el proceso de envió de correo electrónico", ToastLength.Long).Show();
                }
            };

            btFaceBookSend.Click += (a, d) =>
            {
                try
                {
                    // Each social handler follows the same pattern: it parses a fixed profile URL
                    // and lets the system pick a browser or a matching app through ActionView.
                    var uri = Android.Net.Uri.Parse("http://www.facebook.com/EntidadEjemplo");

                    var intent = new Intent(Intent.ActionView, uri);

                    this.StartActivity(intent);
                }
                catch (Exception EX)
                {
                    string msj = EX.Message;
                    Android.Widget.Toast.MakeText(this, "Error en el proceso de conexión con red social", Android.Widget.ToastLength.Long).Show();
                }
            };

            btYouTubeSend.Click += (a, d) =>
            {
                try
                {
                    var uri = Android.Net.Uri.Parse("https://www.youtube.com/user/EntidadEjemplo");

                    var intent = new Intent(Intent.ActionView, uri);

                    this.StartActivity(intent);
                }
                catch (Exception EX)
                {
                    string msj = EX.Message;
                    Android.Widget.Toast.MakeText(this, "Error en el proceso de conexión con red social", Android.Widget.ToastLength.Long).Show();
                }
            };

            btTwitterSend.Click += (a, d) =>
            {
                try
                {
                    var uri = Android.Net.Uri.Parse("https://twitter.com/EntidadEjemplo");

                    var intent = new Intent(Intent.ActionView, uri);

                    this.StartActivity(intent);
                }
                catch (Exception EX)
                {
                    string msj = EX.Message;
                    Android.Widget.Toast.MakeText(this, "Error en el proceso de conexión con red social", Android.Widget.ToastLength.Long).Show();
                }
            };

            btInstagramSend.Click += (a, d) =>
            {
                try
                {
                    var uri = Android.Net.Uri.Parse("https://www.instagram.com/entidadejemplo");

                    var intent = new Intent(Intent.ActionView, uri);

                    this.StartActivity(intent);
                }
                catch (Exception EX)
                {
                    string msj = EX.Message;
                    Android.Widget.Toast.MakeText(this, "Error en el proceso de conexión con red social", Android.Widget.ToastLength.Long).Show();
                }
            };
        }

        /// <summary>
        /// base.OnBackPressed finishes this activity by default. Starting LoginActivity afterwards
        /// puts the login screen in front, whatever was below this screen in the back stack.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();

            var backIntent = new Intent();
            backIntent.SetClass(this, typeof(LoginActivity));
            this.StartActivity(backIntent);
            this.Finish();
        }
    }
}
