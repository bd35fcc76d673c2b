/*
 * Holds two amount strings and one date-time string as settable properties.
 */
using System;

namespace DralaLix.Droid.Class
{
    public class FromIBSmontoFecha
    {
        public String montoCta { get; set; }
        public String montoCta01 { get; set; }
        public String fechaHora { get; set; }
    }
}
