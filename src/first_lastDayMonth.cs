/*
 * Builds the first and last dates of the current month, by the device's local clock, as
 * eight-digit yyyyMMdd strings.
 */
using System;
using Android.Content;

namespace DralaLix.Droid
{
    public class first_lastDayMonth
    {
        public first_lastDayMonth()
        {
        }

        public string getFirstDayMonth()
        {
            DateTime date = DateTime.Now;
            DateTime dateFF = new DateTime(date.Year, date.Month, 1);

            // Format with the invariant culture, whose separator is '/', then strip the slashes to
            // get eight digits, e.g. 1 March 2024 becomes 20240301.
            string firstDayMonth = dateFF.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);

            return firstDayMonth.Replace("/","");
        }

        public string getLastDayMonth()
        {
            DateTime date = DateTime.Now;
            DateTime dateFF = new DateTime(date.Year, date.Month, 1);

            // Day one plus a month minus a day gives the last day, covering 28 to 31 and leap
            // years. For example, February 2024 gives 20240229.
            DateTime lastDate = dateFF.AddMonths(1).AddDays(-1);
            string lastDayMonth = lastDate.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);

            return lastDayMonth.Replace("/", "");
        }
    }
}
