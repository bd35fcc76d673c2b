using System;
using Android.Views;
using Android.Widget;

namespace DralaLix.Droid
{
    /// <summary>
    /// Caches one saved-payee row's views so list rows need not look them up again; derives from
    /// Java.Lang.Object so it can be stored as a view tag.
    /// </summary>
    public class MyViewHolder : Java.Lang.Object
    {
        public RadioButton radioSeleccion { get; set; }
        public TextView tvTelefonoPagoFre { get; set; }
        public TextView tvBancoPagoFre { get; set; }
        public TextView tvBeneficiarioPagoFre { get; set; }
        public TextView tvCedulaPagoFre { get; set; }
        public TextView tvTipoCuentaPagoFre { get; set; }
        // The row's click handler, so a recycled row drops the one bound for its earlier item.
        public EventHandler clickSeleccion { get; set; }
    }
}
