// Stand-in of Android.App dialogs and fragments (Mono.Android): modal windows over an activity, with tags and a back stack.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.StandIn;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        internal readonly Activity Actividad;
        internal View Vista;
        internal Action AlCancelar;
        internal string Titulo;

        public Dialog(Context context)
        {
            Actividad = context as Activity;
            Window = new Window(Actividad);
            Titulo = GetType().Name;
        }

        public Window Window { get; }

        public bool IsShowing { get; private set; }

        internal bool Cancelable { get; set; } = true;

        /// <summary>
        /// Ignored: nothing is stored or shown, and Titulo keeps the class name; Android shows the
        /// text as the dialog's title.
        /// </summary>
        public void SetTitle(string title) { }

        public void SetContentView(View view) => Vista = view;

        public virtual void Show()
        {
            // Returns quietly when the context is not an activity or the activity is destroyed;
            // Android throws WindowManager.BadTokenException in those cases.
            if (IsShowing || Actividad == null || Actividad.IsDestroyed)
            {
                return;
            }
            IsShowing = true;
            Actividad.MostrarDialogo(this);
            Actividad.Proceso.Phone.Anotar("dialog: " + Titulo + Resumen());
        }

        internal virtual string Resumen() => "";

        public virtual void Hide() => Cerrar("hidden");

        public virtual void Dismiss() => Cerrar("closed");

        public void Cancel()
        {
            Cerrar("closed");
            AlCancelar?.Invoke();
        }

        void Cerrar(string como)
        {
            if (!IsShowing)
            {
                return;
            }
            IsShowing = false;
            if (Actividad.OcultarDialogo(this) && !Actividad.IsDestroyed)
            {
                Actividad.Proceso.Phone.Anotar("dialog " + como + ": " + Titulo);
            }
        }
    }

    public class AlertDialog : Dialog
    {
        public AlertDialog(Context context) : base(context) { }
    }

    public class ProgressDialog : AlertDialog
    {
        string mensaje;

        public ProgressDialog(Context context) : base(context)
        {
            Titulo = "progress";
            Cancelable = false;
        }

        public void SetMessage(string message)
        {
            mensaje = message;
            var texto = new Android.Widget.TextView(Actividad);
            texto.Text = message;
            texto.DescribeSinId = true;
            Vista = texto;
        }

        internal override string Resumen() => " \"" + mensaje + "\"";

        public static ProgressDialog Show(Context context, string title, string message)
        {
            var dialogo = new ProgressDialog(context);
            dialogo.SetMessage(message);
            dialogo.Show();
            return dialogo;
        }
    }

    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }

        public Bundle Arguments { get; set; }

        public string Tag { get; internal set; }

        public View View { get; internal set; }

        // A fragment that has been removed is no longer attached to a FragmentManager, as on Android.
        public FragmentManager FragmentManager => quitado ? null : Activity?.FragmentManager;

        bool quitado;

        public virtual void OnCreate(Bundle savedInstanceState) { }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public void StartActivity(Intent intent) => Activity.StartActivity(intent);

        internal virtual void Agregar(Activity actividad, string tag)
        {
            Activity = actividad;
            Tag = tag;
            quitado = false;
            OnCreate(Arguments);
            View = OnCreateView(new LayoutInflater(actividad), null, Arguments);
        }

        internal virtual void Quitar()
        {
            quitado = true;
        }
    }

    public class DialogFragment : Fragment
    {
        Dialog dialogo;
        bool cancelable = true;

        public bool Cancelable
        {
            get => cancelable;
            set
            {
                cancelable = value;
                if (dialogo != null)
                {
                    dialogo.Cancelable = value;
                }
            }
        }

        /// <summary>The fragment's window; it exists from the fragment's creation, as OnCreateView already uses it.</summary>
        public Dialog Dialog => dialogo ??= new Dialog(Activity) { Titulo = GetType().Name, Cancelable = cancelable, AlCancelar = () => { OnCancel(dialogo); Dismiss(); } };

        public int Show(FragmentTransaction transaction, string tag)
        {
            transaction.Add(this, tag);
            return transaction.Commit();
        }

        internal override void Agregar(Activity actividad, string tag)
        {
            Activity = actividad;
            base.Agregar(actividad, tag);
            if (Activity == null)
            {
                return;
            }
            Dialog.SetContentView(View);
            Dialog.Show();
        }

        internal override void Quitar()
        {
            dialogo?.Dismiss();
            base.Quitar();
            OnDismiss(dialogo);
        }

        /// <summary>Called once the fragment's dialog is closed, whether by Dismiss, Back or a removal.</summary>
        public virtual void OnDismiss(IDialogInterface dialog) { }

        /// <summary>Called when the user cancels the dialog (Back), before it is dismissed.</summary>
        public virtual void OnCancel(IDialogInterface dialog) { }

        public virtual void Dismiss()
        {
            var actividad = Activity;
            if (actividad == null)
            {
                return;
            }
            var p = actividad.Proceso;
            p.Looper.Ejecutar(() => actividad.FragmentManager.Eliminar(this));
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly Activity actividad;
        readonly List<Fragment> fragmentos = new List<Fragment>();

        internal FragmentManager(Activity actividad) { this.actividad = actividad; }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentByTag(string tag)
        {
            lock (fragmentos)
            {
                return fragmentos.LastOrDefault(f => f.Tag == tag);
            }
        }

        internal void Agregar(Fragment fragmento, string tag)
        {
            if (actividad.IsDestroyed)
            {
                return;
            }
            lock (fragmentos)
            {
                fragmentos.Add(fragmento);
            }
            fragmento.Agregar(actividad, tag);
        }

        internal void Eliminar(Fragment fragmento)
        {
            bool estaba;
            lock (fragmentos)
            {
                estaba = fragmentos.Remove(fragmento);
            }
            if (estaba)
            {
                fragmento.Quitar();
            }
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<(bool agregar, Fragment fragmento, string tag)> operaciones = new List<(bool, Fragment, string)>();
        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        public FragmentTransaction Add(Fragment fragment, string tag)
        {
            operaciones.Add((true, fragment, tag));
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            operaciones.Add((false, fragment, null));
            return this;
        }

        /// <summary>
        /// Records nothing, so Back does not undo the transaction; Android puts it on the back
        /// stack, where Back reverses it.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name) => this;

        /// <summary>Commits on the UI thread, as Android runs pending transactions there.</summary>
        public int Commit()
        {
            if (manager.actividad.EstadoGuardado)
            {
                throw new Java.Lang.IllegalStateException("Can not perform this action after onSaveInstanceState");
            }
            return CommitAllowingStateLoss();
        }

        public int CommitAllowingStateLoss()
        {
            manager.actividad.Proceso.Post(Ejecutar);
            // Always 0; Android returns the back stack entry's id, or a negative number when the
            // transaction was not added to the back stack.
            return 0;
        }

        void Ejecutar()
        {
            foreach (var (agregar, fragmento, tag) in operaciones)
            {
                if (agregar)
                {
                    manager.Agregar(fragmento, tag);
                }
                else
                {
                    manager.Eliminar(fragmento);
                }
            }
        }
    }
}
