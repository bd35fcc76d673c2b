/*
 * Reads the user's own QR image off the screen, copies its pixels into an RGB buffer for ZXing,
 * and checks the decoded text; it then checks the inactivity dialog after three minutes away.
 */
using Android.Widget;
using Xunit;
using ZXing;

namespace DralaLix.Tests
{
    public class MiQRTests : Telefono
    {
        [Fact]
        public void MostrarMiQR()
        {
            AlLogin();
            Ingresar("pedro", "Clave123");
            Assert.Contains("screen: MiQRActivity", phone.Tap("imvMiQR"));
            var imagen = ((ImageView)phone.Find("imgMiQrShow")).Bitmap;
            Assert.Equal(500, imagen.Width);
            Assert.Equal(500, imagen.Height);
            var rgb = new byte[imagen.Width * imagen.Height * 3];
            for (int y = 0; y < imagen.Height; y++)
            {
                for (int x = 0; x < imagen.Width; x++)
                {
                    int p = imagen.GetPixel(x, y);
                    int i = (y * imagen.Width + x) * 3;
                    // GetPixel returns a packed ARGB int; the shifts keep red, green and blue, and
                    // the byte casts drop the higher bits, so alpha is lost. For x=2, y=1 the
                    // offset is (1*500+2)*3 = 1506.
                    rgb[i] = (byte)(p >> 16);
                    rgb[i + 1] = (byte)(p >> 8);
                    rgb[i + 2] = (byte)p;
                }
            }
            var leido = new BarcodeReaderGeneric().Decode(rgb, imagen.Width, imagen.Height, RGBLuminanceSource.BitmapFormat.RGB24);
            Assert.Equal("584121234567-PEDRO PEREZ-V12345678-0000 Entidad Ejemplo", leido.Text);
            phone.Home();
            phone.Wait(181);
            phone.Return();
            Assert.StartsWith("DialogFragmentInactividad over MiQRActivity", phone.Screen());
            Assert.Contains("dialog closed: DialogFragmentInactividad", phone.Back());
            Assert.Contains("screen: ResumenActivity", phone.Back());
            phone.Wait(31);
            Assert.StartsWith("ResumenActivity", phone.Screen());
            // Closing the dialog with Back keeps the session open: 150 more seconds on the summary
            // bring no sign-in screen.
            Assert.DoesNotContain("screen: LoginActivity", phone.Wait(150));
        }
    }
}
