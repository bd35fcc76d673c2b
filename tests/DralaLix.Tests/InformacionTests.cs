/*
 * Covers screens reachable from login without signing in: the info PDF, the contact icons and the
 * version dialog. Each contact icon must hand one intent to another app, and phone.OtrasApps
 * records them in tap order. The version dialog must show the versionName read from the manifest
 * copied beside the test binary.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Xunit;

namespace DralaLix.Tests
{
    public class InformacionTests : Telefono
    {
        /// <summary>
        /// None of these tests signs in; the base is built with conServidor set to false.
        /// </summary>
        public InformacionTests() : base(conServidor: false) { }

        [Fact]
        public void VerInformacion()
        {
            AlLogin();
            Assert.Contains("screen: InfoActivity", phone.Tap("imgInfo"));
            Assert.Contains("pdfView1  PDFView  \"informacion_datos01.pdf, 1 page\"", phone.Screen());
            Assert.Contains("screen: LoginActivity", phone.Back());
        }

        [Fact]
        public void Escribenos()
        {
            AlLogin();
            Assert.Contains("screen: EscribenosActivity", phone.Tap("imgRedesSociales"));
            foreach (var id in new[] { "ivEmailSend", "ivFaceSend", "ivYoutubeSend", "ivTwitterSend", "ivInstagramSend" })
            {
                phone.Tap(id);
                // Back after each icon returns to the contact screen, so the next icon can be
                // tapped.
                phone.Back();
            }
            // One entry per tap, in tap order. The mail entry also carries its type and extras.
            Assert.Equal(new[]
            {
                "android.intent.action.SEND, message/rfc822, EMAIL=[atencionalcliente@entidad.example], SUBJECT=Mensaje de Cliente, TEXT=Buenas Sres. Entidad Ejemplo",
                "android.intent.action.VIEW, http://www.facebook.com/EntidadEjemplo",
                "android.intent.action.VIEW, https://www.youtube.com/user/EntidadEjemplo",
                "android.intent.action.VIEW, https://twitter.com/EntidadEjemplo",
                "android.intent.action.VIEW, https://www.instagram.com/entidadejemplo",
            }, phone.OtrasApps);
            Assert.StartsWith("EscribenosActivity", phone.Screen());
            Assert.Contains("screen: LoginActivity", phone.Back());
        }

        [Fact]
        public void VerVersion()
        {
            var manifiesto = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml"));
            // The attribute lives in the Android XML namespace. The cast gives null when it is
            // absent, leaving "Versión " alone as the expected text.
            var version = (string)manifiesto.Root.Attribute(XNamespace.Get("http://schemas.android.com/apk/res/android") + "versionName");
            AlLogin();
            Assert.Contains("dialog: DialogFragmentVersion", phone.Tap("imgLogo"));
            Assert.Equal("Versión " + version, Texto("tvVersion1"));
            Assert.Contains("dialog closed: DialogFragmentVersion", phone.Tap("btnAceptar"));
            Assert.StartsWith("LoginActivity", phone.Screen());
        }
    }
}
