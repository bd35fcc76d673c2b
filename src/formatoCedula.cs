/*
 * Drops the first character of an ID string; empty or null input throws.
 */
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
            return strCedulaIN.Remove(0, 1);
        }

    }
}
