/*
 * Covers sign-in. Success shows the welcome toast and the account summary, and opens a session on
 * the bank. Each rejection (wrong key, unknown user, blocked, inactive, not affiliated) shows its
 * own toast, clears both fields and leaves no session in state "A". A second class starts without
 * the server, expects the communication error, then starts the server and signs in again.
 */
using Xunit;

namespace DralaLix.Tests
{
    public class IngresoTests : Telefono
    {
        [Fact]
        public void IniciarSesion()
        {
            AlLogin();
            var salida = Ingresar("pedro", "Clave123");
            Assert.Contains("dialog: progress \"Iniciando sesión...\"", salida);
            Assert.Contains("toast: Bienvenido(a), PEDRO PEREZ", salida);
            Assert.StartsWith("ResumenActivity", phone.Screen());
            Assert.Equal("PEDRO PEREZ", Texto("tvNombAfili"));
            // Only the last four digits of the account are shown, after "...".
            Assert.Equal("...7890", Texto("tvNroCtaAfili"));
            // Amounts use a dot between thousands and a comma before the cents.
            Assert.Equal("Bs. 1.500,00", Texto("tvMontoDisp"));
            Assert.Equal("Cuenta Corriente", Texto("tvTipoCta"));
            Assert.StartsWith("Último acceso: 01/12/2026", Texto("tvUltimoAcceso"));
            Assert.True(SesionAbierta("pedro"));
            phone.Home();
            phone.Wait(181);
            phone.Return();
            // Returning after the long background wait shows the idle dialog over the summary.
            Assert.StartsWith("DialogFragmentInactividad over ResumenActivity", phone.Screen());
        }

        [Theory]
        [InlineData("pedro", "otraclave", "Usuario o clave invalida, por favor verifique e intente nuevamente")]
        [InlineData("nadie", "Clave123", "Usuario o clave invalida, por favor verifique e intente nuevamente")]
        [InlineData("carlos", "Clave654", "Su usuario se encuentra bloqueado, por favor comuniquese con su banco")]
        [InlineData("rosa", "Clave111", "Su usuario se encuentra inactivo, por favor comuniquese con su banco")]
        [InlineData("jose", "Clave222", "Usted no se encuentra afiliado al servicio Pago Movil Comercios")]
        public void IngresoRechazado(string usuario, string clave, string mensaje)
        {
            AlLogin();
            Assert.Contains("toast: " + mensaje, Ingresar(usuario, clave));
            Assert.StartsWith("LoginActivity", phone.Screen());
            Assert.Equal("", Texto("etUsuario"));
            Assert.Equal("", Texto("etClave"));
            // Checks every session on the bank, not only this user's.
            Assert.DoesNotContain(banco.Sesiones, s => s.Estado == "A");
        }
    }

    public class IngresoSinServidorTests : Telefono
    {
        /// <summary>
        /// The base is built without starting the server; the test starts it later through
        /// servidor.
        /// </summary>
        public IngresoSinServidorTests() : base(iniciarServidor: false) { }

        [Fact]
        public void IngresoSinServidorYReintento()
        {
            AlLogin();
            var salida = Ingresar("pedro", "Clave123");
            Assert.Contains("toast: Error de comunicación con el servidor, intente nuevamente", salida);
            Assert.StartsWith("LoginActivity", phone.Screen());
            // Blocks until StartAsync finishes, so the server is listening before the retry.
            servidor.StartAsync().GetAwaiter().GetResult();
            Assert.Contains("toast: Bienvenido(a), PEDRO PEREZ", Ingresar("pedro", "Clave123"));
        }
    }
}
