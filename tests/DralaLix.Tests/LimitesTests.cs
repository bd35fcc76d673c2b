/*
 * Checks the limits screen against the signed-in user's data, the folding of its person and
 * merchant rows, and how the screen behaves offline, on exit, and after a long spell in the
 * background.
 */
using Android.Views;
using Xunit;

namespace DralaLix.Tests
{
    public class LimitesTests : Telefono
    {
        /// <summary>
        /// Counts a view as hidden when it is anything but Visible, so both Invisible and Gone
        /// count.
        /// </summary>
        bool Oculta(string id) => phone.Find(id).Visibility != ViewStates.Visible;

        [Fact]
        public void VerLimites()
        {
            AlLogin();
            Ingresar("pedro", "Clave123");
            Assert.Contains("screen: LimitesActivity", phone.Tap("imvLimites"));
            Assert.Equal("PEDRO PEREZ", Texto("tvNombAfiliado"));
            Assert.Equal("0412 1234567", Texto("tvNroTlfCel"));
            Assert.Equal("Bs. 500,00", Texto("tvMontoMaxTrans"));
            Assert.Equal("Bs. 2.000,00", Texto("tvMontoMaxDia"));
            Assert.Equal("10", Texto("tvNroTransDia"));
            Assert.Equal("Bs. 1.000,00", Texto("tvMontoMaxTransComer"));
            Assert.Equal("Bs. 3.000,00", Texto("tvMontoMaxDiaComer"));
            Assert.Equal("5", Texto("tvNroTransDiaComer"));
            // Before any header is tapped, the first row of each section is hidden.
            Assert.True(Oculta("tbRow04Per") && Oculta("tbRow07Comer"));

            // Tapping a section header opens its rows and switches its icon from mas to menos,
            // while the other section stays folded.
            phone.Tap("tvPagoPersonaLimit");
            var pantalla = phone.Screen();
            Assert.Contains("tvPagoPersonaLimit  TextView  \"Pago a Personas\"  [icons logoMELDAVIA menos]", pantalla);
            Assert.Contains("tvPagoComercoLimit  TextView  \"Pago a Comercios\"  [icons logoMELDAVIA mas]", pantalla);
            Assert.False(Oculta("tbRow04Per") || Oculta("tbRow05Per") || Oculta("tbRow06Per"));
            Assert.True(Oculta("tbRow07Comer") && Oculta("tbRow08Comer") && Oculta("tbRow09Comer"));

            // Opening the merchant section folds the person section again, so only one section is
            // open at a time.
            phone.Tap("tvPagoComercoLimit");
            Assert.True(Oculta("tbRow04Per") && Oculta("tbRow05Per") && Oculta("tbRow06Per"));
            Assert.False(Oculta("tbRow07Comer") || Oculta("tbRow08Comer") || Oculta("tbRow09Comer"));

            phone.Offline();
            Assert.Contains("toast: Disculpe no posee conexión a internet, verifique y vuelva a intentarlo", phone.Tap("imvPago"));
            phone.Online();
            Assert.Contains("dialog: DialogFragmentMsj", phone.Tap("imvSalir"));
            phone.Tap("imgCerrarDiagMELDAVIA");
            Assert.Contains("screen: ResumenActivity", phone.Tap("imvPago"));
            phone.Tap("imvLimites");
            phone.Home();
            // 181 seconds is just past the three minutes after which the inactivity dialog shows
            // on return.
            phone.Wait(181);
            phone.Return();
            Assert.StartsWith("DialogFragmentInactividad over LimitesActivity", phone.Screen());
            phone.Tap("imvCerrarPopupConfirmacion");
            Assert.Contains("screen: ResumenActivity", phone.Back());
            // Back on the summary, another 31 seconds must not move the app off it.
            phone.Wait(31);
            Assert.StartsWith("ResumenActivity", phone.Screen());
        }
    }
}
