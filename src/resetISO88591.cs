/*
 * Round-trips a string from UTF-8 to ISO-8859-1, so characters outside Latin-1 become '?', e.g.
 * "€" turns into "?".
 */
using System;
using System.Text;

namespace DralaLix.Droid
{
    public class resetISO88591
    {
        public string formatISO88591(String strVarIN)
        {
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            Encoding utf8 = Encoding.UTF8;
            // A null input throws here.
            byte[] utfBytes = utf8.GetBytes(strVarIN);
            byte[] isoBytes = Encoding.Convert(utf8, iso, utfBytes);
            return iso.GetString(isoBytes);
        }
    }
}
