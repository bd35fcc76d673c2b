/*
 * Formats date strings for display and turns a chosen history period into a DataTable filter plus
 * request values. arrConsultas builds the choices: a fixed last-20 label, then the current month
 * and the four before it as capitalized Spanish "Month yyyy" labels. queryConsulta accepts those
 * labels. The fixed label gives a tipoTrans filter and a count of 20; a month label gives an
 * inclusive range on the fecha column and yyyyMMdd bounds. firstLetraMayus makes the lowercase
 * es-ES month names match queryConsulta's capitalized case labels.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Linq;

namespace DralaLix.Droid
{
    /// <summary>
    /// Keeps no fields; every method works only from its arguments and the clock.
    /// </summary>
    public class formatFecha
    {
        /// <summary>
        /// Parses with the device's current culture and reformats the result. Input that can't be
        /// parsed falls back to the current time instead of throwing, so callers cannot tell a
        /// fallback from a real value. A null string parses to DateTime.MinValue, not to now.
        /// </summary>
        public string fomatFechaVisita(string strFechaIN)
        {
            string strFechaStandar = "";
            try
            {
                DateTime fecConvertida = Convert.ToDateTime(strFechaIN);
                // The dd/MM/yyyy - hh:mm tt pattern gives a 12-hour clock with the culture's AM/PM
                // designator; the '/' and ':' become the current culture's separators.
                strFechaStandar = String.Format("{0:dd/MM/yyyy - hh:mm tt}", fecConvertida);
            }
            catch (Exception ex)
            {
                string mensaje = ex.Message;
                // Local time at the moment of the call, in the same format as a successful parse.
                DateTime fechaHoy = DateTime.Now;
                strFechaStandar = String.Format("{0:dd/MM/yyyy - hh:mm tt}", fechaHoy);
            }

            return strFechaStandar;
        }

        /// <summary>
        /// For day-first input such as "25/12/2023 10:30". Day and month are swapped before
        /// parsing, giving "12/25/2023 10:30", which the invariant culture reads month-first.
        /// Input with fewer than three '/' parts throws inside the try and falls back to the
        /// current time.
        /// </summary>
        public string fomatFechaVisita01(string strFechaIN)
        {
            string strFechaStandar = "";
            string strNewFecha;
            string caracter = "/";
            try
            {
                // When the input has a time, the third '/' part holds the year and the time
                // together, and that part is rejoined unchanged after the swap.
                string[] partesFecha = strFechaIN.Split(new Char[] { '/' });
                string[] partesFechaHora = strFechaIN.Split(new Char[] { ' ' });
                // Fewer than three parts throws IndexOutOfRangeException here, and parts beyond
                // the third are dropped. Null input throws on Split and also falls back.
                string dia = partesFecha[0];
                string mes = partesFecha[1];
                string year = partesFecha[2];
                strNewFecha = mes + caracter + dia + caracter + year;

                // The invariant culture reads the swapped string month-first on any device. A part
                // that isn't a valid day or month throws and falls back.
                DateTime fecConvertida = Convert.ToDateTime(strNewFecha, CultureInfo.InvariantCulture);
                // Output separators follow the current culture even though the parse was
                // invariant.
                strFechaStandar = String.Format("{0:dd/MM/yyyy - hh:mm tt}", fecConvertida);
            }
            catch (Exception ex)
            {
                string mensaje = ex.Message;
                // Same fallback as fomatFechaVisita.
                DateTime fechaHoy = DateTime.Now;
                strFechaStandar = String.Format("{0:dd/MM/yyyy - hh:mm tt}", fechaHoy);
            }

            return strFechaStandar;
        }

        /// <summary>
        /// Returns a DataTable filter expression for a label built by arrConsultas and sets four
        /// request values through out parameters. Labels other than the fixed one must read "Month
        /// yyyy" with a capitalized Spanish month name. A missing or non-numeric year throws to the
        /// caller. An unknown month name leaves the filter and every out value empty.
        /// </summary>
        public string queryConsulta(string seleccionIN, out string fechaInicialOUT, out string fechaFinOUT,
            out string tipoConsultaOUT, out string cantTransOUT)
        {
            // These empty defaults are what an unmatched month name returns.
            string queryString = "";
            // Today's date; every month case overwrites it, and the fixed path never reads it.
            DateTime fechaInicial = DateTime.Today;
            DateTime fechaFin = DateTime.Today;

            string tipoConsulta = "";
            string fechaInicialFormat = "";
            string fechaFinFormat = "";
            string cantTrans = "";

            // Exact, case-sensitive match on the accented label that arrConsultas adds; changing
            // either text requires changing the other.
            if (seleccionIN == "Últ. 20 Movimientos")
            {
                // Matches both letters that divisionString writes into tipoTrans, so every row
                // parsed with E or R passes and no date limit applies.
                queryString = "tipoTrans = 'E' OR tipoTrans = 'R'";
                tipoConsulta = "O";
                // This choice has no date range: both bounds are eight zeros, the length of a
                // yyyyMMdd value.
                fechaInicialFormat = "00000000";
                fechaFinFormat = "00000000";
                cantTrans = "20";
            }
            else
            {
                // A label such as "Marzo yyyy" splits into the month name and the year; a label
                // without a space throws IndexOutOfRangeException on [1].
                string mes = seleccionIN.Split(' ')[0];
                string year = seleccionIN.Split(' ')[1];
                // Convert.ToInt32 throws FormatException for a non-numeric year, and nothing here
                // catches it.
                int yearNum = Convert.ToInt32(year);
                // Each case overwrites this before use.
                int mesNum = 1;

                // All twelve cases share one body and differ only in mesNum, so a change to one
                // must be copied to the others.
                switch (mes)
                {
                    case "Enero":
                        mesNum = 1;
                        // d00 and d01 are the same first day of the month. Adding one month and
                        // stepping back one day gives that month's last day: for January, the
                        // first of February minus one day is day 31.
                        DateTime d00 = new DateTime(yearNum, mesNum, 1);
                        DateTime d01 = new DateTime(d00.Year, d00.Month, 1);
                        DateTime d02 = d01.AddMonths(1);
                        DateTime d03 = d02.AddDays(-1);
                        fechaInicial = d01.Date;
                        fechaFin = d03.Date;

                        string strMes = "";
                        string endMes = "";
                        // Pads the month to two digits, so 1 becomes 01; start and end fall in the
                        // same month, so both pads give the same text.
                        if (fechaInicial.Month.ToString().Length == 1)
                            strMes = "0" + fechaInicial.Month.ToString();
                        else
                            strMes = fechaInicial.Month.ToString();

                        if (fechaFin.Month.ToString().Length == 1)
                            endMes = "0" + fechaFin.Month.ToString();
                        else
                            endMes = fechaFin.Month.ToString();

                        // Builds the inclusive range fecha >= #yyyy/MM/01# AND fecha <=
                        // #yyyy/MM/dd#, where # delimits a DataTable expression date literal. The
                        // literal "/0" before the day works only because the start day is always
                        // 1. The end day is never below 28, so it needs no pad. divisionString
                        // stores fecha at midnight, so the last day is fully included.
                        queryString = "fecha >= #" + fechaInicial.Year.ToString() + "/" + strMes +
                            "/0" + fechaInicial.Day.ToString() + "# AND fecha <= #" + fechaFin.Year.ToString()
                            + "/" + endMes + "/" + fechaFin.Day.ToString() + "#";

                        // Gives yyyyMM01 and yyyyMMdd with the month's last day; January yields
                        // yyyy0101 and yyyy0131.
                        fechaInicialFormat = Convert.ToString(fechaInicial.Year) + strMes + "0" + Convert.ToString(fechaInicial.Day);
                        fechaFinFormat = Convert.ToString(fechaFin.Year) + endMes + Convert.ToString(fechaFin.Day);
                        // Every month label sets R, and only the fixed option sets O; cantTrans is
                        // 00 here against 20 there.
                        tipoConsulta = "R";

                        cantTrans = "00";
                        break;

                    case "Febrero":
                        // February is the only case whose last day depends on the year: 29 in a
                        // leap year and 28 otherwise, so fechaFinFormat ends in 0229 or 0228.
                        mesNum = 2;
                        DateTime d04 = new DateTime(yearNum, mesNum, 1);
                        DateTime d05 = new DateTime(d04.Year, d04.Month, 1);
                        DateTime d06 = d05.AddMonths(1);
                        DateTime d07 = d06.AddDays(-1);
                        fechaInicial = d05.Date;
                        fechaFin = d07.Date;

                        string strMes01 = "";
                        string endMes01 = "";
                        if (fechaInicial.Month.ToString().Length == 1)
                            strMes01 = "0" + fechaInicial.Month.ToString();
                        else
                            strMes01 = fechaInicial.Month.ToString();

                        if (fechaFin.Month.ToString().Length == 1)
                            endMes01 = "0" + fechaFin.Month.ToString();
                        else
                            endMes01 = fechaFin.Month.ToString();

                        queryString = "fecha >= #" + fechaInicial.Year.ToString() + "/" + strMes01 +
                            "/0" + fechaInicial.Day.ToString() + "# AND fecha <= #" + fechaFin.Year.ToString()
                            + "/" + endMes01 + "/" + fechaFin.Day.ToString() + "#";

                        fechaInicialFormat = Convert.ToString(fechaInicial.Year) + strMes01 + "0" + Convert.ToString(fechaInicial.Day);
                        fechaFinFormat = Convert.ToString(fechaFin.Year) + endMes01 + Convert.ToString(fechaFin.Day);
                        tipoConsulta = "R";

                        cantTrans = "00";
                        break;

                    case "Marzo":
                        // March ends on day 31, so the filter stops at #yyyy/03/31#.
                        mesNum = 3;
                        DateTime d08 = new DateTime(yearNum, mesNum, 1);
                        DateTime d09 = new DateTime(d08.Year, d08.Month, 1);
                        DateTime d10 = d09.AddMonths(1);
                        DateTime d11 = d10.AddDays(-1);
                        fechaInicial = d09.Date;
                        fechaFin = d11.Date;

                        string strMes02 = "";
                        string endMes02 = "";
                        if (fechaInicial.Month.ToString().Length == 1)
                            strMes02 = "0" + fechaInicial.Month.ToString();
                        else
                            strMes02 = fechaInicial.Month.ToString();

                        if (fechaFin.Month.ToString().Length == 1)
                            endMes02 = "0" + fechaFin.Month.ToString();
                        else
                            endMes02 = fechaFin.Month.ToString();

                        queryString = "fecha >= #" + fechaInicial.Year.ToString() + "/" + strMes02 +
                            "/0" + fechaInicial.Day.ToString() + "# AND fecha <= #" + fechaFin.Year.ToString()
                            + "/" + endMes02 + "/" + fechaFin.Day.ToString() + "#";

                        fechaInicialFormat = Convert.ToString(fechaInicial.Year) + strMes02 + "0" + Convert.ToString(fechaInicial.Day);
                        fechaFinFormat = Convert.ToString(fechaFin.Year) + endMes02 + Convert.ToString(fechaFin.Day);
                        tipoConsulta = "R";

                        cantTrans = "00";
                        break;

                    case "Abril":
                        // April has 30 days, so the range ends at #yyyy/04/30# and fechaFinFormat
                        // at yyyy0430.
                        mesNum = 4;
                        DateTime d12 = new DateTime(yearNum, mesNum, 1);
                        DateTime d13 = new DateTime(d12.Year, d12.Month, 1);
                        DateTime d14 = d13.AddMonths(1);
                        DateTime d15 = d14.AddDays(-1);
                        fechaInicial = d13.Date;
                        fechaFin = d15.Date;

                        string strMes03 = "";
                        string endMes03 = "";
                        if (fechaInicial.Month.ToString().Length == 1)
                            strMes03 = "0" + fechaInicial.Month.ToString();
                        else
                            strMes03 = fechaInicial.Month.ToString();

                        if (fechaFin.Month.ToString().Length == 1)
                            endMes03 = "0" + fechaFin.Month.ToString();
                        else
                            endMes03 = fechaFin.Month.ToString();
                        queryString = "fecha >= #" + fechaInicial.Year.ToString() + "/" + strMes03 +
                            "/0" + fechaInicial.Day.ToString() + "# AND fecha <= #" + fechaFin.Year.ToString()
                            + "/" + endMes03 + "/" + fechaFin.Day.ToString() + "#";

                        fechaInicialFormat = Convert.ToString(fechaInicial.Year) + strMes03 + "0" + Convert.ToString(fechaInicial.Day);
                        fechaFinFormat = Convert.ToString(fechaFin.Year) + endMes03 + Convert.ToString(fechaFin.Day);
                        tipoConsulta = "R";

                        cantTrans = "00";
                        break;

                    case "Mayo":
                        // May ends on day 31, giving yyyy0531 as the end bound.
                        mesNum = 5;
                        DateTime d16 = new DateTime(yearNum, mesNum, 1);
                        DateTime d17 = new DateTime(d16.Year, d16.Month, 1);
                        DateTime d18 = d17.AddMonths(1);
                        DateTime d19 = d18.AddDays(-1);
                        fechaInicial = d17.Date;
                        fechaFin = d19.Date;

                        string strMes04 = "";
                        string endMes04 = "";
                        if (fechaInicial.Month.ToString().Length == 1)
                            strMes04 = "0" + fechaInicial.Month.ToString();
                        else
                            strMes04 = fechaInicial.Month.ToString();

                        if (fechaFin.Month.ToString().Length == 1)
                            endMes04 = "0" + fechaFin.Month.ToString();
                        else
                            endMes04 = fechaFin.Month.ToString();
                        queryString = "fecha >= #" + fechaInicial.Year.ToString() + "/" + strMes04 +
                            "/0" + fechaInicial.Day.ToString() + "# AND fecha <= #" + fechaFin.Year.ToString()
                            + "/" + endMes04 + "/" + fechaFin.Day.ToString() + "#";

                        fechaInicialFormat = Convert.ToString(fechaInicial.Year) + strMes04 + "0" + Convert.ToString(fechaInicial.Day);
                        fechaFinFormat = Convert.ToString(fechaFin.Year) + endMes04 + Convert.ToString(fechaFin.Day);
                        tipoConsulta = "R";

                        cantTrans = "00";
                        break;

                    case "Junio":
                        // June ends on day 30, giving yyyy0630.
                        mesNum = 6;
                        DateTime d20 = new DateTime(yearNum, mesNum, 1);
                        DateTime d21 = new DateTime(d20.Year, d20.Month, 1);
                        DateTime d22 = d21.AddMonths(1);
                        DateTime d23 = d22.AddDays(-1);
                        fechaInicial = d21.Date;
                        fechaFin = d23.Date;

                        string strMes05 = "";
                        string endMes05 = "";
                        if (fechaInicial.Month.ToString().Length == 1)
                            strMes05 = "0" + fechaInicial.Month.ToString();
                        else
                            strMes05 = fechaInicial.Month.ToString();

                        if (fechaFin.Month.ToString().Length == 1)
                            endMes05 = "0" + fechaFin.Month.ToString();
                        else
                            endMes05 = fechaFin.Month.ToString();
                        queryString = "fecha >= #" + fechaInicial.Year.ToString() + "/" + strMes05 +
                            "/0" + fechaInicial.Day.ToString() + "# AND fecha <= #" + fechaFin.Year.ToString()
                            + "/" + endMes05 + "/" + fechaFin.Day.ToString() + "#";

                        fechaInicialFormat = Convert.ToString(fechaInicial.Year) + strMes05 + "0" + Convert.ToString(fechaInicial.Day);
                        fechaFinFormat = Convert.ToString(fechaFin.Year) + endMes05 + Convert.ToString(fechaFin.Day);
                        tipoConsulta = "R";

                        cantTrans = "00";
                        break;

                    case "Julio":
                        // July ends on day 31, giving yyyy0731.
                        mesNum = 7;
                        DateTime d24 = new DateTime(yearNum, mesNum, 1);
                        DateTime d25 = new DateTime(d24.Year, d24.Month, 1);
                        DateTime d26 = d25.AddMonths(1);
                        DateTime d27 = d26.AddDays(-1);
                        fechaInicial = d25.Date;
                        fechaFin = d27.Date;

                        string strMes06 = "";
                        string endMes06 = "";
                        if (fechaInicial.Month.ToString().Length == 1)
                            strMes06 = "0" + fechaInicial.Month.ToString();
                        else
                            strMes06 = fechaInicial.Month.ToString();

                        if (fechaFin.Month.ToString().Length == 1)
                            endMes06 = "0" + fechaFin.Month.ToString();
                        else
                            endMes06 = fechaFin.Month.ToString();
                        queryString = "fecha >= #" + fechaInicial.Year.ToString() + "/" + strMes06 +
                            "/0" + fechaInicial.Day.ToString() + "# AND fecha <= #" + fechaFin.Year.ToString()
                            + "/" + endMes06 + "/" + fechaFin.Day.ToString() + "#";

                        fechaInicialFormat = Convert.ToString(fechaInicial.Year) + strMes06 + "0" + Convert.ToString(fechaInicial.Day);
                        fechaFinFormat = Convert.ToString(fechaFin.Year) + endMes06 + Convert.ToString(fechaFin.Day);
                        tipoConsulta = "R";

                        cantTrans = "00";
                        break;

                    case "Agosto":
                        // August ends on day 31, giving yyyy0831.
                        mesNum = 8;
                        DateTime d28 = new DateTime(yearNum, mesNum, 1);
                        DateTime d29 = new DateTime(d28.Year, d28.Month, 1);
                        DateTime d30 = d29.AddMonths(1);
                        DateTime d31 = d30.AddDays(-1);
                        fechaInicial = d29.Date;
                        fechaFin = d31.Date;

                        string strMes07 = "";
                        string endMes07 = "";
                        if (fechaInicial.Month.ToString().Length == 1)
                            strMes07 = "0" + fechaInicial.Month.ToString();
                        else
                            strMes07 = fechaInicial.Month.ToString();

                        if (fechaFin.Month.ToString().Length == 1)
                            endMes07 = "0" + fechaFin.Month.ToString();
                        else
                            endMes07 = fechaFin.Month.ToString();
                        queryString = "fecha >= #" + fechaInicial.Year.ToString() + "/" + strMes07 +
                            "/0" + fechaInicial.Day.ToString() + "# AND fecha <= #" + fechaFin.Year.ToString()
                            + "/" + endMes07 + "/" + fechaFin.Day.ToString() + "#";

                        fechaInicialFormat = Convert.ToString(fechaInicial.Year) + strMes07 + "0" + Convert.ToString(fechaInicial.Day);
                        fechaFinFormat = Convert.ToString(fechaFin.Year) + endMes07 + Convert.ToString(fechaFin.Day);
                        tipoConsulta = "R";

                        cantTrans = "00";
                        break;

                    case "Septiembre":
                        // September ends on day 30. Month 9 is the last one that needs a pad,
                        // giving yyyy0901 to yyyy0930.
                        mesNum = 9;
                        DateTime d32 = new DateTime(yearNum, mesNum, 1);
                        DateTime d33 = new DateTime(d32.Year, d32.Month, 1);
                        DateTime d34 = d33.AddMonths(1);
                        DateTime d35 = d34.AddDays(-1);
                        fechaInicial = d33.Date;
                        fechaFin = d35.Date;

                        string strMes08 = "";
                        string endMes08 = "";
                        if (fechaInicial.Month.ToString().Length == 1)
                            strMes08 = "0" + fechaInicial.Month.ToString();
                        else
                            strMes08 = fechaInicial.Month.ToString();

                        if (fechaFin.Month.ToString().Length == 1)
                            endMes08 = "0" + fechaFin.Month.ToString();
                        else
                            endMes08 = fechaFin.Month.ToString();
                        queryString = "fecha >= #" + fechaInicial.Year.ToString() + "/" + strMes08 +
                            "/0" + fechaInicial.Day.ToString() + "# AND fecha <= #" + fechaFin.Year.ToString()
                            + "/" + endMes08 + "/" + fechaFin.Day.ToString() + "#";

                        fechaInicialFormat = Convert.ToString(fechaInicial.Year) + strMes08 + "0" + Convert.ToString(fechaInicial.Day);
                        fechaFinFormat = Convert.ToString(fechaFin.Year) + endMes08 + Convert.ToString(fechaFin.Day);
                        tipoConsulta = "R";

                        cantTrans = "00";
                        break;

                    case "Octubre":
                        // From October on, the month already has two digits, so the pad branch is
                        // skipped: yyyy1001 to yyyy1031.
                        mesNum = 10;
                        DateTime d36 = new DateTime(yearNum, mesNum, 1);
                        DateTime d37 = new DateTime(d36.Year, d36.Month, 1);
                        DateTime d38 = d37.AddMonths(1);
                        DateTime d39 = d38.AddDays(-1);
                        fechaInicial = d37.Date;
                        fechaFin = d39.Date;

                        string strMes09 = "";
                        string endMes09 = "";
                        if (fechaInicial.Month.ToString().Length == 1)
                            strMes09 = "0" + fechaInicial.Month.ToString();
                        else
                            strMes09 = fechaInicial.Month.ToString();

                        if (fechaFin.Month.ToString().Length == 1)
                            endMes09 = "0" + fechaFin.Month.ToString();
                        else
                            endMes09 = fechaFin.Month.ToString();
                        queryString = "fecha >= #" + fechaInicial.Year.ToString() + "/" + strMes09 +
                            "/0" + fechaInicial.Day.ToString() + "# AND fecha <= #" + fechaFin.Year.ToString()
                            + "/" + endMes09 + "/" + fechaFin.Day.ToString() + "#";

                        fechaInicialFormat = Convert.ToString(fechaInicial.Year) + strMes09 + "0" + Convert.ToString(fechaInicial.Day);
                        fechaFinFormat = Convert.ToString(fechaFin.Year) + endMes09 + Convert.ToString(fechaFin.Day);
                        tipoConsulta = "R";

                        cantTrans = "00";
                        break;

                    case "Noviembre":
                        // November ends on day 30, giving yyyy1101 to yyyy1130.
                        mesNum = 11;
                        DateTime d40 = new DateTime(yearNum, mesNum, 1);
                        DateTime d41 = new DateTime(d40.Year, d40.Month, 1);
                        DateTime d42 = d41.AddMonths(1);
                        DateTime d43 = d42.AddDays(-1);
                        fechaInicial = d41.Date;
                        fechaFin = d43.Date;

                        string strMes10 = "";
                        string endMes10 = "";
                        if (fechaInicial.Month.ToString().Length == 1)
                            strMes10 = "0" + fechaInicial.Month.ToString();
                        else
                            strMes10 = fechaInicial.Month.ToString();

                        if (fechaFin.Month.ToString().Length == 1)
                            endMes10 = "0" + fechaFin.Month.ToString();
                        else
                            endMes10 = fechaFin.Month.ToString();
                        queryString = "fecha >= #" + fechaInicial.Year.ToString() + "/" + strMes10 +
                            "/0" + fechaInicial.Day.ToString() + "# AND fecha <= #" + fechaFin.Year.ToString()
                            + "/" + endMes10 + "/" + fechaFin.Day.ToString() + "#";

                        fechaInicialFormat = Convert.ToString(fechaInicial.Year) + strMes10 + "0" + Convert.ToString(fechaInicial.Day);
                        fechaFinFormat = Convert.ToString(fechaFin.Year) + endMes10 + Convert.ToString(fechaFin.Day);
                        tipoConsulta = "R";

                        cantTrans = "00";
                        break;

                    case "Diciembre":
                        mesNum = 12;
                        // AddMonths(1) from the first of December rolls into January of the next
                        // year. Stepping back one day returns to day 31 of the chosen year, so the
                        // range stays within that year.
                        DateTime d44 = new DateTime(yearNum, mesNum, 1);
                        DateTime d45 = new DateTime(d44.Year, d44.Month, 1);
                        DateTime d46 = d45.AddMonths(1);
                        DateTime d47 = d46.AddDays(-1);
                        fechaInicial = d45.Date;
                        fechaFin = d47.Date;

                        string strMes11 = "";
                        string endMes11 = "";
                        if (fechaInicial.Month.ToString().Length == 1)
                            strMes11 = "0" + fechaInicial.Month.ToString();
                        else
                            strMes11 = fechaInicial.Month.ToString();

                        if (fechaFin.Month.ToString().Length == 1)
                            endMes11 = "0" + fechaFin.Month.ToString();
                        else
                            endMes11 = fechaFin.Month.ToString();
                        queryString = "fecha >= #" + fechaInicial.Year.ToString() + "/" + strMes11 +
                            "/0" + fechaInicial.Day.ToString() + "# AND fecha <= #" + fechaFin.Year.ToString()
                            + "/" + endMes11 + "/" + fechaFin.Day.ToString() + "#";

                        fechaInicialFormat = Convert.ToString(fechaInicial.Year) + strMes11 + "0" + Convert.ToString(fechaInicial.Day);
                        fechaFinFormat = Convert.ToString(fechaFin.Year) + endMes11 + Convert.ToString(fechaFin.Day);
                        tipoConsulta = "R";

                        cantTrans = "00";
                        break;
                }
            }

            // Every branch reaches this point, including an unmatched month, so all four out
            // parameters are assigned from the locals.
            tipoConsultaOUT = tipoConsulta;
            fechaInicialOUT = fechaInicialFormat;
            fechaFinOUT = fechaFinFormat;
            cantTransOUT = cantTrans;
            return queryString;
        }

        /// <summary>
        /// Returns six strings: the fixed label first, then the current month and the four before
        /// it, newest first, each as "Month yyyy". These are the labels queryConsulta turns into
        /// filters.
        /// </summary>
        public ArrayList arrConsultas()
        {

            ArrayList arrConsulta = new ArrayList();
            // Uses local clock time, so the list moves forward when the month changes on the
            // device.
            DateTimeOffset now = DateTimeOffset.Now;
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("es-ES");

            // Month names come from the Spanish culture, whatever the device's culture, and its
            // date separator is the '/' of the format.
            // AddMonths crosses year boundaries, so January steps back to the previous December.
            var arrayMeses = Enumerable.Range(0, 5).Select(i => now.AddMonths(-i).ToString("MMMM/yyyy", culture));

            ArrayList arrayMesesList = new ArrayList(arrayMeses.ToArray());
            ArrayList newArrayMeses = new ArrayList();

            // es-ES writes month names in lowercase. Capitalizing turns marzo/yyyy into
            // Marzo/yyyy, the form that queryConsulta's cases compare against.
            foreach (string str in arrayMesesList)
            {
                newArrayMeses.Add(firstLetraMayus(str));
            }

            // Added before the months, so it is always the first entry; its text must match
            // queryConsulta exactly.
            arrConsulta.Add("Últ. 20 Movimientos");

            foreach (string stra in newArrayMeses)
            {
                // queryConsulta splits on a space.
                string strBis = stra.Replace('/', ' ');
                arrConsulta.Add(strBis);
            }

            return arrConsulta;
        }

        /// <summary>
        /// Uppercases only the first character, using the current culture's rules, and keeps the
        /// rest unchanged. Null returns null, and an empty string returns empty.
        /// </summary>
        public string firstLetraMayus(string str)
        {
            // check str is not null
            if (str == null)
            {
                return null;
            }
            // convert the first letter  to uppercase and concats to rest of the string
            if (str.Length > 1)
            {
                return Char.ToUpper(str[0]) + str.Substring(1);
            }

            // if length of string is 1 or less 
            return str.ToUpper();
        }
    }
}
