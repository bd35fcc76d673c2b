/*
 * Exercises the transaction history screen against the in-process bank. Payments are made directly
 * on the bank object, then the rows the screen shows are scraped from the phone's text dump and
 * compared as strings. The tests cover the row format and order, the direction and person/merchant
 * filters, a month period against the last-20 view, an empty month, leaving by the exit image or
 * by back, and idle timing. Items, Filas and Mes turn spinners, rows and month offsets into the
 * text the assertions compare.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Widget;
using Server;
using Xunit;

namespace DralaLix.Tests
{
    public class HistorialTests : Telefono
    {
        /// <summary>
        /// Indexed with Month - 1, so entry 0 is January.
        /// </summary>
        static readonly string[] Meses = { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };
        /// <summary>
        /// Invariant culture keeps the slashes whatever the machine culture is. Hoy.Substring(2) is
        /// "/MM/yyyy", which ends every row of the current month.
        /// </summary>
        static readonly string Hoy = DateTime.Today.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

        [Fact]
        public void VerHistorial()
        {
            AlLogin();
            Ingresar("pedro", "Clave123");
            string referencia = Pagar("pedro", "P2P", "0414 1234567", "V87654321", "12,34");
            Assert.Contains("screen: ConsultaActivity", phone.Tap("imvConsulta"));
            Assert.Equal("PEDRO PEREZ", Texto("tvNombAfili"));
            Assert.StartsWith("Último acceso: 01/12/2026", Texto("tvUltimoAcceso"));
            // The period spinner lists the last-20 view first, then the current month and the four
            // before it, newest first.
            Assert.Equal(new[] { "Últ. 20 Movimientos" }.Concat(Enumerable.Range(0, 5).Select(i => Mes(i))), Items("spPeriodosBusq"));
            // Assert.Equal compares sequences, so the same rows in another position fail.
            Assert.Equal(new[]
            {
                "Pago Enviado " + referencia + " | 0414 1234567 Entidad Ejemplo | Bs. 12,34 " + Hoy,
                "Pago Enviado 00000104 | 0416 1112222 Banco Andino | Bs. 40,00 07/12/2026",
                "Pago Recibido 00000102 | 0414 1234567 Entidad Ejemplo | Bs. 25,50 02/12/2026",
                "Pago Enviado 00000101 | 0414 1234567 Entidad Ejemplo | Bs. 50,00 20/11/2026",
                "Pago Enviado 00000103 | 0426 1234567 Entidad Ejemplo | Bs. 120,00 05/12/2026"
            }, Filas());

            phone.Tap("imvSalir");
            phone.Tap("imgSalirDiagMELDAVIA");
            AlLogin();
            Ingresar("maria", "Clave456");
            phone.Tap("imvConsulta");
            // The same payment appears as received for the payee, with the payer's phone in the
            // row.
            Assert.Equal("Pago Recibido " + referencia + " | 0412 1234567 Entidad Ejemplo | Bs. 12,34 " + Hoy, Filas()[0]);
        }

        [Fact]
        public void FiltrarMovimientos()
        {
            AlHistorial();
            Assert.Equal(new[] { "Todos", "Recibidos", "Enviados" }, Items("spTransTipoCons"));
            Assert.Equal(new[] { "Seleccione", "Personas", "Comercios" }, Items("spTipoCons"));
            // In spTransTipoCons, index 0 is all, 1 is received and 2 is sent. In spTipoCons, 1 is
            // persons and 2 is merchants.
            phone.Pick("spTransTipoCons", 1);
            Assert.Equal(new[] { "Pago Recibido 00000102" }, Referencias());
            phone.Pick("spTransTipoCons", 2);
            Assert.Equal(new[] { "Pago Enviado 00000104", "Pago Enviado 00000103", "Pago Enviado 00000101" }, Referencias());
            // Both filters apply together: sent and merchants leaves only the payment to the 0426
            // number.
            phone.Pick("spTipoCons", 2);
            Assert.Equal(new[] { "Pago Enviado 00000103" }, Referencias());
            phone.Pick("spTipoCons", 1);
            Assert.Equal(new[] { "Pago Enviado 00000104", "Pago Enviado 00000101" }, Referencias());
            // Setting direction back to all lists all four rows, the merchant one included, even
            // though the type spinner was last left on persons.
            phone.Pick("spTransTipoCons", 0);
            Assert.Equal(new[] { "Pago Enviado 00000104", "Pago Enviado 00000103", "Pago Recibido 00000102", "Pago Enviado 00000101" }, Referencias());
        }

        [Fact]
        public void PeriodoDelMesFrenteAUltimos20()
        {
            AlLogin();
            Ingresar("pedro", "Clave123");
            string persona = "Pago Enviado " + Pagar("pedro", "P2P", "0414 1234567", "V87654321", "10,00") + " | 0414 1234567 Entidad Ejemplo | Bs. 10,00 " + Hoy;
            // An amount sent as "1000,00" is shown as "1.000,00", with a dot between thousands.
            string comercio = "Pago Enviado " + Pagar("pedro", "P2C", "0426 1234567", "J401234567", "1000,00") + " | 0426 1234567 Entidad Ejemplo | Bs. 1.000,00 " + Hoy;
            phone.Tap("imvConsulta");
            var ultimos20 = Filas();
            Assert.Contains(persona, ultimos20);
            Assert.Contains(comercio, ultimos20);

            phone.Pick("spPeriodosBusq", 1);
            Assert.Equal(Mes(0), ((Spinner)phone.Find("spPeriodosBusq")).SelectedItem.ToString());
            // The month view must keep the last-20 rows of this month in the same order, and drop
            // the rest.
            Assert.Equal(ultimos20.Where(f => f.EndsWith(Hoy.Substring(2))), Filas());

            phone.Pick("spTipoCons", 1);
            var personas = Filas();
            Assert.Contains(persona, personas);
            Assert.DoesNotContain(comercio, personas);
            Assert.All(personas, f => Assert.EndsWith(Hoy.Substring(2), f));
            // Fails if the person filter lists any row twice.
            Assert.Equal(personas.Distinct(), personas);
        }

        [Fact]
        public void PeriodoSinMovimientos()
        {
            AlHistorial();
            // Spinner position i shows the month i - 1 back (position 1 is this month, position 3
            // two months ago). This picks the first of the five months with no transaction. First
            // throws if every one of them has a transaction.
            int vacio = Enumerable.Range(1, 5).First(i => !banco.Transacciones.Any(t => t.Fecha.ToString("MM/yyyy") == DateTime.Today.AddMonths(1 - i).ToString("MM/yyyy")));
            var salida = phone.Pick("spPeriodosBusq", vacio);
            Assert.Contains("toast: No existen movimientos persona registrados", salida);
            Assert.Contains("toast: No existen movimientos de comercio registrados", salida);
            Assert.Empty(Filas());
        }

        [Fact]
        public void SalirConLaImagen()
        {
            AlHistorial();
            Assert.Contains("dialog: DialogFragmentMsj", phone.Tap("imvSalir"));
            Assert.Equal("¿Desea Salir?", Texto("tvShowMessajeMELDAVIA"));
            phone.Tap("imgCerrarDiagMELDAVIA");
            Assert.StartsWith("ConsultaActivity", phone.Screen());
            phone.Tap("imvSalir");
            // The exit dialog's confirm image ends the app and closes the user's session on the
            // bank.
            Assert.Contains("ended", phone.Tap("imgSalirDiagMELDAVIA"));
            Assert.Equal("home screen", phone.Screen());
            Assert.False(SesionAbierta("pedro"));
        }

        [Fact]
        public void AtrasVuelveAlResumen()
        {
            AlHistorial();
            Assert.Contains("screen: ResumenActivity", phone.Back());
            Assert.Equal("PEDRO PEREZ", Texto("tvNombAfili"));
            // Back only leaves the screen; the session stays open.
            Assert.True(SesionAbierta("pedro"));
        }

        [Fact]
        public void InactividadConToquesYEnSegundoPlano()
        {
            AlHistorial();
            // The pick between two 91 waits resets the idle count, so no dialog appears even
            // though the waits add up to 182. In the background a single 95 wait is enough.
            phone.Wait(91);
            phone.Pick("spTransTipoCons", 1);
            Assert.DoesNotContain("dialog: DialogFragmentInactividad", phone.Wait(91));
            phone.Home();
            Assert.Contains("dialog: DialogFragmentInactividad", phone.Wait(95));
            phone.Return();
            Assert.StartsWith("DialogFragmentInactividad over ConsultaActivity", phone.Screen());
        }

        void AlHistorial()
        {
            AlLogin();
            Ingresar("pedro", "Clave123");
            Assert.Contains("screen: ConsultaActivity", phone.Tap("imvConsulta"));
        }

        /// <summary>A payment made on the bank's side while the payer is signed in; answers its reference.</summary>
        string Pagar(string usuario, string servicio, string telefono, string cedula, string monto)
        {
            Cliente emisor = ClienteDe(usuario);
            lock (banco)
            {
                // servicio is "P2P" for a person or "P2C" for a merchant, the values the LoadPay
                // and AnotherLoadPay routes pass.
                return banco.Pagar(new PayWithData
                {
                    IdUserEmisor = emisor.Rif,
                    CelNumberUserEmisor = emisor.Telefono,
                    CelNumberUserReceptor = telefono,
                    IdUserReceptor = cedula,
                    AmountSend = monto,
                    AccountEmisor = emisor.Cuenta,
                    AccountReceptor = "00000000000000000000",
                    DescripTrans = "prueba"
                }, servicio)["ibsPagoAutoriOUT"];
            }
        }

        /// <summary>
        /// atras counts months back from today; AddMonths carries the year, so going back from
        /// January gives December of the year before.
        /// </summary>
        static string Mes(int atras)
        {
            DateTime mes = DateTime.Today.AddMonths(-atras);
            return Meses[mes.Month - 1] + " " + mes.Year;
        }

        string[] Items(string id)
        {
            var spinner = (Spinner)phone.Find(id);
            // Reads every entry in spinner order through GetItemAtPosition.
            return Enumerable.Range(0, spinner.Count).Select(i => spinner.GetItemAtPosition(i).ToString()).ToArray();
        }

        /// <summary>The history rows on the screen, each as "type reference | phone bank | amount date".</summary>
        string[] Filas()
        {
            // "." does not cross line breaks, so each group holds one TextView's quoted text, and
            // \s+ spans the breaks between the three views of a row.
            return Regex.Matches(phone.Screen(), "tvTipoTransCodRef  TextView  \"(.*)\"\\s+tvNroCelTransBanco  TextView  \"(.*)\"\\s+tvMontoFecha  TextView  \"(.*)\"")
                .Select(m => m.Groups[1].Value + " | " + m.Groups[2].Value + " | " + m.Groups[3].Value).ToArray();
        }

        /// <summary>
        /// Keeps the part before the first " | ", the type and reference.
        /// </summary>
        string[] Referencias() => Filas().Select(f => f.Split(" | ")[0]).ToArray();
    }
}
