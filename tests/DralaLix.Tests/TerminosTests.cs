/*
 * End-to-end tests that drive the phone through login, acceptance of the terms, the antifraud
 * block on new payments, and the exit dialogs. Each test checks what the phone printed and, where
 * it matters, the server's Banco state. xUnit creates a new class instance per test, so every test
 * gets its own Telefono with a fresh server and data copy.
 */
using Xunit;

namespace DralaLix.Tests
{
    public class TerminosTests : Telefono
    {
        [Fact]
        public void AceptarTerminos()
        {
            AlLogin();
            var salida = Ingresar("luis", "Clave789");
            Assert.Contains("screen: TerminosActivity", salida);
            // The terms PDF must be on screen before btOK accepts it.
            Assert.Contains("pdfTerminosView  PDFView  \"terminos_condiciones_1.pdf, 1 page\"", phone.Screen());
            Assert.Contains("screen: ResumenActivity", phone.Tap("btOK"));
            // Acceptance is stored on the server's customer record, not only shown in the UI.
            Assert.True(ClienteDe("luis").Terminos);
            Assert.StartsWith("ResumenActivity", phone.Screen());
        }

        [Fact]
        public void RechazarTerminos()
        {
            AlLogin();
            Ingresar("luis", "Clave789");
            var salida = phone.Tap("btCancelar");
            Assert.Contains("toast: Debe aceptar los Términos y Condiciones para ingresar", salida);
            Assert.StartsWith("LoginActivity", phone.Screen());
            // Rejecting sends the user back to login with the flag still false and no session left
            // open.
            Assert.False(ClienteDe("luis").Terminos);
            Assert.False(SesionAbierta("luis"));
        }
    }

    public class AntifraudeTests : Telefono
    {
        [Fact]
        public void ClienteBloqueadoNoPaga()
        {
            AlLogin();
            Ingresar("ana", "Clave321");
            // With "ana", tapping a new payment opens the block dialog instead of the payment
            // flow, and dismissing it returns to the summary.
            Assert.Contains("dialog: DialogFragmentMsj01", phone.Tap("imvPagoNuevo"));
            Assert.Contains("Sus mecanismos de verificación se encuentran bloqueados", Texto("tv_mensaje"));
            phone.Tap("buttonOk");
            Assert.StartsWith("ResumenActivity", phone.Screen());
        }
    }

    public class SalirTests : Telefono
    {
        [Fact]
        public void SalirDesdeElLogin()
        {
            AlLogin();
            phone.Type("etUsuario", "pedro");
            Assert.Contains("dialog: DialogFragmentMsj", phone.Tap("btCancelar"));
            Assert.Equal("¿Desea Salir?", Texto("tvShowMessajeMELDAVIA"));
            phone.Tap("imgCerrarDiagMELDAVIA");
            Assert.StartsWith("LoginActivity", phone.Screen());
            // Closing the exit dialog keeps the login screen but empties the user field typed
            // earlier.
            Assert.Equal("", Texto("etUsuario"));
            phone.Tap("btCancelar");
            Assert.Contains("ended", phone.Tap("imgSalirDiagMELDAVIA"));
            Assert.Equal("home screen", phone.Screen());
        }

        [Fact]
        public void SalirDesdeElResumen()
        {
            AlLogin();
            Ingresar("pedro", "Clave123");
            // Back on the summary asks to exit as well. Closing the dialog keeps the session open,
            // and exiting through imvSalir closes it on the server.
            Assert.Contains("dialog: DialogFragmentMsj", phone.Back());
            phone.Tap("imgCerrarDiagMELDAVIA");
            Assert.StartsWith("ResumenActivity", phone.Screen());
            Assert.True(SesionAbierta("pedro"));
            phone.Tap("imvSalir");
            Assert.Contains("ended", phone.Tap("imgSalirDiagMELDAVIA"));
            Assert.False(SesionAbierta("pedro"));
        }
    }
}
