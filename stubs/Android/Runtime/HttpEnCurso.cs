// Stand-in of the Android platform: counts the network calls under way, so the phone knows when the app has settled.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.StandIn
{
    internal static class HttpEnCurso
    {
        static int cantidad;
        static int iniciado;

        public static int Cantidad => Volatile.Read(ref cantidad);

        static long ultimoFin;

        /// <summary>Time since the last call ended: its body and the code awaiting it still run after that.</summary>
        public static TimeSpan DesdeUltimoFin => TimeSpan.FromTicks(DateTime.UtcNow.Ticks - Interlocked.Read(ref ultimoFin));

        public static void Iniciar()
        {
            if (Interlocked.Exchange(ref iniciado, 1) == 0)
            {
                DiagnosticListener.AllListeners.Subscribe(new Observador<DiagnosticListener>(l =>
                {
                    if (l.Name == "HttpHandlerDiagnosticListener")
                    {
                        l.Subscribe(new Observador<KeyValuePair<string, object>>(e =>
                        {
                            if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                            {
                                Interlocked.Increment(ref cantidad);
                            }
                            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                            {
                                Interlocked.Exchange(ref ultimoFin, DateTime.UtcNow.Ticks);
                                Interlocked.Decrement(ref cantidad);
                            }
                        }), (nombre, a, b) => true);
                    }
                }));
            }
        }

        sealed class Observador<T> : IObserver<T>
        {
            readonly Action<T> alLlegar;

            public Observador(Action<T> alLlegar) { this.alLlegar = alLlegar; }

            public void OnCompleted() { }

            public void OnError(Exception error) { }

            public void OnNext(T value) => alLlegar(value);
        }
    }
}
