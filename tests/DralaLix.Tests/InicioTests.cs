/*
 * Drives the app on a phone with no bank server: a launch from splash to the sign-in form, and the
 * checks the sign-in button makes before it needs the network.
 */
using Xunit;

namespace DralaLix.Tests
{
    public class InicioTests : Telefono
    {
        public InicioTests() : base(conServidor: false) { }

        [Fact]
        public void IniciarLaApp()
        {
            var salida = phone.Launch();
            Assert.Contains("screen: SplashActivity", salida);
            Assert.Contains("screen: MainActivity", salida);
            // The splash and main screens pass on their own; after 3.5 seconds the sign-in form is
            // expected on top.
            phone.Wait(3.5);
            var pantalla = phone.Screen();
            Assert.StartsWith("LoginActivity", pantalla);
            foreach (var id in new[] { "etUsuario", "etClave", "btOK", "btCancelar" })
            {
                // The screen dump puts two spaces around each view id, so the padding stops one id
                // from matching inside a longer one.
                Assert.Contains("  " + id + "  ", pantalla);
            }
        }

        [Fact]
        public void IngresarSinDatosNiRed()
        {
            AlLogin();
            Assert.Contains("toast: Por favor ingrese usuario y clave", phone.Tap("btOK"));
            phone.Offline();
            phone.Type("etUsuario", "pedro");
            phone.Type("etClave", "Clave123");
            // Empty fields are refused before the connection is looked at; the offline message
            // shows only once both fields are filled.
            Assert.Contains("toast: Disculpe no posee conexión a internet, verifique y vuelva a intentarlo", phone.Tap("btOK"));
        }
    }
}
