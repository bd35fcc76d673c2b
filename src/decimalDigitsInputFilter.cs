/*
 * Android input filter that caps how many characters may follow the first '.' or ',' in a field.
 * It returns null to keep an edit and an empty string to reject it. Text with no separator is
 * never restricted.
 */
using System;
using Android.Text;
using Android.Widget;
using Android.Content;
using Java.Lang;

namespace DralaLix.Droid
{
    public class decimalDigitsInputFilter : Java.Lang.Object, IInputFilter
    {
        int decimalDigits;

        public decimalDigitsInputFilter(int decimalDigits)
        {
            this.decimalDigits = decimalDigits;
        }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            int dotPos = -1;
            int len = dest.Length();

            for (int i = 0; i < len; i++)
            {
                char c = dest.CharAt(i);
                string str = c.ToString();

                // Either separator counts, so the first one found marks the start of the decimal
                // part.
                if (str == "." || str == ",")
                {
                    dotPos = i;
                    break;
                }
            }

            if (dotPos >= 0)
            {
                string _strSource = source.ToString();
                if (source.ToString().Length > 1)
                { _strSource = source.ToString().Remove(source.ToString().Length - 1); }

                string _strdest = source.ToString();
                if (source.ToString().Length > 1)
                { _strdest = source.ToString().Remove(source.ToString().Length - 1); }

                // Rejects a second separator: inserted text of "." or "," is refused when one
                // already exists.
                if (_strSource == "." || _strdest == ",")
                {
                    return new Java.Lang.String(string.Empty);
                }

                // Edits ending at or before the separator only touch the integer part, so they are
                // kept.
                if (dend <= dotPos)
                {
                    return null;
                }

                string strDest = source.ToString();
                int intLength = strDest.Length;

                // A two-character insertion lowers the counted length by two before the limit
                // check.
                if (intLength == 2)
                {
                    len = len - 2;
                }

                // Counts the separator plus the digits after it. With a limit of 2, "12.3" gives
                // 4-2=2 and typing is allowed, while "12.34" gives 5-2=3 and is rejected.
                if (len - dotPos > decimalDigits)
                {
                    return new Java.Lang.String(string.Empty);
                }
            }

            return null;
        }
    }    
}
