/*
 * Covers frequent payments: saving a payee while paying, the overwrite question for a known payee,
 * listing, searching and filtering, deleting, and paying a saved payee. A shared base adds helpers
 * that sign in, open the list, read payee names from the screen dump and run a full payment with
 * the save box ticked. Each test class builds its server without starting it, adds middleware that
 * can abort chosen bank routes, and only then starts it. The tests read the in-memory bank's
 * favourites, transactions and codes directly to check what the server stored.
 */
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace DralaLix.Tests
{
    /// <summary>The phone at pedro's frequent payments: opening them, reading the list, paying with "Agregar a favoritos".</summary>
    public abstract class TelefonoFavoritos : Telefono
    {
        /// <summary>
        /// Passes the flag on, so a subclass can add middleware before the server starts.
        /// </summary>
        protected TelefonoFavoritos(bool iniciarServidor = true) : base(iniciarServidor: iniciarServidor) { }

        /// <summary>Signs in (pedro by default) and opens the frequent payments from the summary; answers what the phone printed.</summary>
        protected string AbrirFavoritos(string usuario = "pedro", string clave = "Clave123")
        {
            AlLogin();
            Ingresar(usuario, clave);
            // The 2.5-second wait lets the list request finish; its output is joined to the tap's,
            // so toasts and dialogs from both are returned.
            return phone.Tap("imvPagoFrecu") + "\n" + phone.Wait(2.5);
        }

        /// <summary>The payees' names as the list shows them, row by row.</summary>
        protected string[] Nombres() => phone.Screen().Split('\n')
            .Where(l => l.Contains("nombreBeneficiarioPagoMovilTelefonViewADesing") || l.Contains("tvBeneficiarioPagoFre"))
            .Select(l => l.Substring(l.IndexOf('"') + 1).TrimEnd().TrimEnd('"')).ToArray();

        /// <summary>From the summary, pays 10,50 to a person with "Agregar a favoritos" ticked, through the one-time code,
        /// until the receipt or the overwrite question; answers what the phone printed.</summary>
        protected string PagarGuardando(int operadora, string numero, string nombre, string cedula, int entidad)
        {
            // Spinners are set by position, not by text. Item 1 of spnTipoCed gives the V prefix,
            // as the stored cedula in GuardarAlPagar shows.
            phone.Tap("imvPagoNuevo");
            phone.Pick("spnTlfCel", operadora);
            phone.Type("etTlfDest", numero);
            phone.Type("etBenef", nombre);
            phone.Pick("spnTipoCed", 1);
            phone.Type("etCedRifDest", cedula);
            phone.Pick("spnBanco", entidad);
            phone.Type("etMonto", "10,50");
            phone.Type("etConcepto", "cena");
            phone.Check("checkAddFavoritos");
            phone.Tap("imvPagoCon");
            phone.Tap("ok");
            phone.Wait(1.2);
            phone.Pick("spCanales", 1);
            // Last picks the newest code issued to the user, so an older code left by an earlier
            // step is not used.
            phone.Type("etToken01", banco.Codigos.Last(c => c.Rif == ClienteDe("pedro").Rif).Valor);
            // The 2.5-second wait lets the save request that follows the payment report back.
            return phone.Tap("imvRecuperar") + "\n" + phone.Wait(2.5);
        }
    }

    public class PagoFrecuenteTests : TelefonoFavoritos
    {
        // Set by a test to drop the line to the bank while the payment is sent.
        bool lineaCaida;

        public PagoFrecuenteTests() : base(false)
        {
            // The flag is read on every request, so a test can switch the fault on and off
            // mid-flow. Only PayWithData calls are cut, by aborting the connection with no reply.
            servidor.Use(async (contexto, siguiente) =>
            {
                if (lineaCaida && contexto.Request.Path.Value.Contains("PayWithData"))
                {
                    contexto.Abort();
                    return;
                }
                await siguiente();
            });
            // Waits for the server to start before the test body runs.
            servidor.StartAsync().GetAwaiter().GetResult();
        }

        [Fact]
        public void GuardarAlPagar()
        {
            AlLogin();
            Ingresar("pedro", "Clave123");
            PagarGuardando(1, "7654321", "Jose Rodriguez", "11222333", 2);
            Assert.StartsWith("ReciboTransActivity", phone.Screen());
            Assert.Equal("Jose Rodriguez", Texto("tvBenef"));
            // Single proves the payment saved exactly one favourite for that number; operator item
            // 1 and the typed digits show as 0412 7654321.
            var favorito = Assert.Single(banco.Favoritos, f => f.Telefono == "0412 7654321");
            // The favourite is stored as owner, bank code, name, V-prefixed cedula and type "0";
            // entidad item 2 maps to bank code 0102.
            Assert.Equal(("V12345678", "0102", "Jose Rodriguez", "V11222333", "0"),
                (favorito.Cliente, favorito.Banco, favorito.Nombre, favorito.Cedula, favorito.Tipo));
        }

        /// <summary>
        /// Three outcomes for a payee already saved: accept overwrites the stored name with the
        /// typed one, cancel keeps the old name, and accept with the server stopped shows a save
        /// error and keeps the old name.
        /// </summary>
        [Theory]
        [InlineData("dlAceptar", "Maria de los Angeles", false)]
        [InlineData("dlCancelar", "MARIA GOMEZ", false)]
        [InlineData("dlAceptar", "MARIA GOMEZ", true)]
        public void BeneficiarioExistente(string boton, string nombreGuardado, bool sinServidor)
        {
            AlLogin();
            Ingresar("pedro", "Clave123");
            Assert.Contains("dialog: DialogFragmentExisteFre", PagarGuardando(2, "1234567", "Maria de los Angeles", "87654321", 1));
            Assert.StartsWith("DialogFragmentExisteFre", phone.Screen());
            Assert.Equal("El Beneficiario ya existe ¿Desea sobrescribir los datos?", Texto("tvMsgUpdateFavo"));
            if (sinServidor)
            {
                // Stopping the server only after the question is up makes the overwrite call fail,
                // while the payment before it has already gone through.
                servidor.StopAsync().GetAwaiter().GetResult();
            }
            // The save-error toast must appear in the stopped-server case and only there.
            Assert.Equal(sinServidor, phone.Tap(boton).Contains("toast: Error en proceso de guardado de datos"));
            phone.Wait(1.2);
            Assert.StartsWith("ReciboTransActivity", phone.Screen());
            var favorito = Assert.Single(banco.Favoritos, f => f.Telefono == "0414 1234567");
            Assert.Equal((nombreGuardado, "V87654321", "0"), (favorito.Nombre, favorito.Cedula, favorito.Tipo));
            // Whatever was answered, the bank still holds two favourites, so no duplicate is added
            // for the known number.
            Assert.Equal(2, banco.Favoritos.Count);
        }

        [Fact]
        public void ListarFavoritos()
        {
            var salida = AbrirFavoritos();
            Assert.Contains("dialog: progress \"Obteniendo listado de favoritos...\"", salida);
            Assert.StartsWith("PagoFrecuenteActivity", phone.Screen());
            Assert.Equal("PEDRO PEREZ", Texto("tvNombAfili"));
            // Names come back in list order, with the merchant first.
            Assert.Equal(new[] { "BODEGA LA ESQUINA C A", "MARIA GOMEZ" }, Nombres());
            Assert.Contains("\"0414 1234567           0000 Entidad Ejemplo\"", phone.Screen());
            // Left for the summary, the screen's timers stop: no sign-out while the app is briefly away.
            phone.Wait(57);
            phone.Back();
            phone.Wait(105);
            phone.Home();
            phone.Wait(20);
            phone.Return();
            // None of the stretches of 57, 105, 20 and 35 seconds reaches three minutes on its
            // own, although together they add up to 217, and no sign-in screen appears.
            Assert.DoesNotContain("screen: LoginActivity", phone.Wait(35));
            // Three minutes in the background: the inactivity dialog is there on return.
            phone.Tap("imvPagoFrecu");
            phone.Wait(2.5);
            phone.Home();
            phone.Wait(181);
            phone.Return();
            Assert.StartsWith("DialogFragmentInactividad over PagoFrecuenteActivity", phone.Screen());
        }

        [Fact]
        public void ListarSinFavoritos()
        {
            // A user with no favourites gets a toast and stays on the summary instead of seeing an
            // empty list.
            Assert.Contains("toast: No existen registros que mostrar", AbrirFavoritos("maria", "Clave456"));
            Assert.StartsWith("ResumenActivity", phone.Screen());
        }

        [Fact]
        public void BuscarYFiltrar()
        {
            AbrirFavoritos();
            phone.Type("edtBenefBusq", "mar");
            // "mar" matches only the person's upper-case name, so the search matches name
            // fragments regardless of case.
            Assert.Equal(new[] { "MARIA GOMEZ" }, Nombres());
            phone.Tap("listDatosWidget", 0);
            phone.Type("edtBenefBusq", "");
            // The part of the dump before "row 1" holds the header and row 0, so after the tap and
            // the cleared search, the first row must not be ticked.
            Assert.DoesNotContain("[checked]", phone.Screen().Split("row 1")[0]);
            // Choosing item 2 of the type spinner empties the search box and leaves only the
            // merchant.
            phone.Pick("spinnerTipoCuenta", 2);
            Assert.Equal("", Texto("edtBenefBusq"));
            Assert.Equal(new[] { "BODEGA LA ESQUINA C A" }, Nombres());
            phone.Type("edtBenefBusq", "a");
            // "a" appears in both names, yet only the merchant is shown, so the search works
            // inside the type filter.
            Assert.Equal(new[] { "BODEGA LA ESQUINA C A" }, Nombres());
        }

        [Fact]
        public void EliminarFavorito()
        {
            AbrirFavoritos();
            // Delete with nothing chosen is refused with a toast before any dialog opens.
            Assert.Contains("toast: No ha seleccionado ningún favorito para eliminar", phone.Tap("imgEliminarPago"));
            phone.Tap("listDatosWidget", 1);
            Assert.Contains("chekBoxElementosPagoFre  RadioButton  \"\"  [checked]", phone.Screen());
            Assert.Contains("dialog: DialogFragmentDelete", phone.Tap("imgEliminarPago"));
            Assert.Equal("¿Desea eliminar el favorito seleccionado?", Texto("tvShowMessajeMELDAVIA"));
            phone.Tap("imgCerrarDiagMELDAVIA");
            // Closing the question with the close icon leaves the bank's favourites untouched.
            Assert.Equal(2, banco.Favoritos.Count);
            phone.Tap("imgEliminarPago");
            phone.Tap("imgSalirDiagMELDAVIA");
            Assert.Equal(new[] { "BODEGA LA ESQUINA C A" }, Nombres());
            // Confirming removes the row from the list and the favourite from the bank.
            Assert.DoesNotContain(banco.Favoritos, f => f.Nombre == "MARIA GOMEZ");
        }

        /// <summary>
        /// Row 0 is the merchant, paid as P2C against a RIF; row 1 is the person, paid as P2P
        /// against a cedula.
        /// </summary>
        [Theory]
        [InlineData(0, "BODEGA LA ESQUINA C A", "RIF del Beneficiario", "P2C", "J401234567")]
        [InlineData(1, "MARIA GOMEZ", "Cédula del Beneficiario", "P2P", "V87654321")]
        public void PagarFavorito(int fila, string nombre, string tituloCedula, string servicio, string rif)
        {
            AbrirFavoritos();
            Assert.Contains("toast: No ha seleccionado ningún favorito para realizar pago", phone.Tap("imgNuevoPago"));
            phone.Tap("listDatosWidget", fila);
            phone.Tap("imgNuevoPago");
            Assert.StartsWith("PagoFreDatosActivity", phone.Screen());
            Assert.Equal(nombre, Texto("tvBeneficiario"));
            Assert.Equal(tituloCedula, Texto("tvCanalPago"));
            // Three minutes in the background (one row is enough: both take the same screen).
            if (fila == 1)
            {
                phone.Home();
                phone.Wait(181);
                phone.Return();
                Assert.StartsWith("DialogFragmentInactividad over PagoFreDatosActivity", phone.Screen());
                phone.Tap("imvCerrarPopupConfirmacion");
            }
            // On the first try the PayWithData call is aborted, which the app reports as a payment
            // error toast.
            lineaCaida = true;
            phone.Type("etMontoPagar", "12,00");
            phone.Type("etConcepto", "pan");
            phone.Tap("imvContinuar");
            Assert.Contains("toast: Error en proceso de pago, por favor intente mas tarde", phone.Tap("ok") + phone.Wait(1.2));
            lineaCaida = false;
            // 1200,00 is over the per-operation limit, so the bank's refusal comes in a message
            // dialog, which buttonOk dismisses.
            phone.Type("etMontoPagar", "1200,00");
            phone.Tap("imvContinuar");
            Assert.Contains("dialog: DialogFragmentMsj01", phone.Tap("ok") + phone.Wait(1.2));
            phone.Tap("buttonOk");
            phone.Type("etMontoPagar", "12,00");
            // With 12,00 the confirmation dialog shows again and the payment goes through to the
            // receipt.
            Assert.Contains("dialog: DialogConfirPago", phone.Tap("imvContinuar"));
            phone.Tap("ok");
            phone.Wait(1.2);
            Assert.StartsWith("ReciboTransActivity", phone.Screen());
            Assert.Equal(nombre, Texto("tvBenef"));
            var pago = banco.Transacciones.Last();
            // The last transaction carries the row's service, the payee's RIF or cedula, and 12 as
            // a decimal.
            Assert.Equal((servicio, rif, 12m), (pago.Servicio, pago.RifReceptor, pago.Monto));
        }
    }

    public class PagoFrecuenteSinComunicacionTests : TelefonoFavoritos
    {
        /// <summary>
        /// Aborts every call to the add-favourite route, so the payment succeeds while saving the
        /// payee fails.
        /// </summary>
        public PagoFrecuenteSinComunicacionTests() : base(false)
        {
            servidor.Use(async (contexto, siguiente) =>
            {
                if (contexto.Request.Path.Value.EndsWith("FrequentPay/AddFrequentPay"))
                {
                    contexto.Abort();
                    return;
                }
                await siguiente();
            });
            servidor.StartAsync().GetAwaiter().GetResult();
        }

        [Fact]
        public void GuardadoSinComunicacion()
        {
            AlLogin();
            Ingresar("pedro", "Clave123");
            Assert.Contains("toast: Error en proceso de guardado de datos", PagarGuardando(1, "7654321", "Jose Rodriguez", "11222333", 2));
            Assert.StartsWith("ReciboTransActivity", phone.Screen());
            // The failed save leaves the favourite count at two.
            Assert.Equal(2, banco.Favoritos.Count);
        }
    }
}
