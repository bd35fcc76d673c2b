/*
 * Turns a fixed-width string of transaction records into a DataSet with one table and one row per
 * record. rafagaDataSet reads each record's fields at fixed offsets, maps the type letter and bank
 * code to display text, formats phone, amount and date, and adds a row. The offsets then move
 * forward one 129-character record. The first record that throws ends parsing. The fecha and
 * tipoTrans columns are the ones that formatFecha.queryConsulta's filter strings compare against.
 */
using Android.Graphics;
using System;
using System.Data;

namespace DralaLix.Droid
{
    public class divisionString
    {
        public DataSet rafagaDataSet(string strRafagaIN)
        {
            DataSet conjDataSet = new DataSet("rafagaDS");
            DataTable tableConsulta = new DataTable("consulClient");
            formatMonto formatearMonto = new formatMonto();
            //icono, tipoTransCodRef, tipoTrans, nroCelTransBanco, tipo, montoFecha, fecha            
            tableConsulta.Columns.Add("icono");
            tableConsulta.Columns.Add("tipoTransCodRef");
            tableConsulta.Columns.Add("tipoTrans");
            tableConsulta.Columns.Add("nroCelTransBanco");
            tableConsulta.Columns.Add("tipo");
            tableConsulta.Columns.Add("montoFecha");
            tableConsulta.Columns.Add("fecha", typeof(System.DateTime));
            // Zero on the first pass and 129 after each parsed record, so every offset moves by
            // one record length per pass.
            int desplazamiento = 0;
            // Offsets in the first record are: code 57-64, bank 65-68, phone 69-80, type letter
            // 81, tipo 106, amount 107-118 and date 119-128. Characters 0-56 and 82-105 are not
            // read.
            int posTipoTrans = 81;
            int posCodRef = 57;
            int posNroCel = 69;
            int posTipo = 106;
            int posBanco = 65;
            int posMonto = 107;
            int posFecha = 119;
            string icono = "";
            string tipoTransTexto = "xxx";
            string tipoTrans = "xxx";
            string codRef = "xxx";
            string nroCel = "xxx";
            string banco = "xxx";
            string monto = "xxx";
            string fechaTrans = "xxx";
            string tipo = "xxx";
            string fechaFiltro = "xxx";

            do
            {
                posTipoTrans += desplazamiento;
                posCodRef += desplazamiento;
                posNroCel += desplazamiento;
                posTipo += desplazamiento;
                posBanco += desplazamiento;
                posMonto += desplazamiento;
                posFecha += desplazamiento;

                try
                {
                    tipoTransTexto = strRafagaIN.Substring(posTipoTrans, 1);//1 - 81/1
                    tipoTrans = strRafagaIN.Substring(posTipoTrans, 1);//1 - 81/1
                    // E and R get display text and an icon; any other letter is shown as read.
                    if (tipoTransTexto == "E")
                    {
                        tipoTransTexto = "Pago Enviado";
                        icono = "boton18.png";
                    }
                    else if (tipoTransTexto == "R")
                    {
                        tipoTransTexto = "Pago Recibido";
                        icono = "boton17.png";
                    }

                    codRef = strRafagaIN.Substring(posCodRef, 8);//8 - 57/8
                    nroCel = strRafagaIN.Substring(posNroCel, 12);//12 - 69/12

                    // Drops the field's first character and splits the remaining eleven after four
                    // characters: 012345678901 becomes 1234 5678901.
                    string nroCelFormat = nroCel.Substring(1, 11);
                    nroCelFormat = nroCelFormat.Insert(4, " ");

                    banco = strRafagaIN.Substring(posBanco, 4);//4 - 65/4

                    banco = globalVar.listaBancoP2P[banco];

                    tipo = strRafagaIN.Substring(posTipo, 1);//1 - 106/1

                    monto = strRafagaIN.Substring(posMonto, 12);//12 - 107/12

                    // Parses the zero-padded field with the current culture; a non-numeric field
                    // throws and ends parsing.
                    decimal montoReal = Convert.ToDecimal(monto);

                    monto = globalVar.preFijoMonto + formatearMonto.Formatear_Monto(Convert.ToString(montoReal));//12 - 107/12

                    fechaTrans = strRafagaIN.Substring(posFecha, 10);//10 - 119/10
                    fechaFiltro = strRafagaIN.Substring(posFecha, 10);//10 - 119/10
                    // Reads the day at positions 0-1, the month at 3-4 and the year at 6-9; an
                    // impossible date makes the DateTime constructor throw and ends parsing.
                    int yearResult = Convert.ToInt32(fechaFiltro.Substring(6, 4));
                    int monthResult = Convert.ToInt32(fechaFiltro.Substring(3, 2));
                    int dayResult = Convert.ToInt32(fechaFiltro.Substring(0, 2));
                    // Runs only after every field has converted, so a failing record leaves no
                    // partial row.
                    tableConsulta.Rows.Add(new object[] { icono, tipoTransTexto + " " + codRef,
                    tipoTrans, nroCelFormat + " " + banco , tipo,
                    monto + " " + fechaTrans, new DateTime(yearResult, monthResult, dayResult) });
                    desplazamiento = 129;
                }
                catch (Exception exp)
                {
                    // Any failure ends the loop through the empty sentinel. Rows added so far are
                    // kept, and null or too-short input yields an empty table.
                    string mensaje = exp.Message;
                    tipoTransTexto = "";
                }

            } while (tipoTransTexto != "");
            conjDataSet.Tables.Add(tableConsulta);
            return conjDataSet;
        }
    }
}
