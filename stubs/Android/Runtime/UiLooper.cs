// Stand-in of the Android platform: the app's UI thread, its message queue and SynchronizationContext.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;

namespace Android.StandIn
{
    public sealed class UiLooper : SynchronizationContext
    {
        readonly BlockingCollection<Action> cola = new BlockingCollection<Action>();
        readonly Thread hilo;
        readonly Action<Exception> alFallar;
        volatile bool ocupado;
        long ultimoMovimiento = DateTime.UtcNow.Ticks;

        public UiLooper(string nombre, Action<Exception> alFallar)
        {
            this.alFallar = alFallar;
            hilo = new Thread(Correr) { IsBackground = true, Name = nombre };
            hilo.Start();
        }

        void Correr()
        {
            SetSynchronizationContext(this);
            Thread.CurrentThread.CurrentCulture = Phone.Cultura;
            Thread.CurrentThread.CurrentUICulture = Phone.Cultura;
            foreach (var accion in cola.GetConsumingEnumerable())
            {
                ocupado = true;
                try
                {
                    accion();
                }
                catch (Exception ex)
                {
                    // A failing action is passed to alFallar and the loop goes on to the next one,
                    // whereas an uncaught exception on Android's main thread ends the app.
                    alFallar(ex);
                }
                finally
                {
                    ocupado = false;
                    Tocar();
                }
            }
        }

        void Tocar() => Interlocked.Exchange(ref ultimoMovimiento, DateTime.UtcNow.Ticks);

        public bool EnHilo => Thread.CurrentThread == hilo;

        public bool Detenido => cola.IsAddingCompleted;

        public TimeSpan Quieto => cola.Count > 0 || ocupado ? TimeSpan.Zero : TimeSpan.FromTicks(DateTime.UtcNow.Ticks - Interlocked.Read(ref ultimoMovimiento));

        public void Encolar(Action accion)
        {
            Tocar();
            try
            {
                cola.Add(accion);
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>Runs the action now when on the UI thread, else posts it.</summary>
        public void Ejecutar(Action accion)
        {
            if (EnHilo)
            {
                accion();
            }
            else
            {
                Encolar(accion);
            }
        }

        /// <summary>Runs the action on the UI thread and waits for it (from another thread).</summary>
        public void Invocar(Action accion)
        {
            if (EnHilo || Detenido)
            {
                accion();
                return;
            }
            Exception error = null;
            using (var hecho = new ManualResetEventSlim())
            {
                Encolar(() =>
                {
                    try { accion(); }
                    catch (Exception ex) { error = ex; }
                    finally { hecho.Set(); }
                });
                if (!hecho.Wait(TimeSpan.FromSeconds(60)) && !Detenido)
                {
                    throw new TimeoutException("the UI thread did not answer");
                }
            }
            if (error != null)
            {
                throw error;
            }
        }

        public void Detener() => cola.CompleteAdding();

        public override void Post(SendOrPostCallback d, object state) => Encolar(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Invocar(() => d(state));

        public override SynchronizationContext CreateCopy() => this;
    }
}
