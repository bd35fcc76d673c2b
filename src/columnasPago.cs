using System;

namespace DralaLix.Droid
{
    /// <summary>
    /// One saved payee of the frequent payments list.
    /// </summary>
    public class columnasPago
    {
        public string beneficiarioPagoFre { get; set; }
        public string bancoPagoFre { get; set; }
        public string cedulaPagoFre { get; set; }
        public string telefonoPagoFre { get; set; }
        public string tipoCuentaPagoFre { get; set; }
        public bool seleccion { get; set; }
    }
}
