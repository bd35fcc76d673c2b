/*
 * Carries a login response as plain string properties with no behaviour. Amounts, limits and
 * counts stay text, and any property not assigned stays null, so readers must parse and
 * null-check.
 */
using System;

namespace DralaLix.Droid
{
    /// <summary>
    /// Server response fields for a login, all kept as strings. The 01 fields belong to the
    /// second product (P2C).
    /// </summary>
    public class fromIBSLoginP2P
    {
        public String UserLogin { get; set; }
        public String HashLogin { get; set; }
        public String PublicIP { get; set; }
        public String errorWShomebanking { get; set; }
        public String errorWSloginptop { get; set; }
        public String homeBankHashSesion { get; set; }
        public String homeBankNombCliente { get; set; }
        public String homeBankRif { get; set; }
        public String ultVisita { get; set; }
        public String ibsCodResp { get; set; }
        public String ibsCodResp01 { get; set; }
        public String ibsMsjCliente { get; set; }
        public String ibsMsjCliente01 { get; set; }
        public String ibsCtaCliente { get; set; }
        public String ibsCtaCliente01 { get; set; }
        public String ibsDescProd { get; set; }
        public String ibsDescProd01 { get; set; }
        /// <summary>
        /// ibsCodProd01 is the only 01 property here without an unsuffixed twin.
        /// </summary>
        public String ibsCodProd01 { get; set; }
        public String ibsTlfCelCliente { get; set; }
        public String ibsTlfCelCliente01 { get; set; }
        /// <summary>
        /// Amounts keep whatever decimal format the server sends; formatMonto accepts either ',' or
        /// '.' as the separator before parsing.
        /// </summary>
        public String ibsMontoDisp { get; set; }
        public String ibsMontoDisp01 { get; set; }
        public String ibsMontoMaxTrans { get; set; }
        public String ibsMontoMaxTrans01 { get; set; }
        public String ibsMontoMaxDiario { get; set; }
        public String ibsMontoMaxDiario01 { get; set; }
        public String ibsNumMaxTrans { get; set; }
        public String ibsNumMaxTrans01 { get; set; }
    }
}
