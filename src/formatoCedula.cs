using System;

namespace DralaLix.Droid
{
    public class formatoCedula
    {
        public formatoCedula()
        {
        }

        public string formatCedula(String strCedulaIN)
        {
            string strCedulaOUT = "";

            // Drops exactly one leading character; an empty input throws
            // ArgumentOutOfRangeException.
            strCedulaOUT = strCedulaIN.Remove(0, 1);

            return strCedulaOUT;
        }

    }
}
