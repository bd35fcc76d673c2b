// Stand-in of the Android platform: one process of the app (its own load context, UI thread and activity stack).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Android.App;
using Android.Content;

namespace Android.StandIn
{
    public sealed class AppProcess
    {
        static int siguientePid = 4211;

        public readonly Phone Phone;
        public readonly Assembly App;
        public readonly ResourceTable Recursos;
        public readonly UiLooper Looper;
        public readonly int Pid;
        public readonly Application Application;
        internal readonly List<Activity> Actividades = new List<Activity>();
        public volatile bool Muerto;
        internal int LanzamientosPendientes;

        public static AppProcess Actual => Phone.Actual?.Proceso;

        public AppProcess(Phone phone, string rutaApp)
        {
            Phone = phone;
            // Pids here count up by one per process from a fixed start, unlike the pids the system
            // assigns on a device.
            Pid = siguientePid++;
            var contexto = new AssemblyLoadContext("app-" + Pid);
            App = contexto.LoadFromAssemblyPath(rutaApp);
            Recursos = new ResourceTable(App);
            Looper = new UiLooper("main-" + Pid, Fallo);
            Application = new Application(this);
        }

        void Fallo(Exception ex)
        {
            if (ex is TargetInvocationException && ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            Phone.Anotar("app crashed: " + ex.GetType().Name + ": " + ex.Message);
            Phone.Anotar(ex.StackTrace ?? "");
            Matar();
        }

        internal void PostLanzar(Intent intent)
        {
            System.Threading.Interlocked.Increment(ref LanzamientosPendientes);
            Post(() => Lanzar(intent));
        }

        public void Post(Action accion)
        {
            if (!Muerto)
            {
                Looper.Encolar(accion);
            }
        }

        public Activity Arriba
        {
            get
            {
                lock (Actividades)
                {
                    return Actividades.LastOrDefault(a => !a.IsFinishing);
                }
            }
        }

        public Activity[] Pila
        {
            get
            {
                lock (Actividades)
                {
                    return Actividades.ToArray();
                }
            }
        }

        public Type Lanzador => App.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
            ?? throw new InvalidOperationException("no activity has MainLauncher = true");

        /// <summary>Starts the activity an explicit intent names (on the UI thread).</summary>
        internal void Lanzar(Intent intent)
        {
            System.Threading.Interlocked.Decrement(ref LanzamientosPendientes);
            if (Muerto)
            {
                return;
            }
            var tipo = intent.Componente;
            var atributo = tipo.GetCustomAttribute<ActivityAttribute>();
            if (atributo == null)
            {
                throw new ActivityNotFoundException("Unable to find explicit activity class " + tipo.FullName + "; have you declared this activity in your AndroidManifest.xml?");
            }
            // A theme or icon this stub cannot find stops only this launch, with a log line; the
            // Android build rejects a reference to a missing resource before the app can run.
            foreach (var referencia in new[] { atributo.Theme, atributo.Icon })
            {
                if (!Recursos.Existe(referencia))
                {
                    Phone.Anotar("launch stopped: " + tipo.Name + " names " + referencia + ", which is not in Resources/");
                    return;
                }
            }
            var anterior = Arriba;
            // The one in front is paused before the new one starts, even when it has already called Finish.
            var enFrente = Pila.LastOrDefault(a => a.Reanudada);
            if (enFrente != null)
            {
                enFrente.RealizarPausa();
            }
            var actividad = (Activity)Activator.CreateInstance(tipo);
            actividad.Adjuntar(this, intent, atributo);
            lock (Actividades)
            {
                Actividades.Add(actividad);
            }
            actividad.RealizarCreacion();
            if (actividad.IsFinishing || Muerto)
            {
                return;
            }
            if (anterior != null && anterior.SinHistoria && !anterior.IsFinishing)
            {
                anterior.Finish();
            }
            if (Arriba == actividad && !Phone.EnSegundoPlano)
            {
                actividad.RealizarReanudacion();
            }
        }

        /// <summary>Removes a finished activity and resumes the one that comes to the top (on the UI thread).</summary>
        internal void Quitar(Activity actividad)
        {
            bool estabaArriba;
            lock (Actividades)
            {
                estabaArriba = Actividades.LastOrDefault() == actividad;
                Actividades.Remove(actividad);
            }
            actividad.RealizarDestruccion();
            if (Muerto)
            {
                return;
            }
            if (System.Threading.Volatile.Read(ref LanzamientosPendientes) > 0)
            {
                return;
            }
            var nueva = Arriba;
            if (estabaArriba && nueva != null && !nueva.Reanudada && !Phone.EnSegundoPlano)
            {
                nueva.RealizarReanudacion();
            }
            if (nueva == null)
            {
                Phone.Anotar("no activity left: home screen");
            }
        }

        public void Matar()
        {
            if (Muerto)
            {
                return;
            }
            Muerto = true;
            // Android kills a process without calling onDestroy, but this stub destroys each
            // activity, top first, and ignores any exception one throws.
            foreach (var actividad in Pila.Reverse())
            {
                try
                {
                    actividad.RealizarDestruccion();
                }
                catch (Exception)
                {
                }
            }
            lock (Actividades)
            {
                Actividades.Clear();
            }
            Looper.Detener();
            Phone.Anotar("process " + Pid + " ended");
        }
    }
}
