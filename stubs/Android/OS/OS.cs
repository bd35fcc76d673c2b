// Stand-in of Android.OS (Mono.Android): bundles, AsyncTask, the process, storage folders and StrictMode.
using System;
using System.IO;
using System.Threading.Tasks;
using Android.StandIn;

namespace Android.OS
{
    public interface IBinder { }

    public class Binder : Java.Lang.Object, IBinder { }

    public interface IParcelable { }

    public class Bundle : Java.Lang.Object { }

    public abstract class AsyncTask : Java.Lang.Object
    {
        protected abstract Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params);

        protected virtual void OnPreExecute() { }

        protected virtual void OnPostExecute(Java.Lang.Object result) { }

        /// <summary>OnPreExecute on the UI thread, DoInBackground on a worker, OnPostExecute posted back to the UI thread.</summary>
        public AsyncTask Execute(params Java.Lang.Object[] @params)
        {
            var proceso = AppProcess.Actual;
            proceso.Looper.Ejecutar(() =>
            {
                OnPreExecute();
                Task.Run(() =>
                {
                    var resultado = DoInBackground(@params);
                    proceso.Post(() => OnPostExecute(resultado));
                });
            });
            return this;
        }
    }

    public static class Process
    {
        public static int MyPid() => AppProcess.Actual?.Pid ?? 0;

        /// <summary>Ends the app's process: every activity goes, the phone stays on.</summary>
        public static void KillProcess(int pid)
        {
            var proceso = AppProcess.Actual;
            if (proceso != null && proceso.Pid == pid)
            {
                proceso.Matar();
            }
        }
    }

    public static class Environment
    {
        public static string DirectoryDcim => "DCIM";

        static string Raiz => Path.Combine(Phone.Actual.CarpetaDatos, "storage", "emulated", "0");

        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                Directory.CreateDirectory(Raiz);
                return new Java.IO.File(Raiz);
            }
        }

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var ruta = Path.Combine(Raiz, type);
            Directory.CreateDirectory(ruta);
            return new Java.IO.File(ruta);
        }
    }

    public static class StrictMode
    {
        /// <summary>
        /// The policy is thrown away here; Android applies it to the process.
        /// </summary>
        public static void SetVmPolicy(VmPolicy policy) { }

        public sealed class VmPolicy : Java.Lang.Object
        {
            public sealed class Builder : Java.Lang.Object
            {
                public VmPolicy Build() => new VmPolicy();
            }
        }
    }
}
