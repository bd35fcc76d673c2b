// Stand-in of Android.Views (Mono.Android): views that keep their state, the layout inflater and the window.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.StandIn;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum WindowFeatures
    {
        NoTitle = 1,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 128,
    }

    [Flags]
    public enum SoftInput
    {
        AdjustPan = 32,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
    }

    public enum KeyEventActions
    {
        Down = 0,
    }

    public enum Keycode
    {
        Enter = 66,
    }

    public class MotionEvent : Java.Lang.Object
    {
        internal MotionEvent(MotionEventActions action) { Action = action; }

        public MotionEventActions Action { get; }
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }

        public KeyEventActions Action { get; }

        public Keycode KeyCode { get; }
    }

    public class ContextThemeWrapper : ContextWrapper
    {
    }

    public class View : Java.Lang.Object
    {
        internal string NombreId;
        internal ViewGroup Padre;
        internal bool DescribeSinId;
        IOnTouchListener escuchaToque;
        View enfocada;
        ViewStates visibilidad;

        public View(Context context)
        {
            Context = context;
            Focusable = EnfocablePorDefecto;
            FocusableInTouchMode = EnfocableAlTocarPorDefecto;
        }

        internal virtual bool EnfocablePorDefecto => false;

        internal virtual bool EnfocableAlTocarPorDefecto => false;

        public Context Context { get; }

        public int Id { get; set; }

        public virtual ViewStates Visibility
        {
            get => visibilidad;
            set => visibilidad = value;
        }

        public virtual bool Enabled { get; set; } = true;

        public Java.Lang.Object Tag { get; set; }

        public bool Focusable { get; set; }

        public bool FocusableInTouchMode { get; set; }

        public bool HasFocus { get; private set; }

        public event EventHandler Click;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public event EventHandler<KeyEventArgs> KeyPress;

        public bool HasOnClickListeners => Click != null;

        public virtual bool PerformClick()
        {
            var manejador = Click;
            manejador?.Invoke(this, EventArgs.Empty);
            return manejador != null;
        }

        public void SetOnTouchListener(IOnTouchListener l) => escuchaToque = l;

        /// <summary>
        /// Ignores the color; Android sets it as the view's background.
        /// </summary>
        public void SetBackgroundColor(Android.Graphics.Color color) { }

        public View RootView
        {
            get
            {
                var v = this;
                while (v.Padre != null)
                {
                    v = v.Padre;
                }
                return v;
            }
        }

        /// <summary>
        /// A new Binder on every read, even when detached; Android gives the window's token, shared
        /// by its attached views, or null when detached.
        /// </summary>
        public Android.OS.IBinder WindowToken => new Android.OS.Binder();

        public bool DrawingCacheEnabled { get; set; }

        public Android.Graphics.Bitmap DrawingCache => GetDrawingCache(false);

        public Android.Graphics.Bitmap GetDrawingCache(bool autoScale)
        {
            // Gives a new screen-sized bitmap each call, ignoring autoScale and
            // DrawingCacheEnabled, where Android draws the view at its own size.
            var metricas = Context?.Resources?.DisplayMetrics ?? new Android.Util.DisplayMetrics();
            return Android.Graphics.Bitmap.CreateBitmap(metricas.WidthPixels, metricas.HeightPixels, Android.Graphics.Bitmap.Config.Argb8888);
        }

        public bool RequestFocus()
        {
            // Needs FocusableInTouchMode even outside touch mode and skips the Enabled check,
            // unlike Android; focus is tracked per root view.
            if (!Focusable || !FocusableInTouchMode || !Mostrada)
            {
                return false;
            }
            var raiz = RootView;
            var anterior = raiz.enfocada;
            if (anterior == this)
            {
                return true;
            }
            raiz.enfocada = this;
            if (anterior != null)
            {
                anterior.HasFocus = false;
                anterior.FocusChange?.Invoke(anterior, new FocusChangeEventArgs(false));
            }
            HasFocus = true;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            return true;
        }

        public View FindViewById(int id) => Buscar(id);

        public T FindViewById<T>(int id) where T : View => (T)Buscar(id);

        internal View Buscar(int id)
        {
            // Id 0 never matches, and views here start at Id 0, where Android views start at NO_ID
            // (-1).
            if (Id == id && id != 0)
            {
                return this;
            }
            foreach (var hija in Hijas)
            {
                var v = hija.Buscar(id);
                if (v != null)
                {
                    return v;
                }
            }
            return null;
        }

        internal virtual IEnumerable<View> Hijas => Enumerable.Empty<View>();

        /// <summary>Shown on the screen: itself and all its parents visible.</summary>
        internal bool Mostrada
        {
            get
            {
                for (var v = this; v != null; v = v.Padre)
                {
                    if (v.Visibility != ViewStates.Visible)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>A finger touches the view: the touch listener sees down and up, and the view takes focus if it can.</summary>
        internal void Tocar()
        {
            var l = escuchaToque;
            if (l != null)
            {
                l.OnTouch(this, new MotionEvent(MotionEventActions.Down));
                l.OnTouch(this, new MotionEvent(MotionEventActions.Up));
            }
            RequestFocus();
        }

        internal virtual string TocarFila(int fila) => NombreId + " has no rows";

        internal virtual string Describir() => null;

        internal virtual IEnumerable<string> Marcas() => Enumerable.Empty<string>();

        internal virtual void VolcarHijas(StringBuilder texto, string sangria, bool oculta)
        {
            foreach (var hija in Hijas.ToArray())
            {
                Phone.Volcar(hija, texto, sangria, oculta);
            }
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }

            public bool HasFocus { get; }
        }

        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e)
            {
                Handled = handled;
                KeyCode = keyCode;
                Event = e;
            }

            public bool Handled { get; set; }

            public Keycode KeyCode { get; }

            public KeyEvent Event { get; }
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> hijas = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        internal override IEnumerable<View> Hijas
        {
            get
            {
                lock (hijas)
                {
                    return hijas.ToArray();
                }
            }
        }

        public void AddView(View child)
        {
            lock (hijas)
            {
                hijas.Add(child);
            }
            // Android throws if the child already has a parent; here it is re-pointed and stays in
            // the old parent's list.
            child.Padre = this;
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context contexto;

        internal LayoutInflater(Context contexto) { this.contexto = contexto; }

        public static LayoutInflater FromContext(Context context) => new LayoutInflater(context);

        /// <summary>Builds the views the layout XML lists: type from the tag, id, text and visibility from the attributes.</summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var recursos = ((Context)contexto ?? Application.Context).Proceso().Recursos;
            var xml = XDocument.Load(recursos.RutaLayout(resource)).Root;
            var vista = Construir(xml, recursos);
            if (root != null && attachToRoot)
            {
                root.AddView(vista);
                return root;
            }
            return vista;
        }

        View Construir(XElement e, ResourceTable recursos)
        {
            var nombre = e.Name.LocalName;
            // Keeps only the name after the last dot, so a qualified tag maps to this assembly's
            // public View type of that short name; Android loads the named class.
            var tipo = Tipos.Buscar(nombre.Contains('.') ? nombre.Substring(nombre.LastIndexOf('.') + 1) : nombre)
                ?? throw new InvalidOperationException("layout tag <" + nombre + "> is no view type");
            var vista = (View)Activator.CreateInstance(tipo, contexto);
            var a = ResourceTable.AndroidNs;
            var id = (string)e.Attribute(a + "id");
            if (id != null)
            {
                vista.NombreId = id.Substring(id.IndexOf('/') + 1);
                vista.Id = recursos.Id(vista.NombreId);
            }
            var texto = (string)e.Attribute(a + "text");
            if (texto != null && vista is Android.Widget.TextView tv)
            {
                tv.Text = texto;
            }
            switch ((string)e.Attribute(a + "visibility"))
            {
                case "gone":
                    vista.Visibility = ViewStates.Gone;
                    break;
                case "invisible":
                    vista.Visibility = ViewStates.Invisible;
                    break;
            }
            if ((string)e.Attribute(a + "checked") == "true" && vista is Android.Widget.CompoundButton cb)
            {
                cb.Checked = true;
            }
            foreach (var hija in e.Elements())
            {
                if (vista is not ViewGroup grupo)
                {
                    throw new InvalidOperationException("<" + nombre + "> cannot hold child views");
                }
                grupo.AddView(Construir(hija, recursos));
            }
            return vista;
        }
    }

    internal static class Tipos
    {
        static readonly Dictionary<string, Type> porNombre = typeof(View).Assembly.GetTypes()
            .Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && t.IsPublic)
            .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());

        public static Type Buscar(string nombre) => porNombre.TryGetValue(nombre, out var t) ? t : null;

        public static AppProcess Proceso(this Context contexto) => contexto?.ProcesoInterno ?? AppProcess.Actual;
    }

    public class Window : Java.Lang.Object
    {
        readonly Activity actividad;

        internal Window(Activity actividad)
        {
            this.actividad = actividad;
        }

        /// <summary>
        /// Without content, a new empty ViewGroup on each read; Android keeps one decor view per
        /// window.
        /// </summary>
        public View DecorView => actividad?.Contenido ?? new ViewGroup(actividad);

        /// <summary>
        /// Always true and records nothing; AddFlags and SetSoftInputMode also ignore what Android
        /// applies to the window.
        /// </summary>
        public bool RequestFeature(WindowFeatures featureId) => true;

        public void AddFlags(WindowManagerFlags flags) { }

        public void SetSoftInputMode(SoftInput mode) { }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0,
    }

    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => true;
    }
}
