using System;

namespace DralaLix.Droid
{
    /// <summary>
    /// Only instantiated by LoginActivity, PagoActivity and PagoFreDatosActivity; the public IP
    /// comes from Service.IpService into globalVar.publicIp.
    /// </summary>
    public class ipData
    {
    }
}
