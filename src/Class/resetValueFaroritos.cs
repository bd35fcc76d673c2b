/*
 * Swaps each character that is not a word character, dot or underscore for a space; Ana-María/2
 * becomes Ana María 2.
 */
using System;
using System.Text.RegularExpressions;

namespace DralaLix.Droid.Class
{
    public class resetValueFaroritos
    {
        public String formatString(string strVarIN)
        {
            return Regex.Replace(strVarIN, @"[^\w\._]", " ");
        }
    }
}
