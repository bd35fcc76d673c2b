// Stand-in of ZXing.Net.Mobile's Android parts: the camera scanner (it sees what the phone is shown) and the
// bitmap writer (ZXing.Net encodes, the stand-in Bitmap keeps the pixels).
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.StandIn;
using ZXing.Common;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        public static void Initialize(Application app) { }

        public bool UseCustomOverlay { get; set; }

        public string TopText { get; set; }

        public string BottomText { get; set; }

        /// <summary>Opens the camera; the phone's "scan TEXT" shows it a QR code, Back closes it (null).</summary>
        public async Task<Result> Scan()
        {
            var telefono = Phone.Actual;
            var escaneo = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            telefono.Escaneo = escaneo;
            telefono.Anotar("camera open: " + TopText + " / " + BottomText);
            var texto = await escaneo.Task;
            return texto == null ? null : new Result(texto, null, null, BarcodeFormat.QR_CODE);
        }
    }

    public class BarcodeWriter
    {
        public BarcodeFormat Format { get; set; }

        public EncodingOptions Options { get; set; }

        public Bitmap Write(string contents)
        {
            var datos = new BarcodeWriterPixelData { Format = Format, Options = Options ?? new EncodingOptions() }.Write(contents);
            var imagen = Bitmap.CreateBitmap(datos.Width, datos.Height, Bitmap.Config.Argb8888);
            for (int y = 0; y < datos.Height; y++)
            {
                for (int x = 0; x < datos.Width; x++)
                {
                    int i = (y * datos.Width + x) * 4;
                    imagen.SetPixel(x, y, new Color(datos.Pixels[i + 3] << 24 | datos.Pixels[i + 2] << 16 | datos.Pixels[i + 1] << 8 | datos.Pixels[i]));
                }
            }
            return imagen;
        }
    }
}

namespace ZXing.Net.Mobile.Android
{
    public static class PermissionsHandler
    {
        public static bool NeedsPermissionRequest(Activity activity)
            => activity.CheckSelfPermission("android.permission.CAMERA") != global::Android.Content.PM.Permission.Granted;

        /// <summary>
        /// Reports only whether the camera permission is already granted and never asks for it in
        /// this stub, unlike ZXing.Net.Mobile, which shows the system permission request to the
        /// user.
        /// </summary>
        public static Task<bool> RequestPermissionsAsync(Activity activity) => Task.FromResult(!NeedsPermissionRequest(activity));
    }
}
