/*
 * Leaves the dynamic key screen in the background until the idle dialog appears. It checks that
 * closing the dialog returns to that screen, and that waiting 30 more ends on login.
 */
using Xunit;

namespace DralaLix.Tests
{
    public class InactividadTests : Telefono
    {
        [Fact]
        public void InactividadEnSegundoPlano()
        {
            AlLogin();
            Ingresar("pedro", "Clave123");
            phone.Tap("imvClaveDina");
            phone.Home();
            Assert.Contains("dialog: DialogFragmentInactividad", phone.Wait(181));
            phone.Return();
            Assert.StartsWith("DialogFragmentInactividad over GeneradorClaveActivity", phone.Screen());
            Assert.Contains("dialog closed: DialogFragmentInactividad", phone.Tap("imvCerrarPopupConfirmacion"));
            Assert.StartsWith("GeneradorClaveActivity", phone.Screen());
            Assert.Contains("screen: LoginActivity", phone.Wait(30));
            Assert.StartsWith("LoginActivity", phone.Screen());
        }
    }
}
