using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Java.IO;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Android.Net;
using System.IO;
using Android.Provider;
using System.Collections.Generic;
using Android;
using Android.Runtime;
using File = Java.IO.File;
using DralaLix.Droid.Class;
using DralaLix.Droid.Models;
using DralaLix.Droid.Utils;

namespace DralaLix.Droid
{
    /// <summary>
    /// Locked to portrait, and Exported = false, so apps outside this one cannot start it by name.
    /// </summary>
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Exported = false)]
    public class ReciboTransActivity : Activity, View.IOnTouchListener
    {
        /// <summary>
        /// Its label is set in OnCreate from globalVar.tipoTransaccion, so the same view titles
        /// either a cédula or a RIF.
        /// </summary>
        private TextView tvTituloCedBenef;

        private TextView tvNombreRecibo;
        private TextView tvBenef;
        private TextView tvCedBenef;
        private TextView tvCellBenef;
        private TextView tvMonto;
        private TextView tvFechaHora;
        private TextView tvNroReferencia;
        private TextView tvConcepto;
        private ImageView imvPago;
        private ImageView imvConsulta;
        private ImageView imvSalir;
        private TextView tvBanco;
        


        /// <summary>
        /// Helper instances used in OnCreate to turn the raw extras into display text.
        /// </summary>
        formatMonto instanceFormatMonto = new formatMonto();
        formatFecha instanceFormatFecha = new formatFecha();

        Class.estadoSesion instanceEstadoSesion = new Class.estadoSesion();
        resetUTF8 instanceResetUTF8 = new resetUTF8();
        resetISO88591 instanceResetISO88591 = new resetISO88591();
        /// <summary>
        /// Supplies the random id and the UUID reference put on each API request model below.
        /// </summary>
        CreateUUID createUUID = new CreateUUID();
        private ImageView imvCompartir;

        protected override void OnCreate(Bundle savedInstanceState)
        {

            StrictMode.VmPolicy.Builder builder = new StrictMode.VmPolicy.Builder();
            StrictMode.SetVmPolicy(builder.Build());


            // Window features must be requested before any content is set, so this has to stay
            // ahead of SetContentView.
            Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            // The permission prompt is asynchronous; OnCreate carries on without waiting for the
            // user's answer.
            RequestPermission();

            // The inactivity timer is only started in OnResume, so stopping it here keeps it idle
            // while the screen is being built.
            tmInactividad.Stop();
            // Layout must be inflated before the FindViewById calls below, or they would return
            // null.
            SetContentView(Resource.Layout.ReciboTrans);

            tvNombreRecibo = FindViewById<TextView>(Resource.Id.tvNombreRecibo);
            tvBenef = FindViewById<TextView>(Resource.Id.tvBenef);
            tvCedBenef = FindViewById<TextView>(Resource.Id.tvCedBenef);
          
            tvCellBenef = FindViewById<TextView>(Resource.Id.tvCellBenef);
            tvMonto = FindViewById<TextView>(Resource.Id.tvMonto);
  
            tvFechaHora = FindViewById<TextView>(Resource.Id.tvFechaHora);

            tvNroReferencia = FindViewById<TextView>(Resource.Id.tvNroReferencia);
            imvPago = FindViewById<ImageView>(Resource.Id.imvPago);
            imvConsulta = FindViewById<ImageView>(Resource.Id.imvConsulta);
            imvSalir = FindViewById<ImageView>(Resource.Id.imvSalir);

            tvBanco = FindViewById<TextView>(Resource.Id.tvBanco);
            tvConcepto = FindViewById<TextView>(Resource.Id.tvConcepto);
            tvTituloCedBenef = FindViewById<TextView>(Resource.Id.tvTituloCedBenef);
            imvCompartir = FindViewById<ImageView>(Resource.Id.imvCompartir);


            //timer
            tmInactividad.Interval = 180000;
            // 180000 ms is 3 minutes. The handler is attached once here, and OnResume and OnTouch
            // start or restart the countdown.
            tmInactividad.Elapsed += tmInactividad_Elapsed;

            // 30000 ms is 30 seconds. This timer is only started from tmInactividad_Elapsed, when
            // the session-close flag is set.
            tmTimerBackground.Interval = 30000;
            tmTimerBackground.Elapsed += tmTimerBackground_Elapsed;


            string nombreCliente = globalVar.nombAfili;

            // GetStringExtra returns null for any missing key, and these values flow straight into
            // the views and globalVar below.
            string varIBSbenef = Intent.GetStringExtra("ibsBenef");
            string varIBScedBenef = Intent.GetStringExtra("ibsCedBenef");
            string varIBScelBenef = Intent.GetStringExtra("ibsCelBenef");
            string varIBSmonto = Intent.GetStringExtra("ibsMonto");
            string varIBSreferencia = Intent.GetStringExtra("ibsPagoAutoriOUT");
            string varIbsbanco = Intent.GetStringExtra("banco");
            string varIBSfechaServer = Intent.GetStringExtra("ibsPagoFechaServer");
            // Convert.ToBoolean on a string gives false for null and parses "true"/"false" in any
            // case. Any other text throws FormatException, which would end OnCreate at this line.
            bool varfrecuente = System.Convert.ToBoolean(Intent.GetStringExtra("grabarFrecu"));
            string varIBSprefijoCed = Intent.GetStringExtra("prefijoCedula");
            string varIBSconcepto = Intent.GetStringExtra("concepto");




            // 0 selects the cédula title and 1 the RIF title. Any other value leaves whatever text
            // the layout defines.
            if (globalVar.tipoTransaccion == 0)
            {
                //Cedula
                tvTituloCedBenef.Text = "Cédula del Beneficiario";

            }
            else if (globalVar.tipoTransaccion == 1)
            {
                //Rif
                tvTituloCedBenef.Text = "RIF del Beneficiario";
            }


            tvNombreRecibo.Text = nombreCliente;
            //Converir Texto en ISO-8859-1
            String varBenefISO88591 = instanceResetISO88591.formatISO88591(varIBSbenef);

            // The beneficiary name goes through formatISO88591 alone, while the concept below goes
            // through two converters.
            tvBenef.Text = varBenefISO88591;
            tvCedBenef.Text = varIBScedBenef;

            tvCellBenef.Text = varIBScelBenef;
            // The raw amount string from the extra is shown only after Formatear_Monto; the
            // unformatted value is not kept.
            tvMonto.Text = instanceFormatMonto.Formatear_Monto(varIBSmonto);

            tvNroReferencia.Text = varIBSreferencia;

            //Converir Texto en UTF8
            String varConceptoUTF8 = instanceResetUTF8.formatUTF8(varIBSconcepto);
            //Converir Texto en ISO-8859-1
            String varConceptoISO88591 = instanceResetISO88591.formatISO88591(varConceptoUTF8);


            // The concept passes through formatUTF8 first and then formatISO88591, in that order,
            // before it is displayed.
            tvConcepto.Text = varConceptoISO88591;
            // The extra named "ibsPagoFechaServer" holds the server date of the payment.
            tvFechaHora.Text = instanceFormatFecha.fomatFechaVisita(varIBSfechaServer);
            tvBanco.Text = varIbsbanco;

            // Beneficiary data is copied into the shared globalVar "UpdateFavo" fields, where it
            // stays after this activity finishes.
            globalVar.strCellBenefUpdateFavo = varIBScelBenef;
            globalVar.strBenefUpdateFavo = varIBSbenef;
            globalVar.strPrefijoCedUpdateFavo = varIBSprefijoCed;
            globalVar.strCedBenefUpdateFavo = varIBScedBenef;
            globalVar.strBancoUpdateFavo = varIbsbanco;


            // Not awaited. OnCreate continues once the request reaches its first await, and
            // resultMontoFecha runs later with the reply.
            getMontoFechaWithAsyncTaskAsync(globalVar.cedulaAfili);



            // Offline, a toast explains the problem and the screen stays. Online, the inactivity
            // timer is stopped before this activity is replaced by ResumenActivity and finished.
            imvPago.Click += delegate {
                //Verificar conexion a internet
                if (!IsOnline())
                {
                    Toast.MakeText(this, "Disculpe no posee conexión a internet, verifique y vuelva a intentarlo", ToastLength.Long).Show();
                }
                else
                {
                    tmInactividad.Stop();

                    var intent = new Intent();
                    intent.SetClass(this, typeof(ResumenActivity));
                    StartActivity(intent);
                    this.Finish();
                }

            };

            // When offline the tap is ignored with no message. When online it stops the timer,
            // opens ConsultaActivity and finishes this one.
            imvConsulta.Click += delegate
            {
                //Verificar conexion a internet
                if (IsOnline())
                {

                    tmInactividad.Stop();

                    var intent = new Intent();
                    intent.SetClass(this, typeof(ConsultaActivity));
                    StartActivity(intent);
                    this.Finish();
                }
            };

            // The exit dialog is only offered when a connection is present.
            imvSalir.Click += delegate
            {
                if (IsOnline())
                {
                    //------- ALERT MENU FRAGMENT


                    FragmentTransaction ft = FragmentManager.BeginTransaction();
                    // Any fragment already tagged "dialog" is removed in the same transaction, so
                    // the exit dialog replaces it rather than stacking on it.
                    Fragment prev = FragmentManager.FindFragmentByTag("dialog");

                    if (prev != null) { ft.Remove(prev); }
                    // Because the transaction is on the back stack, a back press can undo it.
                    ft.AddToBackStack(null);
                    // Create and show the dialog.
                    Class.DialogFragmentMsj newFragment = DialogFragmentMsj.NewInstance(null);
                    // Show(ft, tag) adds the fragment with that tag and commits the transaction it
                    // was given.
                    newFragment.Show(ft, "dialog");
                }
            };

            // The four buttons are hidden before the capture so they are left out of the
            // screenshot. OnResume makes them visible again once the user returns from the share
            // chooser.
            imvCompartir.Click += delegate
            {


                imvCompartir.Visibility = ViewStates.Invisible;
                imvSalir.Visibility = ViewStates.Invisible;
                imvConsulta.Visibility = ViewStates.Invisible;
                imvPago.Visibility = ViewStates.Invisible;

                takeScreenShotAndShare();
            };

        }

        /// <summary>
        /// Collects only the permissions still missing, out of Camera and WriteExternalStorage, and
        /// asks for them under request code 4500. Any exception is caught and discarded.
        /// </summary>
        private void RequestPermission()
        {
            try
            {





                // The outer check means RequestPermissions is only called when at least one of the
                // two is missing, so the list is never empty.
                if (CheckSelfPermission(Android.Manifest.Permission.Camera) != Android.Content.PM.Permission.Granted || CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
                {
                    List<string> permissionLst = new List<string>();

                    if (CheckSelfPermission(Android.Manifest.Permission.Camera) != Android.Content.PM.Permission.Granted)
                    {
                        permissionLst.Add(Android.Manifest.Permission.Camera);
                    }

                    if (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
                    {
                        permissionLst.Add(Android.Manifest.Permission.WriteExternalStorage);
                    }
                    RequestPermissions(permissionLst.ToArray(), PERMISSION_REQUEST_CODE_CAMERA_USAGE);
                }
            }
            catch (Exception e)
            {
                String valor = e.Message;
            }
        }

        /// <summary>
        /// Set true in OnPause, and false in OnResume and in the background timer handler.
        /// </summary>
        private bool blEstaBackground;
        /// <summary>
        /// Must match the value compared in OnRequestPermissionsResult.
        /// </summary>
        private const int PERMISSION_REQUEST_CODE_CAMERA_USAGE = 4500;

        /// <summary>
        /// Walks grantResults in step with permissions for request 4500 and stops at the first
        /// entry that is not Granted.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == PERMISSION_REQUEST_CODE_CAMERA_USAGE)
            {
                for (int result = 0; result < permissions.Length; result++)
                {
                    if(grantResults[result] != Android.Content.PM.Permission.Granted)
                    {
                        return;
                    }
                }
            }
        }

        //FOTO PANTALLA
        public void takeScreenShotAndShare()
        {
            // Takes the screenshot into a PNG file first and then shares it. Any failure along the
            // way shows the exception message as a toast.
            try
            {
                // The PNG goes into the public DCIM folder, so it stays on the device after the
                // share.
                File imgDir = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim);
                String path = imgDir.ToString();

                View rootView = Window.DecorView.RootView;
                // The drawing cache must be enabled for GetDrawingCache to return a bitmap of the
                // whole decor view. CreateBitmap then copies that bitmap.
                rootView.DrawingCacheEnabled = true;
                Bitmap bm = Android.Graphics.Bitmap.CreateBitmap(rootView.GetDrawingCache(true));

                // The file name is Environment.TickCount in milliseconds. For example, a count of
                // 5234100 gives "5234100.png".
                File imagePath = new File(path, System.Environment.TickCount.ToString() + ".png");
                MemoryStream stream = new MemoryStream();
                int quality = 100;

                DirectoryInfo directory = new DirectoryInfo(path);
                if (!directory.Exists)
                {
                    directory.CreateSubdirectory(path);
                }

                // The PNG bytes are built in a MemoryStream and then written to the file in one
                // call. PNG is lossless, so the quality value of 100 has no effect on the output.
                imagePath.CreateNewFile();
                var outputStream = new FileOutputStream(imagePath);
                bm.Compress(Bitmap.CompressFormat.Png, quality, stream);
                outputStream.Write(stream.ToArray());
                outputStream.Close();

                // Both text arguments are non-empty, so the early return in
                // SharedImageSocialNetworksAlternative is not taken.
                SharedImageSocialNetworksAlternative("Recibo APP - Pago Móvil MELDAVIA", " Datos Recibo:", imagePath.ToString());

            }
            catch (Exception exc)
            {
                String text = exc.Message;
                Toast.MakeText(this, text, ToastLength.Long).Show();
            }
        }


        /// <summary>
        /// Takes the same capture steps as takeScreenShotAndShare but passes the File to
        /// SharedImageEmailAlternative. Any failure shows a fixed toast instead of the exception
        /// text.
        /// </summary>
        public void takeScreenShotAndShareEmail()
        {

            try
            {

                File imgDir = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim);
                String path = imgDir.ToString();

                View rootView = Window.DecorView.RootView;
                rootView.DrawingCacheEnabled = true;
                Bitmap bm = Android.Graphics.Bitmap.CreateBitmap(rootView.GetDrawingCache(true));

                File imagePath = new File(path, System.Environment.TickCount.ToString() + ".png");
                MemoryStream stream = new MemoryStream();
                int quality = 100;

                DirectoryInfo directory = new DirectoryInfo(path);
                if (!directory.Exists)
                {
                    directory.CreateSubdirectory(path);
                }

                imagePath.CreateNewFile();
                var outputStream = new FileOutputStream(imagePath);
                bm.Compress(Bitmap.CompressFormat.Png, quality, stream);
                outputStream.Write(stream.ToArray());
                outputStream.Close();

                SharedImageEmailAlternative(imagePath);

            }
            catch (Exception exc)
            {
                String text = exc.Message;
                Toast.MakeText(this, "Error en el proceso de anexar impresión de pantalla", ToastLength.Long).Show();
            }


        }


        /// <summary>
        /// Builds an ACTION_SEND intent with a fixed recipient, subject and body, and attaches the
        /// image as EXTRA_STREAM. It is started directly, with no chooser. If no app can handle it,
        /// the exception goes to the catch and a toast is shown.
        /// </summary>
        public void SharedImageEmailAlternative(File pathFile)
        {
            try
            {
                Intent i = new Intent(Intent.ActionSend);
                i.SetType("text/plain");
                i.PutExtra(Intent.ExtraEmail, new string[] { "recibos@correo.example" });
                i.PutExtra(Intent.ExtraSubject, "Factura aprobada de Pago Móvil MELDAVIA");
                i.PutExtra(Intent.ExtraText, "Datos de la transacción");

                Android.Net.Uri filepath = Android.Net.Uri.FromFile(pathFile);
                i.PutExtra(Intent.ExtraStream, filepath);
                
                StartActivity(i);

            }
            catch (Exception exc)
            {
                String text = exc.Message;
                Toast.MakeText(this, "Error en el proceso de compartir impresión de pantalla", ToastLength.Long).Show();
            }
        }

        public void SharedImageSocialNetworksAlternative(string title, string content, string path)
        {
            try
            {
                if (string.IsNullOrEmpty(title) || string.IsNullOrEmpty(content))
                    return;

                Android.Net.Uri uri = Android.Net.Uri.Parse("file://" + path);
                var share = new Intent();
                share.SetAction(Intent.ActionSend);
                share.SetType("image/*");
                share.PutExtra(Intent.ExtraSubject, title);
                share.PutExtra(Intent.ExtraText, content);
                share.PutExtra(Intent.ExtraStream, uri);

                // Grants the receiving app read access to the URI. The chooser built from the
                // title lets the user pick that app.
                share.AddFlags(ActivityFlags.GrantReadUriPermission);
                StartActivity(Intent.CreateChooser(share, title));

            }
            catch (Exception exc)
            {
                String text = exc.Message;
                Toast.MakeText(this, "Error en el proceso de compartir impresión de pantalla", ToastLength.Long).Show();
            }
        }


        //TIMER ON BACKGROUND
        private void tmTimerBackground_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread. It stops itself so it fires once, then replaces this
            // screen with LoginActivity.
            tmTimerBackground.Stop();
            var intent = new Intent();
            intent.SetClass(this, typeof(LoginActivity));
            blEstaBackground = false;
            this.StartActivity(intent);
            this.Finish();
        }

        //IN BACKGROUND
        protected override void OnPause()
        {
            // The shared blCloseSession flag is what tmInactividad_Elapsed checks to decide
            // whether to arm the 30 s background timer.
            blEstaBackground = true;
            globalVar.blCloseSession = true;
            base.OnPause();
        }

        protected override void OnResume()
        {
            // Resets both flags set in OnPause and restores the buttons hidden by the share click.
            tmInactividad.Start();
            blEstaBackground = false;
            globalVar.blCloseSession = false;
            imvCompartir.Visibility = ViewStates.Visible;
            imvSalir.Visibility = ViewStates.Visible;
            imvConsulta.Visibility = ViewStates.Visible;
            imvPago.Visibility = ViewStates.Visible;
            base.OnResume();
        }

        protected override void OnDestroy()
        {
            // Both timers are stopped and disposed here so their Elapsed handlers stop firing
            // against a destroyed activity.
            tmInactividad.Stop();
            tmInactividad.Dispose();
            tmTimerBackground.Stop();
            tmTimerBackground.Dispose();
            base.OnDestroy();
        }

  

        /// <summary>
        /// Builds an AmountClient request from the given id, a random number from
        /// GetRandomNumber(1, 21474836) and a new UUID reference. The raw reply string is handed to
        /// resultMontoFecha.
        /// </summary>
        private async Task getMontoFechaWithAsyncTaskAsync(string cedulaAfili)
        {
            montoFechaResult montoFecha = new montoFechaResult();

            Models.AmountClient montoFechaModel = new Models.AmountClient();
            montoFechaModel.IdAmountClient = createUUID.GetRandomNumber(1, 21474836);
            montoFechaModel.IdClient = cedulaAfili;
            montoFechaModel.UUIDref = createUUID.BuildUUID();

            resultMontoFecha(await montoFecha.getMontoAPI(montoFechaModel));
        }
        /// <summary>
        /// Parses the balance reply and writes one of two globalVar balances. A null reply, a parse
        /// error or a null field throws inside the try and is discarded, leaving globalVar
        /// unchanged.
        /// </summary>
        public void resultMontoFecha(string value)
        {
            try
            {
                //Obtengo lo que hay en response
                Class.FromIBSmontoFecha obj = JsonConvert.DeserializeObject<Class.FromIBSmontoFecha>(value);
                //getting data inside
                var montoCta = obj.montoCta;
                // Both fields are trimmed before being tested or stored, so values made only of
                // spaces count as empty.
                var montoCta01 = obj.montoCta01;
                var fecha = obj.fechaHora;

                // With montoCta "150,00 " and montoCta01 "", the trimmed "150,00" goes to
                // montoDispoAfili. With montoCta01 "20,00", that value goes to
                // varINibsMontoDispP2C and montoUpdateP2C is set, whether or not montoCta is
                // empty.
                if (montoCta.Trim() != "")
                {
                    if (montoCta01.Trim() != "")
                    {

                        //Dejar ViVA libre de P2C
                        globalVar.varINibsMontoDispP2C = montoCta01.Trim();
                        globalVar.montoUpdateP2C = true;
                    }
                    else
                    {
                        globalVar.montoDispoAfili = montoCta.Trim();
                    }

                }//fin si CUENTA >0
                else
                {
                    //P2C
                    if (montoCta01.Trim() != "")
                    {
                        globalVar.varINibsMontoDispP2C = montoCta01.Trim();
                        globalVar.montoUpdateP2C = true;

                   
                    }

                }

            }
            catch (Exception e)
            {
                string ErrorMessage = e.Message;
            }
        }
  



        /// <summary>
        /// Builds a FrequentPayRequest from the arguments. It sends globalVar.tipoTransaccion as
        /// text, for example "0" or "1", and passes the reply to resultAddPagoFrecu.
        /// </summary>
        private async Task addFrecuWithAsyncTaskAsync(string cedulaAfili, string nroCelular, string beneficiario, string cedula, string banco)
        {
            agregarFrecResult agreFrecu = new agregarFrecResult();

            Models.FrequentPayRequest pagoFrecuModel = new Models.FrequentPayRequest();
            pagoFrecuModel.IdFrequentPayRequest = createUUID.GetRandomNumber(1,21474836);
            pagoFrecuModel.IdClient = cedulaAfili;
            pagoFrecuModel.CellNumberFromClient = nroCelular;
            pagoFrecuModel.NameFromClient = beneficiario;
            pagoFrecuModel.IdFromClient = cedula;
            pagoFrecuModel.CodBankFromClient = banco;
            pagoFrecuModel.TypeAmnount = globalVar.tipoTransaccion.ToString();

            pagoFrecuModel.UUIDref= createUUID.BuildUUID();

            resultAddPagoFrecu(await agreFrecu.agregarPagoFrecuAPI(pagoFrecuModel));
        }
        /// <summary>
        /// The non-generic DeserializeObject returns the string itself for a JSON string such as
        /// "existe", so ToString gives the bare word compared below.
        /// </summary>
        public void resultAddPagoFrecu(string value)
        {
            try
            {
                //Obtengo lo que hay en response
                Object obj = JsonConvert.DeserializeObject(value);

                var respuesta = obj.ToString();

                if (respuesta == "existe")
                {
                    // Shows DialogFragmentExisteFre only when the reply is exactly "existe",
                    // replacing any fragment already tagged "dialog".
                    FragmentTransaction ft = FragmentManager.BeginTransaction();
                    Fragment prev = FragmentManager.FindFragmentByTag("dialog");

                    if (prev != null) { ft.Remove(prev); }
                    ft.AddToBackStack(null);

                    // Create and show the dialog.
                    DialogFragmentExisteFre newFragment = DialogFragmentExisteFre.NewInstance(null);
                    newFragment.Show(ft, "dialog");
                }


                // The favourites list is refreshed in both cases. It is async void, so its errors
                // are not caught by this try.
                getListaPagoFrecuWithAsyncTask(globalVar.cedulaAfili);
            }
            catch (Exception e)
            {
                string ErrorMessage = e.Message;
            }
        }



        //BACK DEL MOVIL
        public override void OnBackPressed()
        {

            // base.OnBackPressed finishes this activity, and ResumenActivity is then started in
            // its place.
            base.OnBackPressed();
            var intent = new Intent();
            intent.SetClass(this, typeof(ResumenActivity));
            StartActivity(intent);

        }

        /// <summary>
        /// On touch down or up, a view without focus is given focus and the 180 s countdown
        /// restarts from zero through Stop then Start. Touches on a view that already has focus
        /// leave the countdown running.
        /// </summary>
        public bool OnTouch(View sender, MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                case MotionEventActions.Up:
                    View view = sender;
                    if (!view.HasFocus)
                    {
                        view.RequestFocus();

                        //REINICIAR SESION TIMER EXIT APP
                        tmInactividad.Stop();
                        tmInactividad.Start();

                    }
                    break;
            }

            // Returning false leaves the event unconsumed, so the view's own click and touch
            // handling still runs.
            return false;
        }



        
        //SESION TIMER
        System.Timers.Timer tmInactividad = new System.Timers.Timer();
        /// <summary>
        /// Both timers are field initializers, so they exist before OnCreate sets their intervals
        /// and handlers.
        /// </summary>
        System.Timers.Timer tmTimerBackground = new System.Timers.Timer();
        /// <summary>
        /// System.Timers raises Elapsed on a thread-pool thread, not on the UI thread, so the dialog
        /// is shown through RunOnUiThread.
        /// </summary>
        protected void tmInactividad_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            //CERRAR APP POR INACTIVIDAD

            tmInactividad.Stop();


            // A set flag means the activity is paused, so the 30 s background timer is armed to
            // send the user to LoginActivity.
            if (globalVar.blCloseSession == true)
            {
                tmTimerBackground.Start();
            }

            // Fragment work has to run on the UI thread. Once posted, the timer is restarted, so
            // the dialog comes back every 180 s until a touch or a screen change resets it.
            RunOnUiThread(() =>
            {
                FragmentTransaction ft = FragmentManager.BeginTransaction();
                Fragment prev = FragmentManager.FindFragmentByTag("dialog");

                if (prev != null) { ft.Remove(prev); }
                ft.AddToBackStack(null);


                // Create and show the dialog.
                DialogFragmentInactividad newFragment = DialogFragmentInactividad.NewInstance(null);

                // CommitAllowingStateLoss is used because the timer can fire after the activity
                // has saved its state. A plain commit would throw IllegalStateException in that
                // case.
                ft.Add(newFragment, "dialog");
                ft.CommitAllowingStateLoss();
            });

            //reiniciar en evento inactividad timer
            tmInactividad.Start();

        }

        //GET FRECUENTE CLIENTE
        private async void getListaPagoFrecuWithAsyncTask(string cedulaAfili)
        {
            // async void, so callers cannot await it. The list reply arrives later and is stored
            // by resultListaPagoFrecu.
            pagoFrecuResult listaFrecu = new pagoFrecuResult();

            Models.ListFrequentPay frecuModel = new Models.ListFrequentPay();
            frecuModel.IdFrequentPay = createUUID.GetRandomNumber(1, 21474836);
            frecuModel.IdClient = cedulaAfili;
            frecuModel.UUIDref = createUUID.BuildUUID();

            resultListaPagoFrecu(await listaFrecu.getPagosFrecuAPI(frecuModel));
        }
        public void resultListaPagoFrecu(string value)
        {
            try
            {
                //Obtengo lo que hay en response
                Object obj = JsonConvert.DeserializeObject(value);

                // For a JSON object or array, ToString gives indented JSON text. For a JSON
                // string, it gives the string's contents.
                globalVar.rafagaFavoritos = obj.ToString();


            }
            catch (Exception e)
            {
                string ErrorMessage = e.Message;
            }
        }
        //UPDATE SETEAR FAV CLIENTE 1/0
        public void resultUpdateFavorito(string value)
        {
            // Any parse error in the reply is caught and discarded.
            try
            {
                //Obtengo lo que hay en response
                Object obj = JsonConvert.DeserializeObject(value);

                var respuesta = obj.ToString();

                if (respuesta == "OK")
                {

                }

            }
            catch (Exception e)
            {
                string ErrorMessage = e.Message;
            }
        }

        //VERIFICAR CONEXION SI - NO
        public bool IsOnline()
        {
            ConnectivityManager cm = (ConnectivityManager)GetSystemService(Context.ConnectivityService);
            // ActiveNetworkInfo is null when there is no default network, which counts as offline
            // here.
            return cm.ActiveNetworkInfo != null && cm.ActiveNetworkInfo.IsConnected;
        }




    }
}
