using System;

namespace DralaLix.Droid
{
    /// <summary>
    /// One movement of the history list, built from the rows of divisionString.rafagaDataSet.
    /// </summary>
    public class columnas
    {
        public string icono { get; set; }
        public string tipoTransCodRef { get; set; }
        public string nroCelTransBanco { get; set; }
        public string montoFecha { get; set; }
        public string tipo { get; set; }
    }
}
