using System;
using System.Globalization;

namespace DralaLix.Droid
{
    /// <summary>
    /// Amount helpers. The amounts the app handles have no thousands separator and may use either
    /// ',' or '.' as the decimal separator, as decimalDigitsInputFilter allows.
    /// </summary>
    public class formatMonto
    {
        /// <summary>
        /// Display text in the phone's culture with two decimals, e.g. "1234,56" or "1234.56"
        /// give "1.234,56" under es-VE. Text that is not a number throws FormatException.
        /// </summary>
        public string Formatear_Monto(string strMontoIN)
        {
            decimal dcMonto = Decimal.Parse(strMontoIN.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture);
            return dcMonto.ToString("N2", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The amount sent to the server: '.' as decimal separator and two decimals, e.g. "1234,5"
        /// gives "1234.50". A zero amount or text that is not a number gives "00".
        /// </summary>
        public string formatMontoToIBS(string strMontoIN)
        {
            string strMontoOUT = "00";
            try
            {
                decimal dcMonto = Decimal.Parse(strMontoIN.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture);
                if (dcMonto > 0)
                {
                    strMontoOUT = dcMonto.ToString("0.00", CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                string mensaje = ex.Message;
            }
            return strMontoOUT;
        }

        /// <summary>
        /// Counts the digits of the amount, without its decimal separator.
        /// </summary>
        public int totalCaracteres(string strMontoIN)
        {
            int intTotal = 0;
            foreach (char c in strMontoIN)
            {
                if (Char.IsDigit(c))
                {
                    intTotal++;
                }
            }
            return intTotal;
        }
    }
}
