// Stand-in of the Android platform: the phone a person holds. It launches the app and does what a person does
// (type, tap, pick, check, back, home, wait, SMS, camera), and reports what the screen shows.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using Android.Widget;

namespace Android.StandIn
{
    public sealed class Phone : IDisposable
    {
        /// <summary>
        /// Every thread's default culture is fixed to es-VE, whatever the host's locale; on a
        /// device it follows the user's settings.
        /// </summary>
        public static readonly CultureInfo Cultura = CultureInfo.GetCultureInfo("es-VE");
        public static Phone Actual { get; private set; }

        readonly string rutaApp;
        readonly List<string> eventos = new List<string>();
        public readonly List<string> Toasts = new List<string>();
        public readonly List<string> OtrasApps = new List<string>();

        public AppProcess Proceso { get; private set; }
        public bool Conectado { get; set; } = true;
        public bool EnSegundoPlano { get; private set; }
        bool enOtraApp;
        public string CarpetaDatos { get; }
        /// <summary>
        /// The location is a fixed pair of values that can be set, not one read from a location
        /// provider as on a device.
        /// </summary>
        public double Latitud { get; set; } = 10.4806;
        public double Longitud { get; set; } = -66.9036;
        public string RutaContactos { get; set; }
        internal TaskCompletionSource<string> Escaneo;

        /// <summary>The phone, with the app installed from the given assembly (by default DralaLix.Droid.dll beside this one).</summary>
        public Phone(string rutaApp = null, string carpetaDatos = null)
        {
            this.rutaApp = rutaApp ?? Path.Combine(AppContext.BaseDirectory, "DralaLix.Droid.dll");
            CarpetaDatos = carpetaDatos ?? Path.Combine(Path.GetTempPath(), "telefono-" + Environment.ProcessId + "-" + DateTime.UtcNow.Ticks);
            Directory.CreateDirectory(CarpetaDatos);
            CultureInfo.DefaultThreadCurrentCulture = Cultura;
            CultureInfo.DefaultThreadCurrentUICulture = Cultura;
            HttpEnCurso.Iniciar();
            // Background work must not queue behind blocked pool threads (timers waiting for the UI thread, the phone's waits).
            ThreadPool.GetMinThreads(out int hilos, out int hilosES);
            ThreadPool.SetMinThreads(Math.Max(hilos, 64), hilosES);
            Actual?.Dispose();
            Actual = this;
        }

        public void Anotar(string linea)
        {
            lock (eventos)
            {
                eventos.Add(linea);
            }
        }

        internal void AnotarToast(string texto)
        {
            lock (eventos)
            {
                Toasts.Add(texto);
                eventos.Add("toast: " + texto);
            }
        }

        /// <summary>The other app comes to the front and pauses ours, until the person comes back (back or return).</summary>
        internal void AnotarOtraApp(string texto)
        {
            lock (eventos)
            {
                OtrasApps.Add(texto);
                eventos.Add("opened in another app: " + texto);
            }
            enOtraApp = true;
            EnSegundoPlano = true;
            // Only a pause reaches the top activity when another app comes to the front; Android
            // also stops an activity once it is no longer visible.
            Proceso?.Arriba?.RealizarPausa();
        }

        public string[] Eventos
        {
            get
            {
                lock (eventos)
                {
                    return eventos.ToArray();
                }
            }
        }

        int Marca()
        {
            lock (eventos)
            {
                return eventos.Count;
            }
        }

        string Desde(int marca)
        {
            lock (eventos)
            {
                return string.Join("\n", eventos.Skip(marca));
            }
        }

        bool Vivo => Proceso != null && !Proceso.Muerto;

        /// <summary>Runs a person's action on the UI thread, lets the app settle and answers what happened.</summary>
        string Hacer(Func<string> accion)
        {
            int marca = Marca();
            string error = null;
            try
            {
                if (!Vivo)
                {
                    error = "the app is not running (launch it)";
                }
                else
                {
                    Proceso.Looper.Invocar(() => error = accion());
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            if (error != null)
            {
                Anotar(error);
            }
            EsperarQuieto();
            return Desde(marca);
        }

        /// <summary>Waits until the UI queue has been idle for half a second, no network call is under way or just ended,
        /// no background work waits for a thread, and no progress dialog is up (a person waits for it, 15 seconds at most).</summary>
        public void EsperarQuieto(double maximoSegundos = 90)
        {
            var reloj = Stopwatch.StartNew();
            while (reloj.Elapsed.TotalSeconds < maximoSegundos)
            {
                if (!Vivo)
                {
                    return;
                }
                bool progreso = !EnSegundoPlano && Proceso.Arriba?.DialogoArriba is ProgressDialog && reloj.Elapsed.TotalSeconds < 15;
                if (Proceso.Looper.Quieto >= TimeSpan.FromMilliseconds(500) && HttpEnCurso.Cantidad == 0
                    && HttpEnCurso.DesdeUltimoFin >= TimeSpan.FromMilliseconds(500) && ThreadPool.PendingWorkItemCount == 0 && !progreso)
                {
                    return;
                }
                Thread.Sleep(50);
            }
        }

        public string Launch()
        {
            int marca = Marca();
            // When the process lives with an activity, Launch only logs and returns, even with the
            // app in the background; tapping the launcher icon on Android brings the existing task
            // to the front.
            if (Vivo && Proceso.Arriba != null)
            {
                Anotar("the app is already running");
                return Desde(marca);
            }
            if (!Vivo)
            {
                Proceso = new AppProcess(this, rutaApp);
                Anotar("process " + Proceso.Pid + " started");
            }
            EnSegundoPlano = false;
            enOtraApp = false;
            var proceso = Proceso;
            var intent = new Android.Content.Intent();
            intent.SetClass(proceso.Application, proceso.Lanzador);
            proceso.PostLanzar(intent);
            EsperarQuieto();
            return Desde(marca);
        }

        public string Wait(double segundos)
        {
            int marca = Marca();
            Thread.Sleep(TimeSpan.FromSeconds(segundos));
            EsperarQuieto();
            return Desde(marca);
        }

        /// <summary>The view with that id on the top window, or null.</summary>
        public View Find(string id)
        {
            var raiz = VentanaArriba(out _);
            return raiz == null ? null : Buscar(raiz, id);
        }

        static View Buscar(View vista, string id)
        {
            if (vista.NombreId == id)
            {
                return vista;
            }
            foreach (var hija in vista.Hijas)
            {
                var v = Buscar(hija, id);
                if (v != null)
                {
                    return v;
                }
            }
            return null;
        }

        /// <summary>The view with that id inside row N of a list under the given view, or null.</summary>
        static View EnFila(View vista, string id, int fila)
        {
            if (vista is ListView lista)
            {
                var vistaFila = lista.Fila(fila);
                return vistaFila == null ? null : Buscar(vistaFila, id);
            }
            foreach (var hija in vista?.Hijas ?? Enumerable.Empty<View>())
            {
                var v = EnFila(hija, id, fila);
                if (v != null)
                {
                    return v;
                }
            }
            return null;
        }

        /// <summary>The root view of the top window and its title.</summary>
        View VentanaArriba(out string titulo)
        {
            titulo = "home screen";
            if (!Vivo || EnSegundoPlano)
            {
                titulo = !Vivo ? "home screen" : enOtraApp ? "another app (the app is in the background)" : "home screen (the app is in the background)";
                return null;
            }
            var actividad = Proceso.Arriba;
            if (actividad == null)
            {
                return null;
            }
            var dialogo = actividad.DialogoArriba;
            if (dialogo != null)
            {
                titulo = dialogo.Titulo + " over " + actividad.GetType().Name;
                return dialogo.Vista;
            }
            titulo = actividad.GetType().Name;
            return actividad.Contenido;
        }

        public string Screen()
        {
            var texto = new StringBuilder();
            if (Vivo)
            {
                Proceso.Looper.Invocar(() => Volcar(texto));
            }
            else
            {
                texto.Append("home screen");
            }
            return texto.ToString().TrimEnd();
        }

        void Volcar(StringBuilder texto)
        {
            var raiz = VentanaArriba(out var titulo);
            texto.AppendLine(titulo);
            if (raiz != null)
            {
                Volcar(raiz, texto, "  ", false);
            }
        }

        internal static void Volcar(View vista, StringBuilder texto, string sangria, bool oculta)
        {
            oculta = oculta || vista.Visibility != ViewStates.Visible;
            if (vista.NombreId != null || vista.DescribeSinId)
            {
                var marcas = new List<string>();
                if (oculta)
                {
                    marcas.Add("hidden");
                }
                if (!vista.Enabled)
                {
                    marcas.Add("disabled");
                }
                marcas.AddRange(vista.Marcas());
                texto.Append(sangria).Append(vista.NombreId ?? "-").Append("  ").Append(vista.GetType().Name);
                var descripcion = vista.Describir();
                if (descripcion != null)
                {
                    texto.Append("  \"").Append(descripcion).Append('"');
                }
                if (marcas.Count > 0)
                {
                    texto.Append("  [").Append(string.Join(", ", marcas)).Append(']');
                }
                texto.AppendLine();
            }
            vista.VolcarHijas(texto, sangria + (vista.NombreId != null ? "  " : ""), oculta);
        }

        View Objetivo(string id, out string error)
        {
            error = null;
            var vista = Find(id);
            if (vista == null)
            {
                VentanaArriba(out var titulo);
                error = "no view " + id + " on the top window (" + titulo + ")";
            }
            return vista;
        }

        public string Type(string id, string texto) => Hacer(() =>
        {
            var vista = Objetivo(id, out var error);
            if (error != null)
            {
                return error;
            }
            if (vista is not EditText campo)
            {
                return id + " is a " + vista.GetType().Name + ", not an EditText";
            }
            if (!vista.Enabled || !vista.Mostrada)
            {
                return id + " does not take input";
            }
            vista.Tocar();
            campo.Teclear(texto);
            return null;
        });

        public string Tap(string id, int? fila = null) => Hacer(() =>
        {
            var vista = fila != null ? EnFila(VentanaArriba(out _), id, fila.Value) : null;
            if (vista == null)
            {
                vista = Objetivo(id, out var error);
                if (error != null)
                {
                    return error;
                }
                if (fila != null)
                {
                    return vista.TocarFila(fila.Value);
                }
            }
            if (!vista.Mostrada)
            {
                return id + " is not shown";
            }
            if (!vista.Enabled)
            {
                return id + " is disabled";
            }
            vista.Tocar();
            vista.PerformClick();
            return null;
        });

        public string Check(string id) => Tap(id);

        public string Pick(string id, int posicion) => Hacer(() =>
        {
            var vista = Objetivo(id, out var error);
            if (error != null)
            {
                return error;
            }
            if (vista is not Spinner lista)
            {
                return id + " is not a Spinner";
            }
            if (!vista.Enabled || !vista.Mostrada)
            {
                return id + " does not take input";
            }
            if (lista.Adapter == null || posicion < 0 || posicion >= lista.Adapter.Count)
            {
                return id + " has no item " + posicion;
            }
            vista.Tocar();
            lista.SetSelection(posicion);
            return null;
        });

        public string Back()
        {
            if (Escaneo != null)
            {
                var escaneo = Escaneo;
                Escaneo = null;
                escaneo.TrySetResult(null);
                return Hacer(() => null);
            }
            if (enOtraApp && Vivo && Proceso.Arriba != null)
            {
                return Return();
            }
            return Hacer(() =>
            {
                if (EnSegundoPlano)
                {
                    return "the app is in the background";
                }
                var actividad = Proceso.Arriba;
                if (actividad == null)
                {
                    return "home screen";
                }
                var dialogo = actividad.DialogoArriba;
                if (dialogo != null)
                {
                    if (dialogo.Cancelable)
                    {
                        dialogo.Cancel();
                    }
                    return null;
                }
                actividad.OnBackPressed();
                return null;
            });
        }

        public string Home() => Hacer(() =>
        {
            if (EnSegundoPlano)
            {
                return "already on the home screen";
            }
            EnSegundoPlano = true;
            // Going home only pauses the top activity here; Android also stops it once it leaves
            // the screen.
            Proceso.Arriba?.RealizarPausa();
            Anotar("home screen (the app is in the background)");
            return null;
        });

        public string Return()
        {
            if (!Vivo || Proceso.Arriba == null)
            {
                return Launch();
            }
            return Hacer(() =>
            {
                if (!EnSegundoPlano)
                {
                    return "the app is already in front";
                }
                EnSegundoPlano = false;
                enOtraApp = false;
                var arriba = Proceso.Arriba;
                if (arriba != null && !arriba.Reanudada)
                {
                    // Coming back only resumes the top activity; on Android a stopped activity is
                    // restarted and started before it resumes.
                    arriba.RealizarReanudacion();
                }
                return null;
            });
        }

        public string Offline()
        {
            Conectado = false;
            Anotar("network off");
            return "network off";
        }

        public string Online()
        {
            Conectado = true;
            Anotar("network on");
            return "network on";
        }

        public string Scan(string texto)
        {
            var escaneo = Escaneo;
            if (escaneo == null)
            {
                return "the camera is not open";
            }
            Escaneo = null;
            int marca = Marca();
            Anotar("the camera sees a QR code");
            escaneo.TrySetResult(texto);
            EsperarQuieto();
            return Desde(marca);
        }

        public string Sms(string desde, string texto) => Hacer(() => Android.Content.BroadcastReceiver.Difundir(Proceso, desde, texto));

        /// <summary>Reads a static field or property of the app's running process (its stored state).</summary>
        public object EstadoApp(string tipo, string miembro)
        {
            var t = Proceso.App.GetType(tipo, true);
            var flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
            return (object)t.GetField(miembro, flags)?.GetValue(null) ?? t.GetProperty(miembro, flags)?.GetValue(null);
        }

        public void Dispose()
        {
            if (Vivo)
            {
                Proceso.Matar();
            }
            if (Actual == this)
            {
                Actual = null;
            }
        }
    }
}
