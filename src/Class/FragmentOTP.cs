/*
 * Shows a dialog in which the user picks a channel for a one-time code, has the code sent, types
 * it in and has it checked, while a countdown closes the dialog when it runs out. OnCreateView
 * fills the channel spinner from globalVar.clientCanalesStatus and two show flags, wires the
 * buttons and starts the timer. Picking a channel sets canalIN and asks DetectIDrequest to create
 * a code on the matching endpoint. Pressing continue sends the typed code to the SMS or mail
 * validation endpoint, depending on canalIN. Validation results go out through
 * globalVar.codeDetectId and globalVar.waitToDismiss, and error replies are shown through
 * DialogFragmentMsj01.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using DralaLix.Droid.Activitys;
using DralaLix.Droid.Models;
using DralaLix.Droid.Utils;
using Newtonsoft.Json;

namespace DralaLix.Droid.Class
{
    [Obsolete]
    public class FragmentOTP : DialogFragment
    {
        /// <summary>
        /// BuildUUID is called once per request to fill UUIDref in both create and validate calls.
        /// </summary>
        CreateUUID createUUID = new CreateUUID();

        CancellationTokenSource cts = new CancellationTokenSource();
        ImageView imvContinuar = null;
        ImageView imvResumen = null;
        Spinner spCanalesToken = null;
        Spinner spinnerCanalesTokenShow = null;
        TextView tvExpirentTime = null;
        /// <summary>
        /// Seconds left on the countdown. Only the UI-thread part of tmContador_Elapsed decrements
        /// it, and the dialog closes on the tick after the display reaches 00:00.
        /// </summary>
        int count = 61;
        ArrayList arrCanales = new ArrayList();

        /// <summary>
        /// Text of the chosen spinner entry. It stays empty until a named channel is picked, and
        /// continue refuses to validate while it is empty.
        /// </summary>
        string strCanalSeleccionado = "";

        String uuidRef = "";
        String hashSesion = "";

        EditText etTokenIN = null;
        /// <summary>
        /// Copied from etTokenIN each time continue is pressed, then read by the validate methods
        /// as OTPcode.
        /// </summary>
        String tokenIN = "";
        /// <summary>
        /// 1 is Token Movil, 2 Email Token, 3 SMS Token, and 4 means no channel or an expired
        /// countdown. Only 3 selects SMS validation. The value 4 also stops the countdown from
        /// updating.
        /// </summary>
        int canalIN = 0;

        ArrayAdapter canalesAdapter;

        System.Timers.Timer tmContador;

        public static FragmentOTP NewInstance(Bundle bundle)
        {
            return new FragmentOTP { Arguments = bundle };
        }

        [Obsolete]
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // The window feature has to be requested before the dialog's content is set, which is
            // why this comes before the view is built.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            var view = inflater.Inflate(Resource.Layout.dialog_otp, container, false);

            imvContinuar = view.FindViewById<ImageView>(Resource.Id.imvRecuperar);
            imvResumen = view.FindViewById<ImageView>(Resource.Id.imvResumen);
            spCanalesToken = view.FindViewById<Spinner>(Resource.Id.spCanales);
            etTokenIN = view.FindViewById<EditText>(Resource.Id.etToken01);
            tvExpirentTime = view.FindViewById<TextView>(Resource.Id.tvExpirenTime);

            // System.Timers.Timer fires on a pool thread, so the handler posts the TextView updates
            // and Dismiss to the UI thread.
            tmContador = new System.Timers.Timer();
            tmContador.Interval = 1000;
            // Hook up the Elapsed event for the timer. 
            tmContador.Elapsed += tmContador_Elapsed;


            var varMail = "";
            // Indexes 1 and 2 are read without a guard, so the status collection must have at
            // least three entries or OnCreateView throws.
            var varToken = globalVar.clientCanalesStatus[1];
            var varSms = globalVar.clientCanalesStatus[2];

            try
            {
                // With no index 3, the exception is swallowed, varMail stays empty and the Token
                // Movil entry is not offered.
                varMail = globalVar.clientCanalesStatus[3];
            }
            catch { }

            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            
            // Index 1 together with showMailCombo controls the Email Token entry, and index 3
            // together with showTokenMovilCombo controls Token Movil, checked below.
            if (varToken == "enabled" && globalVar.showMailCombo )
            {
                dictionary.Add("Email Token", "Email Token");
            }
            if (varSms == "enabled")
            {
                dictionary.Add("SMS Token", "SMS Token");
            }
            if (varMail == "enabled" && globalVar.showTokenMovilCombo)
            {
                dictionary.Add("Token Movil", "Token Movil");
            }

            // The blank first entry lets the spinner start with no channel chosen. If no channel
            // is enabled, this blank is the only entry.
            arrCanales.Add("");
            foreach (KeyValuePair<string, string> pair in dictionary)
            {
                arrCanales.Add(pair.Key);
            }

            canalesAdapter = new ArrayAdapter(Activity.BaseContext, Resource.Layout.layout_spinner_sociales, arrCanales);
            spCanalesToken.Adapter = canalesAdapter;

            // Every selection of a named entry requests a new code at once, so choosing a channel
            // again sends another code.
            spCanalesToken.ItemSelected += SpCanalesToken_ItemSelectedAsync;

            tvExpirentTime.Text = "Su clave expira en: 01:00";

            // Dismisses the dialog and finishes the host activity after starting ResumenActivity,
            // so going back does not return to this screen.
            imvResumen.Click += delegate
            {
                var intento = new Intent();
                intento.SetClass(Activity, typeof(ResumenActivity));
                StartActivity(intento);

                Dismiss();
                Activity.Finish();
            };

            imvContinuar.Click += delegate
            {

                tokenIN = etTokenIN.Text;
                try
                {

                    // The channel is checked before the code, so with both missing only the
                    // channel message is shown.
                    if (strCanalSeleccionado == "")
                    {
                        Toast.MakeText(Activity, "No ha seleccionado un canal para el envío del Token de seguridad.", ToastLength.Long).Show();
                    }
                    else if (tokenIN == "")
                    {
                        Toast.MakeText(Activity, "No ha ingresado un Token de seguridad.", ToastLength.Long).Show();
                    }
                    else
                    {
                        // Validation runs as async void and returns at once. Its outcome arrives
                        // later in resultDetectIdValidateOTP, not in this try block.
                        RunValidateOTPbyCanal();
                    }

                }
                catch (Exception ex)
                {
                    var error = ex.Message;
                }
            };

            // Started last, once the label shows 01:00 and the handlers are in place.
            tmContador.Start();
            return view;
        }

        private void tmContador_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Once canalIN is 4, ticks keep arriving but change nothing. That happens on expiry or
            // when the blank entry is chosen.
            if (canalIN != 4 )
            {
                String strTimeText = "Su clave expira en: 00:00";
                // The prefix is chosen from count before the decrement below. For example, count
                // 11 picks "00:" and then shows 10 as 00:10, while count 10 picks "00:0" and shows
                // 9 as 00:09.
                if (count < 11)
                {
                    strTimeText = "Su clave expira en: 00:0";
                }
                else
                {
                    strTimeText = "Su clave expira en: 00:";
                }

                Activity.RunOnUiThread(() =>
                {
                    // Closing depends on the text shown, not on count. The tick after 00:00 is
                    // displayed resets the label, sets canalIN to 4 so later ticks do nothing, and
                    // dismisses the dialog.
                    if (tvExpirentTime.Text == "Su clave expira en: 00:00")
                    {
                        canalIN = 4;
                        strTimeText = "Su clave expira en: 01:00";
                        tvExpirentTime.Text = strTimeText;
                        Dismiss();
                    }
                    else
                    {
                        count -= 1;
                        tvExpirentTime.TextSize = 20;
                        tvExpirentTime.Text = strTimeText + Convert.ToString(count);
                    }
                });
            }
        }

        /// <summary>
        /// Stops and releases the countdown timer whenever the dialog closes, whether by expiry, a
        /// result code or the Resumen button.
        /// </summary>
        public override void OnDismiss(IDialogInterface dialog)
        {
            tmContador.Stop();
            tmContador.Dispose();
            base.OnDismiss(dialog);
        }

    private void CustomMessage(string messageIN)
        {
            // The message text reaches DialogFragmentMsj01 through this global rather than through
            // fragment arguments.
            globalVar.msgScreenOut = messageIN;

            var dialogFrag = DialogFragmentMsj01.NewInstance(null);
            var trans = FragmentManager.BeginTransaction();

            // Any fragment already tagged "dialog" is removed in the same transaction that shows
            // the new one.
            Android.App.Fragment prev = FragmentManager.FindFragmentByTag("dialog");
            if (prev != null)
            {
                trans.Remove(prev);
            }

            trans.AddToBackStack(null);

            dialogFrag.Show(trans, "dialog");
        }

        private void SpCanalesToken_ItemSelectedAsync(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            spinnerCanalesTokenShow = (Spinner)sender;
            int selectedItemPosition = e.Position;
            this.spinnerCanalesTokenShow.SetSelection(selectedItemPosition, true);
            // Read back from the adapter, so the value is exactly one of the strings placed in
            // arrCanales.
            strCanalSeleccionado = Convert.ToString(spinnerCanalesTokenShow.GetItemAtPosition(e.Position));

            etTokenIN.RequestFocus();
            switch (strCanalSeleccionado)
            {
                case "Token Movil":
                    canalIN = 1;
                    break;
                case "Email Token":
                    canalIN = 2;
                    break;
                case "SMS Token":
                    canalIN = 3;
                    break;
                default:
                    canalIN = 4;
                    break;
            }

            try
            {
                // The blank entry maps to canalIN 4 and sends no request.
                if (strCanalSeleccionado != "")
                {
                    RunMethod_SmsEmail(canalIN);
                }
            }
            catch (System.Exception ex)
            {
                var error = ex.Message;
            }

        }

        /// <summary>
        /// Only canalIN 3 goes to SMS validation; 1, 2 and 4 all use the mail route.
        /// </summary>
        private void RunValidateOTPbyCanal()
        {
            if(canalIN == 3)
            {
                RunValidateSmsOTPcode();
            }
            else
            {
                RunValidateOTPcode();
            }
        }

        private void RunMethod_SmsEmail(int canal)
        {
            // Values 1 to 3 pass through unchanged, and any other value becomes 4.
            switch (canal)
            {
                case 1:
                    canal = 1;
                    break;
                case 2:
                    canal = 2;
                    break;
                case 3:
                    canal = 3;
                    break;
                default:
                    canal = 4;
                    break;
            }

            RunRequestNewOTP(canal);
        }

        /// <summary>
        /// REQUEST Create New OTP via API
        /// </summary>
        private async void RunRequestNewOTP(int canal)
        {

            DetectIDrequest dataAPI = new DetectIDrequest();
            DetectIDModel inputModel = new DetectIDModel();
            // The user id and the fixed ChannelID and Purpose are what identify the request in the
            // body.
            inputModel.UserDetectID = globalVar.varINibsCedAfili;
            inputModel.ChannelID = "General";
            inputModel.Purpose = "Authentication";
            inputModel.UUIDref = createUUID.BuildUUID();

            hashSesion = globalVar.hashIdLogin;
            String _method = "";

            // Canal 1 and any value outside 1 to 3 use CreateNewOTP, 2 uses the mail route and 3
            // the SMS route. Each reply goes to resultDetectIdNewOTP.
            switch (canal)
            {
                case 1:
                    _method = "CreateNewOTP";
                    resultDetectIdNewOTP(await dataAPI.requestCreateNewOTP(inputModel, _method));
                    break;
                case 2:
                    _method = "CreateNewMailOTP";
                    resultDetectIdNewOTP(await dataAPI.requestCreateNewOTP(inputModel, _method));
                    break;
                case 3:
                    _method = "CreateNewSmsOTP";
                    resultDetectIdNewOTP(await dataAPI.requestCreateNewOTP(inputModel, _method));
                    break;
                default:
                    _method = "CreateNewOTP";
                    resultDetectIdNewOTP(await dataAPI.requestCreateNewOTP(inputModel, _method));
                    break;
            }
        }

        /// <summary>
        /// Any PostCode other than "900" closes the dialog. The text "error de comunicacion" is not
        /// valid JSON, so parsing it throws, the exception is swallowed and the dialog stays open.
        /// An empty body deserializes to null, so reading PostCode throws and is swallowed the same
        /// way.
        /// </summary>
        public void resultDetectIdNewOTP(String value)
        {
            try
            {
                UserDetectResponse userDetectResponse = JsonConvert.DeserializeObject<UserDetectResponse>(value);

                if (userDetectResponse.PostCode != "900")
                {
                    Dismiss();
                }
            }
            catch (Exception ex)
            {
                var error = ex.Message;
            }
        }

        /// <summary>
        /// REQUEST Validate OTP
        /// </summary>
        private async void RunValidateOTPcode()
        {
            DetectIDrequest _dataAPI = new DetectIDrequest();
            DetectIDModel _inputModel = new DetectIDModel();
            // Purpose is not set here, unlike the create request.
            _inputModel.ChannelID = "General";
            _inputModel.UserDetectID = globalVar.varINibsCedAfili;
            _inputModel.UUIDref = createUUID.BuildUUID();
            _inputModel.OTPcode = tokenIN;

            var _method = "ValidateMailOTPcode";
            resultDetectIdValidateOTP(await _dataAPI.validateOTPcode(_inputModel, _method));
        }

        private async void RunValidateSmsOTPcode()
        {
            DetectIDrequest _dataAPI = new DetectIDrequest();
            DetectIDModel _inputModel = new DetectIDModel();
            _inputModel.ChannelID = "General";
            _inputModel.UserDetectID = globalVar.varINibsCedAfili;
            _inputModel.UUIDref = createUUID.BuildUUID();
            _inputModel.OTPcode = tokenIN;

            var _method = "ValidateSmsOTPcode";
            resultDetectIdValidateOTP(await _dataAPI.validateOTPcode(_inputModel, _method));
        }

        public void resultDetectIdValidateOTP(String value)
        {
            try
            {

                String output = "";
                UserDetectResponse userDetectResponse = JsonConvert.DeserializeObject<UserDetectResponse>(value);
                // The raw PostCode is published first, so every reply except "901" leaves its own
                // code in globalVar.codeDetectId.
                globalVar.codeDetectId = userDetectResponse.PostCode;


                // For "901", the published code is overwritten with "914" and waitToDismiss is
                // cleared before the dialog closes.
                if (userDetectResponse.PostCode == "901")
                {
                    globalVar.waitToDismiss = false;
                    globalVar.codeDetectId = "914";
                    Dismiss();
                }
                else
                {
                    switch (userDetectResponse.PostCode)
                    {
                        case "901":
                            globalVar.codeDetectId = "914";
                            globalVar.waitToDismiss = false;
                            Dismiss();
                            break;

                        // "902" and "903" clear the typed code and keep the dialog open, so the
                        // user can enter the latest code again.
                        case "902":
                            output = "La clave de transacciones dinámica ingresada, no es válida. " +
                                     "Recuerda que debe emplear la última clave enviada al dispositivo seleccionado";

                            etTokenIN.Text = "";
                            CustomMessage(output);
                            break;

                        case "903":
                            output = "La clave de transacciones dinámica ingresada, no es válida. " +
                                     "Recuerda que debe emplear la última clave enviada al dispositivo seleccionado";

                            etTokenIN.Text = "";
                            CustomMessage(output);
                            break;

                        // "1022" also clears waitToDismiss, while "904" shows a similar message
                        // and leaves that flag as it was. Both keep the dialog open.
                        case "1022":
                            globalVar.waitToDismiss = false;
                            output = "Sus mecanismos de verificación han sido bloqueados , ingrese a la opción " +
                                     "“Gestión de Autenticación / Desbloqueo del canal Internet Banking para su activación”.";

                            CustomMessage(output);
                            break;

                        case "904":
                            output = "Sus mecanismos de verificación se encuentran bloqueados, ingrese a la opción " +
                                     "“Gestión de Autenticación / Desbloqueo del canal Internet Banking para su activación”.";

                            CustomMessage(output);
                            break;

                        // Any other code, including a null PostCode, closes the dialog without
                        // showing output.
                        default:
                            output = "No presenta información";
                            Dismiss();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                var error = ex.Message;
            }
        }
    }
}
