// Stand-in of the Android platform: counts the network calls under way, so the phone knows when the app has settled.
using System;
using System.Diagnostics.Tracing;
using System.Threading;

namespace Android.StandIn
{
    internal static class HttpEnCurso
    {
        static int cantidad;
        static int iniciado;

        public static int Cantidad => Volatile.Read(ref cantidad);

        static long ultimoFin;

        /// <summary>Time since the last call ended: the code awaiting it still runs after that.</summary>
        public static TimeSpan DesdeUltimoFin => TimeSpan.FromTicks(DateTime.UtcNow.Ticks - Interlocked.Read(ref ultimoFin));

        public static void Iniciar()
        {
            if (Interlocked.Exchange(ref iniciado, 1) == 0)
            {
                new Oyente();
            }
        }

        /// <summary>HttpClient's own telemetry: a request starts in SendAsync and stops once its answer is read,
        /// just before the caller's continuation is posted to the UI thread.</summary>
        sealed class Oyente : EventListener
        {
            protected override void OnEventSourceCreated(EventSource fuente)
            {
                if (fuente.Name == "System.Net.Http")
                {
                    EnableEvents(fuente, EventLevel.Informational);
                }
            }

            protected override void OnEventWritten(EventWrittenEventArgs e)
            {
                if (e.EventName == "RequestStart")
                {
                    Interlocked.Increment(ref cantidad);
                }
                else if (e.EventName == "RequestStop")
                {
                    Interlocked.Exchange(ref ultimoFin, DateTime.UtcNow.Ticks);
                    Interlocked.Decrement(ref cantidad);
                }
            }
        }
    }
}
