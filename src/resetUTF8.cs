/*
 * Repairs text whose UTF-8 bytes were read as one character per byte. It turns each character back
 * into a byte and decodes the bytes as UTF-8.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using ZXing.Mobile;
using System.Text;
using Android.App;
using Android.Graphics.Drawables;
using Android.Net;
using Android.Widget;
using Android.Content.PM;
using Android.Content.Res;
using Xamarin.Essentials;
using System.Data;

namespace DralaLix.Droid
{
    #region manipula caracteres extraños en el response de bancos
    /// <summary>
    /// Clase para formatear caracteres erroneos por denso-utf8
    /// </summary>
    public class resetUTF8
    {
        /// <summary>
        /// Each (byte) cast keeps only the low 8 bits, so a character above U+00FF contributes only
        /// its low byte. For example, "Ã©" (U+00C3, U+00A9) becomes bytes C3 A9, which decode as
        /// "é". Null input throws at Length, and an empty string returns an empty string.
        /// </summary>
        public string formatUTF8(string strVarIN)
        {
            byte[] bytes = new byte[strVarIN.Length];
            for (int i = 0; i < strVarIN.Length; i++)
            {
                bytes[i] = (byte)strVarIN[i];
            }
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }
    }

    #endregion manipula caracteres extraños en el response de bancos
}
