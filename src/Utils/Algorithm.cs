/*
 * Builds two zero-padded digit strings from two ID numbers, an amount and the current date and
 * time. `BuildDecoy` sums these values and returns a random 12-digit value; `BuildDigit` uses that
 * sum to build a 20-digit validator.
 */
using System;
using System.Linq;

namespace DralaLix.Droid.Utils
{
    public class Algorithm
    {
        public string BuildDigit(string cedAfiliIN, string cedDestinoIN, string montoIN)
        {
            int sumatoryOUT = 0;

            string strDecoy = BuildDecoy(cedAfiliIN, cedDestinoIN, montoIN, out sumatoryOUT);
            return BuildValidator(cedAfiliIN, cedDestinoIN, sumatoryOUT);
        }

        private string BuildValidator(string cedAfiliIN, string cedDestinoIN, int sumatoryIN)
        {
            string strResultado = "";
            // Every V, E, P, J and G is stripped from anywhere in the string; any other non-digit,
            // or a number above `Int32` range, makes `ToInt32` throw.
            string strCedAfil = cedAfiliIN.Replace("V", "").Replace("E", "").Replace("P", "").Replace("J", "").Replace("G", "");
            string strCedDst = cedDestinoIN.Replace("V", "").Replace("E", "").Replace("P", "").Replace("J", "").Replace("G", "");
            int intCalculo = Convert.ToInt32(strCedAfil) - Convert.ToInt32(strCedDst);

            // For example, with a sum of 123, a difference of 44 or less gives "00123" and a
            // larger difference gives "12300"; either result is then left-padded to 20 characters.
            if (intCalculo <= 44)
            {
                strResultado = sumatoryIN.ToString().Insert(0, "00");
            }
            else
            {
                strResultado = sumatoryIN.ToString() + "00";
            }

            int intLgthC = strResultado.ToString().Length;
            int intLgthTotC = 20 - intLgthC;
            string strCerosC = string.Concat(Enumerable.Repeat("0", intLgthTotC));
            strResultado = strResultado.Insert(0, strCerosC);

            return strResultado;
        }

        public string BuildDecoy(string cedAfiliIN, string cedDestinoIN, string montoIN, out int sumatoryOUT)
        {
            sumatoryOUT = 0;
            TimeSpan HoraHoy = DateTime.Now.TimeOfDay;
            DateTime ExactDate = DateTime.Now.Date;
            // The date and time strings depend on the current culture; a time such as 14:05:09.123
            // becomes 140509 after the fraction and colons are removed.
            String FechaOriginal = ExactDate.ToString().Split(' ')[0];
            String FechaSinBarra = FechaOriginal.Replace("/", "");
            String HoraOriginal = HoraHoy.ToString().Split('.')[0];
            String HoraSinBarra = HoraOriginal.Replace(":", "");
            String strCedAfil = cedAfiliIN.Replace("V", "").Replace("E", "").Replace("P", "").Replace("J", "").Replace("G", "");
            String strCedDst = cedDestinoIN.Replace("V", "").Replace("E", "").Replace("P", "").Replace("J", "").Replace("G", "");
            // The addition is unchecked, so a large total wraps around instead of throwing.
            int intSumatory = Convert.ToInt32(strCedAfil) + Convert.ToInt32(strCedDst) + Convert.ToInt32(montoIN) + Convert.ToInt32(FechaSinBarra) + Convert.ToInt32(HoraSinBarra);

            sumatoryOUT = intSumatory;

            Random rndNumber = new Random();
            // `Next` returns a value from the first ID up to, but not including, the sum, and
            // throws if the ID is larger than the sum; the result is then left-padded to 12
            // digits.
            int intStep1 = rndNumber.Next(Convert.ToInt32(strCedAfil), intSumatory);
            int intLgth = intStep1.ToString().Length;
            int intLgthTot = 12 - intLgth;
            string strCeros = string.Concat(Enumerable.Repeat("0", intLgthTot));
            string strDButton = intStep1.ToString();
            strDButton = strDButton.Insert(0, strCeros);
            return strDButton;
        }
    }
}
