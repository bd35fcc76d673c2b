using Android.Graphics;
using System;
using System.Data;

namespace DralaLix.Droid
{
    public class divisionString
    {
        /// <summary>
        /// Parses the server's fixed-width history reply into one row per movement. The first
        /// record's fields sit at fixed offsets, and each later record is 129 characters further
        /// on. The first record's last field ends exactly at 129 (119 + 10). Parsing stops at the
        /// first record that throws for any reason, and the rows read so far are returned. An input
        /// shorter than the first record gives an empty table.
        /// </summary>
        public DataSet rafagaDataSet(string strRafagaIN)
        {
            DataSet conjDataSet = new DataSet("rafagaDS");
            DataTable tableConsulta1 = new DataTable("consulClient");
            formatMonto formatearMonto = new formatMonto();
            //icono, tipoTransCodRef, tipoTrans, nroCelTransBanco, tipo, montoFecha, fecha            
            tableConsulta1.Columns.Add("icono");
            tableConsulta1.Columns.Add("tipoTransCodRef");
            tableConsulta1.Columns.Add("tipoTrans");
            tableConsulta1.Columns.Add("nroCelTransBanco");
            tableConsulta1.Columns.Add("tipo");
            tableConsulta1.Columns.Add("montoFecha");
            // Typed as DateTime so the '#' date filters built by queryConsulta compare dates, not
            // text.
            tableConsulta1.Columns.Add("fecha", typeof(System.DateTime));
            // Stays 0 for the first pass, then becomes 129, so every offset advances one record
            // per loop. For example, the type code of the second record is at 81 + 129 = 210.
            int desplazamiento = 0;
            int x_rafaga_01 = 81;
            int x_rafaga_02 = 57;
            int x_rafaga_03 = 69;
            int x_rafaga_04 = 106;
            int x_rafaga_05 = 65;
            int x_rafaga_06 = 107;
            int x_rafaga_07 = 119;
            string newLetra_01 = "";
            string newLetra_02 = "xxx";
            string newLetra_03 = "xxx";
            string newLetra_04 = "xxx";
            string newLetra_05 = "xxx";
            string newLetra_06 = "xxx";
            string newLetra_07 = "xxx";
            string newLetra_08 = "xxx";
            string newLetra_09 = "xxx";
            string newLetra_10 = "xxx";

            do
            {
                x_rafaga_01 += desplazamiento;
                x_rafaga_02 += desplazamiento;
                x_rafaga_03 += desplazamiento;
                x_rafaga_04 += desplazamiento;
                x_rafaga_05 += desplazamiento;
                x_rafaga_06 += desplazamiento;
                x_rafaga_07 += desplazamiento;

                try
                {
                    newLetra_02 = strRafagaIN.Substring(x_rafaga_01, 1);//1 - 81/1
                    newLetra_03 = strRafagaIN.Substring(x_rafaga_01, 1);//1 - 81/1
                    // A code other than "E" or "R" keeps the raw code as the label, and the icon
                    // stays whatever the previous row set ("" on the first row).
                    if (newLetra_02 == "E")
                    {
                        newLetra_02 = "Pago Enviado";
                        newLetra_01 = "boton18.png";
                    }
                    else if (newLetra_02 == "R")
                    {
                        newLetra_02 = "Pago Recibido";
                        newLetra_01 = "boton17.png";
                    }

                    newLetra_04 = strRafagaIN.Substring(x_rafaga_02, 8);//8 - 57/8
                    newLetra_05 = strRafagaIN.Substring(x_rafaga_03, 12);//12 - 69/12

                    // Drops the first of the 12 characters and inserts a space after the fourth
                    // remaining one.
                    string newLetra_051 = newLetra_05.Substring(1, 11);
                    newLetra_051 = newLetra_051.Insert(4, " ");

                    newLetra_06 = strRafagaIN.Substring(x_rafaga_05, 4);//4 - 65/4

                    // The 4-character code must be a key in listaBancoP2P. A lookup failure lands
                    // in the catch below and ends parsing.
                    newLetra_06 = globalVar.listaBancoP2P[newLetra_06];

                    newLetra_09 = strRafagaIN.Substring(x_rafaga_04, 1);//1 - 106/1

                    newLetra_07 = strRafagaIN.Substring(x_rafaga_06, 12);//12 - 107/12

                    // The amount field must parse as a decimal in the current culture, or parsing
                    // stops here.
                    decimal montoReal = Convert.ToDecimal(newLetra_07);

                    newLetra_07 = globalVar.preFijoMonto + formatearMonto.Formatear_Monto(Convert.ToString(montoReal));//12 - 107/12

                    newLetra_08 = strRafagaIN.Substring(x_rafaga_07, 10);//10 - 119/10
                    newLetra_10 = strRafagaIN.Substring(x_rafaga_07, 10);//10 - 119/10
                    // The date field is read as dd?MM?yyyy by position, so the separator
                    // characters are never checked.
                    int yearResult = Convert.ToInt32(newLetra_10.Substring(6, 4));
                    int monthResult = Convert.ToInt32(newLetra_10.Substring(3, 2));
                    int dayResult = Convert.ToInt32(newLetra_10.Substring(0, 2));
                    tableConsulta1.Rows.Add(new object[] { newLetra_01, newLetra_02 + " " + newLetra_04,
                    newLetra_03, newLetra_051 + " " + newLetra_06 , newLetra_09,
                    newLetra_07 + " " + newLetra_08, new DateTime(yearResult, monthResult, dayResult) });
                    desplazamiento = 129;
                }
                catch (Exception exp)
                {
                    string mensaje = exp.Message;
                    // Clearing the label is the loop's only exit. Running past the end of the
                    // string, an unknown bank code, or a bad amount or date all end parsing here.
                    newLetra_02 = "";
                }

            } while (newLetra_02 != "");
            conjDataSet.Tables.Add(tableConsulta1);
            return conjDataSet;
        }
    }
}
