// Stand-in of Android.Net (Mono.Android): network state from the phone, and URIs.
using System;
using Android.StandIn;

namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        readonly Phone telefono;

        internal ConnectivityManager(Phone telefono) { this.telefono = telefono; }

        /// <summary>Null when the phone has no network, as on Android.</summary>
        public NetworkInfo ActiveNetworkInfo => telefono.Conectado ? new NetworkInfo() : null;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected => true;
    }

    public abstract class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        public static Uri Parse(string uriString) => new UriTexto(uriString);

        public static Uri FromFile(Java.IO.File file) => new UriTexto("file://" + file.AbsolutePath);

        sealed class UriTexto : Uri
        {
            readonly string texto;

            public UriTexto(string texto) { this.texto = texto; }

            public override string ToString() => texto;
        }
    }
}
