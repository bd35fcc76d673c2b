/*
 * Exercises a single payment from the summary to the receipt: form checks, confirmation, the
 * one-time code by SMS or e-mail, rejections, filling the payee from a QR code or from contacts,
 * sharing the receipt, sign-out, inactivity and the token SMS. Before the server starts, the
 * constructor adds middleware driven by three fields, so a test can cut PayWithData, answer a
 * route with plain text in place of the bank's JSON, or slow the payment reply. The helpers chain:
 * AlPago signs in and opens the form, Llenar fills it, PedirCodigo confirms and reads the code the
 * in-memory bank issued, and IngresarCodigo types the code and returns what the phone printed.
 * Balances and transactions are then read straight from the bank.
 */
using System;
using System.IO;
using System.Linq;
using Android.Widget;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Server;
using Xunit;

namespace DralaLix.Tests
{
    public class PagoTests : Telefono
    {
        /// <summary>
        /// The same text is shown for a wrong code and for an expired one.
        /// </summary>
        const string ClaveInvalida = "La clave de transacciones dinámica ingresada, no es válida. Recuerda que debe emplear la última clave enviada al dispositivo seleccionado";

        // Set by a test to drop the line to the bank while the payment is sent.
        bool lineaCaida;

        // Set by a test: the route answered with a text in place of the bank's JSON; a slow payment reply.
        (string ruta, string texto) respuesta;
        /// <summary>
        /// When set, each PayWithData request waits 1.5 seconds before it reaches the bank.
        /// </summary>
        bool pagoLento;

        public PagoTests() : base(iniciarServidor: false)
        {
            servidor.Use(async (HttpContext contexto, Func<System.Threading.Tasks.Task> siguiente) =>
            {
                // The checks run in order: an abort wins over a canned answer, which wins over the
                // delay. Each field is read per request, so a test can flip it between steps; a
                // null route, as in default, turns the canned answer off.
                if (lineaCaida && contexto.Request.Path.Value.Contains("PayWithData"))
                {
                    contexto.Abort();
                    return;
                }
                if (respuesta.ruta != null && contexto.Request.Path.Value.Contains(respuesta.ruta))
                {
                    // The text is written as the body and the bank handler is skipped, so the app
                    // gets a reply that is not the bank's JSON.
                    await contexto.Response.WriteAsync(respuesta.texto);
                    return;
                }
                if (pagoLento && contexto.Request.Path.Value.Contains("PayWithData"))
                {
                    await System.Threading.Tasks.Task.Delay(1500);
                }
                await siguiente();
            });
            servidor.StartAsync().GetAwaiter().GetResult();
        }

        /// <summary>Signs in as pedro and opens the payment screen with the given summary button.</summary>
        void AlPago(string boton = "imvPagoNuevo")
        {
            AlLogin();
            Ingresar("pedro", "Clave123");
            Assert.Contains("screen: PagoActivity", phone.Tap(boton));
        }

        /// <summary>Chooses the spinner's item with that text, as a person reads it.</summary>
        string Elegir(string id, string texto)
        {
            var adaptador = ((Spinner)phone.Find(id)).Adapter;
            // Single throws when no item or more than one item has that text, so a misspelt label
            // fails here instead of picking the wrong entry.
            var posicion = Enumerable.Range(0, adaptador.Count).Single(i => adaptador.GetItem(i).ToString() == texto);
            return phone.Pick(id, posicion);
        }

        void Llenar(string operadora, string telefono, string nombre, string tipo, string cedula, string monto, string banco, string concepto)
        {
            Elegir("spnTlfCel", operadora);
            phone.Type("etTlfDest", telefono);
            phone.Type("etBenef", nombre);
            Elegir("spnTipoCed", tipo);
            phone.Type("etCedRifDest", cedula);
            phone.Type("etMonto", monto);
            Elegir("spnBanco", banco);
            phone.Type("etConcepto", concepto);
        }

        void LlenarAMaria(string monto) => Llenar("0414", "1234567", "MARIA GOMEZ", "V", "87654321", monto, "0000 Entidad Ejemplo", "Almuerzo");

        /// <summary>Continue, confirm, and ask for a code on the channel; answers the code the server sent.</summary>
        string PedirCodigo(string canal = "SMS Token")
        {
            Assert.Contains("dialog: DialogConfirPago", phone.Tap("imvPagoCon"));
            phone.Tap("ok");
            // One second is given for the code request before the code screen is checked.
            phone.Wait(1);
            Assert.StartsWith("FragmentOTP", phone.Screen());
            Elegir("spCanales", canal);
            var rif = ClienteDe("pedro").Rif;
            // Single requires exactly one code for the user on that channel; "SMS Token" maps to
            // SMS and any other label to MAIL.
            return banco.Codigos.Single(c => c.Rif == rif && c.Canal == (canal == "SMS Token" ? "SMS" : "MAIL")).Valor;
        }

        string IngresarCodigo(string codigo)
        {
            phone.Type("etToken01", codigo);
            var salida = phone.Tap("imvRecuperar");
            // The one-second wait is appended so that a dialog or screen arriving after the reply
            // is part of the result.
            return salida + "\n" + phone.Wait(1);
        }

        string Pagar(string canal = "SMS Token") => IngresarCodigo(PedirCodigo(canal));

        [Fact]
        public void PagarAPersona()
        {
            AlPago();
            Assert.Equal("Pago a Personas", Texto("tvP2POComercios"));
            LlenarAMaria("150,50");
            var salida = Pagar();
            Assert.Contains("dialog: progress \"Procesando Pago...\"", salida);
            Assert.StartsWith("ReciboTransActivity", phone.Screen());
            Assert.Equal("MARIA GOMEZ", Texto("tvBenef"));
            Assert.Equal("87654321", Texto("tvCedBenef"));
            Assert.Equal("0414 1234567", Texto("tvCellBenef"));
            Assert.Equal("150,50", Texto("tvMonto"));
            Assert.Equal("00000105", Texto("tvNroReferencia"));
            Assert.Equal("0000 Entidad Ejemplo", Texto("tvBanco"));
            Assert.Equal("Almuerzo", Texto("tvConcepto"));
            Assert.StartsWith(DateTime.Now.ToString("dd/MM/yyyy"), Texto("tvFechaHora"));
            // The payer's 1500 drops by 150.50 to 1349.50, and the payee gains the same amount,
            // ending at 950.50.
            Assert.Equal(1349.50m, ClienteDe("pedro").Saldo);
            Assert.Equal(950.50m, ClienteDe("maria").Saldo);
            var t = banco.Transacciones.Last();
            Assert.Equal(("P2P", "V12345678", "V87654321", 150.50m), (t.Servicio, t.RifEmisor, t.RifReceptor, t.Monto));
            phone.Tap("imvPago");
            // The summary shows the new balance with a dot for thousands and a comma for decimals.
            Assert.Equal("Bs. 1.349,50", Texto("tvMontoDisp"));
            phone.Tap("imvPagoNuevo");
            LlenarAMaria("10");
            phone.Check("checkAddFavoritos");
            // Clearing the favourites and giving the list route a plain-text reply sends the save
            // step down an unreadable answer, and the payment still ends on the receipt.
            banco.Favoritos.Clear();
            respuesta = ("GetListFrequentPay", "Internal Server Error");
            Pagar();
            phone.Wait(2);
            Assert.StartsWith("ReciboTransActivity", phone.Screen());
        }

        [Fact]
        public void PagarAComercio()
        {
            AlPago("imvPagoComercio");
            Assert.Equal("Pago a Comercios", Texto("tvP2POComercios"));
            Assert.Equal("RIF del Beneficiario", Texto("txt_cedRifDest"));
            Llenar("0426", "1234567", "BODEGA LA ESQUINA", "J", "401234567", "80", "0000 Entidad Ejemplo", "Viveres");
            Pagar("Email Token");
            Assert.StartsWith("ReciboTransActivity", phone.Screen());
            Assert.Equal("RIF del Beneficiario", Texto("tvTituloCedBenef"));
            Assert.Equal("80,00", Texto("tvMonto"));
            // The payer goes from 1500 to 1500 - 80 = 1420, and the merchant gains 80 to reach
            // 5080.
            Assert.Equal(1420m, ClienteDe("pedro").Saldo);
            Assert.Equal(5080m, ClienteDe("bodega").Saldo);
            Assert.Equal("P2C", banco.Transacciones.Last().Servicio);
        }

        [Fact]
        public void RevisarDatosDelPago()
        {
            AlPago();
            // Strips the prefix so each assertion compares only the message text.
            string Mensaje() => phone.Tap("imvPagoCon").Replace("toast: ", "");
            // The fields are checked in screen order (phone, name, ID, amount, bank, concept), and
            // each fix brings up the next message.
            Assert.Equal("Debe seleccionar la operadora e ingresar el número de celular del beneficiario", Mensaje());
            phone.Type("etTlfDest", "1234567");
            Assert.Equal("Debe ingresar el nombre del beneficiario", Mensaje());
            phone.Type("etBenef", "MARIA GOMEZ");
            Assert.Equal("Debe seleccionar el tipo e ingresar el número de cédula o RIF del beneficiario", Mensaje());
            phone.Type("etCedRifDest", "87654321");
            Assert.Equal("Debe ingresar el monto a pagar", Mensaje());
            phone.Type("etMonto", "10");
            Assert.Equal("Debe seleccionar el banco del beneficiario", Mensaje());
            Elegir("spnBanco", "0000 Entidad Ejemplo");
            Assert.Equal("Debe ingresar el concepto del pago", Mensaje());
            phone.Type("etConcepto", "Almuerzo");
            const string montoInvalido = "Monto inválido, debe ser mayor o igual a 1 y tener como máximo 13 dígitos";
            // 0,50 is under 1 and the 14-digit value is over 13 digits, so both give the same
            // message.
            phone.Type("etMonto", "0,50");
            Assert.Equal(montoInvalido, Mensaje());
            phone.Type("etMonto", "12345678901234");
            Assert.Equal(montoInvalido, Mensaje());
            phone.Type("etMonto", "10");
            // Until now only text fields and the bank were set; once they are valid, the unset ID
            // type and operator spinners are reported, ID type first.
            Assert.Equal("Debe seleccionar el tipo e ingresar el número de cédula o RIF del beneficiario", Mensaje());
            Elegir("spnTipoCed", "V");
            Assert.Equal("Debe seleccionar la operadora e ingresar el número de celular del beneficiario", Mensaje());
            Elegir("spnTlfCel", "0414");
            Assert.Contains("dialog: DialogConfirPago", phone.Tap("imvPagoCon"));
            // Reaching the confirmation adds no transaction; the bank still holds its four.
            Assert.Equal(4, banco.Transacciones.Count);
        }

        [Fact]
        public void CodigoErradoOVencidoSeReintenta()
        {
            AlPago();
            LlenarAMaria("20");
            PedirCodigo();
            // A code of zeros is wrong, and the message dialog's button reopens the code screen.
            Assert.Contains("dialog: DialogFragmentMsj01", IngresarCodigo("000000"));
            Assert.Equal(ClaveInvalida, Texto("tv_mensaje"));
            Assert.Contains("dialog: FragmentOTP", phone.Tap("buttonOk"));
            Elegir("spCanales", "SMS Token");
            // Only one code is live at this point, the one just asked for; moving its expiry one
            // second into the past makes it expired.
            var codigo = banco.Codigos.Single();
            codigo.Vence = DateTime.Now.AddSeconds(-1);
            Assert.Contains("dialog: DialogFragmentMsj01", IngresarCodigo(codigo.Valor));
            Assert.Equal(ClaveInvalida, Texto("tv_mensaje"));
            phone.Tap("buttonOk");
            // After the second failure the dialog returns to the payment form, not to the code
            // screen.
            Assert.StartsWith("PagoActivity", phone.Screen());
            Pagar();
            Assert.StartsWith("ReciboTransActivity", phone.Screen());
            // Neither failed code moved money: a single payment of 20 leaves 1480.
            Assert.Equal(1480m, ClienteDe("pedro").Saldo);
        }

        [Theory]
        [InlineData(false, "Sus mecanismos de verificación han sido bloqueados")]
        [InlineData(true, "Sus mecanismos de verificación se encuentran bloqueados")]
        public void MecanismosBloqueadosVuelvenAlResumen(bool bloqueadoAntes, string mensaje)
        {
            AlPago();
            LlenarAMaria("20");
            PedirCodigo();
            // Either the state is set before the code is sent, or the failure count is one below
            // the maximum so that this wrong code reaches it. The wording differs, but both end in
            // the same state and return to the summary.
            if (bloqueadoAntes)
            {
                ClienteDe("pedro").EstadoAntifraude = "1013";
            }
            else
            {
                ClienteDe("pedro").FallosOTP = Banco.MaxFallosOTP - 1;
            }
            IngresarCodigo("000000");
            Assert.StartsWith(mensaje, Texto("tv_mensaje"));
            Assert.Contains("screen: ResumenActivity", phone.Tap("buttonOk"));
            Assert.Equal("1013", ClienteDe("pedro").EstadoAntifraude);
            // Nothing was paid, so the balance stays at 1500.
            Assert.Equal(1500m, ClienteDe("pedro").Saldo);
        }

        [Fact]
        public void PagoRechazado()
        {
            AlPago();
            LlenarAMaria("600");
            lineaCaida = true;
            // An aborted PayWithData gives the execution-problem toast.
            Assert.Contains("toast: Esta transacción presento problemas en su ejecución, por favor intente más tarde.", Pagar());
            lineaCaida = false;
            respuesta = ("PayWithData", "Internal Server Error");
            // A plain-text reply gives the invalid-response toast.
            Assert.Contains("toast: No se obtuvo una respuesta válida, intente nuevamente más tarde", Pagar());
            respuesta = default;
            Assert.Contains("dialog: DialogFragmentMsj01", Pagar());
            // 600 is over the per-operation limit of Bs. 500,00 that the limits screen lists.
            Assert.Equal("El monto excede su limite por operacion de Bs. 500,00", Texto("tv_mensaje"));
            phone.Tap("buttonOk");
            phone.Type("etMonto", "60");
            phone.Type("etCedRifDest", "11111111");
            // With 60 and a cedula that does not match the payee, the bank rejects the payment and
            // the app shows the rejection receipt.
            Assert.Contains("screen: ReciboRechaso", Pagar());
            Assert.Equal("Los datos del beneficiario no coinciden: cédula incorrecta", Texto("tvMotivo"));
            Assert.Equal("11111111", Texto("tvCedulaRecRechaso"));
            Assert.Equal("60,00", Texto("tvMontoTransRechaso"));
            Assert.Equal(1500m, ClienteDe("pedro").Saldo);
            // None of the four attempts moved money or added a transaction.
            Assert.Equal(4, banco.Transacciones.Count);
            Assert.Contains("opened in another app: android.intent.action.SEND, image/*", phone.Tap("imvCompartirRechaso"));
            // On the rejection receipt, too, the inactivity dialog opens after 181 seconds.
            Assert.Contains("dialog: DialogFragmentInactividad", phone.Wait(181));
        }

        [Fact]
        public void BeneficiarioDesdeQR()
        {
            AlPago();
            Assert.Contains("camera open", phone.Tap("btn_qr"));
            // The QR text is dash-separated (phone, name, cedula with its type letter, bank); the
            // phone digits end up split into operator 0414 and number 1234567.
            phone.Scan("584141234567-MARIA GOMEZ-V87654321-0000 Entidad Ejemplo");
            var pantalla = phone.Screen();
            Assert.Contains("spnTlfCel  Spinner  \"0414\"", pantalla);
            Assert.Contains("spnTipoCed  Spinner  \"V\"", pantalla);
            Assert.Contains("spnBanco  Spinner  \"0000 Entidad Ejemplo\"", pantalla);
            Assert.Equal("1234567", Texto("etTlfDest"));
            Assert.Equal("MARIA GOMEZ", Texto("etBenef"));
            Assert.Equal("87654321", Texto("etCedRifDest"));
            phone.Tap("btn_qr");
            phone.Scan("584141234567-MARIA GOMEZ-V123456789-0000 Entidad Ejemplo");
            // A nine-digit cedula from a QR code is also taken into the field.
            Assert.Equal("123456789", Texto("etCedRifDest"));
            phone.Tap("btn_qr");
            // Text without the dash-separated fields is refused with a toast.
            Assert.Contains("toast: Código QR inválido, por favor verifique.", phone.Scan("MARIA GOMEZ"));
        }

        [Fact]
        public void BeneficiarioDesdeContactos()
        {
            // The phone reads contacts from a JSON file in its data folder, so the test writes
            // that file before opening the form.
            phone.RutaContactos = Path.Combine(phone.CarpetaDatos, "contactos.json");
            File.WriteAllText(phone.RutaContactos, "[{\"Id\":\"7\",\"DisplayName\":\"Maria Gomez\",\"Phones\":[\"+58 414-123.45.67\",\"0212 5551234\"]},{\"Id\":\"8\",\"DisplayName\":\"Pedro Perez\",\"Phones\":[\"04121234567\"]}]");
            AlPago();
            Assert.Contains("dialog: DialogSelectContact", phone.Tap("btn_select_contact"));
            phone.Type("edtBusqueda", "gom");
            Assert.Contains("tvNombContacto  TextView  \"Maria Gomez\"", phone.Screen());
            Assert.DoesNotContain("Pedro Perez", phone.Screen());
            // The filter leaves only the matching contact, at row 0.
            phone.Tap("listaContactos", 0);
            phone.Wait(1);
            Assert.StartsWith("DialogSelectNumber", phone.Screen());
            phone.Tap("listaNumeroContactos", 0);
            Assert.StartsWith("PagoActivity", phone.Screen());
            Assert.Contains("spnTlfCel  Spinner  \"0414\"", phone.Screen());
            // The number "+58 414-123.45.67" is reduced to operator 0414 and number 1234567, and
            // the contact's name fills the payee field.
            Assert.Equal("1234567", Texto("etTlfDest"));
            Assert.Equal("Maria Gomez", Texto("etBenef"));
            phone.Tap("btn_select_contact");
            phone.Tap("listaContactos", 0);
            phone.Wait(1);
            // The contact's second number is refused, and the phone and name fields are emptied.
            Assert.Contains("toast: Número de contacto no válido", phone.Tap("listaNumeroContactos", 1));
            Assert.Equal("", Texto("etTlfDest"));
            Assert.Equal("", Texto("etBenef"));
        }

        [Fact]
        public void SesionAbiertaEnOtroDispositivo()
        {
            AlPago();
            // The second session is started on the server side while holding the bank's lock, as
            // if another device had signed in as the same user.
            lock (banco)
            {
                banco.IniciarSesion(new LoginHome { UserName = "pedro", HashApp = ClienteDe("pedro").HashClave });
            }
            // The next app action that calls the server gets the toast and drops back to sign-in.
            var salida = phone.Tap("btn_select_contact");
            Assert.Contains("toast: Sesión se encuentra activa en otro dispositivo, la aplicación se cerrara.", salida);
            Assert.StartsWith("LoginActivity", phone.Screen());
        }

        [Fact]
        public void CompartirRecibo()
        {
            AlPago();
            LlenarAMaria("20");
            Pagar();
            var salida = phone.Tap("imvCompartir");
            Assert.Contains("opened in another app: android.intent.action.SEND, image/*, SUBJECT=Recibo APP - Pago Móvil MELDAVIA", salida);
            // Single requires the share to have written exactly one PNG to the DCIM folder, and
            // the STREAM extra must point at that file.
            var imagen = Directory.GetFiles(Path.Combine(phone.CarpetaDatos, "storage", "emulated", "0", "DCIM"), "*.png").Single();
            Assert.Contains("STREAM=file://" + imagen, salida);
            // The first four bytes are the PNG file signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(imagen).Take(4));
            phone.Back();
            // After coming back from the share, no view is left hidden and the menu still works.
            Assert.DoesNotContain("hidden", phone.Screen());
            Assert.Contains("screen: ConsultaActivity", phone.Tap("imvConsulta"));
        }

        [Fact]
        public void SalirDesdeElRecibo()
        {
            AlPago();
            LlenarAMaria("20");
            Pagar();
            phone.Home();
            // In the background, the inactivity dialog appears within 181 seconds.
            Assert.Contains("dialog: DialogFragmentInactividad", phone.Wait(181));
            phone.Return();
            Assert.StartsWith("DialogFragmentInactividad over ReciboTransActivity", phone.Screen());
            phone.Tap("imvCerrarPopupConfirmacion");
            Assert.Contains("dialog: DialogFragmentMsj", phone.Tap("imvSalir"));
            Assert.Equal("¿Desea Salir?", Texto("tvShowMessajeMELDAVIA"));
            // Confirming the exit ends the app, shows the home screen and closes the session on
            // the bank.
            Assert.Contains("ended", phone.Tap("imgSalirDiagMELDAVIA"));
            Assert.Equal("home screen", phone.Screen());
            Assert.False(SesionAbierta("pedro"));
        }

        [Fact]
        public void PagoAbandonadoNoSeEnvia()
        {
            AlPago();
            LlenarAMaria("20");
            PedirCodigo();
            // The first payment is abandoned at the code step by going to the summary.
            Assert.Contains("screen: ResumenActivity", phone.Tap("imvResumen"));
            phone.Tap("imvPagoNuevo");
            LlenarAMaria("30");
            pagoLento = true;
            Pagar();
            phone.Wait(3);
            // The second payment is slowed by 1.5 seconds; three seconds later only 30 has left
            // the account (1500 - 30 = 1470), so the abandoned 20 moved no money.
            Assert.Equal(1470m, ClienteDe("pedro").Saldo);
        }

        [Fact]
        public void InactividadEnElPago()
        {
            AlPago();
            phone.Home();
            phone.Wait(181);
            phone.Return();
            Assert.StartsWith("DialogFragmentInactividad over PagoActivity", phone.Screen());
        }

        [Fact]
        public void SmsDeClaveDinamica()
        {
            AlLogin();
            phone.Sms("2661", "MELDAVIA informa: Su clave dinamica es 123456");
            // The app keeps the SMS body, with a "Body: " prefix, in its global state.
            Assert.Equal("Body: MELDAVIA informa: Su clave dinamica es 123456", phone.EstadoApp("DralaLix.Droid.globalVar", "strToken"));
            phone.Sms("2661", "Su paquete llega hoy");
            // A message from the same sender without the code text leaves the stored value as it
            // was.
            Assert.Equal("Body: MELDAVIA informa: Su clave dinamica es 123456", phone.EstadoApp("DralaLix.Droid.globalVar", "strToken"));
        }
    }
}
