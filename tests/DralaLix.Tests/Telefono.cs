/*
 * Gives each test its own bank server and a fresh phone pointed at it. The server listens on a
 * free loopback port and uses a temporary copy of datos.json, and its address is published through
 * the P2P_SERVIDOR environment variable. The helpers drive the login screen and read the server's
 * Banco state to check customers and sessions. Dispose stops the server and clears the variable.
 * Test parallelization is disabled because that variable belongs to the whole process, so
 * concurrent tests would overwrite each other's server address.
 */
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

        protected Telefono(bool conServidor = true, bool iniciarServidor = true)
        {
            // When conServidor is false, servidor and banco stay null, so ClienteDe and
            // SesionAbierta would throw and only the phone is usable.
            if (conServidor)
            {
                // A GUID-named copy gives every test its own data file, so the datos.json next to
                // the test binaries stays unchanged between runs.
                var datos = Path.Combine(Path.GetTempPath(), "datos-" + Guid.NewGuid() + ".json");
                File.Copy(Path.Combine(AppContext.BaseDirectory, "datos.json"), datos);
                var puerto = PuertoLibre();
                servidor = ServidorBanco.Construir(new string[0], datos);
                servidor.Urls.Add("http://127.0.0.1:" + puerto);
                banco = servidor.Services.GetRequiredService<Banco>();
                // This is set before the phone is created at the end of the constructor.
                Environment.SetEnvironmentVariable("P2P_SERVIDOR", "http://127.0.0.1:" + puerto);
                // Passing false builds the server and its Banco but leaves it not listening.
                if (iniciarServidor)
                {
                    servidor.StartAsync().GetAwaiter().GetResult();
                }
            }
            phone = new Phone();
        }

        protected Cliente ClienteDe(string usuario) => banco.Clientes.Single(c => c.Usuario == usuario);

        /// <summary>
        /// A session counts as open only if its Rif matches the user's customer and its Estado is
        /// "A".
        /// </summary>
        protected bool SesionAbierta(string usuario) => banco.Sesiones.Any(s => s.Rif == ClienteDe(usuario).Rif && s.Estado == "A");

        /// <summary>Signs in from the login screen; answers what the phone printed.</summary>
        protected string Ingresar(string usuario, string clave)
        {
            phone.Type("etUsuario", usuario);
            phone.Type("etClave", clave);
            return phone.Tap("btOK");
        }

        static int PuertoLibre()
        {
            // Port 0 makes the OS choose an unused loopback port, and the listener is stopped
            // right away so the server can bind it.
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
            // The null-conditional covers fixtures built without a server.
            servidor?.StopAsync().GetAwaiter().GetResult();
            // Clearing the variable keeps the next test from seeing this test's server address.
            Environment.SetEnvironmentVariable("P2P_SERVIDOR", null);
        }
    }
}
