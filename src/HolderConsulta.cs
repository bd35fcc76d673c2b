/*
 * Holds one list row's icon view and three text views; it subclasses Java.Lang.Object so it can go
 * where Android expects a Java object.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;

namespace DralaLix.Droid
{
    public class HolderConsulta : Java.Lang.Object
    {
        public ImageView imvIcono { get; set; }

        public TextView tvTipoTransCodRef { get; set; }

        public TextView tvNroCelTransBanco { get; set; }

        public TextView tvMontoFecha { get; set; }
    }
}
