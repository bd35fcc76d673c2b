using System;

namespace DralaLix.Droid
{
    /// <summary>
    /// Server response fields for a payment, all kept as strings.
    /// </summary>
    public class fromIBSpago
    {
        public String ibsPagoMsjResp { get; set; }
        public String ibsPagoCanal { get; set; }
        public String ibsPagoAutoriOUT { get; set; }
        public String ibsPagoFechaServer { get; set; }
        public String ibsPagoMsjCliente { get; set; }
        public String ibsPagoMsjBanco { get; set; }
    }
}
