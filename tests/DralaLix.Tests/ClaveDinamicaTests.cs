/*
 * Drives the dynamic key screen on the simulated phone and checks each key shown against the code
 * the bank object stores for the user's RIF on the "CLAVE" channel. One test generates twice and
 * expects a fresh stored code each time. The other takes the session over from the bank side
 * first, and expects a return to login with no key stored.
 */
using System.Linq;
using Server;
using Xunit;

namespace DralaLix.Tests
{
    public class ClaveDinamicaTests : Telefono
    {
        /// <summary>
        /// SingleOrDefault gives null when no key exists and throws if there are two, so after a
        /// second tap the stored key must have been replaced, not added.
        /// </summary>
        CodigoOTP ClaveDe(string usuario) => banco.Codigos.SingleOrDefault(c => c.Rif == ClienteDe(usuario).Rif && c.Canal == "CLAVE");

        [Fact]
        public void GenerarClaveDinamica()
        {
            AlLogin();
            Ingresar("pedro", "Clave123");
            Assert.Contains("screen: GeneradorClaveActivity", phone.Tap("imvClaveDina"));
            Assert.Equal("", Texto("etClaveShow"));
            phone.Tap("bttGenerar");
            var primera = ClaveDe("pedro");
            // The screen spaces the digits, so a stored "4821" is expected as "4 8 2 1".
            Assert.Equal(string.Join(" ", primera.Valor.ToCharArray()), Texto("etClaveShow"));
            phone.Tap("bttGenerar");
            var segunda = ClaveDe("pedro");
            // NotSame only proves a new object, not different digits.
            Assert.NotSame(primera, segunda);
            Assert.Equal(string.Join(" ", segunda.Valor.ToCharArray()), Texto("etClaveShow"));
            phone.Home();
            phone.Wait(181);
            phone.Return();
            phone.Tap("imvCerrarPopupConfirmacion");
            Assert.Contains("screen: ResumenActivity", phone.Tap("imgBackResumen"));
            phone.Wait(31);
            Assert.StartsWith("ResumenActivity", phone.Screen());
        }

        [Fact]
        public void ClaveConLaSesionCerradaVuelveAlLogin()
        {
            AlLogin();
            Ingresar("pedro", "Clave123");
            phone.Tap("imvClaveDina");
            // Takes the same lock the server's route handler holds, so this sign-in cannot
            // interleave with a request being served.
            lock (banco)
            {
                // Signing in again for the same user, as another device would, is what makes the
                // app's next request find its session taken.
                banco.IniciarSesion(new LoginHome { UserName = "pedro", HashApp = ClienteDe("pedro").HashClave });
            }
            var salida = phone.Tap("bttGenerar");
            Assert.Contains("toast: Sesión se encuentra activa en otro dispositivo, la aplicación se cerrara.", salida);
            Assert.StartsWith("LoginActivity", phone.Screen());
            Assert.Null(ClaveDe("pedro"));
        }
    }
}
