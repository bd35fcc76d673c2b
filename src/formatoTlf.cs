using System;
using System.Collections;

namespace DralaLix.Droid
{
    /// <summary>
    /// Phone number helpers. The server keeps numbers with the country code, "584141234567";
    /// the app shows them with the operator code, "0414 1234567".
    /// </summary>
    public class formatoTlf
    {
        /// <summary>
        /// "584141234567" gives "04141234567": the country code 58 becomes the leading 0.
        /// </summary>
        public string de58A04(string strTlfIN)
        {
            string strTlfOUT = strTlfIN.Remove(0, 2).Insert(0, "0");
            return strTlfOUT;
        }

        /// <summary>
        /// "0414 1234567" gives "58414 1234567": the leading 0 becomes the country code 58.
        /// </summary>
        public string de04A58(string strTlfIN)
        {
            string strTlfOUT = strTlfIN.Remove(0, 1).Insert(0, "58");
            return strTlfOUT;
        }

        /// <summary>
        /// Display form, "04141234567" gives "0414 1234567": operator code, a space and the
        /// seven-digit number.
        /// </summary>
        public string enAPP(string strTlfIN)
        {
            string strTlfOUT = strTlfIN.Insert(4, " ");
            return strTlfOUT;
        }

        /// <summary>
        /// Splits a contact's number, e.g. "+58 414-123.45.67" or "0414 1234567", into the
        /// operator code, returned ("0414"), and the seven-digit number (numClean, "1234567").
        /// The operator code must be one of listaOperCel; otherwise both come back "".
        /// </summary>
        public string celularFromContact(string idSelect, ArrayList listaOperCel, out string numClean)
        {
            string strOperadora = "";
            string strDigitos = "";
            numClean = "";

            foreach (char c in idSelect)
            {
                if (Char.IsDigit(c))
                {
                    strDigitos += c;
                }
            }

            // Without the country code 58 or the leading 0, ten digits are left: "4141234567".
            if (strDigitos.Length == 12 && strDigitos.StartsWith("58"))
            {
                strDigitos = strDigitos.Remove(0, 2);
            }
            else if (strDigitos.Length == 11 && strDigitos.StartsWith("0"))
            {
                strDigitos = strDigitos.Remove(0, 1);
            }

            if (strDigitos.Length == 10)
            {
                string strCodigo = "0" + strDigitos.Substring(0, 3);
                if (listaOperCel.Contains(strCodigo))
                {
                    strOperadora = strCodigo;
                    numClean = strDigitos.Substring(3, 7);
                }
            }

            return strOperadora;
        }
    }
}
