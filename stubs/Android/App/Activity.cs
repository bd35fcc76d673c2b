// Stand-in of Android.App.Activity (Mono.Android): the lifecycle the phone drives, its window, views and dialogs.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.StandIn;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool Exported { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
    }

    public class Activity : ContextThemeWrapper
    {
        AppProcess proceso;
        internal View Contenido;
        internal readonly List<Dialog> Dialogos = new List<Dialog>();
        internal bool Reanudada;
        // Android saves the state of an activity that leaves the front; fragment commits then throw until it resumes.
        internal bool EstadoGuardado;
        internal bool SinHistoria;
        bool destruida;

        public Activity() { }

        internal override AppProcess Proceso => proceso ?? AppProcess.Actual;

        internal void Adjuntar(AppProcess proceso, Intent intent, ActivityAttribute atributo)
        {
            this.proceso = proceso;
            Intent = intent;
            SinHistoria = atributo.NoHistory;
            FragmentManager = new FragmentManager(this);
            Window = new Window(this);
        }

        public Intent Intent { get; set; }

        public FragmentManager FragmentManager { get; private set; }

        public Window Window { get; private set; }

        public Application Application => Proceso.Application;

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed => destruida;

        internal Dialog DialogoArriba
        {
            get
            {
                lock (Dialogos)
                {
                    return Dialogos.LastOrDefault();
                }
            }
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnStart() { }

        protected virtual void OnResume() { }

        protected virtual void OnPause() { }

        protected virtual void OnStop() { }

        protected virtual void OnDestroy() { }

        public virtual void OnBackPressed() => Finish();

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults) { }

        internal void RealizarCreacion()
        {
            Proceso.Phone.Anotar("screen: " + GetType().Name);
            // Always null here; Android passes the saved Bundle when it recreates an activity.
            OnCreate(null);
            if (!IsFinishing)
            {
                OnStart();
            }
        }

        internal void RealizarReanudacion()
        {
            if (Reanudada || destruida)
            {
                return;
            }
            Reanudada = true;
            EstadoGuardado = false;
            OnResume();
        }

        internal void RealizarPausa()
        {
            if (!Reanudada)
            {
                return;
            }
            Reanudada = false;
            EstadoGuardado = true;
            OnPause();
        }

        internal void RealizarDestruccion()
        {
            if (destruida)
            {
                return;
            }
            IsFinishing = true;
            RealizarPausa();
            destruida = true;
            lock (Dialogos)
            {
                Dialogos.Clear();
            }
            OnStop();
            OnDestroy();
        }

        /// <summary>
        /// Always true and records nothing; on Android the feature is applied, and a request after
        /// the content is set throws.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) => true;

        public void SetContentView(int layoutResID)
        {
            Contenido = new LayoutInflater(this).Inflate(layoutResID, null, false);
        }

        /// <summary>
        /// Throws when the view is missing or no content is set; Android returns null instead.
        /// </summary>
        public View FindViewById(int id) => Contenido?.FindViewById(id) ?? throw new InvalidOperationException(
            "no view " + (Proceso.Recursos.NombreId(id) ?? id.ToString()) + " in the content of " + GetType().Name);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void RunOnUiThread(Action action) => Proceso.Looper.Ejecutar(action);

        public virtual void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            var p = Proceso;
            p.Post(() => p.Quitar(this));
        }

        public void FinishAffinity()
        {
            foreach (var actividad in Proceso.Pila)
            {
                actividad.Finish();
            }
        }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var p = Proceso;
            // Prompts no one: each result is the current CheckSelfPermission state, delivered
            // later through Post. Android shows its permission prompt for those not yet granted.
            var resultados = permissions.Select(x => CheckSelfPermission(x)).ToArray();
            p.Post(() => OnRequestPermissionsResult(requestCode, permissions, resultados));
        }

        internal void MostrarDialogo(Dialog dialogo)
        {
            lock (Dialogos)
            {
                if (!Dialogos.Contains(dialogo))
                {
                    Dialogos.Add(dialogo);
                }
            }
        }

        internal bool OcultarDialogo(Dialog dialogo)
        {
            lock (Dialogos)
            {
                return Dialogos.Remove(dialogo);
            }
        }
    }

    public class Application : ContextWrapper
    {
        readonly AppProcess proceso;

        internal Application(AppProcess proceso) { this.proceso = proceso; }

        internal override AppProcess Proceso => proceso;

        public static Context Context => AppProcess.Actual?.Application;
    }
}
