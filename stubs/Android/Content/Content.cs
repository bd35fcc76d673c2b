// Stand-in of Android.Content (Mono.Android): contexts, intents and broadcast receivers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.StandIn;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";

        internal abstract AppProcess Proceso { get; }

        internal AppProcess ProcesoInterno => Proceso;

        public virtual Resources Resources => Proceso.Recursos == null ? null : recursos ??= new Resources(Proceso);
        Resources recursos;

        public virtual Context ApplicationContext => Proceso.Application;

        public virtual AssetManager Assets => new AssetManager(Proceso);

        /// <summary>
        /// An intent that names no class is only recorded on the phone, so this stub never throws
        /// ActivityNotFoundException as Android does when no installed app can handle the intent.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            var proceso = Proceso;
            if (intent.Componente != null)
            {
                proceso.PostLanzar(intent);
                return;
            }
            proceso.Phone.AnotarOtraApp(intent.Describir());
        }

        public virtual void StartActivity(Type type)
        {
            var intent = new Intent();
            intent.SetClass(this, type);
            StartActivity(intent);
        }

        /// <summary>
        /// Only the connectivity and input-method names give a service here; any other name gives
        /// null, where Android supplies many more system services.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case ConnectivityService:
                    return new Android.Net.ConnectivityManager(Proceso.Phone);
                case InputMethodService:
                    return new Android.Views.InputMethods.InputMethodManager();
            }
            return null;
        }

        /// <summary>
        /// A permission counts as granted whenever the manifest declares it; Android also needs the
        /// user's runtime grant for dangerous permissions from API 23 on.
        /// </summary>
        public virtual Permission CheckSelfPermission(string permission) => Manifiesto.Declara(Proceso, permission) ? Permission.Granted : Permission.Denied;
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }

        /// <summary>
        /// Gives the wrapper itself, not a separate base context as Android's ContextWrapper does.
        /// </summary>
        public virtual Context BaseContext => this;

        internal override AppProcess Proceso => AppProcess.Actual;
    }

    /// <summary>Reads the permissions the app's Properties/AndroidManifest.xml declares.</summary>
    internal static class Manifiesto
    {
        public static bool Declara(AppProcess proceso, string permiso)
        {
            var ruta = Path.Combine(proceso.Recursos.Carpeta, "Properties", "AndroidManifest.xml");
            if (!File.Exists(ruta))
            {
                return false;
            }
            return System.Xml.Linq.XDocument.Load(ruta).Root.Elements("uses-permission")
                .Any(e => (string)e.Attribute(ResourceTable.AndroidNs + "name") == permiso);
        }

        public static string Atributo(AppProcess proceso, string nombre)
        {
            var ruta = Path.Combine(proceso.Recursos.Carpeta, "Properties", "AndroidManifest.xml");
            return File.Exists(ruta) ? (string)System.Xml.Linq.XDocument.Load(ruta).Root.Attribute(ResourceTable.AndroidNs + nombre) : null;
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        internal Type Componente;
        internal readonly Dictionary<string, object> Extras = new Dictionary<string, object>();

        public Intent() { }

        public Intent(string action) { Action = action; }

        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string Type { get; private set; }

        public ActivityFlags Flags { get; private set; }

        public string Package { get; private set; }

        public Intent SetClass(Context packageContext, Type type)
        {
            Componente = type;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value) { Extras[name] = value; return this; }

        public Intent PutExtra(string name, string[] value) { Extras[name] = value; return this; }

        public Intent PutExtra(string name, Android.OS.IParcelable value) { Extras[name] = value; return this; }

        public string GetStringExtra(string name) => Extras.TryGetValue(name, out var v) ? v as string : null;

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.Extras[ExtraIntent] = target;
            chooser.Extras[ExtraTitle] = title;
            return chooser;
        }

        /// <summary>What another app is handed: action, data, type, extras.</summary>
        internal string Describir()
        {
            if (Action == ActionChooser && Extras.TryGetValue(ExtraIntent, out var objetivo) && objetivo is Intent destino)
            {
                return destino.Describir() + " (chooser \"" + Extras[ExtraTitle] + "\")";
            }
            var extras = Extras.Select(e => e.Key.Replace("android.intent.extra.", "") + "=" +
                (e.Value is string[] lista ? "[" + string.Join(", ", lista) + "]" : Convert.ToString(e.Value)));
            return string.Join(", ", new[] { Action ?? "(no action)", Data?.ToString(), Type, Package }.Where(s => s != null))
                + (Extras.Count > 0 ? ", " + string.Join(", ", extras) : "");
        }
    }

    public class ActivityNotFoundException : Android.Util.AndroidRuntimeException
    {
        public ActivityNotFoundException() { }
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public const string SmsRecibido = "android.provider.Telephony.SMS_RECEIVED";

        public abstract void OnReceive(Context context, Intent intent);

        /// <summary>Delivers an incoming SMS to every receiver the app declares for SMS_RECEIVED.</summary>
        internal static string Difundir(AppProcess proceso, string desde, string texto)
        {
            var receptores = proceso.App.GetTypes().Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract
                && t.GetCustomAttribute<BroadcastReceiverAttribute>()?.Enabled != false
                && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(SmsRecibido))).ToList();
            proceso.Phone.Anotar("SMS from " + desde + ": " + texto);
            foreach (var tipo in receptores)
            {
                var intent = new Intent(SmsRecibido);
                intent.Extras["pdus"] = new[] { new Android.Telephony.SmsMessage(desde, texto) };
                ((BroadcastReceiver)Activator.CreateInstance(tipo)).OnReceive(proceso.Application, intent);
            }
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; } = true;
        public bool Exported { get; set; }
        public string Label { get; set; }
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }

    public interface IDialogInterface { }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        readonly AppProcess proceso;

        internal Resources(AppProcess proceso) { this.proceso = proceso; }

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            var nombre = proceso.Recursos.Nombre("Drawable", id);
            var ruta = proceso.Recursos.RutaDrawable(nombre);
            if (!File.Exists(ruta))
            {
                throw new NotFoundException("drawable " + nombre + " is not in Resources/drawable");
            }
            return new Android.Graphics.Drawables.Drawable(nombre);
        }

        public string[] GetStringArray(int id) => proceso.Recursos.Arreglo(id);

        /// <summary>
        /// Does nothing here, where Android applies the new configuration and metrics to the
        /// resources.
        /// </summary>
        public void UpdateConfiguration(Configuration config, Android.Util.DisplayMetrics metrics) { }

        public class NotFoundException : Android.Util.AndroidRuntimeException
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    public class Configuration : Java.Lang.Object
    {
        /// <summary>
        /// Leaves the configuration untouched, unlike Android, which resets every field to its
        /// default.
        /// </summary>
        public void SetToDefaults() { }
    }

    public class AssetManager : Java.Lang.Object
    {
        readonly AppProcess proceso;

        internal AssetManager(AppProcess proceso) { this.proceso = proceso; }

        public Stream Open(string fileName) => File.OpenRead(proceso.Recursos.RutaAsset(fileName));
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
