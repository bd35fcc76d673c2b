/*
 * Startup splash screen: OnCreate hides the title bar, initialises Xamarin.Essentials, shows the
 * layout and fills the shared globalVar settings (document links, API base URL, timeouts, currency
 * prefix, welcome flag). It then starts a public IP lookup and a location request, and after three
 * seconds on a background thread opens LoginActivity and closes itself. Permission results go to
 * Xamarin.Essentials before the base class.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DralaLix.Droid.Utils;
using Xamarin.Essentials;

namespace DralaLix.Droid
{
    [Activity(Icon = "@drawable/logof96", ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]
    public class MainActivity : Activity
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {         
            // Window features must be requested before SetContentView adds content.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);

            // Essentials needs the current activity before the location request at the end of
            // OnCreate.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            
            SetContentView(Resource.Layout.activity_main);
            // Ruta de los pdf
            globalVar.pdfInformacion = "https://203.0.113.10:40167/ServiceRestP2P/informacion_datos01.pdf";
            globalVar.pdfTerminos = "https://203.0.113.10:40167/ServiceRestP2P/terminos_condiciones_1.pdf";
            // URL base de los servicios
            globalVar.urlAPI = "https://api.p2p-service.example:40167/ServiceAPIp2p/api/";               
            string servidor = System.Environment.GetEnvironmentVariable("P2P_SERVIDOR");
            if (!string.IsNullOrEmpty(servidor))
            {
                globalVar.urlAPI = servidor + "/ServiceAPIp2p/api/";
            }

            // Variables inicializadas

            globalVar.timeOutConexion = 40000; // Tiempo de espera de la conexion
            globalVar.preFijoMonto = "Bs. ";   // Prefijo de moneda
            globalVar.tiempoInactividad = 180000;   // Tiempo de inactividad
            globalVar.tiempoInactividadMsj = 15000;   // Tiempo del mensaje de inactividad
            globalVar.bienvenida = true;
            // Se captura la IP publica
            try
            {
            // GetPublicIP is not awaited, so OnCreate continues while the lookup runs. The try
            // only covers exceptions raised while posting the call.
            RunOnUiThread(() => 
                {
                    GetPublicIP(); 
                });
            }
            catch (Exception ex)
            {
                string Error= ex.Message;
            }


            // The pause runs on its own thread so the UI thread stays free to draw the splash
            // layout. The screen switch is posted back because StartActivity and Finish run on the
            // UI thread.
            new System.Threading.Thread(new System.Threading.ThreadStart(() => {
                System.Threading.Thread.Sleep(3000);

                RunOnUiThread(() =>
                {
                    var i = new Intent();
                    i.SetClass(this, typeof(LoginActivity));
                    this.StartActivity(i);
                    // Finishing removes the splash, so Back from login does not return to it.
                    Finish();
                });

            })).Start();

            LocationDevice loc = new LocationDevice();
            loc.GetCurrentLocationAsync();
        }

        public async System.Threading.Tasks.Task GetPublicIP()
        {
            Service.IpService _serviceIP = new Service.IpService();
            // Other code reads the address from globalVar.publicIp once the request completes.
            globalVar.publicIp = await _serviceIP.GetPublicIpAsync();
        }


        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Forwarding lets Essentials complete its pending permission requests, such as the
            // location one.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
