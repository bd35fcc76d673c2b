using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Android.StandIn;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DralaLix.Tests
{
    /// <summary>The bank's back end on a free port with a fresh copy of its data, and a phone pointed at it.</summary>
    public abstract class Telefono : IDisposable
    {
        protected readonly Phone phone;
        protected readonly WebApplication servidor;
        protected readonly Banco banco;

        protected Telefono(bool conServidor = true)
        {
            if (conServidor)
            {
                var datos = Path.Combine(Path.GetTempPath(), "datos-" + Guid.NewGuid() + ".json");
                File.Copy(Path.Combine(AppContext.BaseDirectory, "datos.json"), datos);
                var puerto = PuertoLibre();
                servidor = ServidorBanco.Construir(new string[0], datos);
                servidor.Urls.Add("http://127.0.0.1:" + puerto);
                servidor.StartAsync().GetAwaiter().GetResult();
                banco = servidor.Services.GetRequiredService<Banco>();
                Environment.SetEnvironmentVariable("P2P_SERVIDOR", "http://127.0.0.1:" + puerto);
            }
            phone = new Phone();
        }

        static int PuertoLibre()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int puerto = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return puerto;
        }

        /// <summary>Launches the app and waits through the splash to the login screen.</summary>
        protected void AlLogin()
        {
            phone.Launch();
            phone.Wait(3.5);
            Assert.StartsWith("LoginActivity", phone.Screen());
        }

        protected string Texto(string id) => ((Android.Widget.TextView)phone.Find(id)).Text;

        public void Dispose()
        {
            phone.Dispose();
            servidor?.StopAsync().GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("P2P_SERVIDOR", null);
        }
    }
}
